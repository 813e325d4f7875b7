/*
 * Pause dialog that sets GameManager time to zero when shown and back to originTime when hidden,
 * and shows the selected stage name, level number and preview. Each of its three buttons plays the
 * out animation, then starts a coroutine that waits the animation's length in real time. Resume
 * then hides the dialog, restart raises GameState.None and shows UIReady, and back raises
 * GameState.Clear, hides UIGamePlay and shows UIMain.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIPause : Dialog<UIPause>
{
	UIAnimation mUIAnim;
	public Text txtStageName;
	public Text txtLevel;
	public Image imgStage;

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
		if (Singleton<GameManager>.Instance == null) { return; }
		Singleton<GameManager>.Instance.ChangeTime(0);
	}


	public static void Hide()
	{
		Close();

		if (Singleton<GameManager>.Instance == null) { return; }
		GameManager gameManager = Singleton<GameManager>.Instance;
		gameManager.ChangeTime(gameManager.originTime);
	}


	#endregion
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void OnEnable()
	{
		Display();
	}


	void Display()
	{
		if (txtStageName == null
			|| txtLevel == null
			|| imgStage == null
			|| Singleton<LevelsManager>.Instance == null
			|| Singleton<BackgroundsManager>.Instance == null) { return; }
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		BackgroundsManager backgroundsManager = Singleton<BackgroundsManager>.Instance;

		txtStageName.text = levelsManager.stages[levelsManager.GetStageSelecting()].name;
		// The selected level index is zero-based, so index 0 shows level 1.
		txtLevel.text = "关卡 " + (levelsManager.GetLevelSelecting() + 1);
		imgStage.sprite = backgroundsManager.backgrounds[levelsManager.GetStageSelecting()].preview;
	}


	IEnumerator OnClose(float time)
	{
		// WaitForSecondsRealtime counts unscaled time, so the wait still ends when Time.timeScale
		// is zero.
		yield return new WaitForSecondsRealtime(time);
		Hide();
	}


	IEnumerator OnRestart(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		Eventon<GameState>.Trigger(GameState.None);
		Hide();
		UIReady.Show();
	}


	IEnumerator OnComeBack(float time)
	{
		yield return new WaitForSecondsRealtime(time);
		Eventon<GameState>.Trigger(GameState.Clear);
		UIGamePlay.Hide();
		UIMain.Show();
	}


	public void CloseUI()
	{
		// Without a UIAnimation, the button does nothing.
		if (UIAnim == null)
		{
			return;
		}
		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		StartCoroutine(OnClose(outTime));
	}

	public void Restart()
	{
		if (UIAnim == null)
		{
			return;
		}
		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		StartCoroutine(OnRestart(outTime));


		// The full ad is requested at once, while the restart coroutine is still waiting.
		CSharpCallAndroid.Instance.ShowFullAd();
	}


	public void BackMain()
	{
		if (UIAnim == null)
		{
			return;
		}
		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		StartCoroutine(OnComeBack(outTime));
	}


	#endregion	
}
