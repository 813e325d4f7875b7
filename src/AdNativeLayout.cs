/*
 * Component on a spawned native ad prefab. On enable it fills its texts and renderers from
 * AdmobNative's static content, hands each widget to AdmobNative's Register methods, and
 * subscribes to AdNativeController's toggle. On disable it unsubscribes and requests the next
 * native ad.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class AdNativeLayout : MonoBehaviour {
    public Text txtHeadLine;
    public Text txtBodyText;
    public Text txtAdversiterText;
    public Text txtCallToActionText;
    public MeshRenderer adChoicesLogo;
    public MeshRenderer adIcon;
    public GameObject adCTA;
    public GameObject[] adLabels;
    public List<GameObject> adImages;
    public GameObject container;
    private void OnEnable() {
        OnDisplay();
        // Unsubscribing in OnDisable keeps the static event from holding disabled or destroyed
        // layouts.
        AdNativeController.OnEnableEvent += OnEnableElement;
    }
    private void OnDisable() {
        AdmobNative.Request();
        AdNativeController.OnEnableEvent -= OnEnableElement;
    }
    void OnDisplay() {
        if (txtHeadLine != null) {
            AdmobNative.RegisterHeadlineTextGameObject(txtHeadLine.gameObject);
            txtHeadLine.text = AdmobNative.headlineText;
        }
        if (txtBodyText != null) {
            AdmobNative.RegisterBodyTextGameObject(txtBodyText.gameObject);
            txtBodyText.text = AdmobNative.bodyText;
        }
        if (txtAdversiterText != null) {
            AdmobNative.RegisterAdvertiserTextGameObject(txtAdversiterText.gameObject);
            txtAdversiterText.text = AdmobNative.adversiterText;
        }
        if (adChoicesLogo != null) {
            AdmobNative.RegisterAdChoicesLogoGameObject(adChoicesLogo.gameObject);
            // Hidden first and shown only when a texture exists, so a missing logo leaves no empty
            // quad. The icon below works the same way.
            adChoicesLogo.gameObject.SetActive(false);
            if (AdmobNative.adChoicesLogoTexture != null) {
                adChoicesLogo.gameObject.SetActive(true);
                adChoicesLogo.material.mainTexture = AdmobNative.adChoicesLogoTexture;
            }
        }
        if (adIcon != null) {
            AdmobNative.RegisterIconImageGameObject(adIcon.gameObject);
            adIcon.gameObject.SetActive(false);
            if (AdmobNative.iconTexture != null) {
                adIcon.gameObject.SetActive(true);
                adIcon.material.mainTexture = AdmobNative.iconTexture;
            }
        }
        // adImages must not be null. An empty list skips registration.
        if (!adImages.Count.Equals(0)) {
            AdmobNative.RegisterImageGameObjects(adImages);
            for (int i = 0; i < adImages.Count; i++) {
                if (adImages[i] == null) continue;
                adImages[i].SetActive(false);
                // Slot i needs a MeshRenderer and a texture at index i. Example: three slots and
                // two textures leave the third slot hidden.
                if (adImages[i].GetComponent<MeshRenderer>() && AdmobNative.imagesTexture != null && AdmobNative.imagesTexture.Count > i) {
                    if (AdmobNative.imagesTexture[i] != null) {
                        adImages[i].SetActive(true);
                        // Reading material gives this renderer its own material copy, so other
                        // objects sharing the material keep their texture.
                        adImages[i].GetComponent<MeshRenderer>().material.mainTexture = AdmobNative.imagesTexture[i];
                    }
                }
            }
        }
        if (adCTA != null) {
            AdmobNative.RegisterCallToActionGameObject(adCTA);
            adCTA.SetActive(false);
            // The button is shown whenever its text field is assigned, whatever the call-to-action
            // text holds.
            if (txtCallToActionText != null) {
                adCTA.SetActive(true);
                txtCallToActionText.text = AdmobNative.callToActionText;
            }
        }
        if (!adLabels.Length.Equals(0)) {
            for (int i = 0; i < adLabels.Length; i++) {
                if (adLabels[i] == null) continue;
                // Labels are always activated and never hidden here.
                adLabels[i].SetActive(true);
            }
        }
    }
    void OnEnableElement(bool isstatus) {
        if (container == null) return;
        // Showing runs OnDisplay again, so a container brought back picks up whatever content
        // AdmobNative holds now.
        if (isstatus) {
            container.SetActive(true);
            OnDisplay();
        } else {
            container.SetActive(false);
        }
    }
    public void Destroy() {
        // Removes the whole prefab instance. If it is active, this runs OnDisable and so requests
        // a new native ad.
        Destroy(gameObject);
    }
}
