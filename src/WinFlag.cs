using UnityEngine;

/// <summary>
/// Finish trigger. A player entering gets its current velocity as its dash direction, GameState.Win
/// is broadcast and two one-shot sounds play; a BotController entering is restarted instead.
/// </summary>
public class WinFlag : MonoBehaviour
{
    void Sound()
    {
        if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null)
        {
            return;
        }
        // Both clips are one-shots on the effect source, so they play over each other.
        AudiosManager.Instance.Play(AudioKind.Effect, Singleton<SoundsManager>.Instance.sfxCollected, false);
        AudiosManager.Instance.Play(AudioKind.Effect, Singleton<SoundsManager>.Instance.sfxYeehaa, false);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerController>())
        {
            PlayerController player = other.GetComponent<PlayerController>();
            // Expects the player to have a Rigidbody2D on the same object.
            var player_rb = other.GetComponent<Rigidbody2D>();
            player.SetDashDirection(player_rb.velocity);

            Eventon<GameState>.Trigger(GameState.Win);
            Sound();
        }
        else if (other.GetComponent<BotController>())
        {
            other.GetComponent<BotController>().Restart();
        }
    }

}
