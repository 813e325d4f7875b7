/*
 * Keeps the coin balance as a PlayerPrefs int. Collect and Pay change it, and Save writes it and
 * reloads, which raises OnEventDisplay so listeners can refresh.
 */
using UnityEngine;

public class Inventory : Singleton<Inventory>
{
    public delegate void OnDisplay();
    public static event OnDisplay OnEventDisplay;

    private int coin;
    private string coinKey = "Coin";

    private void OnEnable()
    {
        coin = 0;
        Load();
    }

    void Load()
    {
        // Without a saved value the balance stays 0 and no event is raised.
        if (!PlayerPrefs.HasKey(coinKey))
        {
            return;
        }
        coin = PlayerPrefs.GetInt(coinKey);
        if (OnEventDisplay == null)
        {
            return;
        }
        OnEventDisplay();
    }

    void Save()
    {
        PlayerPrefs.SetInt(coinKey, coin);
        Load();
    }

    public void Collect(int value)
    {
        coin += value;
        Save();
    }

    public void Pay(int value)
    {
        coin -= value;
        Save();
    }

    public int GetCoin()
    {
        return coin;
    }
}
