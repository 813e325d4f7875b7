/*
 * Stores the best star count for each stage and level, sized from LevelsManager's stage catalogue
 * and saved with XmlPrefs. Init builds a zero-filled grid that matches the current stages, then
 * Load copies saved values only where both the saved grid and the current grid have an entry.
 * SetStar writes for LevelsManager's selected stage and level, and only when the new value beats
 * the stored one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StageStar
{
    public List<int> levelStar;
}
[Serializable]
public class StarData
{
    public List<StageStar> stages;
}
public class StarManager : Singleton<StarManager>
{
    //Variables
    private StarData data;
    private string prefKey = "StarManager";
    /*****************************************************************************************************/
    private void OnEnable()
    {
        Init();
    }
    private void Init()
    {
        // Needs LevelsManager to exist first; without it the grid isn't built.
        if (Singleton<LevelsManager>.Instance == null)
            return;

        LevelsManager levelsManager = Singleton<LevelsManager>.Instance;

        data = new StarData();
        data.stages = new List<StageStar>();

        for (int i = 0; i < levelsManager.stages.Count; i++)
        {
            StageStar stage = new StageStar();
            stage.levelStar = new List<int>();

            for (int j = 0; j < levelsManager.stages[i].levels.Count; j++)
            {
                stage.levelStar.Add(0);
            }

            data.stages.Add(stage);
        }

        Load();
    }
    private void Load()
    {
        if (!PlayerPrefs.HasKey(prefKey))
            return;

        StarData saved = XmlPrefs.Load<StarData>(prefKey);

        // Copies only the overlap; with 2 saved stages of 20 and 3 current stages, the first 40
        // entries load and stage 3 stays 0.
        for (int i = 0; i < saved.stages.Count && i < data.stages.Count; i++)
        {
            for (int j = 0; j < saved.stages[i].levelStar.Count && j < data.stages[i].levelStar.Count; j++)
            {
                data.stages[i].levelStar[j] = saved.stages[i].levelStar[j];
            }
        }
    }
    private void Save()
    {
        XmlPrefs.Save<StarData>(prefKey, data);
        Load();
    }
    public void SetStar(int value)
    {
        if (Singleton<LevelsManager>.Instance == null)
            return;

        LevelsManager levelsManager = Singleton<LevelsManager>.Instance;

        // Keeps the best result; with 2 stored, a value of 2 returns and 3 is saved.
        if (value <= data.stages[levelsManager.GetStageSelecting()].levelStar[levelsManager.GetLevelSelecting()])
            return;

        data.stages[levelsManager.GetStageSelecting()].levelStar[levelsManager.GetLevelSelecting()] = value;
        Save();
    }
    //Getter
    public int GetStar(int stageSelecting, int levelSelecting)
    {
        int star = 0;

        // An out-of-range stage or level reads as 0 stars.
        if (stageSelecting < data.stages.Count && levelSelecting < data.stages[stageSelecting].levelStar.Count)
            star = data.stages[stageSelecting].levelStar[levelSelecting];

        return star;
    }
    /*****************************************************************************************************/
}
