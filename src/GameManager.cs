/*
 * Scene settings: Awake stores the latest instance, and OnEnable caps the frame rate at 60 and
 * sets Time.timeScale to originTime, so the game runs 1.5 times faster by default.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    [Header("Time")]
    //狀態變換時的過度時間
    public float progressTime = 0.01f;
    //一般時間倍數
    public float originTime = 1.5f;
    [Header("Rope")]
    //角色線段寬度
    public float ropeWidth = 0.05f;
    //角色線段跨過那一層的視覺
    public int ropeLayer = 10;
    public GameObject levelGo;
    public Material ropeMaterial;

    void OnEnable()
    {
        Application.targetFrameRate = 60;
        ChangeTime(originTime);
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Pressing Delete wipes all PlayerPrefs, which includes coins, audio flags and fortune
        // data.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            Debug.Log("Delete");
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// 改變持續時間
    /// </summary>
    /// <param name="value"></param>
    public void ChangeTime(float value)
    {
        Time.timeScale = value;
    }
}
