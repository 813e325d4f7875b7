/*
 * Tracks interstitial placements and shows the saved one. States go through AdController: Show
 * first, then Failed when offline, and Skipped when the ad closes.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using System.Collections.Generic;

[System.Serializable]
public class IntersPlacement {
    public string id;
}

public static class AdmobInters {
    static List<IntersPlacement> placements = new List<IntersPlacement>();
    static IntersPlacement savedPlacement;
    static void OnClosed(object sender, EventArgs e) {
        AdController.OnAdState(AdStates.Skipped);
    }
    static void OnRequest(IntersPlacement placement) {
        if (AdController.IsConnecting()) {
            Interstitial.OnClosed -= OnClosed; Interstitial.OnClosed += OnClosed;
            if (!Interstitial.IsLoaded(placement.id)) Interstitial.Load(placement.id);
            Interstitial.Show(placement.id);
        }
    }
    public static void Init(IntersPlacement placement) {
        if (placements.Contains(placement) || placement == null) return;
        placements.Add(placement);
    }
    public static void Show(IntersPlacement placement) {
        // Sent before the checks so the report latch is cleared for this showing. A later Failed
        // or Skipped is then delivered.
        AdController.OnAdState(AdStates.Show);
        // With ads removed, the placement is not saved and nothing further is reported.
        if (PurchasingManager.Instance.GetAdStatus().Equals("Removed")) return;
        savedPlacement = placement;
        if (AdController.IsConnecting()) {
            OnRequest(savedPlacement);
        } else {
            AdController.OnAdState(AdStates.Failed);
        }
    }
    public static void Destroy(IntersPlacement placement) {

    }
    public static void Request() {
        for (int i = 0; i < placements.Count; i++) OnRequest(placements[i]);
    }
    /// <summary>
    /// Null until the first Show that gets past the removal check.
    /// </summary>
    public static IntersPlacement GetSavedPlacement() {
        return savedPlacement;
    }
    public static void ShowSavedPlacement() {
        Show(savedPlacement);
    }
    public static void DestroySavedPlacement() {
        Destroy(savedPlacement);
    }
}
