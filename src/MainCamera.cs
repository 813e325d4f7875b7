/*
 * Drives the gameplay camera from game-state events. While the state is Start, Win or Revive, each
 * cyclic tick keeps it on the player with vertical clamping, and Win also zooms in step by step.
 * None and Clear reset position and zoom, and Pause plays a shake animation. Subscription to the
 * events lasts from OnAppear to OnDisappear.
 */
using UnityEngine;

public class MainCamera : ToggleBehaviour
{
    #region Properties
    /// <summary>
    /// Orthographic size restored on None and Clear.
    /// </summary>
    public float normalSize = 960f;
    /// <summary>
    /// Zoom target during Win. The size shrinks toward it by minusValue each tick.
    /// </summary>
    public float winSize = 480f;
    public float minusValue = 10f;
    /// <summary>
    /// Largest vertical distance from the start position that the camera may follow.
    /// </summary>
    public float clampValue = 3000f;
    #endregion

    #region Fields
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
    /// Captured in OnAppear and used as the centre of the vertical clamp.
    /// </summary>
    private Vector3 startPosition;
    /// <summary>
    /// Last game state received. Ticks only move the camera in Start, Win or Revive.
    /// </summary>
    private GameState state;
    #endregion

    #region Methods
    protected override void OnAppear()
    {
        startPosition = transform.position;
        Eventon<GameState>.EventStatic += OnGameStateControl;
    }

    protected override void OnCyclic()
    {
        PullControl();
    }

    protected override void OnDisappear()
    {
        Eventon<GameState>.EventStatic -= OnGameStateControl;
    }

    void Pull()
    {
        if (PlayerController.Instance == null)
        {
            return;
        }

        PlayerController player = PlayerController.Instance;
        // Copies the player's x and y but fixes z at -10, which keeps the camera in front of the
        // 2D scene.
        transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10f);
        // Clamps only y to the start position plus or minus clampValue. With start y 0 and
        // clampValue 3000, a player at y 3500 is followed to y 3000. The x follow is unclamped.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, startPosition.y - clampValue, startPosition.y + clampValue), -10f);
    }

    void PullControl()
    {
        switch (state)
        {
            case GameState.Start:
                Pull();
                break;
            case GameState.Win:
                Pull();
                // Shrinks by minusValue each tick while the size is above winSize. From 960 in
                // steps of 10 that takes 48 ticks to reach 480. With a step that does not divide
                // evenly, the last step can end below winSize.
                if (Camera.main.orthographicSize > winSize)
                {
                    Camera.main.orthographicSize -= minusValue;
                }
                break;
            case GameState.Revive:
                Pull();
                break;
        }
    }

    void OnGameStateControl(GameState eventparam)
    {
        // Stored before the switch, so every state, even one with no case here, becomes the state
        // used by PullControl.
        state = eventparam;

        switch (state)
        {
            case GameState.None:
                transform.position = new Vector3(0f, 0f, -10f);
                Camera.main.orthographicSize = normalSize;
                break;
            case GameState.Pause:
                if (ThisAnimator == null)
                {
                    // Without an Animator the Pause shake is skipped. The state has already been
                    // stored.
                    return;
                }

                ThisAnimator.Play("animShake");
                break;
            case GameState.Clear:
                transform.position = new Vector3(0f, 0f, -10f);
                Camera.main.orthographicSize = normalSize;
                break;
        }
    }
    #endregion
}
