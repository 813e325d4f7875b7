/*
 * Runs a reward wheel. FortunesData holds the spins left (turn) and a cooldown in seconds, and is
 * saved as XML in PlayerPrefs. Every Save calls Load, and Load restarts DecreaseSecond while
 * cooldown remains. That chain counts one real second at a time until the cooldown reaches zero,
 * and then Reset restores the spins. FindReward picks the winning index and raises Eventon<bool>.
 * Reward shows the coin dialog for that index.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FortunesRewards
{
    public Sprite sprPreview;
    [Tooltip("% rate")]
    public float rate;
    public int value;
}

[System.Serializable]
public class FortunesData
{
    public int turn;
    public float second;
}

public class FortunesManager : MonoBehaviour
{
    private static FortunesManager mInstance;
    private FortunesData data;
    /// <summary>
    /// Result of the last FindReward; it stays 0 until a spin has run.
    /// </summary>
    private int index;
    private string prefKey = "FortunesManager";
    public FortunesRewards[] rewards;
    public int playTurn = 5;
    /// <summary>
    /// Cooldown length in minutes; it is turned into seconds when the spins run out.
    /// </summary>
    public float resetMinute = 5;

    public static FortunesManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<FortunesManager>();
            }
            return mInstance;
        }
    }

    private void OnEnable()
    {
        Init();
    }

    IEnumerator DecreaseSecond(float time)
    {
        yield return new WaitForSecondsRealtime(time);
        // Cooldown goes down by one per real second; Reset at zero also sets second back to 0.
        data.second--;
        if (data.second <= 0)
        {
            Reset();
        }
        Save();
    }

    void Load()
    {
        if (!PlayerPrefs.HasKey(prefKey))
        {
            // With no saved data, Reset fills in defaults and saves them, which creates the key.
            Reset();
        }
        else
        {
            data = XmlPrefs.Load<FortunesData>(prefKey);
            Eventon<bool>.Trigger(true);
        }

        if (data.second <= 0)
        {
            return;
        }

        // Every Save reaches this line, so stopping first keeps a single countdown running.
        StopAllCoroutines();
        StartCoroutine(DecreaseSecond(1));
    }

    void Init()
    {
        data = new FortunesData
        {
            turn = playTurn,
            second = 0,
        };
        Load();
    }

    void Save()
    {
        XmlPrefs.Save(prefKey, data);
        Load();
    }

    /// <summary>
    /// 增加次數
    /// </summary>
    /// <param name="value">數值</param>
    public void IncreaseTurn(int value)
    {
        data.turn += value;
        Save();
    }

    /// <summary>
    /// 減少次數
    /// </summary>
    /// <param name="value">數值</param>
    void DecreaseTurn(int value)
    {
        data.turn -= value;
        if (data.turn <= 0)
        {
            // The cooldown starts once spins reach zero: resetMinute 5 gives 300 seconds.
            data.second = 60 * resetMinute;
        }
        Save();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        data.turn = playTurn;
        data.second = 0;
        Save();
        Eventon<bool>.Trigger(true);
    }

    public FortunesData GetFortunesData()
    {
        return data;
    }

    /// <summary>
    /// 取得最後結果
    /// </summary>
    /// <returns></returns>
    public int GetNowIndex()
    {
        return index;
    }

    /// <summary>
    /// 取得獎勵機率
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetRewardPercent(int index)
    {
        float value = 0;

        // Only the upper bound is checked: an index past the array gives 0, and a negative one
        // throws.
        if (index < rewards.Length)
        {
            value = rewards[index].rate;
        }
       
        return value;
    }

    /// <summary>
    /// 找出獎勵位置
    /// </summary>
    public void FindReward()
    {
        List<float> randoms = new List<float>();
        for (int i = 0; i < rewards.Length; i++)
        {
            // Each reward draws a random value between 0 and its rate, and the highest draw wins.
            // With rates 50, 30 and 20, draws of 12.4, 27.9 and 3.1 choose index 1.
            var value = Random.Range(0, GetRewardPercent(i));
            if (!randoms.Contains(value))
            {
                randoms.Add(value);
            }
        }

        if (randoms.Count <= 0)
        {
            return;
        }

        var maxValue = randoms.Max();
        for (int i = 0; i < randoms.Count; i++)
        {
            if (randoms[i] >= maxValue)
            {
                index = i;
                // Clearing the list ends the loop, so the first value equal to the maximum wins.
                randoms.Clear();
            }
        }

        Eventon<bool>.Trigger(true);
    }

    public void Reward()
    {
        UIGetCoin.Show();
        Dialog<UIGetCoin>.Instance.EnableX2(true);
        // Pays out the reward at the last chosen index.
        Dialog<UIGetCoin>.Instance.GetCoin(rewards[index].value);
    }
}
