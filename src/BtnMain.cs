/*
 * Returns to the main menu from gameplay. It hides any open pause, win or lose dialog, shows a
 * full-screen ad, opens the main UI, and broadcasts GameState.Clear so listeners such as the
 * camera can reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMain : MonoBehaviour
{
    #region Properties

    #endregion

    #region Fields
    private Button mThisButton;
    /// <summary>
    /// Calls GetComponent on every access and updates the cache only when a Button is found.
    /// </summary>
    private Button ThisButton
    {
        get
        {
            if (gameObject.GetComponent<Button>())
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
            // Each dialog is hidden only if its instance exists, so whichever of the three screens
            // is open gets closed.
            if (Dialog<UIPause>.Instance != null)
            {
                UIPause.Hide();
            }
            if (Dialog<UIWin>.Instance != null)
            {
                UIWin.Hide();
            }
            if (Dialog<UILose>.Instance != null)
            {
                UILose.Hide();
            }
            CSharpCallAndroid.Instance.ShowFullAd();
            UIMain.Show();
            // Sent last, after the menu is shown. MainCamera handles Clear by moving back to the
            // origin and restoring its normal orthographic size.
            Eventon<GameState>.Trigger(GameState.Clear);
        });
    }
    #endregion
}
