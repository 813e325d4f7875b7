/*
 * Gives a UI element press feedback. It enlarges the element while a pointer is held down, plays a
 * click sound, and restores the original size on release.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class BtnEffector : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    #region Properties
    /// <summary>
    /// Amount added to every axis of the resting scale while the element is pressed. For example, a
    /// scale of 1 becomes 1.25.
    /// </summary>
    public float bonus = 0.25f;
    #endregion

    #region Fields
    private Vector3 scale;
    #endregion

    #region Methods
    private void OnEnable()
    {
        // Captures the resting scale each time the object is enabled. Pointer down adds to this
        // value and pointer up restores it, so the size does not grow across repeated presses.
        scale = transform.localScale;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        transform.localScale = new Vector3(scale.x + bonus, scale.y + bonus, scale.z + bonus);

        // The scale change happens before this check, so the element still enlarges even when no
        // audio managers are present.
        if (AudiosManager.Instance == null || SoundsManager.Instance == null)
        {
            return;
        }

        AudiosManager.Instance.Play(AudioKind.Effect, SoundsManager.Instance.sfxClick);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        transform.localScale = scale;
    }
    #endregion
}
