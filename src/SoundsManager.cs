/*
 * Singleton that only holds sound effect clips set in the inspector; other components read these
 * fields and play them through AudiosManager.
 */
using UnityEngine;

public class SoundsManager : Singleton<SoundsManager>
{
    //Object
    public AudioClip sfxSwinging;
    public AudioClip sfxDie;
    public AudioClip sfxSpring;
    public AudioClip sfxCollected;
    public AudioClip sfxYeehaa;
    public AudioClip sfxClick;
    public AudioClip sfxCheering;
    public AudioClip sfxSwipe;
    public AudioClip sfxDing;
}
