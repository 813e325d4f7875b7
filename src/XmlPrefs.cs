using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class XmlPrefs
{
    private static XmlSerializer xml;

    /// <summary>
    /// 加載
    /// </summary>
    /// <typeparam name="T">類型</typeparam>
    /// <param name="key">鍵</param>
    /// <returns></returns>
    public static T Load<T>(string key)
    {
        xml = new XmlSerializer(typeof(T));

        StringReader s = new StringReader(PlayerPrefs.GetString(key));
        return (T)xml.Deserialize(s);
    }

    /// <summary>
    /// 保存
    /// </summary>
    /// <typeparam name="T">類型</typeparam>
    /// <param name="key">鍵</param>
    /// <param name="obj">物件</param>
    public static void Save<T>(string key, T obj)
    {
        xml = new XmlSerializer(typeof(T));

        StringWriter s = new StringWriter();
        xml.Serialize(s, obj);
        PlayerPrefs.SetString(key, s.ToString());
    }

    /// <summary>
    /// 刪除Key
    /// </summary>
    /// <param name="key">鍵</param>
    public static void DeleteKey(string key)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return;
        }
        PlayerPrefs.DeleteKey(key);
    }

    /// <summary>
    /// 刪除陣列Key
    /// </summary>
    /// <param name="keys">陣列鍵</param>
    public static void DeleteArrayKey(string[] keys)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            if (PlayerPrefs.HasKey(keys[i]))
            {
                PlayerPrefs.DeleteKey(keys[i]);
            }
        }
    }

    /// <summary>
    /// 刪除所有Key
    /// </summary>
    public static void DeleteAllKey()
    {
        PlayerPrefs.DeleteAll();
    }
}
