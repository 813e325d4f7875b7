/*
 * Applies the inspector's render mode to this object's Canvas each time it is enabled, and for
 * camera-based modes binds the canvas to the camera on the object tagged MainCamera. A missing
 * canvas, camera object or Camera component ends it quietly, leaving earlier settings in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasRenderMode : MonoBehaviour
{
    private Canvas mThisCanvas;
    private Canvas ThisCanvas
    {
        get
        {
            if (mThisCanvas == null)
            {
                mThisCanvas = gameObject.GetComponent<Canvas>();
            }
            return mThisCanvas;
        }
    }
    public RenderMode mode;

    void OnEnable()
    {
        if (ThisCanvas == null)
            return;

        ThisCanvas.renderMode = mode;
        // Overlay canvases draw without a camera, so no lookup is needed.
        if (mode == RenderMode.ScreenSpaceOverlay)
            return;

        GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        if (cameraObject == null)
            return;

        Camera camera = cameraObject.GetComponent<Camera>();
        if (camera == null)
            return;

        ThisCanvas.worldCamera = camera;
    }
}
