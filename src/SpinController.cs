/*
 * Drives a prize wheel whose slots are the children of container, with a border that moves from
 * slot to slot. The start button asks the Android bridge for a reward ad, and StartSpin shows an
 * AdMob reward ad, then spins if FortunesManager has turns left. A spin moves the border one slot
 * per coroutine step, with a delay that grows each step and a tick sound each time. On the last
 * step it saves the border's position and asks FortunesManager for the reward. The border's world
 * position is stored with XmlPrefs and restored on enable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BoderPosition
{
    public float xPosition;
    public float yPosition;
    public float zPosition;
}
public class SpinController : MonoBehaviour
{
    //Static Instance
    public static SpinController Instance;

    //Variables
    private BoderPosition boderPosition;
    private float currentUpdateTime;
    private int targetPoint;
    private int currentPoint;
    private int currentSlot;
    private int minPoint;
    private string positionKey = "BoderPosition";
    //Settings
    public float updateTime = 0.01f;
    /// <summary>
    /// x and y bound the number of full laps; integer Random.Range leaves out y, so (3,5) gives 3
    /// or 4.
    /// </summary>
    public Vector2 varianceRound;
    //Object
    public Transform slotBoder;
    public Transform container;
    public Button btnStart;
    public GameObject block;

    /***************************************************************************************************************************/
    private void OnEnable()
    {
        Init();
        LoadBoder();
    }
    private void LoadBoder()
    {
        // The first slot is the default until a saved position is found.
        slotBoder.position = container.GetChild(0).position;
        boderPosition = new BoderPosition();

        if (!PlayerPrefs.HasKey(positionKey))
            return;

        boderPosition = XmlPrefs.Load<BoderPosition>(positionKey);
        slotBoder.position = new Vector3(boderPosition.xPosition, boderPosition.yPosition, boderPosition.zPosition);
    }
    private void SaveBoder()
    {
        boderPosition.xPosition = slotBoder.position.x;
        boderPosition.yPosition = slotBoder.position.y;
        boderPosition.zPosition = slotBoder.position.z;
        XmlPrefs.Save<BoderPosition>(positionKey, boderPosition);
    }
    private void Init()
    {
        Instance = this;
        // minPoint is the number of slots, used for wrapping and for whole laps.
        minPoint = container.childCount;
        btnStart.interactable = true;
        slotBoder.gameObject.SetActive(false);
        block.SetActive(false);

        // Removing first keeps repeated enables from stacking the same listener.
        btnStart.onClick.RemoveListener(OnBtnStartClick);
        btnStart.onClick.AddListener(OnBtnStartClick);
    }
    private void OnBtnStartClick()
    {
        CSharpCallAndroid.Instance.ShowRewardAd("1");
    }
    /***************************************************************************************************************************/
    private void Sound()
    {
        if (AudiosManager.Instance == null || Singleton<SoundsManager>.Instance == null)
            return;

        AudiosManager.Instance.Play(AudioKind.Effect, Singleton<SoundsManager>.Instance.sfxDing, false);
    }
    IEnumerator SpinAgain(float time)
    {
        // Realtime waits are unaffected by Time.timeScale.
        yield return new WaitForSecondsRealtime(time);
        Spining();
    }
    private void Spining()
    {
        if (currentPoint < targetPoint)
        {           
            currentPoint++;
            // The delay grows linearly; with updateTime 0.01 the waits are 0.02, 0.03, 0.04 and so
            // on.
            currentUpdateTime += updateTime;

            // Wraps from the last slot back to slot 0.
            if (currentSlot < minPoint - 1)
                currentSlot++;
            else
                currentSlot = 0;

            slotBoder.position = container.GetChild(currentSlot).transform.position;
            Sound();
            StartCoroutine(SpinAgain(currentUpdateTime));
        }
        else
        {
            // Only the final position is saved, not each step.
            SaveBoder();

            if (FortunesManager.Instance == null)
                return;
            FortunesManager.Instance.Reward();

            btnStart.interactable = true;
            block.SetActive(false);
            
        }
    }
    private void Spin()
    {
        if (FortunesManager.Instance == null)
            return;

        FortunesManager fortunes = FortunesManager.Instance;

        // With no turns left nothing moves and the button stays interactable.
        if (fortunes.GetFortunesData().turn <= 0)
            return;

        currentUpdateTime = updateTime;
        currentPoint = 0;
        fortunes.FindReward();
        // Steps from the current slot to the reward slot plus one lap; with 8 slots, current 5 and
        // reward 2 this gives 8+2-5=5, which is 6,7,0,1,2.
        int next = minPoint + fortunes.GetNowIndex() - currentSlot;
        int randomSpin = UnityEngine.Random.Range((int)varianceRound.x, (int)varianceRound.y);
        // Extra whole laps don't change the end slot; with 3 laps and next 5, 8*3+5=29 steps still
        // end on slot 2.
        targetPoint = minPoint * randomSpin + next;
        slotBoder.gameObject.SetActive(true);
        btnStart.interactable = false;
        // The first step runs at once, then the blocker is shown to stop input until the spin
        // ends.
        Spining();
        block.SetActive(true);
    }
    public void StartSpin()
    {
        Debug.Log("转盘回调");
        // Spin runs straight after the ad call in this method.
        AdmobReward.Show(AdmobController.rewardSample);
        Spin();
    }
    /***************************************************************************************************************************/
}
