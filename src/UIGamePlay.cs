/*
 * In-game dialog that sends hook and none button presses as PlayerMove events and shows the star
 * count. It also opens and closes the tutorial overlay, setting GameManager time to zero or back
 * to originTime. It subscribes to GameState events when enabled and unsubscribes only when
 * destroyed, showing or hiding the panel by state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGamePlay : Dialog<UIGamePlay>
{
	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME
	[Header("MY GAME")]

	public GameObject panel;
	public GameObject gameTutorial;
	public Text txtStar;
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


	// button hook
	public void Hook()
	{
		// The move event fires even when the tutorial or GameManager is missing; only closing the
		// tutorial and restoring time are skipped.
		Eventon<PlayerMove>.Trigger(PlayerMove.Hook);

		if (gameTutorial == null || Singleton<GameManager>.Instance == null) { return; }
		GameManager gameManager = Singleton<GameManager>.Instance;
		gameTutorial.SetActive(false);
		gameManager.ChangeTime(gameManager.originTime);
	}

	// button none
	public void None()
	{
		Eventon<PlayerMove>.Trigger(PlayerMove.None);
	}


	// button tutorial
	public void Tutorial()
	{
		if (gameTutorial == null || Singleton<GameManager>.Instance == null) { return; }
		gameTutorial.SetActive(true);
		Singleton<GameManager>.Instance.ChangeTime(0);
	}


	#endregion
	void OnEnable()
	{
		DisplayStar();

		Eventon<GameState>.EventStatic += OnGameStateControl;

		if (gameTutorial == null) { return; }

		gameTutorial.SetActive(false);
	}


	void OnDestroy()
	{
		Eventon<GameState>.EventStatic -= OnGameStateControl;
	}


	// hàm quản lý trạng thái GameState của game
	private void OnGameStateControl(GameState param)
	{
		if (panel == null) { return; }
		// None shows the panel and refreshes the stars, Revive only shows it, and Pause hides it;
		// Start and any other state leave it as it is.
		switch (param)
		{
			case GameState.None:  //trang thai khi bat dau game
				panel.SetActive(true);
				DisplayStar();
				break;
			case GameState.Revive:
				panel.SetActive(true);
				break;
			case GameState.Start:

				break;
			case GameState.Pause:
				panel.SetActive(false);
				break;
		}
	}


	public void DisplayStar()
	{
		if (txtStar == null || Singleton<LevelController>.Instance == null || Singleton<LevelsManager>.Instance == null) { return; }
		LevelController levelController = Singleton<LevelController>.Instance;
		LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
		// Reads as stars collected over the level's total, for example 2/3.
		txtStar.text = levelController.GetStar() + "/" + levelsManager.levelStar;
	}
}
