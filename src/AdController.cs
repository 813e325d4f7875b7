/*
 * Reports ad state changes after a short real-time delay and tells whether any network is
 * reachable. The ad classes rely on both. Reporting needs an AdController in the scene to run the
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class AdController : MonoBehaviour {
    private static AdController mInstance = null;
    public static AdController Instance {
        get {
            if (mInstance == null) {
                mInstance = FindObjectOfType<AdController>();
            }
            return mInstance;
        }
    }
    static float delay = 0.1f;
    static bool isEvent = false;
    static IEnumerator OnEvent(AdStates state) {
        yield return new WaitForSecondsRealtime(delay);
        Eventon<AdStates>.Trigger(state);
    }
    public static bool IsConnecting() {
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable)) {
            return false;
        } else {
            return true;
        }
    }
    /// <summary>
    /// Show clears the latch and reports nothing. After a Show, only the first other state goes
    /// out. Example: Show, then Failed, then Skipped reports only Failed, 0.1 s later.
    /// </summary>
    public static void OnAdState(AdStates state) {       
        if (state.Equals(AdStates.Show)) {
            isEvent = false; return;
        }
        if (isEvent) {
            return;
        }
        Instance.StartCoroutine(OnEvent(state));
        isEvent = true;
    }
    public static float GetDelay() {
        return delay;
    }
}
