/*
 * Pre-level dialog that shows the selected stage name, level number and preview. On enable it
 * places a native banner ad under nativeRoot once the tutorial reward flag is set. Its ready
 * button raises GameState.Start and hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIReady : Dialog<UIReady>
{
	public Transform nativeRoot;
	public Button btnReady;
	public Text txtStageName;
	public Text txtLevel;
	public Image imgStage;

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
	void OnEnable()
	{
		Display();
		UseNative();

		if (btnReady == null) { return; }
		btnReady.onClick.AddListener(() =>
		{
			// The Start event is raised before the dialog hides.
			Eventon<GameState>.Trigger(GameState.Start);
			Hide();
		});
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
		// The level index is zero-based, so index 4 shows level 5.
		txtLevel.text = "关卡 " + (levelsManager.GetLevelSelecting() + 1);
		imgStage.sprite = backgroundsManager.backgrounds[levelsManager.GetStageSelecting()].preview;
	}


	void UseNative()
	{
		if (nativeRoot == null || AdNativeController.Instance == null || Singleton<TutorialsManager>.Instance == null) { return; }
		AdNativeController nativeController = AdNativeController.Instance;

		// No banner is shown before the tutorial reward flag is set.
		if (Singleton<TutorialsManager>.Instance.GetData().isReward == false) { return; }
		NativeOrders orders = new NativeOrders()
		{
			kind = NativeKind.Banner,
			parent = nativeRoot,
			delay = 0.2f,

		};

		nativeController.Show(orders);
	}
}
