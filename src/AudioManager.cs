/*
 * Plays the music and the sound effects through two sources that the scene supplies, with one
 * AudioManager kept as a singleton that survives scene loads. Each Play_Effect_ method hands its
 * own clip to PlayEffect, which checks GameData.isSound on every call. MusicChange and SoundChange
 * mute a source to match the current flags, and DealyStart begins the looping music.
 */
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects on two sources; the scene supplies the sources and clips.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Music and effects use separate sources, so muting or pausing one leaves the other alone.
    /// </summary>
    public AudioSource musicSource;
    public AudioSource effectsSource;

    public AudioClip clip_Score;
    public AudioClip clip_Collision;
    public AudioClip clip_Collision_Match;
    public AudioClip clip_CoinEffect;
    public AudioClip clip_Bonus;
    public AudioClip clip_PlayBtnSound;
    public AudioClip clip_NewRecord;
    public AudioClip clip_ReceivePing;
    public AudioClip clip_CharacterUnlock;
    public AudioClip clip_VideoSuccess;
    public AudioClip clip_TriIN1;
    public AudioClip clip_TriOUT1;
    public AudioClip clip_Accend;

    static AudioManager m_instance;
    /// <summary>
    /// When none has woken, this makes a new object whose sources and clips are left unset.
    /// </summary>
    public static AudioManager _instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("AudioManager").AddComponent<AudioManager>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// The first AudioManager to wake becomes the instance, and a later one destroys its own
    /// object.
    /// </summary>
    void Awake()
    {
        if (m_instance == null)
        {
            m_instance = this;
        }
        else if (m_instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Effects are skipped, not muted, while sound is off.
    /// </summary>
    void PlayEffect(AudioClip clip)
    {
        if (GameData.isSound)
        {
            // PlayOneShot lets several effects overlap on the one source without replacing its
            // clip.
            effectsSource.PlayOneShot(clip);
        }
    }

    public void Play_Effect_Score()
    {
        PlayEffect(clip_Score);
    }

    public void Play_Effect_Collision()
    {
        PlayEffect(clip_Collision);
    }

    public void Play_Effect_Collision_Match()
    {
        PlayEffect(clip_Collision_Match);
    }

    public void Play_Effect_CoinEffect()
    {
        PlayEffect(clip_CoinEffect);
    }

    public void Play_Effect_Bonus()
    {
        PlayEffect(clip_Bonus);
    }

    public void Play_Effect_PlayBtnSound()
    {
        PlayEffect(clip_PlayBtnSound);
    }

    public void Play_Effect_NewRecord()
    {
        PlayEffect(clip_NewRecord);
    }

    public void Play_Effect_ReceivePing()
    {
        PlayEffect(clip_ReceivePing);
    }

    public void Play_Effect_CharacterUnlock()
    {
        PlayEffect(clip_CharacterUnlock);
    }

    public void Play_Effect_VideoSuccess()
    {
        PlayEffect(clip_VideoSuccess);
    }

    public void Play_Effect_TriIN1()
    {
        PlayEffect(clip_TriIN1);
    }

    public void Play_Effect_TriOUT1()
    {
        PlayEffect(clip_TriOUT1);
    }

    public void Play_Effect_Accend()
    {
        PlayEffect(clip_Accend);
    }

    public void MusicChange()
    {
        // Mute, unlike Pause, keeps the music running silently, so turning it back on carries on
        // from the current point.
        musicSource.mute = !GameData.isMusic;
    }

    public void SoundChange()
    {
        effectsSource.mute = !GameData.isSound;
    }

    public void PauseGameClip()
    {
        // Pause keeps the playback position, and UnPause continues from there.
        musicSource.Pause();
    }

    public void ResumeGameClip()
    {
        musicSource.UnPause();
    }

    /// <summary>
    /// Called once the loading screen closes. With music off nothing starts.
    /// </summary>
    public void DealyStart()
    {
        if (GameData.isMusic)
        {
            // Loop is set before Play so that the clip repeats from its first playback on.
            musicSource.loop = true;
            musicSource.Play();
        }
    }
}
