/*
 * Holds a single native placement and the content of the current native ad. When a load completes,
 * the content is copied from the getters into public static fields, and Loaded is reported.
 * AdNativeLayout reads those fields on display. A failed load reports Failed. Layouts hand their
 * widgets to the Register methods.
 */
using UnityEngine;
using System.Collections.Generic;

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
    public static string headlineText;
    public static string bodyText;
    public static string adversiterText;
    public static string callToActionText;
    public static Texture2D iconTexture;
    public static Texture2D adChoicesLogoTexture;
    /// <summary>
    /// Indexed in step with a layout's image slots: entry i feeds adImages[i].
    /// </summary>
    public static List<Texture2D> imagesTexture;
    static void OnLoaded(object sender) {
        headlineText = GetHeadlineText();
        bodyText = GetBodyText();
        adversiterText = GetAdvertiserText();
        callToActionText = GetCallToActionText();
        iconTexture = GetIconTexture();
        adChoicesLogoTexture = GetAdChoicesLogoTexture();
        imagesTexture = new List<Texture2D>();
        imagesTexture = GetImageTextures();
        // Sent after every field is filled, so code reacting to Loaded reads complete content.
        AdController.OnAdState(AdStates.Loaded);
    }
    static void OnFailedToLoad(object sender) {
        AdController.OnAdState(AdStates.Failed);
    }
    static void OnRequest(NativePlacement placement) {
        if (AdController.IsConnecting()) {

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
    public static string GetHeadlineText() { return null; }
    public static string GetBodyText() { return null; }
    public static string GetAdvertiserText() { return null; }
    public static string GetCallToActionText() { return "View"; }
    public static Texture2D GetIconTexture() { return null; }
    public static Texture2D GetAdChoicesLogoTexture() { return null; }
    public static List<Texture2D> GetImageTextures() { return new List<Texture2D>(); }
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
