/*
 * Starts Unity Ads in test mode when the component is enabled and shows the "rewardedVideo"
 * placement, turning its outcome into AdController states. Show always reports Show first, then
 * reports Failed and stops if AdController says there is no connection or the placement is not
 * ready. Otherwise the shared ShowOptions sends the player's result back through OnResultHandle,
 * which reports it as Skipped, Finish or Failed.
 * Instance finds the scene's AdUnity on first use and keeps it.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdUnity : MonoBehaviour
{
    public string unityGameId = "1234567";
    public static AdUnity Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AdUnity>();
            }
            return mInstance;
        }
    }
    private static AdUnity mInstance;
    private static ShowOptions options;
    public static ShowOptions optionsHandle
    {
        get
        {
            if (options == null)
            {
                // Built once on first access and reused for every later Show call.
                options = new ShowOptions()
                {
                    resultCallback = OnResultHandle
                };
            }
            return options;
        }
    }

    private void OnEnable() {
        Init(unityGameId);
    }

    static void Init(string idParam) {
        // The second argument turns on Unity Ads test mode.
        Advertisement.Initialize(idParam, true);
    }

    static void OnResultHandle(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Skipped:
                AdController.OnAdState(AdStates.Skipped); break;
            case ShowResult.Finished:
                AdController.OnAdState(AdStates.Finish); break;
            case ShowResult.Failed:
                AdController.OnAdState(AdStates.Failed); break;
        }
    }

    public static void Show()
    {
        AdController.OnAdState(AdStates.Show);
        if (AdController.IsConnecting() == false)
        {
            AdController.OnAdState(AdStates.Failed);
            return;
        }
        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo", optionsHandle);
            return;
        }
        AdController.OnAdState(AdStates.Failed);
    }
}
