/*
 * A remove-ads button that hides itself when PurchasingManager reports the status "Removed".
 * Otherwise it starts the remove-ads purchase on click.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnRemoveAd : MonoBehaviour
{
    #region Methods
    private void OnEnable()
    {
        if (PurchasingManager.Instance == null || !gameObject.GetComponent<Button>())
        {
            return;
        }
        PurchasingManager purchase = PurchasingManager.Instance;
        // The check runs on every enable, so the button disappears once the stored status becomes
        // "Removed".
        if (purchase.GetAdStatus().Equals("Removed"))
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);

        // Clears existing listeners first, so repeated enables leave a single purchase handler.
        gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        gameObject.GetComponent<Button>().onClick.AddListener(() => {
            purchase.BuyRemoveAd();
            // The button is hidden right after the purchase call, without waiting for its result.
            gameObject.SetActive(false);
        });

    }
    #endregion
}
