using UnityEngine;

/// <summary>
/// 背景音乐和音效: keeps what plays and the two volumes the settings window saves. Sound itself is
/// the engine's; here only the choice of music, effect and volume is made.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public string m_strMusic = string.Empty;    //当前背景音乐
    public bool m_bLoop = false;
    public string m_strEffect = string.Empty;   //最后播放的音效
    public float m_fEffectSpeed = 1f;
    public float m_fMusicValue = 1f;
    public float m_fEffectValue = 1f;

    /// <summary>
    /// 播放背景音乐; a looping music already playing goes on and is not restarted.
    /// </summary>
    public void Play(string name, bool loop)
    {
        if (name == m_strMusic && m_bLoop)
        {
            return;
        }
        m_strMusic = name;
        m_bLoop = loop;
    }

    /// <summary>
    /// 播放音效; speed is the playback rate, the attack speed in battle.
    /// </summary>
    public void PlayEffect(string name, bool loop = false, float speed = 1f)
    {
        m_strEffect = name;
        m_fEffectSpeed = speed;
    }

    public void Stop()
    {
        m_strMusic = string.Empty;
        m_bLoop = false;
        m_strEffect = string.Empty;
    }

    public void SetMusicValue(float value)
    {
        m_fMusicValue = value;
    }

    public void SetMusicEffectValue(float value)
    {
        m_fEffectValue = value;
    }
}
