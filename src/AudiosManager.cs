/*
 * Plays clips on two AudioSources, one for background and one for effects, and keeps an on/off
 * flag for each that is saved as XML in PlayerPrefs. Init sets both flags on, then Load replaces
 * them with any saved copy and turns each flag into the mute state of its source. OnAudioInverse
 * flips flags and calls Save, which writes them and reloads, so the mute change is applied right
 * away. Looping is driven by the loops list: Play adds a kind and starts LoopPlay, which repeats
 * the clip while that kind stays in the list, and Stop removes kinds to end those chains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AudiosData
{
    public bool isBackground;
    public bool isEffect;
}

public class AudiosManager : MonoBehaviour
{
    /// <summary>
    /// Cached by Instance, which finds the first AudiosManager in the scene on first use, or again
    /// once the cached one is destroyed.
    /// </summary>
    private static AudiosManager mInstance;
    private AudiosData data;
    /// <summary>
    /// PlayerPrefs key under which the AudiosData XML is stored.
    /// </summary>
    private string audiosKey = "AudiosManager";
    /// <summary>
    /// Kinds that are looping now; a LoopPlay chain keeps going only while its kind is in this
    /// list. Two looping Play calls of one kind add two entries and start two chains.
    /// </summary>
    private List<AudioKind> loops = new List<AudioKind>();
    public AudioSource background;
    public AudioSource effect;

    public static AudiosManager Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<AudiosManager>();
            }
            return mInstance;
        }
    }

    void OnEnable()
    {
        Init();
    }

    bool IsAudioSourceNull(AudioSource audioSource)
    {
        if (audioSource == null)
        {
            return true;
        }
        return false;
    }

    bool IsAudioClipNull(AudioClip audioClip)
    {
        if (audioClip == null)
        {
            return true;
        }
        return false;
    }

    void Load()
    {
        // With nothing saved, data keeps the defaults from Init and neither source's mute is
        // touched.
        if (!PlayerPrefs.HasKey(audiosKey))
        {
            return;
        }
        data = XmlPrefs.Load<AudiosData>(audiosKey);
        if (!IsAudioSourceNull(background))
        {
            // A flag of true means audible, so mute is its inverse.
            background.mute = !data.isBackground;
        }
        if (!IsAudioSourceNull(effect))
        {
            effect.mute = !data.isEffect;
        }
    }

    void Init()
    {
        // Both channels start on; these values stay in use until a save exists.
        data = new AudiosData
        {
            isBackground = true,
            isEffect = true
        };
        Load();
    }

    void Save()
    {
        XmlPrefs.Save(audiosKey, data);
        // Reloading pushes the new flags into each source's mute at once.
        Load();
    }

    IEnumerator LoopPlay(AudioKind kind, AudioClip clip, float loopTime)
    {
        // Realtime wait, so Time.timeScale does not change the gap; a 2 second clip waits 2 real
        // seconds even at timeScale 1.5.
        yield return new WaitForSecondsRealtime(loopTime);
        // A Stop during the wait ends the chain here, before the clip plays again.
        if (!loops.Contains(kind))
        {
            yield break;
        }
        switch (kind)
        {
            case AudioKind.Background:
                if (!IsAudioSourceNull(background) && !IsAudioClipNull(clip))
                {
                    background.PlayOneShot(clip);
                }
                break;
            case AudioKind.Effect:
                if (!IsAudioSourceNull(effect) && !IsAudioClipNull(clip))
                {
                    effect.PlayOneShot(clip);
                }
                break;
            case AudioKind.All:
                if (!IsAudioSourceNull(background) && !IsAudioSourceNull(effect) && !IsAudioClipNull(clip))
                {
                    background.PlayOneShot(clip);
                    effect.PlayOneShot(clip);
                }
                break;
        }
        // Each pass starts a new coroutine that waits another loopTime, instead of looping inside
        // this one.
        StartCoroutine(LoopPlay(kind, clip, loopTime));
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="kind">種類</param>
    /// <param name="clip">音效</param>
    /// <param name="isLoop">循環</param>
    public void Play(AudioKind kind, AudioClip clip, bool isLoop = false)
    {
        switch (kind)
        {
            case AudioKind.Background:
                if (IsAudioSourceNull(background) || IsAudioClipNull(clip))
                {
                    return;
                }
                background.PlayOneShot(clip);
                if (!isLoop)
                {
                    return;
                }
                loops.Add(kind);
                // The first repeat is set for clip.length, when the first play ends.
                StartCoroutine(LoopPlay(AudioKind.Background, clip, clip.length));
                break;
            case AudioKind.Effect:
                if (IsAudioSourceNull(effect) || IsAudioClipNull(clip))
                {
                    return;
                }
                effect.PlayOneShot(clip);
                if (!isLoop)
                {
                    return;
                }
                loops.Add(kind);
                StartCoroutine(LoopPlay(AudioKind.Effect, clip, clip.length));
                break;
            // All needs both sources; if either is missing, nothing plays on either.
            case AudioKind.All:
                if (IsAudioSourceNull(background) || IsAudioSourceNull(effect) || IsAudioClipNull(clip))
                {
                    return;
                }
                background.PlayOneShot(clip);
                effect.PlayOneShot(clip);
                if (!isLoop)
                {
                    return;
                }
                loops.Add(kind);
                StartCoroutine(LoopPlay(AudioKind.All, clip, clip.length));
                break;
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    /// <param name="kind">種類</param>
    public void Stop(AudioKind kind)
    {
        // Stop(All) clears every entry. Stop(Background) or Stop(Effect) removes only entries of
        // that kind, so a loop started with All goes on replaying on both sources.
        loops.RemoveAll(loop => loop == kind || kind == AudioKind.All);
        switch (kind)
        {
            case AudioKind.Background:
                if (IsAudioSourceNull(background))
                {
                    return;
                }
                // AudioSource.Stop also cuts off one-shot sounds that are playing on that source.
                background.Stop();
                break;
            case AudioKind.Effect:
                if (IsAudioSourceNull(effect))
                {
                    return;
                }
                effect.Stop();
                break;
            case AudioKind.All:
                // The loop entries are already removed even when this early return skips stopping
                // the sources.
                if (IsAudioSourceNull(background) || IsAudioSourceNull(effect))
                {
                    return;
                }
                background.Stop();
                effect.Stop();
                break;
        }
    }

    /// <summary>
    /// 開關
    /// </summary>
    /// <param name="kind">種類</param>
    public void OnAudioInverse(AudioKind kind)
    {
        switch (kind)
        {
            case AudioKind.Background:
                if (IsAudioSourceNull(background))
                {
                    return;
                }
                // Only the flag changes here; Save after the switch stores it and applies mute.
                data.isBackground = !data.isBackground;
                break;
            case AudioKind.Effect:
                if (IsAudioSourceNull(effect))
                {
                    return;
                }
                data.isEffect = !data.isEffect;
                break;
            case AudioKind.All:
                if (IsAudioSourceNull(background) || IsAudioSourceNull(effect))
                {
                    return;
                }
                data.isBackground = !data.isBackground;
                data.isEffect = !data.isEffect;
                break;
        }
        Save();
    }

    /// <summary>
    /// 取得音效狀態
    /// </summary>
    /// <returns></returns>
    public AudiosData GetAudiosData()
    {
        // Returns the live object, so changes made by the caller alter the manager's state without
        // saving it.
        return data;
    }
}
