/*
 * Swaps this object's sprite for the background of the selected campaign stage. It asks
 * LevelsManager for the stage index and asks BackgroundsManager for the sprite at that index.
 */
using UnityEngine;

public class Background : MonoBehaviour
{
    #region Properties
    private SpriteRenderer mThisRenderer;
    /// <summary>
    /// Looks up the SpriteRenderer once on first access and caches it. Later reads return the
    /// cached component.
    /// </summary>
    private SpriteRenderer ThisRenderer
    {
        get
        {
            if (mThisRenderer == null)
            {
                mThisRenderer = gameObject.GetComponent<SpriteRenderer>();
            }
            return mThisRenderer;
        }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Does nothing unless both managers and the renderer exist, so calling it early leaves the
    /// current sprite unchanged.
    /// </summary>
    public void OnBackgroundCampaig()
    {
        if (BackgroundsManager.Instance == null || LevelsManager.Instance == null || ThisRenderer == null)
        {
            return;
        }

        BackgroundsManager backgroundsManager = BackgroundsManager.Instance;
        int index = LevelsManager.Instance.GetStageSelecting();

        ThisRenderer.sprite = backgroundsManager.GetBackgroundSprite(index);
    }
    #endregion
}
