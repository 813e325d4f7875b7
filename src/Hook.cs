/*
 * Makes a hook that stickman bodies swing from. On appear it registers with the LevelController.
 * On GameState.Start it adds one HingeJoint2D per body that the controller reports. Connect and
 * Disconnect set or clear the joint at the same index as the body in GetBodys, and None or Clear
 * drops every connection. After connecting, each attached body is turned to face the hook.
 */
using UnityEngine;

public class Hook : ToggleBehaviour
{
    private Animator mThisAnimator;
    private Animator ThisAnimator
    {
        get
        {
            if (mThisAnimator == null)
            {
                mThisAnimator = gameObject.GetComponent<Animator>();
            }

            return mThisAnimator;
        }
    }

    /// <summary>
    /// Filled by AddJoint. Connect and Disconnect rely on joints[i] lining up with GetBodys()[i].
    /// </summary>
    private HingeJoint2D[] joints;

    protected override void OnAppear()
    {
        Init();
        Eventon<GameState>.EventStatic += OnGameStateControl;
    }

    protected override void OnCyclic()
    {

    }

    protected override void OnDisappear()
    {
        Eventon<GameState>.EventStatic -= OnGameStateControl;
    }

    #region Private Functions
    /// <summary>
    /// init
    /// </summary>
    private void Init()
    {
        if (Singleton<LevelController>.Instance == null)
        {
            return;
        }

        Singleton<LevelController>.Instance.AddHook(this);
    }
    /// <summary>
    /// add joint
    /// </summary>
    private void AddJoint()
    {
        if (Singleton<LevelController>.Instance == null)
        {
            return;
        }

        var controller = Singleton<LevelController>.Instance;
        // Adds as many joints as there are bodies. GetComponents then gathers every HingeJoint2D
        // on the object, including any that were already there.
        for (int i = 0; i < controller.GetBodys().Count; i++)
        {
            gameObject.AddComponent<HingeJoint2D>();
        }

        joints = gameObject.GetComponents<HingeJoint2D>();
    }
    /// <summary>
    /// on game state control
    /// </summary>
    private void OnGameStateControl(GameState eventparam)
    {
        switch (eventparam)
        {
            // None and Clear both release every body. Start builds the joints.
            case GameState.None:
                ClearConnect();
                break;
            case GameState.Start:
                AddJoint();
                break;
            case GameState.Clear:
                ClearConnect();
                break;
        }
    }
    /// <summary>
    /// bringing
    /// </summary>
    private void Bringing()
    {
        if (joints == null || joints.Length == 0)
        {
            return;
        }

        for (int i = 0; i < joints.Length; i++)
        {
            if (joints[i].connectedBody == null)
            {
                continue;
            }

            // Points from the body to the hook, so the body's up axis faces the hook. For a hook
            // at (0,5) and a body at (0,0), direct is (0,5), which is straight up.
            Vector2 direct = transform.position - joints[i].connectedBody.transform.position;
            joints[i].connectedBody.transform.up = direct;
        }
    }
    /// <summary>
    /// play animation swing
    /// </summary>
    public void PlayAnimSwing(bool isSwing)
    {
        if (ThisAnimator == null)
        {
            return;
        }

        if (isSwing)
        {
            ThisAnimator.Play("animHook");
        }
        else
        {
            ThisAnimator.Play("animIdle");
        }
    }
    /// <summary>
    /// clear connect
    /// </summary>
    private void ClearConnect()
    {
        if (joints == null || joints.Length == 0)
        {
            return;
        }

        for (int i = 0; i < joints.Length; i++)
        {
            joints[i].connectedBody = null;
        }
    }
    /// <summary>
    /// connect
    /// </summary>
    public void Connect(Rigidbody2D body)
    {
        if (body == null || joints == null || joints.Length == 0 || Singleton<LevelController>.Instance == null)
        {
            return;
        }

        var controller = Singleton<LevelController>.Instance;
        for (int i = 0; i < controller.GetBodys().Count; i++)
        {
            // Only the joint at the matching body's index is attached. A body that is not in the
            // list changes nothing, but Bringing still runs.
            if (controller.GetBodys()[i].Equals(body))
            {
                joints[i].connectedBody = body;
            }
        }

        Bringing();
    }
    /// <summary>
    /// disconnect
    /// </summary>
    public void Disconnect(Rigidbody2D body)
    {
        if (body == null || joints == null || joints.Length == 0 || Singleton<LevelController>.Instance == null)
        {
            return;
        }

        var controller = Singleton<LevelController>.Instance;
        for (int i = 0; i < controller.GetBodys().Count; i++)
        {
            if (controller.GetBodys()[i].Equals(body))
            {
                joints[i].connectedBody = null;
            }
        }

        // Drops back to the idle animation after any valid disconnect.
        PlayAnimSwing(false);

    }
    #endregion
}
