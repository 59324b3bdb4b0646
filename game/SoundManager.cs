using System;
using UnityEngine;

/// <summary>
/// 声音类型: which SoundManager channel a SoundPlayer uses.
/// </summary>
public enum AudioType
{
    Speak,
    Effect
}

/// <summary>
/// Plays the game's sounds on three channels: looping background music, one-shot effects and
/// voice lines (speak and teach). Sound off/on is kept in PlayerPrefs across starts.
/// Prefab: Resources/UI/SoundManager (its JSON names the clips).
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager _self;
    public static SoundManager self
    {
        get
        {
            if (_self == null)
            {
                Instantiate(Resources.Load("UI/SoundManager"));
            }
            return _self;
        }
    }

    const string SoundKey = "SoundManager_AllSoundPlay";

    public AudioSource bgSource;
    public AudioSource effectSource;
    public AudioSource speakSource;

    public AudioClip start;
    public AudioClip exit;
    public AudioClip N_Start;
    public AudioClip level;
    public AudioClip upgrade;
    public AudioClip recieve;
    public AudioClip ef_win;
    public AudioClip ef_star;
    public AudioClip ef_fail;
    public AudioClip bg_miracal;
    public AudioClip[] ef_Pet;
    public AudioClip[] ef_Holy;

    [NonSerialized]
    public bool beAllSoundPlay = true;
    // While a cut-scene plays its own sound the background track is held.
    private bool isTemporaryBg;

    void Awake()
    {
        _self = this;
        DontDestroyOnLoad(gameObject);
        bgSource.loop = true;
        beAllSoundPlay = PlayerPrefs.GetInt(SoundKey, 1) == 1;
        SetMute(!beAllSoundPlay);
    }

    public void SetEffectAC(AudioClip ac)
    {
        if (ac != null && beAllSoundPlay)
        {
            effectSource.PlayOneShot(ac);
        }
    }

    public void SetPlaySpeakAC(AudioClip ac)
    {
        PlayOn(speakSource, ac);
    }

    public void SetTeachAudioPlay(AudioClip ac)
    {
        PlayOn(speakSource, ac);
    }

    public void SetPlayBgAC(AudioClip ac)
    {
        if (ac == null || (bgSource.clip == ac && bgSource.isPlaying))
        {
            return;
        }
        bgSource.clip = ac;
        if (beAllSoundPlay && !isTemporaryBg)
        {
            bgSource.Play();
        }
    }

    /// <summary>
    /// on: holds the background track while a cut-scene's own sound plays; off: resumes it.
    /// </summary>
    public void TemporaryBgAc(bool on)
    {
        isTemporaryBg = on;
        if (on)
        {
            bgSource.Stop();
        }
        else if (beAllSoundPlay)
        {
            bgSource.Play();
        }
    }

    public void SetAllSoundStop()
    {
        SaveSound(false);
        bgSource.Stop();
        speakSource.Stop();
    }

    public void SetAllSoundPlay()
    {
        SaveSound(true);
    }

    void PlayOn(AudioSource source, AudioClip ac)
    {
        if (ac == null || !beAllSoundPlay)
        {
            return;
        }
        source.clip = ac;
        source.Play();
    }

    void SaveSound(bool on)
    {
        beAllSoundPlay = on;
        SetMute(!on);
        PlayerPrefs.SetInt(SoundKey, on ? 1 : 0);
        PlayerPrefs.Save();
    }

    void SetMute(bool mute)
    {
        bgSource.mute = mute;
        effectSource.mute = mute;
        speakSource.mute = mute;
    }
}
