/*
 * Player shop dialog. Each enable hooks the back button to play the out animation and call CloseUI
 * after the animation's length. It then activates the player grid and creates one ItemPlayer in
 * its content for each base in PlayersManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIShop : Dialog<UIShop>
{
	UIAnimation mUIAnim;
	public Button btnBack;
	public ScrollRect gridPlayer;
	public ItemPlayer itemPlayer;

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
	void OnEnable()
	{
		Init();
	}


	void CloseUI()
	{
		// Cancels other pending CloseUI invokes, for example from repeated back clicks, before
		// closing.
		CancelInvoke("CloseUI");
		Hide();
	}


	void Init()
	{
		if (btnBack != null)
		{
			btnBack.onClick.AddListener(() =>
			{
				if (UIAnim == null)
				{
					return;
				}
				UIAnim.OutAnimation();
				float outTime = UIAnim.GetOutLength();
				Invoke("CloseUI", outTime);
			});
		}

		if (Singleton<PlayersManager>.Instance == null || gridPlayer == null) { return; }
		PlayersManager playersManager = Singleton<PlayersManager>.Instance;

		// add player base
		gridPlayer.gameObject.SetActive(true);
		int baseNumber = playersManager.GetBaseNumber();
		for (int i = 0; i < baseNumber; i++)
		{
			Instantiate(itemPlayer, gridPlayer.content.transform);
		}
	}
}
