/*
 * Stores curves for a component to sample, each tagged as driving the X or Y position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CurveInfo
{
	public CurveInfo()
	{
	}

	public float GetValue(float time)
	{
		return this.m_curve.Evaluate(time);
	}

	public CurveInfo.TYPE m_type;

	public Keyframe[] m_key;

	/// <summary>
	/// The default is a straight line from (0,0) to (1,1), which returns its input unchanged
	/// between 0 and 1.
	/// </summary>
	public AnimationCurve m_curve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(1f, 1f)
	});

	public float m_scaleX;

	public float m_scaleY;

	public enum TYPE
	{
		POSITION_X,
		POSITION_Y
	}
}

[SerializeField]
public class MActionCurveAnimaction : MonoBehaviour
{
	public List<CurveInfo> m_curveInfos;
}
