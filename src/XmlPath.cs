/*
 * Writes objects as XML files under persistentDataPath and reads them back. Load uses the written
 * file when it exists and otherwise reads a TextAsset of the same name from Resources, so the
 * bundled defaults apply until Save writes a file.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class XmlPath
{
    /// <summary>
    /// Shared field that every Load and Save replaces with a serializer for its type.
    /// </summary>
    private static XmlSerializer xml;

    /// <summary>
    /// 取得路徑
    /// </summary>
    /// <returns></returns>
    public static string GetPath()
    {
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// 加載
    /// </summary>
    /// <typeparam name="T">類型</typeparam>
    /// <param name="fileName">路徑</param>
    /// <returns></returns>
    public static T Load<T>(string fileName)
    {
        xml = new XmlSerializer(typeof(T));
        //實際路徑
        if (File.Exists(GetPath() + fileName + ".xml"))
        {
            object obj;
            // The using block closes the file before the cast.
            using (FileStream r = new FileStream(GetPath() + fileName + ".xml", FileMode.Open))
            {
                obj = xml.Deserialize(r);
            }
            return (T)obj;
        }

        //編譯路徑
        TextReader t = new StringReader(Resources.Load<TextAsset>(fileName).text);
        object objs = xml.Deserialize(t);
        t.Close();
        return (T)objs;
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <typeparam name="T">類型</typeparam>
    /// <param name="fileName">路徑</param>
    /// <param name="obj">物件</param>
    public static void Save<T>(string fileName, T obj)
    {
        xml = new XmlSerializer(typeof(T));

        // FileMode.Create replaces any existing file.
        using (FileStream w = new FileStream(GetPath() + fileName + ".xml", FileMode.Create))
        {
            xml.Serialize(w, obj);
        }
    }
}
