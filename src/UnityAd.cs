/*
 * Base class that starts Unity Ads in test mode on Start and offers two show methods, one for the
 * default placement and one for the rewarded placement in rewardId. Each method logs whether ads
 * are supported, initialized and ready, but only the readiness check stops the show. Only the
 * rewarded show passes a result callback, and HandleShowResult logs Finished, Skipped or Failed.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public abstract class UnityAd : MonoBehaviour
{
    private string gameId = "1234567"; // AndroidGameId
    private string rewardId = "rewardedVideo"; // AndroidRewardedVideo

    void Start()
    {
        InitializeAppId();
    }

    void InitializeAppId()
    {
        // The second argument turns on test mode.
        Advertisement.Initialize(gameId, true);
    }

    public void ShowDefaultAd()
    {
        // The support and initialization checks only log; neither of them stops the show.
        if ((Advertisement.isSupported) == false)
        {
            Debug.Log("Ads not supported");
        }
        else
        {
            Debug.Log("Ads supported!!!");
        }

        if (Advertisement.isInitialized == false)
        {
            Debug.Log("Ads not initialized");
        }
        else
        {
            Debug.Log("Ads initialized!!!");
        }

        if (Advertisement.IsReady() == false)
        {
            Debug.Log("Ads not ready for default placement");
            return;
        }
        else
        {
            Debug.Log("Ads ready for default placement!!!");
        }

        // Called with no placement id, so the default placement is shown with no result callback.
        Advertisement.Show();
    }

    public void ShowRewardedAd()
    {
        if ((Advertisement.isSupported) == false)
        {
            Debug.Log("Ads not supported");
        }
        else
        {
            Debug.Log("Ads supported!!!");
        }

        if (Advertisement.isInitialized == false)
        {
            Debug.Log("Ads not initialized");
        }
        else
        {
            Debug.Log("Ads initialized!!!");
        }

        // Readiness is the only check here that stops the rewarded show.
        if (Advertisement.IsReady(rewardId) == false)
        {
            Debug.Log(string.Format("Ads not ready for placement '{0}'", rewardId));
            return;
        }

        // A new ShowOptions is created on every call, so each show gets its own result callback.
        var options = new ShowOptions { resultCallback = HandleShowResult };
        Advertisement.Show(rewardId, options);
    }

    void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                {
                    Debug.Log("The ad was successfully shown.");
                    break;
                }
            case ShowResult.Skipped:
                {
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                }

            case ShowResult.Failed:
                {
                    // Only a failed show is logged as an error; Finished and Skipped are logged as
                    // plain messages.
                    Debug.LogError("The ad failed to be shown.");
                    break;
                }
        }
    }
}
