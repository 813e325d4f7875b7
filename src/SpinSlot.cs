/*
 * A fortune-wheel slot that shows the reward at its own sibling position. It takes the sprite and
 * value from FortunesManager.rewards at that index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinSlot : MonoBehaviour
{
    #region Properties
    public Image imgSlot;
    public Text txtValue;
    #endregion

    #region Methods
    private void OnEnable()
    {
        OnDisplay();
    }

    void OnDisplay()
    {
        if (FortunesManager.Instance == null)
        {
            return;
        }
        FortunesManager wheelsManager = FortunesManager.Instance;
        // No rewards or no siblings means nothing to display, so the slot keeps its current
        // content.
        if (wheelsManager.rewards.Length == 0 || transform.parent.childCount <= 0)
        {
            return;
        }

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // The sibling index is used directly as the reward index. Slot i shows rewards[i], so
            // the reward list needs at least as many entries as there are slots.
            if (transform.parent.GetChild(i).Equals(transform))
            {
                if (imgSlot == null || txtValue == null)
                {
                    continue;
                }

                imgSlot.sprite = wheelsManager.rewards[i].sprPreview;
                txtValue.text = wheelsManager.rewards[i].value.ToString();
            }
        }
    }
    #endregion
}
