/*
 * Main menu dialog with a snapping stage bar and a page label. Show opens it and shows or hides
 * the addCoin, zhuanpanAD and shop objects by IsHideReward. Each enable snaps the bar to the last
 * unlocked stage, and the label follows later snaps while the dialog is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIMain : Dialog<UIMain>
{
	int currentPage;
	float maxPage;

	public SnapBar snapRect;
	public Text txtPage;
	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	#endregion

	public GameObject addCoinGO;
	public GameObject zhuanpanADGo;
	public GameObject shopGo;



	#region CONSTRUCTOR_METHOD
	// Hàm init method
	public static void Show()
	{
		Open();
		if (CSharpCallAndroid.Instance.IsHideReward() == 1)
		{
			HideGO();
		}
		else
		{
			ShowGO();
		}
	}


	private static void HideGO()
	{
		Instance.addCoinGO.SetActive(false);
		Instance.zhuanpanADGo.SetActive(false);
		Instance.shopGo.SetActive(false);
	}


	private static void ShowGO()
	{
		Instance.addCoinGO.SetActive(true);
		Instance.zhuanpanADGo.SetActive(true);
		Instance.shopGo.SetActive(true);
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
		SnapBar.EventSnap += SnapDisplay;

		if (snapRect == null || Singleton<LevelsManager>.Instance == null) { return; }
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		snapRect.SetSnapIndex(levelsManager.GetStageUnlocked());

		OnPageDisplay();
	}

	void OnDisable()
	{
		SnapBar.EventSnap -= SnapDisplay;
	}

	void SnapDisplay(bool isstatus)
	{
		// Only a true status refreshes the label; false is ignored.
		if (isstatus == false) { return; }
		OnPageDisplay();
	}


	void OnPageDisplay()
	{
		if (txtPage == null || snapRect == null) { return; }
		// The snap index is zero-based, so index 0 of 5 pages reads 1 / 5.
		txtPage.text = (snapRect.GetSnapIndex() + 1) + " / " + snapRect.contentNumber;
	}
	#endregion
}
