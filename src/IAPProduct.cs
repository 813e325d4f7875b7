/*
 * A shop entry for one purchasable product. Its sibling position picks the product in
 * PurchasingManager. It shows the preview, value and localized price, and its call-to-action
 * button requests a reward ad.
 */
using UnityEngine;
using UnityEngine.UI;

public class IAPProduct : MonoBehaviour
{
    #region Properties
    public Image imgPreview;
    public Text txtValue;
    public Text txtPrice;
    public Button btnCTA;
    #endregion

    #region Fields
    /// <summary>
    /// Sibling position, used as the index into PurchasingManager's products and localized prices.
    /// </summary>
    private int index = 0;
    #endregion

    #region Methods
    private void OnEnable()
    {
        Display();
        if (btnCTA == null)
        {
            return;
        }
        btnCTA.onClick.AddListener(Buy);
    }

    void Display()
    {
        if (PurchasingManager.Instance == null)
        {
            return;
        }
        PurchasingManager purchase = PurchasingManager.Instance;
        for (int i = 0; i < transform.parent.childCount; i ++)
        {
            if (transform.parent.GetChild(i).Equals(transform))
            {
                index = i;
            }
        }

        // Sets the preview only when both the product sprite and the Image exist. SetNativeSize
        // then sizes the image to the sprite.
        if (purchase.products[index].sprPreview != null && imgPreview != null)
        {
            imgPreview.sprite = purchase.products[index].sprPreview;
            imgPreview.SetNativeSize();
        }

        if (txtValue != null)
        {
            txtValue.text = "+" + purchase.products[index].value;
        }

        if (txtPrice != null)
        {
            txtPrice.text = purchase.GetLocalizedPrice(index);
        }
    }

    /// <summary>
    /// Requests the reward ad with the code "4" through the Android bridge. The selected product
    /// index is not passed.
    /// </summary>
    public void Buy()
    {
        CSharpCallAndroid.Instance.ShowRewardAd("4");
    }
    #endregion
}
