/*
 * Stand-in for the AdMob SDK, with only what the game's Admob* wrappers call. There is no network,
 * so a load never fails: a video loads at once, a native ad on the next frame. Rewarded videos and
 * interstitials stay loaded per placement id in static state, so they outlast a scene reset; a
 * shown ad is no longer loaded. A shown rewarded video is logged and reports OnRewarded, then
 * OnClosed; a shown interstitial is logged and reports OnClosed; both pass the placement id as
 * sender. A banner stays loaded: a show of a loaded one and a hide are logged. A native load
 * reports OnLoaded with a NativeAd of placeholder content as sender.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class RewardedVideo
    {
        static readonly HashSet<string> loaded = new HashSet<string>();
        public static event Action<object> OnRewarded;
        public static event EventHandler OnClosed;

        public static void Load(string placementId) => loaded.Add(placementId);
        public static bool IsLoaded(string placementId) => loaded.Contains(placementId);

        public static void Show(string placementId)
        {
            if (!loaded.Remove(placementId)) return;
            Debug.Log("[admob] rewarded video " + placementId + " watched");
            OnRewarded?.Invoke(placementId);
            OnClosed?.Invoke(placementId, EventArgs.Empty);
        }
    }

    public static class Interstitial
    {
        static readonly HashSet<string> loaded = new HashSet<string>();
        public static event EventHandler OnClosed;

        public static void Load(string placementId) => loaded.Add(placementId);
        public static bool IsLoaded(string placementId) => loaded.Contains(placementId);

        public static void Show(string placementId)
        {
            if (!loaded.Remove(placementId)) return;
            Debug.Log("[admob] interstitial " + placementId + " shown");
            OnClosed?.Invoke(placementId, EventArgs.Empty);
        }
    }

    public static class Banner
    {
        static readonly HashSet<string> loaded = new HashSet<string>();

        public static void Load(string placementId) => loaded.Add(placementId);
        public static bool IsLoaded(string placementId) => loaded.Contains(placementId);

        public static void Show(string placementId)
        {
            if (loaded.Contains(placementId)) Debug.Log("[admob] banner " + placementId + " shown");
        }

        public static void Hide(string placementId) => Debug.Log("[admob] banner " + placementId + " hidden");
    }

    public static class NativeAdLoader
    {
        public static event Action<object> OnLoaded;
        /// <summary>Never raised: without a network a load cannot fail.</summary>
        public static event Action<object> OnFailedToLoad { add { } remove { } }

        public static void Load(string placementId)
        {
            Debug.Log("[admob] native ad " + placementId + " requested");
            Engine.Post(() => OnLoaded?.Invoke(new NativeAd()));
        }
    }

    /// <summary>A loaded native ad: placeholder texts, an icon, an AdChoices logo and one image.</summary>
    public class NativeAd
    {
        readonly Texture2D icon = new Texture2D(128, 128), adChoicesLogo = new Texture2D(40, 40), image = new Texture2D(1200, 628);

        public string GetHeadlineText() => "Placeholder headline";
        public string GetBodyText() => "Placeholder body text";
        public string GetAdvertiserText() => "Placeholder advertiser";
        public string GetCallToActionText() => "Placeholder action";
        public Texture2D GetIconTexture() => icon;
        public Texture2D GetAdChoicesLogoTexture() => adChoicesLogo;
        public List<Texture2D> GetImageTextures() => new List<Texture2D> { image };
    }
}
