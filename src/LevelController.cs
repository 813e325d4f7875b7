/*
 * Holds the runtime state of one spawned level: the hooks and rigidbodies that level pieces
 * register, and a star count that starts at 1. On enable it becomes GameManager's current level,
 * resets its lists, scales itself by LevelsManager.levelScale and subscribes to GameState events.
 * GameState.None resets the stars, and Clear destroys the level object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    //Variables
    private List<Hook> hooks;
    private List<Rigidbody2D> bodys;
    private int star;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        GameManager.Instance.levelGo = this.gameObject;

        // Init runs before the event subscription, so the lists exist before any state callback
        // can touch star.
        Init();
        Eventon<GameState>.EventStatic += OnGameStateControl;
    }
    private void OnDisable()
    {
        Eventon<GameState>.EventStatic -= OnGameStateControl;
    }
    private void Init()
    {
        star = 1;
        hooks = new List<Hook>();
        bodys = new List<Rigidbody2D>();

        // Lists and star are reset before this check, so a missing LevelsManager only skips the
        // scaling.
        if (Singleton<LevelsManager>.Instance == null)
            return;

        LevelsManager levelInstance = Singleton<LevelsManager>.Instance;

        // Uniform scale on all axes; with levelScale 100 each axis becomes 100.
        transform.localScale = new Vector3(levelInstance.levelScale, levelInstance.levelScale, levelInstance.levelScale);
    }
    private void OnGameStateControl(GameState param)
    {
        switch (param)
        {
            case GameState.None:
                star = 1;                
                break;
            case GameState.Clear:
                Destroy(this.gameObject);
                break;
        }
    }
    public void AddHook(Hook hook)
    {
        // Duplicate registrations are ignored, so each hook appears at most once.
        if (hooks.Contains(hook))
            return;

        hooks.Add(hook);
    }
    public void AddBody(Rigidbody2D body)
    {
        if (bodys.Contains(body))
            return;

        bodys.Add(body);
    }
    public void UpStar()
    {
        if (Singleton<LevelsManager>.Instance == null)
            return;

        LevelsManager levelInstance = Singleton<LevelsManager>.Instance;

        // With levelStar 3 and star starting at 1, only two calls raise it; later calls return
        // before the gameplay dialog is refreshed.
        if (star >= levelInstance.levelStar)
            return;

        star++;

        Dialog<UIGamePlay>.Instance.DisplayStar();
    }
    //Getter
    public List<Hook> GetHooks() { return hooks; }
    public List<Rigidbody2D> GetBodys() { return bodys; }
    public int GetStar() { return star; }
    /*****************************************************************************************************/
}
