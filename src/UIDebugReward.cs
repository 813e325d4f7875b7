/*
 * Dialog for testing rewarded ads from AdMob or Unity Ads and printing each outcome as text. While
 * enabled it listens on Eventon<AdStates>.EventStatic and writes a message for Finish, Skipped or
 * Failed. Each show button clears the label first, so the text only reflects the latest attempt.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDebugReward : Dialog<UIDebugReward>
{
    [Header("UI Debug")]
    public Text txtDebugReward;

    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    void OnEnable()
    {
        OnDisplay();
        Eventon<AdStates>.EventStatic += Reward;
    }

    void OnDisable()
    {
        // Matches the subscription in OnEnable so a hidden dialog stops writing results.
        Eventon<AdStates>.EventStatic -= Reward;
    }

    void OnDisplay(string text = null)
    {
        if (txtDebugReward == null)
        {
            return;
        }
        // With no argument the text becomes null, which empties the label.
        txtDebugReward.text = text;
    }

    void Reward(AdStates state)
    {
        switch(state)
        {
            case AdStates.Finish:
                OnDisplay("OnFinish!");
                break;
            case AdStates.Skipped:
                OnDisplay("OnSkipped!");
                break;
            case AdStates.Failed:
                OnDisplay("OnFailed!");
                break;
        }
    }

    public void CloseUI()
    {
        Hide();
    }

    public void ShowAdmobReward()
    {
        OnDisplay();
        AdmobReward.Show(AdmobController.rewardSample);
    }

    public void ShowUnityReward()
    {
        OnDisplay();
        AdUnity.Show();
    }
}
