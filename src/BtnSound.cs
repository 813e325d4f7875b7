/*
 * A sound toggle. On enable it reads the background audio source's mute flag to choose the on or
 * off sprite. Each click tells AudiosManager to invert all audio and flips the local flag to swap
 * the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSound : MonoBehaviour
{
    #region Properties
    public Sprite sprOn;
    public Sprite sprOff;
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
    /// <summary>
    /// Local copy of the mute state. It is synced from the background source on enable and then
    /// flipped on each click instead of being read again.
    /// </summary>
    private bool isMute = false;
    #endregion

    #region Methods
    private void OnEnable()
    {
        if (AudiosManager.Instance == null || ThisButton == null)
        {
            return;
        }
        // Only the background source is read. The button's state follows that source alone.
        isMute = AudiosManager.Instance.background.mute;
        if (!isMute)
        {
            // If the sprite for the current state is unassigned, the method returns before the
            // click listener is registered.
            if (sprOn == null)
            {
                return;
            }
            ThisButton.image.sprite = sprOn;
        }
        else
        {
            if (sprOff == null)
            {
                return;
            }
            ThisButton.image.sprite = sprOff;
        }

        // Clears existing listeners first, so enabling the object again does not stack toggles.
        ThisButton.onClick.RemoveAllListeners();
        ThisButton.onClick.AddListener(() => {
            AudiosManager.Instance.OnAudioInverse(AudioKind.All);
            isMute = !isMute;
            if (!isMute)
            {
                if (sprOn == null)
                {
                    return;
                }
                ThisButton.image.sprite = sprOn;
            }
            else
            {
                if (sprOff == null)
                {
                    return;
                }
                ThisButton.image.sprite = sprOff;
            }
        });
    }
    #endregion
}
