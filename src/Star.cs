/*
 * A collectible star. While enabled, it listens for GameState events. When a PlayerController
 * touches it, it raises the level's star count, hides itself, plays the collected sound and spawns
 * an FxStar effect from the pool. Broadcasting GameState.None makes it white again and turns its
 * collider back on, so it can be collected again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Star : ToggleBehaviour
{
    private SpriteRenderer mRender;
    private Collider2D mThisCollider;
    /// <summary>
    /// Looks the component up on every access and falls back to the last cached value when none is
    /// found.
    /// </summary>
    private SpriteRenderer Render
    {
        get
        {
            if(gameObject.GetComponent<SpriteRenderer>())
            {
                mRender = gameObject.GetComponent<SpriteRenderer>();
            }
            return mRender;
        }
    }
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
        // Matched by the removal in OnDisappear, so disabled stars ignore state changes.
        Eventon<GameState>.EventStatic += OnGameStateControl;
    }
    protected override void OnCyclic()
    {
    }
    protected override void OnDisappear()
    {
        Eventon<GameState>.EventStatic -= OnGameStateControl;
    }
    void Sound()
    {
        if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null)
        {
            return;
        }
        AudiosManager.Instance.Play(AudioKind.Effect, Singleton<SoundsManager>.Instance.sfxCollected, false);
    }
    private void OnGameStateControl(GameState param)
    {
        // Only GameState.None restores the star.
        if (!param.Equals(GameState.None) || Render == null || ThisCollider == null)
        {
            return;
        }

        Render.color = Color.white;
        ThisCollider.enabled = true;
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!other.GetComponent<PlayerController>() || Singleton<LevelController>.Instance == null || Render == null || ThisCollider == null)
        {
            return;
        }
        Singleton<LevelController>.Instance.UpStar();
        // Hidden with a clear color and a disabled collider instead of deactivation, so it stays
        // subscribed and can be restored by GameState.None.
        Render.color = Color.clear;
        ThisCollider.enabled = false;
        Sound();
        if (ObjectPool.Instance == null || Singleton<LevelsManager>.Instance == null)
        {
            return;
        }
        // The effect is sized to the level's levelScale.
        ObjectPool.Instance.Use(ObjectKind.FxStar, transform, Singleton<LevelsManager>.Instance.levelScale);
    }
}
