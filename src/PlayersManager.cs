/*
 * Defines the playable characters (sprites, price, kind) and the saved ownership state: the
 * equipped index and the list of unlocked indexes, stored through XmlPrefs. Defaults are character
 * 0 equipped and unlocked, and saved data replaces them when present. SpawnPlayer builds a
 * stickman from the prefab and attaches rope, controller and renderer components. Equipt and
 * Unlock change the data, save it, and raise a sprite render event so listeners redraw the
 * equipped look.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerBase
{
    public string name;
    public ItemKind kind;
    public int price;
    public Sprite sprPreview;
    public Sprite sprRolling;
    public Sprite sprDrop;
    public Sprite[] sprSwings;
    public Sprite sprHolding;
    public Sprite sprWin;
}
[System.Serializable]
public class PlayerData
{
    /// <summary>
    /// Index into bases of the character currently worn.
    /// </summary>
    public int equipting;
    /// <summary>
    /// Indexes into bases that the player owns.
    /// </summary>
    public List<int> indexs = new List<int>();
}
public class PlayersManager : Singleton<PlayersManager>
{
    //Variables
    private string playerKey = "PlayersManager";
    private PlayerData data;
    //Settings
    public float reviveDelay = 1f;
    public float maxVelocity = 1500;
    public float gravity = 100;
    public float hookVelocityBonus = 2.5f;
    public float hookRange = 750;
    public float clingRange = 150;
    public float clingSpeed = 15;
    public float dashSpeed = 1.5f;
    public float botThink = 2.5f;
    [HideInInspector]
    public string[] ItemPlayerName = { "忍者", "外星人", "奶油", "杯子", "鱼", "轴心", "刺猬", "孩子", "主人","海盗","绵羊","索莫","向导" };
    //Object
    public GameObject stickMan;
    public PlayerBase[] bases;
    [HideInInspector]
    public int currItemPlayerId;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        Init();
    }
    private void Init()
    {
        // With an empty bases array nothing is initialised or loaded.
        if (bases.Length == 0)
            return;

        data = new PlayerData();
        data.equipting = 0;
        data.indexs.Add(0);
        data.indexs[0] = 0;
        // Saved data, when present, replaces the whole default object, including the list.
        Load();
    }
    public void SpawnPlayer(StickmanKind kind, Transform transParam)
    {
        if (stickMan == null)
            return;

        // Spawned as a child of transParam.
        GameObject man = Instantiate(stickMan, transParam);
        // Every stickman gets a rope and a renderer; only the controller depends on kind.
        man.AddComponent<RopeController>();

        // Any kind other than Player or Bot gets no controller component.
        switch (kind)
        {
            case StickmanKind.Player:
                man.AddComponent<PlayerController>();
                break;
            case StickmanKind.Bot:
                man.AddComponent<BotController>();
                break;
        }

        man.AddComponent<StickmanRenderer>();
    }
    private void Load()
    {
        if (!PlayerPrefs.HasKey(playerKey))
            return;

        data = XmlPrefs.Load<PlayerData>(playerKey);
    }
    private void Save()
    {
        XmlPrefs.Save<PlayerData>(playerKey, data);
        Load();
    }
    public void Equipt(int index)
    {
        data.equipting = index;
        Save();
        // The Render event runs after saving, so listeners read the new equipped index.
        Eventon<SpriteState>.Trigger(SpriteState.Render);
    }
    public void Unlock(int index)
    {
        // An already owned character returns here without being equipped or showing the unlock UI.
        if (data.indexs.Contains(index))
            return;

        data.indexs.Add(index);
        // A newly unlocked character is equipped at once, then the unlock UI is shown.
        Equipt(index);
        Save();
        UIPlayerUnlock.Show();
    }
    //Getter
    public int GetEquiptingIndex() { return data.equipting; }
    //Setter
    public bool IsUnlocked(int index)
    {
        if (data.indexs.Contains(index))
            return true;

        return false;
    }
    public void Reload()
    {
        // Rereads saved data, discarding any unsaved changes in memory.
        Load();
    }
    public int GetBaseNumber()
    {
        return bases.Length;
    }
    public void SetcurrItemPlayerId(int id)
    {
        Debug.Log("赋值ID = " + id);
        currItemPlayerId = id;
    }
    /*****************************************************************************************************/
}
