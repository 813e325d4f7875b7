/*
 * Scene component that creates the dialogs and menus from their prefabs under its own transform
 * and keeps the open ones on one stack, the newest on top and drawn last. The back key goes to the
 * top active one. A menu that disables the menus underneath hides them until it closes.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
    public static MenuManager Instance { get; private set; }
    //Object
    public MonoBehaviour[] prefabs;
    //Variables
    private List<MonoBehaviour> stack = new List<MonoBehaviour>();
    /*****************************************************************************************************/
    private void Awake()
    {
        Instance = this;
    }
    private void Update()
    {
        if (!Input.GetKeyDown(KeyCode.Escape))
            return;

        stack.RemoveAll(item => item == null);

        for (int i = stack.Count - 1; i >= 0; i--)
        {
            if (!stack[i].gameObject.activeSelf)
                continue;

            if (stack[i] is Dialog)
                ((Dialog)stack[i]).OnBackPressed();
            else
                ((Menu)stack[i]).OnBackPressed();
            return;
        }
    }
    public void CreateDialog<T>() where T : Dialog
    {
        Create<T>();
    }
    public void CreateMenu<T>() where T : Menu
    {
        Create<T>();
    }
    private void Create<T>() where T : MonoBehaviour
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            if (prefabs[i] is T)
            {
                Instantiate(prefabs[i], transform);
                return;
            }
        }
    }
    private void Push(MonoBehaviour item)
    {
        stack.RemoveAll(other => other == null || other == item);
        stack.Add(item);
        item.transform.SetAsLastSibling();
    }
    private void Release(MonoBehaviour item, bool isDestroy)
    {
        stack.Remove(item);

        if (isDestroy)
            Destroy(item.gameObject);
        else
            item.gameObject.SetActive(false);
    }
    /*****************************************************************************************************/
    public void OpenDialog(Dialog dialog)
    {
        Push(dialog);
        dialog.OnDialogBecameVisible();
    }
    public void CloseDialog(Dialog dialog)
    {
        Release(dialog, dialog.DestroyWhenClosed);
    }
    public void OpenMenu(Menu menu)
    {
        Push(menu);

        if (menu.DisableMenusUnderneath)
            ShowMenusUnder(stack.Count - 1, false);

        menu.OnMenuBecameVisible();
    }
    public void CloseMenu(Menu menu)
    {
        int index = stack.IndexOf(menu);
        Release(menu, menu.DestroyWhenClosed);
        menu.OnMenuBecameInvisible();

        if (menu.DisableMenusUnderneath && index >= stack.Count)
            ShowMenusUnder(stack.Count, true);
    }
    /// <summary>
    /// Shows or hides the menus below the given place, down to the first one that hides its own underneath.
    /// </summary>
    private void ShowMenusUnder(int index, bool isShow)
    {
        for (int i = index - 1; i >= 0; i--)
        {
            Menu under = stack[i] as Menu;
            if (under == null)
                continue;

            under.gameObject.SetActive(isShow);
            if (isShow)
                under.OnMenuBecameVisible();
            else
                under.OnMenuBecameInvisible();

            if (under.DisableMenusUnderneath)
                return;
        }
    }
    /*****************************************************************************************************/
}
