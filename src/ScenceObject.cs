/*
 * Base MonoBehaviour for a role placed in a scene or a battle. It holds identity, appearance,
 * position and state fields, plus a PlayerBattleInfo for HP and MP. Every method here is virtual
 * and empty, or ends at once, so the base class does nothing on its own. Subclasses override the
 * hooks they need: animation playback, Battle and Scence, and one *_Update method for each named
 * state. The fields are public and shared by everything that holds a reference, so any writer
 * changes what every reader sees.
 */
using Assets.Script.Lib.Log;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds public role data. The empty virtual hooks mean a subclass that skips an override gets a
/// silent no-op for that state.
/// </summary>
public class ScenceObject : MonoBehaviour
{
    public Animation m_Animation;
    public string m_sName;
    public string m_schoolName;
    public RoleType m_type;
    public int m_nJob;
    public RoleState m_state;
    public int m_level;
    public string m_ModePath;
    public string m_TexturePath;
    public Vector3 m_Pos;
    public int m_nScal;
    public int m_nID;
    public int m_nsceneID;
    /// <summary>
    /// The field initializer runs once per instance, so no two roles share battle stats.
    /// </summary>
    public PlayerBattleInfo m_PlayerBattleInfo = new PlayerBattleInfo();
    /// <summary>
    /// Starts at 300 for each role. This class never reads it; only overrides or outside code
    /// would.
    /// </summary>
    public int m_nSpeed = 300;
    /// <summary>
    /// The default "WAIT" has the same prefix as WAIT_Update. The state is kept as a plain string,
    /// so a typo would match no method name.
    /// </summary>
    public string m_sCurState = "WAIT";

    /// <summary>
    /// Static, so one logger serves every ScenceObject and every subclass instance.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(ScenceObject));

    /// <summary>
    /// Unity builds MonoBehaviours itself, so this constructor runs when the component is created.
    /// It resets the reference and text fields to null, empty or zero defaults. It does not touch
    /// m_nJob, m_nScal or the IDs, which keep the int default of 0.
    /// </summary>
    public ScenceObject()
    {
        this.m_Animation = null;
        this.m_sName = string.Empty;
        this.m_schoolName = string.Empty;
        this.m_type = RoleType.NONE;
        this.m_level = 0;
        this.m_ModePath = string.Empty;
        this.m_TexturePath = string.Empty;
        this.m_Pos = Vector3.zero;
    }

    /// <summary>
    /// Overload that takes a wrap mode and a fade time. In the base class it does nothing.
    /// </summary>
    public virtual void PlayAnimationActionCrossFade(string name, WrapMode wrap, float time)
    {
    }

    public virtual void PlayAnimationActionCrossFade(string name, float time)
    {
    }

    public virtual void Play(string name, WrapMode wrap)
    {

    }
    public virtual void Battle()
    {
    }

    public virtual void Scence()
    {
    }

    /// <summary>
    /// This is the first of many per-state hooks named STATE_Update. All of them are empty here.
    /// </summary>
    public virtual void WAIT_Update()
    {
    }

    public virtual void RIDE1_Update()
    {
    }

    public virtual void RIDE2_Update()
    {
    }

    public virtual void MOVE1_Update()
    {
    }

    public virtual void BSHOW1_Update()
    {
    }

    public virtual void BSHOW2_Update()
    {
    }

    public virtual void ASHOW1_Update()
    {
    }

    public virtual void ASHOW2_Update()
    {
    }

    public virtual void ATK1_Update()
    {
    }

    public virtual void ATK2_Update()
    {
    }

    public virtual void ATK3_Update()
    {
    }

    public virtual void ATK4_Update()
    {
    }

    public virtual void ATK5_Update()
    {
    }

    public virtual void ATK6_Update()
    {
    }

    public virtual void ATK7_Update()
    {
    }

    public virtual void ATK8_Update()
    {
    }

    public virtual void ATK9_Update()
    {
    }

    public virtual void BATK_Update()
    {
    }

    public virtual void AWAIT_Update()
    {
    }

    public virtual void DEAD_Update()
    {
    }

    public virtual void BEGIN1_Update()
    {
    }

    public virtual void BEGIN2_Update()
    {
    }

    public virtual void BEGIN3_Update()
    {
    }

    public virtual void WIN1_Update()
    {
    }

    public virtual void WIN2_Update()
    {
    }

    public virtual void WIN3_Update()
    {
    }

    public virtual void DODGE_Update()
    {
    }

    public virtual void BATK1_Update()
    {
    }

    public virtual void BATK2_Update()
    {
    }

    public virtual void BATK3_Update()
    {
    }

    public virtual void BATK4_Update()
    {
    }

    public virtual void BATK5_Update()
    {
    }

    public virtual void BATK6_Update()
    {
    }

    public virtual void BATK7_Update()
    {
    }

    public virtual void BATK8_Update()
    {
    }

    public virtual void BATK9_Update()
    {
    }

    public virtual void BATK10_Update()
    {
    }

    public virtual void BATK11_Update()
    {
    }

    public virtual void BATK12_Update()
    {
    }

    public virtual void BATK13_Update()
    {
    }

    public virtual void BATK14_Update()
    {
    }

    public virtual void BATK15_Update()
    {
    }

    public virtual void BATK16_Update()
    {
    }

    public virtual void BATK17_Update()
    {
    }

    public virtual void BATK18_Update()
    {
    }

    public virtual void BATK19_Update()
    {
    }

    public virtual void BATK20_Update()
    {
    }

    public virtual void BATK21_Update()
    {
    }

    public virtual void BATK22_Update()
    {
    }

    public virtual void BATK23_Update()
    {
    }

    public virtual void BATK24_Update()
    {
    }

    public virtual void BATK25_Update()
    {
    }

    public virtual void BATK26_Update()
    {
    }

    public virtual void BATK27_Update()
    {
    }

    public virtual void BATK28_Update()
    {
    }

    public virtual void BATK29_Update()
    {
    }

    public virtual void BATK30_Update()
    {
    }

    public virtual void BATK31_Update()
    {
    }

    public virtual void BATK32_Update()
    {
    }

    public virtual void BATK33_Update()
    {
    }

    public virtual void BATK34_Update()
    {
    }

    public virtual void BATK35_Update()
    {
    }

    public virtual void BATK36_Update()
    {
    }

    public virtual void BATK37_Update()
    {
    }

    public virtual void BATK38_Update()
    {
    }

    public virtual void BATK39_Update()
    {
    }

    public virtual void BATK40_Update()
    {
    }

    public virtual void BATK41_Update()
    {
    }

    public virtual void BATK42_Update()
    {
    }

    public virtual void BATK43_Update()
    {
    }
    /// <summary>
    /// Returns a coroutine that stops on its first step. Starting it on the base class finishes at
    /// once, and an override can yield over several frames.
    /// </summary>
    public virtual IEnumerator PlayAnimationSpeed()
    {
        yield break;
    }
}
