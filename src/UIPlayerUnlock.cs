/*
 * Dialog shown for the equipped player base. On each enable it wires the shop and close buttons to
 * Hide, shows the base's preview sprite and plays its animation, sets the tutorial hint and plays
 * a cheer sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerUnlock : Dialog<UIPlayerUnlock>
{
	Animator mAnim;
	public Image imgPreview;
	public Button btnShop;
	public Button btnClose;
	public GameObject gameTutorial;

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
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void OnEnable()
	{
		Init();
		Sound();
	}


	void Init()
	{
		if (btnShop != null)
		{
			btnShop.onClick.AddListener(Hide);
			// The shop button is hidden when a UIShop dialog instance exists.
			if (Dialog<UIShop>.Instance != null)
			{
				btnShop.gameObject.SetActive(false);
			}
		}

		if (btnClose != null)
		{
			btnClose.onClick.AddListener(Hide);
		}

		if (Singleton<PlayersManager>.Instance == null || imgPreview == null) { return; }
		PlayersManager playersManager = Singleton<PlayersManager>.Instance;

		// setup info base
		imgPreview.sprite = playersManager.bases[playersManager.GetEquiptingIndex()].sprPreview;
		imgPreview.SetNativeSize();
		// The sprite is set to native size first, then given a fixed 3x scale on x and y.
		imgPreview.transform.localScale = new Vector3(3f, 3f);

		// set aniamtion
		Anim.Play(playersManager.bases[playersManager.GetEquiptingIndex()].name);

		// nếu chưa xem tutorial
		if (Singleton<TutorialsManager>.Instance == null || gameTutorial == null) { return; }
		// The hint is cleared first and shown again only when the tutorial reward flag is false.
		gameTutorial.SetActive(false);
		if (Singleton<TutorialsManager>.Instance.GetData().isReward == true) { return; }
		gameTutorial.SetActive(true);
	}


	void Sound()
	{
		if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null) { return; }
		AudiosManager audiosManager = AudiosManager.Instance;
		SoundsManager soundsManager = Singleton<SoundsManager>.Instance;
		audiosManager.Play(AudioKind.Effect, soundsManager.sfxCheering, false);
	}


	#endregion	


	// components method

	Animator Anim
	{
		// Reads the Animator from imgPreview, not from this object; it stays null if none is
		// found.
		get
		{
			if (imgPreview != null && imgPreview.GetComponent<Animator>())
			{
				mAnim = imgPreview.GetComponent<Animator>();
			}

			return mAnim;
		}
	}
}
