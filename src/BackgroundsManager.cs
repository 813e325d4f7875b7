/*
 * Holds the background themes set in the inspector and returns each part of one by array index;
 * Singleton supplies the scene instance.
 */
using UnityEngine;

[System.Serializable]
public class BackgroundTexture
{
    public string name;
    public Sprite preview;
    public Sprite background;
    public Material frontQuad;
    public Material backQuad;
}

public class BackgroundsManager : Singleton<BackgroundsManager>
{
    public BackgroundTexture[] backgrounds;

    /// <summary>
    /// No bounds check, so an index outside backgrounds throws IndexOutOfRangeException, and the
    /// same holds for every getter below.
    /// </summary>
    public string GetName(int index)
    {
        return backgrounds[index].name;
    }

    public Sprite GetPreviewSprite(int index)
    {
        return backgrounds[index].preview;
    }

    public Sprite GetBackgroundSprite(int index)
    {
        return backgrounds[index].background;
    }

    public Material GetFrontQuad(int index)
    {
        return backgrounds[index].frontQuad;
    }

    public Material GetBackQuad(int index)
    {
        return backgrounds[index].backQuad;
    }
}
