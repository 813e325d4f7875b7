/*
 * Reward dialog that shows a coin amount, adds it to the inventory and plays a sound on enable.
 * Show opens it, then shows or hides the ad icon, x2 icon and x2 button by IsHideReward. X2Reward
 * adds double the stored amount, deactivates the object and requests a reward ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGetCoin : Dialog<UIGetCoin>
{
	/// <summary>
	/// Amount last passed to GetCoin; X2Reward doubles it.
	/// </summary>
	int geted;
	public Text txtReward;
	public Button btnX2;
	public GameObject adImg;
	public GameObject x2Img;


	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME




	void HideADAndX2()
	{
		adImg.SetActive(false);
		x2Img.SetActive(false);
		btnX2.gameObject.SetActive(false);
	}

	void ShowADAndX2()
	{
		adImg.SetActive(true);
		x2Img.SetActive(true);
		btnX2.gameObject.SetActive(true);
	}
	#endregion




	/** Hàm khởi tạo + Hàm tĩnh **/
	#region CONSTRUCTOR_METHOD
	public static void Show()
	{
		Open();
		if (CSharpCallAndroid.Instance.IsHideReward() == 1)
		{
			Instance.HideADAndX2();
			return;
		}

		Instance.ShowADAndX2();
	}


	public static void Hide()
	{
		Close();
	}


	#endregion
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void OnEnable()
	{
		Sound();
	}


	void Sound()
	{
		if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null) { return; }
		AudiosManager audiosManager = AudiosManager.Instance;
		SoundsManager soundsManager = Singleton<SoundsManager>.Instance;
		audiosManager.Play(AudioKind.Effect, soundsManager.sfxCollected, false);
	}


	public void CloseUI()
	{
		CSharpCallAndroid.Instance.ShowInterAd();
		Hide();
	}


	public void X2Reward()
	{
		Debug.Log("为1点击无效");
		// This adds on top of the coins already collected in GetCoin: after GetCoin(10) it adds 20
		// more.
		Singleton<Inventory>.Instance.Collect(geted * 2);

		gameObject.SetActive(false);

		CSharpCallAndroid.Instance.ShowRewardAd("5");
	}


	public void EnableX2(bool isX2)
	{
		if (btnX2 != null)
		{
			// The button starts hidden and is shown only when isX2 is true and IsHideReward is not
			// 1.
			btnX2.gameObject.SetActive(false);
			if (isX2 == false)
			{
				return;
			}

			if (CSharpCallAndroid.Instance.IsHideReward() == 1)
			{
				btnX2.gameObject.SetActive(false);
			}
			else
			{
				btnX2.gameObject.SetActive(true);
			}
		}
	}
	#endregion	


	public void GetCoin(int value)
	{
		if (txtReward == null || Singleton<Inventory>.Instance == null) { return; }
		geted = value;

		Inventory inventory = Singleton<Inventory>.Instance;
		txtReward.text = "+" + value;
		inventory.Collect(value);
	}
}
