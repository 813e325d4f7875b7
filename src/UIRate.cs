using UnityEngine;
using UnityEngine.UI;

public class UIRate : Dialog<UIRate>
{
	UIAnimation mUIAnim;
	UIAnimation UIAnim
	{
		get
		{
			if (gameObject.GetComponent<UIAnimation>())
			{
				mUIAnim = gameObject.GetComponent<UIAnimation>();
			}

			return mUIAnim;
		}
	}
	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	#endregion




	/** Hàm khởi tạo + Hàm tĩnh **/
	#region CONSTRUCTOR_METHOD
	public static void Show()
	{
		Open();
	}


	public static void Hide()
	{
		Close();
	}

	#endregion


	void OnClose()
	{
		Hide();
	}


	// button open store: play, app...
	public void OpenStoreLink()
	{
		Application.OpenURL("market://details?id=" + Application.identifier);
		CloseUI();
	}


	public void CloseUI()
	{
		if (UIAnim == null)
		{
			return;
		}
		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		Invoke("OnClose", outTime);
	}

}
