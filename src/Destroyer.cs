/*
 * Kills bots and pauses the game when the player enters its trigger. On each GameState.Start it
 * moves itself along z to match the level scale.
 */
using UnityEngine;

public class Destroyer : MonoBehaviour
{
    #region Unity Functions
    /// <summary>
    ///  on enable
    /// </summary>
    private void OnEnable()
    {
        // Handlers added here are removed in OnDisable, so a disabled destroyer never reacts to
        // game-state events.
        Eventon<GameState>.EventStatic += Init;
    }

    /// <summary>
    /// on disable
    /// </summary>
    private void OnDisable()
    {
        Eventon<GameState>.EventStatic -= Init;
    }
    #endregion
    
    #region Private Functions
    /// <summary>
    /// Init
    /// </summary>
    /// <param name="state">game state</param>
    private void Init(GameState state)
    {
        if (!state.Equals(GameState.Start) || Singleton<LevelsManager>.Instance == null)
        {
            return;
        }

        LevelsManager levelsManager = Singleton<LevelsManager>.Instance;
        // Keeps x and y and sets z to the level scale, so a levelScale of 2 gives z = 2.
        transform.position = new Vector3(transform.position.x, transform.position.y, 1 * levelsManager.levelScale);
    }
    /// <summary>
    /// A player collider pauses the game. A bot is told to die. Any other collider is ignored.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.GetComponent<PlayerController>())
        {
            Eventon<GameState>.Trigger(GameState.Pause);
        }
        else if (other.gameObject.GetComponent<BotController>())
        {
            other.gameObject.GetComponent<BotController>().Die();
        }
    }
    #endregion
}
