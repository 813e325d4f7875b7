/*
 * A stage card on the map screen. Its sibling position (after the first child) gives the stage
 * index. It fills in the preview, level range and name, and dims and marks locked stages.
 * Selecting an unlocked stage stores it in LevelsManager and opens the level list.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnMap : MonoBehaviour
{
    #region Properties
    public Image imgPreview;
    public Image imgLocking;
    public Text txtStageName;
    public Text txtLevelRange;
    public Color clLocking;
    #endregion

    #region Fields
    private Vector3 touchPoint;
    private Vector3 exitPoint;
    /// <summary>
    /// Stage index: this object's sibling position minus one, because sibling 0 is skipped.
    /// </summary>
    private int index = 0;
    #endregion

    #region Methods
    private void OnEnable()
    {
        OnDisplay();
    }

    void OnDisplay()
    {
        if (BackgroundsManager.Instance == null || LevelsManager.Instance == null || imgPreview == null || imgLocking == null || txtStageName == null || txtLevelRange == null)
        {
            return;
        }

        BackgroundsManager backgroundsManager = BackgroundsManager.Instance;
        LevelsManager levelsManager = LevelsManager.Instance;

        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // Sibling 0 is not a stage card, which is why stage indices start at sibling 1.
            if (i == 0)
            {
                continue;
            }

            if (transform.parent.GetChild(i).Equals(transform))
            {
                index = i - 1;
                imgPreview.sprite = backgroundsManager.GetPreviewSprite(index);

                // A stage with no entry in the list, or with no levels, shows no range.
                if (levelsManager.stages.Count <= index || levelsManager.stages[index].levels.Count <= 0)
                {
                    txtLevelRange.text = null;
                }
                else
                {
                    // Shows the global first and last level numbers for the stage. Index 1 with 20
                    // levels per stage and 15 levels gives "21 - 35".
                    txtLevelRange.text = "关卡 " + (index * levelsManager.levelOnStage + 1) + " - " + (index * levelsManager.levelOnStage + levelsManager.stages[index].levels.Count);
                }

                // Unlocked stages (index up to the unlocked stage) show their name at full colour.
                if (index <= levelsManager.GetStageUnlocked())
                {
                    txtStageName.text = levelsManager.stages[index].name;
                    imgPreview.color = Color.white;
                }
                else
                {
                    imgPreview.color = clLocking;
                    // Locked stages that have data still show their name. Indices beyond the stage
                    // list get a fixed placeholder text.
                    if (index <= levelsManager.stages.Count - 1)
                    {
                        txtStageName.text = levelsManager.stages[index].name;
                    }
                    else
                    {
                        txtStageName.text = "敬请期待";
                    }
                }

                // The lock overlay is opaque only for stages past the unlocked one, and
                // transparent otherwise.
                if (index > levelsManager.GetStageUnlocked())
                {
                    imgLocking.color = Color.white;
                }
                else
                {
                    imgLocking.color = Color.clear;
                }
            }
        }
    }

    public void SelectStage()
    {
        if (LevelsManager.Instance == null)
        {
            return;
        }

        LevelsManager levelsManager = LevelsManager.Instance;

        // Locked stages ignore selection. This uses the same comparison as the display, so only
        // stages without the overlay respond.
        if (index > levelsManager.GetStageUnlocked())
        {
            return;
        }

        levelsManager.SelectStage(index);
        UILevel.Show();
    }
    #endregion
}
