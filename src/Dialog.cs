/*
 * Generic base for dialogs that keeps one static Instance per concrete dialog type, set in Awake
 * and cleared in OnDestroy. Open either creates the dialog through MenuManager or reactivates the
 * existing one, then passes it to MenuManager.OpenDialog; Close and the back key go through
 * MenuManager.CloseDialog.
 */
using System;
using UnityEngine;

public abstract class Dialog<T>: Dialog where T : Dialog<T>
{
	public static T Instance { get; private set; }

	//Virtual methods
	protected virtual void Awake()
	{
		Instance = (T)this;		
	}
	protected virtual void OnDestroy()
	{
		Instance = null;
	}
	//Static methods	
	protected static void Open()
	{
		if (Instance == null)
		{
			MenuManager.Instance.CreateDialog<T>();
		}
		else
		{
			Instance.gameObject.SetActive(true);
		}

		// Instance is read again after CreateDialog, so it is non-null here only if the new
		// dialog's Awake has already run.
		MenuManager.Instance.OpenDialog(Instance);
	}
	protected static void Close()
	{
		if (Instance == null)
		{
			return;
		}

		MenuManager.Instance.CloseDialog(Instance);
	}
	public override void OnBackPressed()
	{
		// Non-cancelable dialogs ignore the back key entirely.
		if (!Cancelable)
		{
			return;
		}

		Close();
	}
	public override void OnDialogBecameVisible()
	{

	}
}
public abstract class Dialog : MonoBehaviour
{   
    [Tooltip("Destroy the Game Object when dialog is closed (reduces memory usage)")]
    public bool DestroyWhenClosed = true;
    [Tooltip("Cancelable dialog when press back key")]
    public bool Cancelable = true;

    public abstract void OnDialogBecameVisible();
    public abstract void OnBackPressed();
}
