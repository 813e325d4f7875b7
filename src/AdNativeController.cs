/*
 * Spawns native ad layout prefabs on request and passes show/hide toggles on to them. NativeLayout
 * pairs a kind with a prefab, and NativeOrders names the kind, the parent and a real-time delay.
 * Show starts a coroutine that waits, then instantiates every prefab of that kind under the
 * parent. OnEnableElement raises a static event that enabled AdNativeLayout instances handle.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NativeLayout {
    public NativeKind kind;
    public Transform element;
}
[System.Serializable]
public class NativeOrders {
    public NativeKind kind;
    public Transform parent;
    public float delay;
}

public class AdNativeController : MonoBehaviour {
    private static AdNativeController mInstance = null;
    public static AdNativeController Instance {
        get {
            if (mInstance == null) {
                mInstance = FindObjectOfType<AdNativeController>();
            }
            return mInstance;
        }
    }
    public string headlineText;
    public string bodyText;
    public string adversiterText;
    public string callToActionText;
    public Texture2D iconTexture;
    public Texture2D adChoicesLogoTexture;
    public Texture2D imageTexture;
    public NativeLayout[] layouts;

    public static event EnableElement OnEnableEvent;
    public delegate void EnableElement(bool isStatus);
    private void OnEnable() {
        Debug();
    }
    void Debug() {

    }
    IEnumerator Init(NativeOrders orders) {
        yield return new WaitForSecondsRealtime(orders.delay);
        // Every matching entry spawns, so two layouts of the same kind give two instances. Entries
        // with no prefab are skipped.
        for (int i = 0; i < layouts.Length; i++) {
            if (layouts[i].kind.Equals(orders.kind)) {
                if (layouts[i].element != null) {
                    var nativeTransform = Instantiate<Transform>(layouts[i].element, orders.parent);
                    nativeTransform.position = orders.parent.position;
                    nativeTransform.localScale = orders.parent.localScale;
                }
            }
        }
    }
    public void Show(NativeOrders orders) {
        if (!AdController.IsConnecting()) return;
        // Offline or with no layouts, nothing spawns and no coroutine starts.
        if (layouts.Length == 0) return;
        StartCoroutine(Init(orders));
    }
    public void OnEnableElement(bool isStatus) {
        // With no enabled layout there are no subscribers, and the toggle is dropped.
        if (OnEnableEvent == null) return;
        OnEnableEvent(isStatus);
    }
}
