/*
 * Loading dialog that fills a progress image in timed steps. When it is full, it either opens
 * UIMain or starts the first game, depending on the tutorial reward flag, and then hides itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoading : Dialog<UILoading>
{
	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	public Image imgProgress;
	public float progress = 0.05f;
	#endregion




	/** Hàm khởi tạo và hàm tĩnh **/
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
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void OnEnable()
	{
		if (imgProgress == null) { return; }
		imgProgress.fillAmount = 0f;
		OnProgress();
	}


	private void StartFirstGame()
	{
		if (Singleton<LevelsManager>.Instance == null) { return; }
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		levelsManager.SelectStage(levelsManager.GetStageUnlocked());
		levelsManager.GoCampaignLevel(levelsManager.GetLevelAtStage());
	}


	private void IsGameTutorial()
	{
		if (Singleton<TutorialsManager>.Instance == null) { return; }
		// UIMain opens only when isReward is set; otherwise the current level of the unlocked
		// stage starts.
		if (Singleton<TutorialsManager>.Instance.GetData().isReward)
		{
			UIMain.Show();
		}
		else
		{
			StartFirstGame();
		}

		Hide();
	}


	void OnProgress()
	{
		if (imgProgress == null) { return; }
		// Each step adds progress and waits progress*2 seconds, so 0.05 gives about 20 steps of
		// 0.1 s, roughly two seconds.
		imgProgress.fillAmount += progress;
		if (imgProgress.fillAmount >= 1)
		{
			CancelInvoke("OnProgress");
			IsGameTutorial();
		}
		else
		{
			Invoke("OnProgress", progress * 2f);
		}
	}
	#endregion	
}
