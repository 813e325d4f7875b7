/*
 * Runs a bird obstacle that plays its moving animation when the game state returns to None. When a
 * stickman touches it, it plays a collision animation, spawns a death effect from the object pool
 * and plays the death sound. It listens to game-state events only between OnAppear and
 * OnDisappear.
 */
using UnityEngine;

public class FlappingBird : ToggleBehaviour
{
    private Animator mThisAnimator;
    /// <summary>
    /// Runs GetComponent again on each access. If the component is gone, the getter returns the
    /// last one it found instead of null.
    /// </summary>
    private Animator ThisAnimator
    {
        get
        {
            if (gameObject.GetComponent<Animator>())
            {
                mThisAnimator = gameObject.GetComponent<Animator>();
            }
            return mThisAnimator;
        }
    }
    private SpriteRenderer mRender;
    private SpriteRenderer Render
    {
        get
        {
            if (gameObject.GetComponent<SpriteRenderer>())
            {
                mRender = gameObject.GetComponent<SpriteRenderer>();
            }
            return mRender;
        }
    }
    private Collider2D mThisCollider;
    private Collider2D ThisCollider
    {
        get
        {
            if (gameObject.GetComponent<Collider2D>())
            {
                mThisCollider = gameObject.GetComponent<Collider2D>();
            }
            return mThisCollider;
        }
    }
    protected override void OnAppear()
    {
        // Pairs with the unsubscribe in OnDisappear so that the handler is never added twice while
        // the bird is active.
        Eventon<GameState>.EventStatic += OnGameStateControl;
    }

    protected override void OnCyclic()
    {

    }

    protected override void OnDisappear()
    {
        Eventon<GameState>.EventStatic -= OnGameStateControl;
    }
    /// <summary>
    /// on game state control
    /// </summary>
    /// <param name="param">game state</param>
    private void OnGameStateControl(GameState param)
    {
        // Only GameState.None restarts the moving animation. All three components must exist, even
        // though only the animator is used.
        if (!param.Equals(GameState.None) || ThisAnimator == null || Render == null || ThisCollider == null)
        {
            return;
        }

        ThisAnimator.Play("animMoving");
    }
    /// <summary>
    /// On trigger enter 2d
    /// </summary>
    /// <param name="other">Collider 2d</param>
    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only colliders that carry a StickmanRenderer count as hits.
        if (!other.GetComponent<StickmanRenderer>() || ThisAnimator == null ||  Render == null || ThisCollider == null)
        {
            return;
        }

        ThisAnimator.Play("animCollision");
        // Each later step has its own null check, so a missing pool or level manager also skips
        // the sound below.
        if (ObjectPool.Instance == null || Singleton<LevelsManager>.Instance == null)
        {
            return;
        }

        var objectPool = ObjectPool.Instance;
        var levelsManager = Singleton<LevelsManager>.Instance;
        // Spawns the death effect at this bird's transform, scaled to the level.
        objectPool.Use(ObjectKind.FxDie, transform, levelsManager.levelScale, false, false);

        if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null)
        {
            return;
        }

        var audiosManager = AudiosManager.Instance;
        var soundsManager = Singleton<SoundsManager>.Instance;
        audiosManager.Play(AudioKind.Effect, soundsManager.sfxDie, false);
    }
}
