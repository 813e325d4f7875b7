/*
 * Generic base for menus that keeps one static Instance per concrete menu type, set in Awake and
 * cleared in OnDestroy. Open creates the menu through MenuManager or reactivates the existing one,
 * then passes it to MenuManager.OpenMenu, while Close and the back key go through
 * MenuManager.CloseMenu. Unlike dialogs, menus also carry a flag for hiding the menus below them
 * and have a callback for becoming invisible.
 */
using UnityEngine;

public abstract class Menu<T> : Menu where T : Menu<T>
{
    public static T Instance { get; private set; }

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
    protected virtual void OnDestroy()
    {
        Instance = null;
    }
    protected static void Open()
    {
        if (Instance == null)
        {
            MenuManager.Instance.CreateMenu<T>();
        }
        else
        {
            Instance.gameObject.SetActive(true);
        }

        // Instance is read again after CreateMenu, so it is non-null here only if the new menu's
        // Awake has run.
        MenuManager.Instance.OpenMenu(Instance);
    }
    protected static void Close()
    {
        if (Instance == null)
        {
            return;
        }

        MenuManager.Instance.CloseMenu(Instance);
    }
    public override void OnBackPressed()
    {
        // Back is ignored for non-cancelable menus.
        if (!Cancelable)
        {
            return;
        }

        Close();
    }
}
public abstract class Menu : MonoBehaviour
{    
    [Tooltip("Destroy the Game Object when menu is closed (reduces memory usage)")]
    public bool DestroyWhenClosed = true;
    [Tooltip("Disable menus that are under this one in the stack")]
    public bool DisableMenusUnderneath = true;
    [Tooltip("Cancelable menu when press back key")]
    public bool Cancelable = true;
    
    public abstract void OnMenuBecameVisible();
    public abstract void OnMenuBecameInvisible();    
    public abstract void OnBackPressed();
}
