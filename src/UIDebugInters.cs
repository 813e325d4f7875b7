/*
 * Dialog used for interstitial tests; closing it reports Skipped to AdController before hiding.
 */
using UnityEngine;

public class UIDebugInters : Dialog<UIDebugInters>
{
    public static void Show()
    {
        Open();
    }

    public static void Hide()
    {
        Close();
    }

    public void CloseUI()
    {
        AdController.OnAdState(AdStates.Skipped);
        Hide();
    }
}
