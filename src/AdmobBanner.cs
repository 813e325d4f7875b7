/*
 * Keeps the registered banner placements and the last one asked to show, so that saved one can
 * later be shown or hidden. Every public call except Init and Request does nothing while offline.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;

[System.Serializable]
public class BannerPlacement {
    public string id;
}

public static class AdmobBanner {
    static List<BannerPlacement> placements = new List<BannerPlacement>();
    static BannerPlacement savedPlacement;
    static void OnRequest(BannerPlacement placement) {
        if (AdController.IsConnecting()) {
            if (!Banner.IsLoaded(placement.id)) Banner.Load(placement.id);
        }
    }
    public static void Init(BannerPlacement placement) {
        // Null is ignored, and so is an object already listed, compared by reference.
        if (placements.Contains(placement) || placement == null) return;
        placements.Add(placement);
    }
    public static void Show(BannerPlacement placement) {
        if (!AdController.IsConnecting()) return;
        // Nothing is saved when the purchasing manager is absent or reports ads as "Removed".
        if (placement == null) return; if (PurchasingManager.Instance == null) return;
        if (PurchasingManager.Instance.GetAdStatus().Equals("Removed")) return;
        savedPlacement = placement;
        OnRequest(savedPlacement);
        Banner.Show(placement.id);
    }
    public static void Hide(BannerPlacement placement) {
        if (!AdController.IsConnecting()) return;
        Banner.Hide(placement.id);
    }
    public static void Request() {
        for (int i = 0; i < placements.Count; i++) OnRequest(placements[i]);
    }
    public static void Destroy(BannerPlacement placement) {
        if (!AdController.IsConnecting()) return;
        if (placement == null) return;
        // Removal happens only while online. Offline, the placement stays listed and Request still
        // goes through it.
        placements.Remove(placement);
    }
    public static void ShowSavedPlacement() {
        Show(savedPlacement);
    }
    public static void HideSavedPlacement() {
        Hide(savedPlacement);
    }
}
