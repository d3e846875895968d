// Stand-in for the FXMaker effect scripts (NcEffectBehaviour, NcCurveAnimation,
// NcSpriteAnimation, NcParticleSystem, NcUvAnimation): they hold their timing values and restart
// on the calls the game makes; nothing is drawn. Written from the game's calls.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
	// Told when the play speed of its effect changes; bRuntime when it changes while playing.
	public virtual void OnUpdateEffectSpeed (float fSpeedRate, bool bRuntime) { }

	// Hands a new play speed to every effect script on the object and under it.
	public static void AdjustSpeedRuntime (GameObject target, float fSpeedRate)
	{
		if (target == null) return;
		foreach (NcEffectBehaviour effect in target.GetComponentsInChildren<NcEffectBehaviour>(true))
			effect.OnUpdateEffectSpeed(fSpeedRate, true);
	}
}

// Curves played over m_fDurationTime after m_fDelayTime; m_Save_DelayTime is the delay a reset
// starts from again.
public class NcCurveAnimation : NcEffectBehaviour
{
	public float m_fDelayTime;
	public float m_fDurationTime = 1f;
	public float m_Save_DelayTime;

	float m_fStartTime;

	public void ResetAnimation ()
	{
		m_fDelayTime = m_Save_DelayTime;
		m_fStartTime = Time.time;
	}
}

public class NcSpriteAnimation : NcEffectBehaviour
{
	int m_nFrameIndex;

	public void ResetAnimation () { m_nFrameIndex = 0; }
}

public class NcParticleSystem : NcEffectBehaviour
{
	float m_fStartTime;

	public void ResetParticleSystem () { m_fStartTime = Time.time; }
}

public class NcUvAnimation : NcEffectBehaviour
{
	Vector2 m_Offset;

	public void resetPosition () { m_Offset = Vector2.zero; }
}
