/*
 * A timed visual effect. On enable it schedules its own OnDisable after lifeTime seconds.
 * Non-looping effects then snap back to their parent's position and deactivate.
 */
using UnityEngine;

public class Effect : MonoBehaviour
{
    #region Properties
    public bool isLoop;
    public float lifeTime;
    #endregion

    #region Fields
    #endregion

    #region Methods
    private void OnEnable()
    {
        // Invoke calls the OnDisable method by name after lifeTime seconds.
        Invoke("OnDisable", lifeTime);
    }

    private void OnDisable()
    {
        // Cancels any pending scheduled call, so one left from an earlier activation cannot fire
        // later.
        CancelInvoke("OnDisable");
        // Looping effects stay active and in place when the timer expires.
        if (isLoop)
        {
            return;
        }
        transform.position = transform.parent.position;
        gameObject.SetActive(false);
    }
    #endregion
}
