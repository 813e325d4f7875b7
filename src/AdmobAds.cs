/*
 * Base class for AdMob ad handling: on Start it reads the app id, then runs request steps for a
 * banner, an interstitial, a rewarded video and a native ad, in that order. The event handlers
 * below write their event name to the console with print, and the native loaded handler also
 * records that a native ad arrived. Showing a rewarded video goes back through its request step.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public abstract class AdmobAds : MonoBehaviour
{
    /// <summary>
    /// Starts false and is set only by HandleUnifiedNativeAdLoaded; nothing here resets it.
    /// </summary>
    private bool isUnifiedNativeAdLoaded = false;

    void Start()
    {
        // The app id step runs before any request.
        InitializeAppId();
        RequestBanner();
        RequestInterstitial();
        RequestRewardBasedVideo();
        RequestUnifiedNativeAd();
    }

    void InitializeAppId()
    {
        // The id returned by RegistryAppID is not stored or passed on here.
        RegistryAppID();
    }

    string RegistryAppID()
    {
        return "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    }

    void RequestBanner()
    {
    }

    void OnDestroyBannerView()
    {
    }

    void RequestInterstitial()
    {
    }

    void ShowInterstitial()
    {
    }

    void OnDestroyInterstitial()
    {
    }

    void RequestRewardBasedVideo()
    {
    }

    void ShowRewardBaseVideo()
    {
        // Showing a rewarded video runs only its request step.
        this.RequestRewardBasedVideo();
    }

    void RequestUnifiedNativeAd()
    {
    }

    public void RegisterIconImageGameObject(GameObject objParam)
    {
    }

    public void FilterIconImageGameObject(GameObject objParam)
    {
    }

    /// <summary>
    /// Builds a black, centre-anchored TextMesh object with a BoxCollider at the scene origin; the
    /// object is not kept, named or returned.
    /// </summary>
    void CreateObjectWithHeadline()
    {
        GameObject objCube = new GameObject();
        objCube.AddComponent<TextMesh>();
        objCube.GetComponent<TextMesh>().characterSize = 0.5f;
        objCube.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
        objCube.GetComponent<TextMesh>().color = new Color(0, 0, 0);
        objCube.AddComponent<BoxCollider>();
    }

    /// <summary>
    /// Banner and interstitial lifecycle handlers; each only logs its event name through
    /// MonoBehaviour.print.
    /// </summary>
    private void HandleOnAdLeavingApplication(object sender, System.EventArgs e)
    {
        print("HandleAdLeavingApplication event received");
    }

    private void HandleOnAdClosed(object sender, System.EventArgs e)
    {
        print("HandleAdClosed event received");
    }

    private void HandleOnAdOpened(object sender, System.EventArgs e)
    {
        print("HandleAdOpened event received");
    }

    private void HandleOnAdFailedToLoad(object sender)
    {
    }

    private void HandleOnAdLoaded(object sender, System.EventArgs e)
    {
        print("HandleAdLoaded event received");
    }

    /*-------------------------------------------Reward Video-------------------------------------------*/

    private void HandleRewardBasedVideoLeftApplication(object sender, System.EventArgs e)
    {
        print("HandleRewardBasedVideoLeftApplication event received");
    }

    private void HandleRewardBasedVideoClosed(object sender, System.EventArgs e)
    {
        print("HandleRewardBasedVideoClosed event received");
    }

    private void HandleRewardBasedVideoRewarded(object sender)
    {
    }

    private void HandleRewardBasedVideoStarted(object sender, System.EventArgs e)
    {
        print("HandleRewardBasedVideoStarted event received");
    }

    private void HandleRewardBasedVideoOpened(object sender, System.EventArgs e)
    {
        print("HandleRewardBasedVideoOpened event received");
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender)
    {
    }

    private void HandleRewardBasedVideoLoaded(object sender, System.EventArgs e)
    {
        print("HandleRewardBasedVideoLoaded event received");
    }

    /*-------------------------------------------Unified Native Ad-------------------------------------------*/

    private void HandleUnifiedNativeAdLoaded(object sender)
    {
        // Records that a native ad loaded; the flag starts false and nothing here clears it.
        isUnifiedNativeAdLoaded = true;
    }

    private void HandleUnifiedNativeAdFailedToLoad(object sender)
    {
        print("Ad Loader fail event received with message: ");
    }
}
