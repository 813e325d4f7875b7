/*
 * Shop dialog that shows a banner ad while open and hides it on close. Each enable hooks the close
 * button to play the out animation and call CloseUI after the animation's length. It then creates
 * one product item in the grid per package reported by PurchasingManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIAP : Dialog<UIIAP>
{
	UIAnimation mUIAnim;
	public IAPProduct product;
	public Transform grid;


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


	/** Khai báo class, enum, struct... của game tại đây **/
	#region MY_GAME


	#endregion




	/** Hàm khởi tạo + Hàm tĩnh **/
	#region CONSTRUCTOR_METHOD
	public static void Show()
	{
		Open();
		AdmobBanner.Show(AdmobController.bannerSample);
	}


	public static void Hide()
	{
		Close();
		AdmobBanner.Hide(AdmobController.bannerSample);
	}


	#endregion
	/** Các hàm riêng lẻ của lớp **/
	#region SINGLE_METHOD
	void OnEnable()
	{
		Init();
	}


	void CloseUI()
	{
		// Cancels any further pending CloseUI invokes, such as those from repeated close clicks,
		// before closing.
		CancelInvoke("CloseUI");
		Hide();
	}


	void Init()
	{
		if (btnClose != null)
		{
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

		if (PurchasingManager.Instance == null || product == null || grid == null) { return; }
		PurchasingManager purchasingManager = PurchasingManager.Instance;

		// add packages
		int length = purchasingManager.GetLenght();
		for (int i = 0; i < length; i++)
		{
			Instantiate(product, grid);
		}
	}
	#endregion	
}
