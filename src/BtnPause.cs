/*
 * Makes the attached Button open the pause dialog and then request an interstitial ad through the
 * Android bridge.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnPause : MonoBehaviour
{
    #region Fields
    private Button mThisButton;
    /// <summary>
    /// Looks up the Button once and caches it. It is used only at Awake to register the click
    /// handler.
    /// </summary>
    private Button ThisButton
    {
        get
        {
            if (mThisButton == null)
            {
                mThisButton = gameObject.GetComponent<Button>();
            }
            return mThisButton;
        }
    }
    #endregion

    #region Methods
    private void Awake()
    {
        if (ThisButton == null)
        {
            return;
        }

        ThisButton.onClick.AddListener(() => {
            UIPause.Show();
            CSharpCallAndroid.Instance.ShowInterAd();
        });
    }
    #endregion
}
