/*
 * Stand-in for the Unity Ads service: after Initialize every placement is ready while online, and
 * a show is logged and reports ShowResult.Finished to the options' result callback.
 */
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => true;
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static bool IsReady() => IsReady("defaultVideo");
        public static bool IsReady(string placementId) => isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        public static void Show() => Show("defaultVideo", null);

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[unity ads] " + placementId + " watched");
            options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
