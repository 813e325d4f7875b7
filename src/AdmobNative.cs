/*
 * Holds a single native placement and the content of the current native ad. When a load completes,
 * the content is copied from the getters into public static fields, and Loaded is reported.
 * AdNativeLayout reads those fields on display. A failed load reports Failed. Layouts hand their
 * widgets to the Register methods.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;

[System.Serializable]
public class NativePlacement {
    public string id;
}
public static class AdmobNative {
    /// <summary>
    /// Init replaces this instead of keeping a list, so only the last placement registered is
    /// requested.
    /// </summary>
    static NativePlacement savedPlacement;
    static NativeAd nativeAd;
    public static string headlineText;
    public static string bodyText;
    public static string adversiterText;
    public static string callToActionText;
    public static Texture2D iconTexture;
    public static Texture2D adChoicesLogoTexture;
    /// <summary>
    /// Indexed in step with a layout's image slots: entry i feeds adImages[i].
    /// </summary>
    public static List<Texture2D> imagesTexture = new List<Texture2D>();
    static void OnLoaded(object sender) {
        nativeAd = (NativeAd)sender;
        headlineText = GetHeadlineText();
        bodyText = GetBodyText();
        adversiterText = GetAdvertiserText();
        callToActionText = GetCallToActionText();
        iconTexture = GetIconTexture();
        adChoicesLogoTexture = GetAdChoicesLogoTexture();
        imagesTexture = GetImageTextures();
        // Sent after every field is filled, so code reacting to Loaded reads complete content.
        AdController.OnAdState(AdStates.Loaded);
    }
    static void OnFailedToLoad(object sender) {
        AdController.OnAdState(AdStates.Failed);
    }
    static void OnRequest(NativePlacement placement) {
        if (AdController.IsConnecting()) {
            NativeAdLoader.OnLoaded -= OnLoaded; NativeAdLoader.OnLoaded += OnLoaded;
            NativeAdLoader.OnFailedToLoad -= OnFailedToLoad; NativeAdLoader.OnFailedToLoad += OnFailedToLoad;
            NativeAdLoader.Load(placement.id);
        }
    }
    public static void Init(NativePlacement placement) {
        // Null is ignored and keeps the previous placement.
        if (placement == null) return;
        savedPlacement = placement;
    }
    /// <summary>
    /// Called from AdNativeLayout.OnDisable, so closing a layout asks for the next ad. Before Init
    /// the saved placement is null.
    /// </summary>
    public static void Request() {
        OnRequest(savedPlacement);
    }

    public static int GetHashCode() { return 0; }
    public static double GetStarRating() { return 0d; }
    public static string GetStore() { return null; }
    public static string GetPrice() { return null; }
    public static string GetHeadlineText() { return nativeAd.GetHeadlineText(); }
    public static string GetBodyText() { return nativeAd.GetBodyText(); }
    public static string GetAdvertiserText() { return nativeAd.GetAdvertiserText(); }
    public static string GetCallToActionText() { return nativeAd.GetCallToActionText(); }
    public static Texture2D GetIconTexture() { return nativeAd.GetIconTexture(); }
    public static Texture2D GetAdChoicesLogoTexture() { return nativeAd.GetAdChoicesLogoTexture(); }
    public static List<Texture2D> GetImageTextures() { return nativeAd.GetImageTextures(); }
    public static void RegisterAdChoicesLogoGameObject(GameObject objParam) { }
    public static void RegisterAdvertiserTextGameObject(GameObject objParam) { }
    public static void RegisterBodyTextGameObject(GameObject objParam) { }
    public static void RegisterCallToActionGameObject(GameObject objParam) { }
    public static void RegisterHeadlineTextGameObject(GameObject objParam) { }
    public static void RegisterIconImageGameObject(GameObject objParam) { }
    public static void RegisterPriceGameObject(GameObject objParam) { }
    public static void RegisterStoreGameObject(GameObject objParam) { }
    public static void RegisterImageGameObjects(List<GameObject> objListParam) { }
}
