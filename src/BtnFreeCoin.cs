/*
 * A free-coin button that shows a random coin amount and, when pressed, shows a reward ad. When
 * the ad reports Finish, it opens the coin dialog with doubling enabled, grants the shown amount,
 * and rolls a new amount.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnFreeCoin : MonoBehaviour
{
    #region Properties
    public Text txtReward;
    /// <summary>
    /// Only the first and last entries are used, as the bounds of the random reward.
    /// </summary>
    public int[] values;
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
    private int reward = 0;
    #endregion

    #region Methods
    private void OnEnable()
    {
        Init();

        if (ThisButton == null)
        {
            return;
        }

        // Clears existing listeners first, so enabling the object again does not stack click
        // handlers.
        ThisButton.onClick.RemoveAllListeners();
        ThisButton.onClick.AddListener(() => {
            AdmobReward.Show(AdmobController.rewardSample);
            Eventon<AdStates>.EventDynamic += delegate (AdStates states)
            {
                // Ad state changes other than Finish are ignored. The coins are granted only after
                // the ad completes.
                if (!states.Equals(AdStates.Finish))
                {
                    return;
                }
                UIGetCoin.Show();
                Dialog<UIGetCoin>.Instance.EnableX2(true);
                Dialog<UIGetCoin>.Instance.GetCoin(reward);
                // Rolls a fresh amount for the next press after the current one has been granted.
                Init();
            };
        });
    }

    void Init()
    {
        if (values.Length == 0 || txtReward == null)
        {
            return;
        }
        // Unity's integer Random.Range excludes its upper bound. With values {10, 20, 50}, the
        // reward falls in 10–49.
        reward = Random.Range(values[0], values[values.Length - 1]);
        txtReward.text = "+" + reward;
    }
    #endregion
}
