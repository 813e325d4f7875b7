/*
 * Shows the inventory coin count in this object's Text, filling it on enable and refreshing it on
 * each Inventory OnEventDisplay while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class TxtCoin : MonoBehaviour
{
	private Text mText;

	private Text Text
	{
		get
		{
			// Looks up the Text once and caches it for later reads.
			if (mText == null)
			{
				mText = gameObject.GetComponent<Text>();
			}
			return mText;
		}
	}


	private void OnEnable()
	{
		Inventory.OnEventDisplay += Reload;

		// Lấy data lưu trữ
		if (Singleton<Inventory>.Instance == null) { return; }
		Inventory inventory = Singleton<Inventory>.Instance;
		Text.text = inventory.GetCoin().ToString();
	}


	private void Reload()
	{
		if (Singleton<Inventory>.Instance == null) { return; }
		Inventory inventory = Singleton<Inventory>.Instance;
		Text.text = inventory.GetCoin().ToString();
	}


	private void OnDisable()
	{
		Inventory.OnEventDisplay -= Reload;
	}
}
