/*
 * Revive dialog with a countdown, a revive button that requests a reward ad and a close button
 * that requests an interstitial; every path shows UILose. On enable it deactivates itself and
 * shows UILose at once. When IsHideReward is 1, it also destroys its object instead of wiring the
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRevive : Dialog<UIRevive>
{
	public Text txtTime;
	public Button btnRevive;
	public Button btnClose;

	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	public int time = 20;
	#endregion




	/** Hàm khởi tạo + Hàm tĩnh **/
	#region CONSTRUCTOR_METHOD
	public static void Show()
	{
		Open();
	}


	public void Hide()
	{
		Close();
	}


	#endregion
	void OnEnable()
	{
		gameObject.SetActive(false);
		UILose.Show();

		if (CSharpCallAndroid.Instance.IsHideReward() == 1)
		{
			Destroy(gameObject);
			Hide();
			UILose.Show();
		}
		else
		{
			Init();
		}
	}


	void Init()
	{
		if (btnRevive != null)
		{
			btnRevive.onClick.AddListener(Revive);
		}

		if (btnClose != null)
		{
			btnClose.onClick.AddListener(Lose);
		}
	}


	void CountDown()
	{
		if (txtTime == null) { return; }
		// Time is decremented before the check, so 20 shows 19 first, and reaching 0 shows UILose.
		time--;
		if (time > 0)
		{
			Invoke("CountDown", 1f);
			txtTime.text = time.ToString();
		}
		else
		{
			CancelInvoke("CountDown");
			UILose.Show();
			Hide();
		}
	}


	void Revive()
	{
		CancelInvoke("CountDown");
		UILose.Show();
		Hide();
		CSharpCallAndroid.Instance.ShowRewardAd("3");
	}


	void Lose()
	{
		CancelInvoke("CountDown");
		Hide();
		UILose.Show();
		CSharpCallAndroid.Instance.ShowInterAd();
	}
}
