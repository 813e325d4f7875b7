/*
 * Buttons on a debug panel for testing each ad type, plus a loading overlay and quads that preview
 * native ad content. When enabled, the loading object is shown and a handler on
 * Eventon<AdStates>.EventDynamic hides it once a Loaded state arrives. Every frame, the native
 * textures held by AdmobNative are copied onto the preview quads, so they fill in whenever content
 * appears. The native Show buttons ask AdNativeController to build a layout under one of the three
 * rect parents, and DestroyNative removes those layouts again. The remaining buttons forward to
 * the banner, interstitial, native request and reward dialog helpers.
 */
using UnityEngine;

public class UIDebugInput : MonoBehaviour
{
    [Header("Native Mesh")]
    public MeshRenderer quadLogo;
    public MeshRenderer quadIcon;
    public MeshRenderer quadImage;

    [Header("Native Anim")]
    public Transform topRect;
    public Transform midRect;
    public Transform botRect;

    [Header("Loading!")]
    public GameObject loading;

    void OnEnable()
    {
        Init();
    }

    void Update()
    {
        // Runs every frame because the native textures can arrive at any time after a request.
        LoadNativeContent();
    }

    void Init()
    {
        // Without a loading object no handler is added either.
        if (loading == null)
        {
            return;
        }
        loading.SetActive(true);
        Eventon<AdStates>.EventDynamic += delegate (AdStates states)
        {
            // Only a Loaded state hides the loading object; every other state leaves it showing.
            // A destroyed panel's loading object is left alone.
            if (states.Equals(AdStates.Loaded) == false || loading == null)
            {
                return;
            }
            loading.SetActive(false);
        };
    }

    void LoadNativeContent()
    {
        if (quadLogo != null)
        {
            quadLogo.material.mainTexture = AdmobNative.adChoicesLogoTexture;
        }
        if (quadIcon != null)
        {
            quadIcon.material.mainTexture = AdmobNative.iconTexture;
        }
        // The count check keeps an empty image list from being indexed; only the first image is
        // previewed.
        if (quadImage != null && AdmobNative.imagesTexture.Count > 0)
        {
            quadImage.material.mainTexture = AdmobNative.imagesTexture[0];
        }
    }

    public void ShowNativeBanner()
    {
        if (botRect == null)
        {
            return;
        }
        // Each layout is placed under its rect parent and shown after the delay AdController
        // supplies.
        AdNativeController.Instance.Show(new NativeOrders()
        {
            kind = NativeKind.Banner,
            parent = botRect,
            delay = AdController.GetDelay()
        });
    }

    public void ShowNativePanel()
    {
        if (midRect == null)
        {
            return;
        }
        AdNativeController.Instance.Show(new NativeOrders()
        {
            kind = NativeKind.Panel,
            parent = midRect,
            delay = AdController.GetDelay()
        });
    }

    public void ShowNativeFull()
    {
        if (midRect == null)
        {
            return;
        }
        AdNativeController.Instance.Show(new NativeOrders()
        {
            kind = NativeKind.Full,
            parent = midRect,
            delay = AdController.GetDelay()
        });
    }

    public void ShowNativeDynamic()
    {
        if (topRect == null)
        {
            return;
        }
        AdNativeController.Instance.Show(new NativeOrders
        {
            kind = NativeKind.Dynamic,
            parent = topRect,
            delay = AdController.GetDelay()
        });
    }

    public void EnableNative()
    {
        if (AdNativeController.Instance == null)
        {
            return;
        }
        // Passes true to OnEnableElement; DisableNative below passes false.
        AdNativeController.Instance.OnEnableElement(true);
    }

    public void DisableNative()
    {
        if (AdNativeController.Instance == null)
        {
            return;
        }
        AdNativeController.Instance.OnEnableElement(false);
    }

    public void DestroyNative()
    {
        // BOTTOM
        if (botRect != null && botRect.childCount > 0)
        {
            // Only the first child of each rect is checked, so a rect holding several layouts
            // keeps the rest.
            Transform transformBanner = botRect.GetChild(0);
            if (transformBanner.GetComponent<AdNativeLayout>() != null)
            {
                transformBanner.GetComponent<AdNativeLayout>().Destroy();
            }
        }
        // MID
        if (midRect != null && midRect.childCount > 0)
        {
            Transform transformPanel = midRect.GetChild(0);
            if (transformPanel.GetComponent<AdNativeLayout>() != null)
            {
                transformPanel.GetComponent<AdNativeLayout>().Destroy();
            }
        }
        // TOP
        if (topRect != null && topRect.childCount > 0)
        {
            Transform transformDynamic = topRect.GetChild(0);
            if (transformDynamic.GetComponent<AdNativeLayout>() != null)
            {
                transformDynamic.GetComponent<AdNativeLayout>().Destroy();
            }
        }
    }

    public void RequestNative()
    {
        AdmobNative.Request();
    }

    public void ShowBanner()
    {
        AdmobBanner.Show(AdmobController.bannerSample);
    }

    public void HideBanner()
    {
        AdmobBanner.Hide(AdmobController.bannerSample);
    }

    public void ShowInters()
    {
        AdmobInters.Show(AdmobController.intersSample);
    }

    public void ShowReward()
    {
        UIDebugReward.Show();
    }
}
