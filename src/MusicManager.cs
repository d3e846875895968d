using UnityEngine;

/// <summary>
/// 背景音乐和音效: keeps what plays and the two volumes the settings window saves.
/// </summary>
public class MusicManager : MonoBehaviour
{
    // the keys UIGameSettingHandle saves the slider values under
    private const string MUSIC_BG = "menu_musicBG";
    private const string MUSIC_EFFECT = "menu_musicEffect";

    public string m_strMusic = string.Empty;    //当前背景音乐
    public string m_strEffect = string.Empty;   //最后播放的音效
    public float m_fMusicValue = 1f;
    public float m_fEffectValue = 1f;

    private AudioSource m_MusicSource;
    private AudioSource m_EffectSource;

    void Awake()
    {
        m_MusicSource = gameObject.AddComponent<AudioSource>();
        m_EffectSource = gameObject.AddComponent<AudioSource>();
        string s = StoringInformation.GetString(MUSIC_BG);
        SetMusicValue(s.Length == 0 ? 1f : float.Parse(s));
        s = StoringInformation.GetString(MUSIC_EFFECT);
        SetMusicEffectValue(s.Length == 0 ? 1f : float.Parse(s));
    }

    /// <summary>
    /// 播放背景音乐 "Music/name"; a looping music already playing is not restarted.
    /// </summary>
    public void Play(string name, bool loop)
    {
        if (name == m_strMusic && m_MusicSource.loop)
        {
            return;
        }
        m_strMusic = name;
        m_MusicSource.clip = Resources.Load("Music/" + name) as AudioClip;
        m_MusicSource.loop = loop;
        m_MusicSource.volume = m_fMusicValue;
        m_MusicSource.Play();
    }

    /// <summary>
    /// 播放音效 "Sound/name"; speed is the playback rate, the attack speed in battle.
    /// </summary>
    public void PlayEffect(string name, bool loop = false, float speed = 1f)
    {
        m_strEffect = name;
        m_EffectSource.clip = Resources.Load("Sound/" + name) as AudioClip;
        m_EffectSource.loop = loop;
        m_EffectSource.pitch = speed;
        m_EffectSource.volume = m_fEffectValue;
        m_EffectSource.Play();
    }

    public void Stop()
    {
        m_MusicSource.Stop();
        m_EffectSource.Stop();
        m_strMusic = string.Empty;
        m_strEffect = string.Empty;
    }

    public void SetMusicValue(float value)
    {
        m_fMusicValue = value;
        m_MusicSource.volume = value;
    }

    public void SetMusicEffectValue(float value)
    {
        m_fEffectValue = value;
        m_EffectSource.volume = value;
    }
}
