/*
 * Level-select dialog for the selected stage. Each enable fills the stage name, level range and
 * preview from LevelsManager and BackgroundsManager and creates one BtnLevel per level in that
 * stage. It also hooks the close button to play the out animation before CloseUI runs. Init
 * changes nothing if a manager or a referenced UI piece is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevel : Dialog<UILevel>
{
	UIAnimation mUIAnim;
	public Transform buttonGrid;
	public BtnLevel button;

	public Text txtStageName;
	public Text txtLevelRange;
	public Image imgPreview;

	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME


	#endregion
	public Button btnClose;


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
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void CloseUI()
	{
		// Cancels other pending CloseUI invokes before closing.
		CancelInvoke("CloseUI");
		Hide();
	}


	void OnEnable()
	{
		Init();

		if (btnClose == null) { return; }
		btnClose.onClick.AddListener(() =>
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


	void Init()
	{
		if (Singleton<LevelsManager>.Instance == null
			|| Singleton<BackgroundsManager>.Instance == null
			|| button == null
			|| buttonGrid == null
			|| txtStageName == null
			|| txtLevelRange == null
			|| imgPreview == null) { return; }
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		BackgroundsManager backgroundsManager = Singleton<BackgroundsManager>.Instance;

		// thiết lập thông số stage
		txtStageName.text = levelsManager.stages[levelsManager.GetStageSelecting()].name;
		// Levels are numbered across stages: with stage index 1, levelOnStage 20 and 20 levels in
		// the stage, this gives 21 - 40.
		txtLevelRange.text = "关卡 " 
			+ (levelsManager.GetStageSelecting() * levelsManager.levelOnStage + 1)
			+ " - "
			+ (levelsManager.GetStageSelecting() * levelsManager.levelOnStage + levelsManager.stages[levelsManager.GetStageSelecting()].levels.Count);
		// Backgrounds are indexed by the same stage index as stages.
		imgPreview.sprite = backgroundsManager.backgrounds[levelsManager.GetStageSelecting()].preview;

		int levelNumber = levelsManager.stages[levelsManager.GetStageSelecting()].levels.Count;
		for (int i = 0; i < levelNumber; i++)
		{
			Instantiate(button, buttonGrid);
		}
	}
	#endregion	
}
