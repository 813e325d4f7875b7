/*
 * Win dialog: each time it is enabled it hooks the next button to the next-level ad, collects the
 * level reward, records the level's stars and colours the star images. The ad's answer clears the
 * game and plays the out animation. Once that ends, the dialog hides and opens the next campaign
 * level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWin : Dialog<UIWin>
{
	UIAnimation mUIAnim;
	public Button btnNext;
	public Image[] stars;
	public Color clStarOn;
	public Color clStarOff;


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
		if (btnNext != null)
		{
			btnNext.onClick.AddListener(CSharpCallAndroid.Instance.ShowNextAd);
		}

		if (Singleton<LevelsManager>.Instance != null && Singleton<Inventory>.Instance != null)
		{
			Singleton<Inventory>.Instance.Collect(Singleton<LevelsManager>.Instance.levelReward);
		}

		if (Singleton<LevelController>.Instance == null || Singleton<StarManager>.Instance == null) { return; }
		LevelController levelController = Singleton<LevelController>.Instance;
		Singleton<StarManager>.Instance.SetStar(levelController.GetStar());

		for (int i = 0; i < stars.Length; i++)
		{
			if (stars[i] == null) { continue; }
			// Star i is lit when i is below the star count. With GetStar() returning 2, stars 0
			// and 1 take clStarOn and the rest take clStarOff.
			if (i <= levelController.GetStar() - 1)
			{
				stars[i].color = clStarOn;
			}
			else
			{
				stars[i].color = clStarOff;
			}
		}
	}


	#region SINGLE_METHOD
	// the activity's answer to the next-level ad
	public void NextCallBack()
	{
		Eventon<GameState>.Trigger(GameState.Clear);

		if (UIAnim == null)
		{
			return;
		}

		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		// Next runs by name once the out animation's length has passed, so the dialog closes only
		// after the animation finishes. Without a UIAnimation the dialog stays open.
		Invoke("Next", outTime);
	}


	private void Next()
	{
		// Drops any other pending Next, so a repeated callback loads only one level.
		CancelInvoke("Next");
		Hide();

		if (Singleton<LevelsManager>.Instance == null) { return; }
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		levelsManager.NextLevel();
		levelsManager.GoCampaignLevel(levelsManager.GetLevelSelecting());
	}
	#endregion
}
