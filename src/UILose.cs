/*
 * Lose dialog. On enable it shows or hides the shop object by IsHideReward, shows a native ad
 * under nativeRoot, plays a sound and wires the replay button. It also passes the level's star
 * count to StarManager and colours the stars by it. Replay plays the out animation and requests a
 * replay ad; after the animation's length it raises GameState.None and swaps to UIReady.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILose : Dialog<UILose>
{
	UIAnimation mUIAnim;
	public Transform nativeRoot;
	public Button btnReplay;
	public Image[] stars;
	public Color clStarOn;
	public Color clStarOff;

	public GameObject shopGo;

	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	#endregion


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
		if (CSharpCallAndroid.Instance.IsHideReward() == 1)
		{
			shopGo.SetActive(false);
		}
		else
		{
			shopGo.SetActive(true);
		}

		UseNative();
		Sound();

		if (btnReplay != null)
		{
			btnReplay.onClick.AddListener(CloseUI);
		}

		if (Singleton<LevelController>.Instance == null || Singleton<StarManager>.Instance == null) { return; }
		LevelController levelController = Singleton<LevelController>.Instance;
		Singleton<StarManager>.Instance.SetStar(levelController.GetStar());

		for (int i = 0; i < stars.Length; i++)
		{
			// Null slots in the array are skipped.
			if (stars[i] == null) { continue; }
			// Stars below the earned count are on: with 2 stars, indices 0 and 1 use clStarOn and
			// the rest clStarOff; with 0, all are off.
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


	void UseNative()
	{
		if (nativeRoot == null || AdNativeController.Instance == null) { return; }
		AdNativeController nativeController = AdNativeController.Instance;
		NativeOrders orders = new NativeOrders()
		{
			kind = NativeKind.Dynamic,
			parent = nativeRoot,
			delay = 0.2f,
		};

		nativeController.Show(orders);
	}


	void Sound()
	{
		if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null) { return; }
		AudiosManager audiosManager = AudiosManager.Instance;
		SoundsManager soundsManager = Singleton<SoundsManager>.Instance;
		audiosManager.Play(AudioKind.Effect, soundsManager.sfxSwipe, false);
	}


	#region SINGLE_METHOD
	private void Replay()
	{
		CancelInvoke("Replay");
		Eventon<GameState>.Trigger(GameState.None);
		Hide();
		UIReady.Show();
	}


	private void CloseUI()
	{
		if (UIAnim == null)
		{
			return;
		}

		UIAnim.OutAnimation();
		float outTime = UIAnim.GetOutLength();
		// The ad call below runs at once, not after the animation.
		Invoke("Replay", outTime);

		CSharpCallAndroid.Instance.ShowReplayAd();
	}
	#endregion
}
