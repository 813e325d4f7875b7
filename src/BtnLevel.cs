/*
 * A level-select button. It finds its level number from its position among its siblings and picks
 * a locked, unlocked or current sprite from the stage progress. It colours its stars from the
 * saved star count and, when clicked, starts that campaign level and closes the level and main
 * menus.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnLevel : MonoBehaviour
{
    #region Properties
    public Text txtLevel;
    public Sprite sprUnlocked;
    public Sprite sprStaying;
    public Sprite sprLocking;
    public Image[] stars;
    public Color clStarOn;
    public Color clStarOff;
    #endregion

    #region Fields
    private Button mThisButton;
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
    /// <summary>
    /// Zero-based sibling position, used as the level index within the selected stage.
    /// </summary>
    private int index = 0;
    #endregion

    #region Methods
    private void OnEnable()
    {
        DisplayLevel();
        if (ThisButton == null)
        {
            return;
        }
        // Removes the listener before adding it, so the handler stays registered once across
        // repeated enables.
        ThisButton.onClick.RemoveListener(ChooseLevel);
        ThisButton.onClick.AddListener(ChooseLevel);
    }
    /// <summary>
    /// With isStatus true, the first N stars are lit, where N is the saved star count for this
    /// stage and level. With isStatus false, every star is made transparent.
    /// </summary>
    private void DisplayStar(bool isStatus)
    {
        if (isStatus)
        {
            if (StarManager.Instance == null || LevelsManager.Instance == null)
            {
                return;
            }

            StarManager starManager = StarManager.Instance;
            LevelsManager levelsManager = LevelsManager.Instance;
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i] == null)
                {
                    continue;
                }

                int value = starManager.GetStar(levelsManager.GetStageSelecting(), index);
                // With value 2 and three stars, stars 0 and 1 use clStarOn and star 2 uses
                // clStarOff. A value of 0 leaves all of them off.
                if (i <= value - 1)
                {
                    stars[i].color = clStarOn;
                }
                else
                {
                    stars[i].color = clStarOff;
                }
            }
        }
        else
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (stars[i] == null)
                {
                    continue;
                }

                stars[i].color = Color.clear;
            }
        }
    }

    void DisplayLevel()
    {
        if (transform.parent == null || LevelsManager.Instance == null)
        {
            return;
        }

        LevelsManager levelsManager = LevelsManager.Instance;

        // The last sibling that matches wins. Since only this transform can match, index ends up
        // as its own sibling position.
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            if (transform.parent.GetChild(i).Equals(transform))
            {
                index = i;
            }
        }

        // Only the furthest-reached stage (or later) has locked levels. Earlier stages take the
        // else branch, where every level is shown unlocked.
        if (levelsManager.GetStageSelecting() >= levelsManager.GetStageUnlocked())
        {
            // Levels past the current progress point are locked: no number, the lock sprite, not
            // clickable, and stars hidden.
            if (index > levelsManager.GetLevelAtStage())
            {
                txtLevel.text = null;
                ThisButton.image.sprite = sprLocking;
                ThisButton.interactable = false;
                DisplayStar(false);
            }
            else
            {
                // Turns the stage and position into a global level number. Stage 2 with 20 levels
                // per stage and index 4 gives 2*20+4+1 = 45.
                txtLevel.text = (levelsManager.GetStageSelecting() * levelsManager.levelOnStage + index + 1).ToString();

                if (index < levelsManager.GetLevelAtStage())
                {
                    ThisButton.image.sprite = sprUnlocked;
                }
                else if (index == levelsManager.GetLevelAtStage())
                {
                    // The level at the progress point gets the current-level sprite, while earlier
                    // levels get the unlocked sprite.
                    ThisButton.image.sprite = sprStaying;
                }

                ThisButton.interactable = true;
                DisplayStar(true);
            }
        }
        else
        {
            txtLevel.text = (levelsManager.GetStageSelecting() * levelsManager.levelOnStage + index + 1).ToString();
            ThisButton.image.sprite = sprUnlocked;
            ThisButton.interactable = true;
            DisplayStar(true);
        }
    }

    void ChooseLevel()
    {
        if (LevelsManager.Instance == null)
        {
            return;
        }

        // Starts the level by its in-stage index. The selected stage is kept by LevelsManager.
        LevelsManager.Instance.GoCampaignLevel(index);
        UILevel.Hide();
        UIMain.Hide();
    }
    #endregion
}
