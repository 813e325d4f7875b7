/*
 * Holds the stage and level catalogue and the player's campaign progress, stored through XmlPrefs
 * under one PlayerPrefs key. Progress is a PlayedData pair, the highest unlocked stage and the
 * level reached in it, which starts at 0/0 and is replaced by saved data on enable. NextLevel
 * advances the current selection and moves stored progress forward, and GoCampaignLevel spawns the
 * selected level prefab with a destroyer object below the camera. On wins it counts games and
 * shows an interstitial ad every gameToInters wins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Stage
{
    public string name;
    /// <summary>
    /// The 20 is only the list's starting capacity; the real level count comes from the inspector.
    /// </summary>
    public List<LevelController> levels = new List<LevelController>(20);
}
[Serializable]
public class PlayedData
{
    public int stageUnlocked;
    public int levelAtStage;
}
public class LevelsManager : Singleton<LevelsManager>
{
    //Variables
    private string levelKey = "LevelsManager";
    private PlayedData data;
    private int stageSelecting;
    private int levelSelecting;
    /// <summary>
    /// Wins counted since the last interstitial; kept only in memory, never written to PlayerPrefs.
    /// </summary>
    private int gamePlayed;
    //Settings
    public int gameToInters = 3;
    public int levelStar = 3;
    public int levelReward = 60;
    public int levelOnStage = 20;
    public float levelScale = 100f;
    //Object
    public GameObject destroyer;
    public List<Stage> stages;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        data = new PlayedData();
        data.stageUnlocked = 0;
        data.levelAtStage = 0;
        OnLoad();
        Eventon<GameState>.EventStatic += CollectGame;
    }
    private void OnDisable()
    {
        Eventon<GameState>.EventStatic -= CollectGame;
    }
    private void OnLoad()
    {
        if (!PlayerPrefs.HasKey(levelKey))
            return;

        data = XmlPrefs.Load<PlayedData>(levelKey);
    }
    private void Save()
    {
        XmlPrefs.Save<PlayedData>(levelKey, data);
        // Save reloads at once, so data holds what XmlPrefs reads back.
        OnLoad();
    }
    /*****************************************************************************************************/
    private void CollectGame(GameState state)
    {
        // Only Win events count, and only once the tutorial's reward flag is set.
        if (!state.Equals(GameState.Win) || Singleton<TutorialsManager>.Instance == null)
            return;

        if (!Singleton<TutorialsManager>.Instance.GetData().isReward)
            return;

        gamePlayed++;

        // With gameToInters 3, the third qualifying win shows the ad and restarts the count at 0.
        if (gamePlayed >= gameToInters)
        {
            gamePlayed = 0;
            AdmobInters.Show(AdmobController.intersSample);
        }
    }
    public void NextLevel()
    {
        // Guards the stages index below when the selection is already past the catalogue.
        if (stageSelecting >= stages.Count)
            return;

        levelSelecting++;

        // Passing a stage's last level wraps to level 0 of the next stage; with 20 levels, level
        // 19 becomes 20 and then stage+1, level 0.
        if (levelSelecting >= stages[stageSelecting].levels.Count)
        {
            levelSelecting = 0;
            stageSelecting++;

            // Moving past the final stage clamps the selection to the last level of the last
            // stage.
            if (stageSelecting >= stages.Count)
            {
                stageSelecting = stages.Count - 1;
                levelSelecting = stages[stages.Count - 1].levels.Count - 1;
            }

            // Progress moves to a new stage only when it lies beyond the unlocked one; replaying
            // earlier stages leaves it unchanged.
            if (stageSelecting > data.stageUnlocked)
            {
                data.levelAtStage = levelSelecting;
                data.stageUnlocked = stageSelecting;
            }
        }
        else
        {
            // Within a stage, progress is written only when the selection is at or beyond it;
            // replaying stage 0 while stage 1 is unlocked returns without saving.
            if (stageSelecting < data.stageUnlocked || levelSelecting < data.levelAtStage)
                return;

            data.levelAtStage = levelSelecting;
        }

        Save();
    }
    /// <summary>
    /// The stage comes from an earlier SelectStage call; value picks the level inside it.
    /// </summary>
    public void GoCampaignLevel(int value)
    {
        levelSelecting = value;

        if (stageSelecting >= stages.Count || levelSelecting >= stages[stageSelecting].levels.Count)
            return;

        if (stages[stageSelecting].levels[levelSelecting] == null)
            return;

        // The level is parented to this manager, and its OnEnable sets its scale and registers it
        // with GameManager during Instantiate.
        LevelController level = Instantiate<LevelController>(stages[stageSelecting].levels[levelSelecting], this.transform);

        // A missing destroyer or camera returns here, after the level is spawned but before
        // GameState.None and the ready UI.
        if (destroyer == null)
            return;
        if (Singleton<MainCamera>.Instance == null)
            return;

        MainCamera mainCamera = Singleton<MainCamera>.Instance;
        // The destroyer sits clampValue below the camera centre; the two-argument Vector3 leaves z
        // at 0.
        GameObject appearDeath = Instantiate<GameObject>(destroyer, new Vector3(mainCamera.transform.position.x, mainCamera.transform.position.y - mainCamera.clampValue), Quaternion.identity);
        // World position is kept while reparenting; local scale 1 under a level scaled by 100
        // gives a world scale of 100.
        appearDeath.transform.SetParent(level.transform, true);
        appearDeath.transform.localScale = new Vector3(1f, 1f, 1f);

        // GameState.None resets the new level's star count through LevelController.
        Eventon<GameState>.Trigger(GameState.None);

        if (Singleton<Background>.Instance == null)
            return;

        Singleton<Background>.Instance.OnBackgroundCampaig();

        UIReady.Show();
    }
    //Getter
    public int GetStageUnlocked() { return data.stageUnlocked; }
    public int GetLevelAtStage() { return data.levelAtStage; }
    public int GetStageSelecting() { return stageSelecting; }
    public int GetLevelSelecting() { return levelSelecting; }
    //Setter
    public void SelectStage(int value)
    {
        stageSelecting = value;
    }
    //TEST
    public void Test()
    {
        data.stageUnlocked = 0;
        data.levelAtStage = 19;
        Save();
    }
    public void Test1(int level)
    {
        data.stageUnlocked = 0;
        data.levelAtStage = level;
        Save();
    }
    /*****************************************************************************************************/
}
