/*
 * Routes game state changes to UI screens while enabled, and shows the loading screen on Start.
 * Start shows the gameplay UI only once the swing tutorial flag is set. Win hides the gameplay UI
 * and opens the win screen after uIDelay seconds, and Pause opens the revive screen after the same
 * delay. Lose shows the lose screen at once.
 */
using UnityEngine;

public class UIsManager : MonoBehaviour
{
    //Settings
    public float uIDelay = 3.5f;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        Eventon<GameState>.EventStatic += OnDisplay;
    }
    void Start()
    {
        UILoading.Show();
    }
    private void OnDisable()
    {
        Eventon<GameState>.EventStatic -= OnDisplay;
    }
    private void OpenWinUI()
    {
        // Cancels any other pending call of this method, so two Win events within the delay open
        // the win screen once.
        CancelInvoke("OpenWinUI");
        UIWin.Show();
    }
    private void OpenUIRevive()
    {
        CancelInvoke("OpenUIRevive");
        UIRevive.Show();
    }
    private void OnDisplay(GameState param)
    {
        switch (param)
        {
            case GameState.Start:

                // Returning leaves the gameplay UI hidden until the tutorial flag is set.
                if (Singleton<TutorialsManager>.Instance == null)
                    return;

                if (!Singleton<TutorialsManager>.Instance.GetData().isSwing)
                    return;

                UIGamePlay.Show();
                break;
            case GameState.Win:
                UIGamePlay.Hide();
                // Invoke looks the method up by its name string, so renaming OpenWinUI breaks this
                // call.
                Invoke("OpenWinUI", uIDelay);
                break;
            case GameState.Pause:
                Invoke("OpenUIRevive", uIDelay);
                break;
            case GameState.Lose:
                UILose.Show();
                break;
        }
    }
    /*****************************************************************************************************/
}
