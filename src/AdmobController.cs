/*
 * Scene component that, on enable, builds one placement per ad kind from the ID fields and
 * registers each with its static manager. The placements are kept in static fields for other code.
 * Every frame it checks the network until it first sees a connection, then makes a single request
 * round.
 */
using UnityEngine;

public class AdmobController : MonoBehaviour {
    private static AdmobController mInstance = null;
    public static AdmobController Instance {
        get {
            if (mInstance == null) {
                mInstance = FindObjectOfType<AdmobController>();
            }
            return mInstance;
        }
    }
    private void OnEnable() {
        OnConfig();
    }
    private void Update() {
        Request();
    }
    public string admobGameId = "ca-app-pub-0000000000000000~0000000000";
    public string bannerSampleID = "ca-app-pub-0000000000000000/0000000000";
    public string intersSampleID = "ca-app-pub-0000000000000000/0000000001";
    public string rewardSampleID = "ca-app-pub-0000000000000000/0000000002";
    public string nativeSampleID = "ca-app-pub-0000000000000000/0000000003";
    public static BannerPlacement bannerSample;
    public static IntersPlacement intersSample;
    public static RewardPlacement rewardSample;
    public static NativePlacement nativeSample;
    /// <summary>
    /// Becomes true after the first online frame, so later frames return at once. While offline it
    /// stays false and the check repeats.
    /// </summary>
    static bool isRequest;
    static void Init(string idParam) {
        // Rewarded and native placements are requested here.
        AdmobReward.Request();
        AdmobNative.Request();
    }
    void Request() {
        if (isRequest) {
            return;
        }
        if (AdController.IsConnecting()) {
            Init(admobGameId); isRequest = true;
        } else {
            isRequest = false;
        }
    }
    void OnConfig() {
        // Each enable makes new placement objects. Registration compares by reference, so enabling
        // again adds them beside the earlier ones.
        AdmobBanner.Init(bannerSample = new BannerPlacement() { id = bannerSampleID });
        AdmobInters.Init(intersSample = new IntersPlacement() { id = intersSampleID });
        AdmobReward.Init(rewardSample = new RewardPlacement() { id = rewardSampleID });
        AdmobNative.Init(nativeSample = new NativePlacement() { id = nativeSampleID });
    }
}
