/*
 * Keeps rewarded placements for bulk requests and turns callbacks into states. A reward reports
 * Finish. Closing reports Skipped and requests the saved placement again.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;

[System.Serializable]
public class RewardPlacement {
    public string id;
}

public static class AdmobReward {
    static List<RewardPlacement> placements = new List<RewardPlacement>();
    static RewardPlacement savedPlacement;
    static void OnRewarded(object sender) {
        AdController.OnAdState(AdStates.Finish);
    }
    static void OnClosed(object sender, EventArgs e) {
        // After a Finish, AdController's latch drops this Skipped until the next Show, so a
        // rewarded close reports only Finish.
        AdController.OnAdState(AdStates.Skipped);
        OnRequest(savedPlacement);
    }
    static void OnRequest(RewardPlacement placement) {
        if (AdController.IsConnecting()) {
            RewardedVideo.OnRewarded -= OnRewarded; RewardedVideo.OnRewarded += OnRewarded;
            RewardedVideo.OnClosed -= OnClosed; RewardedVideo.OnClosed += OnClosed;
            RewardedVideo.Load(placement.id);
        }
    }
    public static void Init(RewardPlacement placement) {
        if (placements.Contains(placement) || placement == null) return;
        placements.Add(placement);
    }
    public static void Show(RewardPlacement placement) {
        AdController.OnAdState(AdStates.Show);
        savedPlacement = placement;
        if (AdController.IsConnecting() && RewardedVideo.IsLoaded(placement.id)) {
            RewardedVideo.Show(placement.id);
        } else {
            AdController.OnAdState(AdStates.Failed);
        }
    }
    public static void Request() {
        for (int i = 0; i < placements.Count; i++) OnRequest(placements[i]);
    }
    public static RewardPlacement GetSavedPlacement() {
        return savedPlacement;
    }
}
