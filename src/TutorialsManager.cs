/*
 * Keeps tutorial progress flags and saves them in PlayerPrefs through XmlPrefs. The defaults are
 * all false, and saved data replaces them on enable. Other managers read GetData to gate
 * behaviour, such as isSwing for the gameplay UI and isReward for counting interstitials. SetData
 * replaces the whole object and saves it.
 */
using UnityEngine;

[System.Serializable]
public class TutorialData
{
    public bool isSwing;
    public bool isNext;
    public bool isUnlock;
    public bool isReward;
}
public class TutorialsManager : MonoBehaviour
{
    //Variables
    [SerializeField]
    private TutorialData data;
    private string prefKey = "TutorialsManager";
    //TEST
    [Header("Player")]
    public int player = 1;
    [Header("Coin")]
    public int coin = 500;
    /*****************************************************************************************************/
    private void OnEnable()
    {
        Init();
    }
    private void Init()
    {
        data = new TutorialData();
        data.isSwing = false;
        data.isNext = false;

        // A saved record replaces the defaults entirely.
        Load();
    }
    private void Load()
    {
        if (!PlayerPrefs.HasKey(prefKey))
            return;

        data = XmlPrefs.Load<TutorialData>(prefKey);
    }
    private void Save()
    {
        XmlPrefs.Save<TutorialData>(prefKey, data);
        // Reloads at once, so data holds what XmlPrefs reads back.
        Load();
    }
    //Getter
    public TutorialData GetData() { return data; }
    //Setter
    public void SetData(TutorialData param)
    {
        // The whole object is replaced, so callers must pass every flag, not just the changed one.
        data = param;
        Save();
    }
    //TEST
    public void Test()
    {
        // Marks every tutorial step done and saves it.
        data = new TutorialData();
        data.isNext = true;
        data.isReward = true;
        data.isSwing = true;
        data.isUnlock = true;
        Save();
    }
    /*****************************************************************************************************/
}
