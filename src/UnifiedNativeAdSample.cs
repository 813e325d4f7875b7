/*
 * Fills a native ad template with AdMob content whenever a Loaded state is raised while
 * AdController reports a connection. For the headline, icon and images in turn, it first registers
 * the target object with AdmobNative, then copies the text or textures back into it. ActiveNative
 * and UnActiveNative only show and hide the template object.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UnifiedNativeAdSample : MonoBehaviour
{
    [Header("Native Template")]
    public TextMeshProUGUI tmpHeadline;
    public MeshRenderer icon;
    public List<GameObject> images;

    public GameObject nativeTemplate;

    void OnEnable()
    {
        Eventon<AdStates>.EventStatic += GetContents;
    }

    void OnDisable()
    {
        Eventon<AdStates>.EventStatic -= GetContents;
    }

    void GetContents(AdStates param)
    {
        // Any other state, or a Loaded state with no connection, leaves the template as it was.
        if (param.Equals(AdStates.Loaded) == false ||
                AdController.IsConnecting() == false)
        {
            return;
        }

        // HEADLINE

        AdmobNative.RegisterHeadlineTextGameObject(tmpHeadline.gameObject);
        string headline = AdmobNative.GetHeadlineText();
        tmpHeadline.text = headline;

        // ICON

        AdmobNative.RegisterIconImageGameObject(icon.gameObject);
        Texture2D iconTexture = AdmobNative.GetIconTexture();
        icon.material.mainTexture = iconTexture;

        // IMAGE

        AdmobNative.RegisterImageGameObjects(images);
        List<Texture2D> listImages = AdmobNative.GetImageTextures();
        // listImages must hold at least images.Count entries, and each non-null image needs a
        // MeshRenderer, or this loop throws.
        for (int i = 0; i < images.Count; i++)
        {
            if (images[i] != null)
            {
                images[i].GetComponent<MeshRenderer>().material.mainTexture = listImages[i];
            }
        }
    }

    public void ActiveNative()
    {
        nativeTemplate.SetActive(true);
    }

    public void UnActiveNative()
    {
        nativeTemplate.SetActive(false);
    }
}
