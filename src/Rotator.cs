/*
 * Spins its object about the z axis each time the toggle cycle runs.
 */
using UnityEngine;

public class Rotator : ToggleBehaviour
{
    protected override void OnAppear()
    {
    }

    protected override void OnCyclic()
    {
        Rotate();
    }

    protected override void OnDisappear()
    {
    }

    #region Public Variables
    public float speed = 10f;
    #endregion

    #region Private Functions
    /// <summary>
    /// rotate
    /// </summary>
    private void Rotate()
    {
        // Vector3.back makes the turn negative about z, so speed 10 turns 10 degrees per OnCyclic
        // call.
        transform.Rotate(Vector3.back * speed);
    }
    #endregion
}
