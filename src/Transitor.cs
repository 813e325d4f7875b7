using UnityEngine;

/// <summary>
/// Moves machine between transportA and transportB once per frame. When enabled, the machine jumps
/// to the point that matches startState. Each frame it moves toward that point. When it arrives and
/// isLoop is set, it mirrors horizontally and switches state. startState is changed while running,
/// so enabling the object again uses the current state, not the value set in the inspector.
/// </summary>
public class Transitor : ToggleBehaviour
{
    public enum TranState
    {
        AToB,
        BToA
    }

    /// <summary>
    /// Units moved per Update, not scaled by deltaTime: 15 at the 60 fps cap is up to 900 units per
    /// second.
    /// </summary>
    public float speed = 15.0f;
    public Transform machine;
    public Transform transportA;
    public Transform transportB;
    public TranState startState;
    public bool isLoop;

    protected override void OnAppear()
    {
        Init();
    }

    protected override void OnCyclic()
    {
        Moving();
    }

    protected override void OnDisappear()
    {
       
    }

    void Init()
    {
        if (machine == null || transportA == null || transportB == null)
        {
            return;
        }

        switch (startState)
        {
            // AToB places the machine at transportA, and the AToB case in Moving also moves toward
            // transportA.
            case TranState.AToB:
                machine.position = transportA.position;
                break;
            case TranState.BToA:
                machine.position = transportB.position;
                break;
        }
    }

    void Flip()
    {
        if (machine == null)
        {
            return;
        }
        var localScale = machine.localScale;
        localScale.x *= -1;
        machine.localScale = localScale;
    }

    void Moving()
    {
        // Movement needs a SpriteRenderer with a sprite on the machine.
        if (machine == null || transportA == null || transportB == null || !machine.gameObject.GetComponent<SpriteRenderer>() || machine.gameObject.GetComponent<SpriteRenderer>().sprite == null)
        {
            return;
        }
        switch (startState)
        {
            case TranState.AToB:
                if (machine.position != transportA.position)
                {
                    // MoveTowards stops exactly on the target, so the equality test in the next
                    // frame sees the arrival.
                    machine.position = Vector3.MoveTowards(machine.position, transportA.position, speed);
                }
                else
                {
                    // Without isLoop the machine stays where it stopped.
                    if (isLoop)
                    {
                        Flip();
                        startState = TranState.BToA;
                    }
                }
                break;
            case TranState.BToA:
                if (machine.position != transportB.position)
                {
                    machine.position = Vector3.MoveTowards(machine.position, transportB.position, speed);
                }
                else
                {
                    if (isLoop)
                    {
                        Flip();
                        startState = TranState.AToB;
                    }
                }
                break;
        }
    }
}
