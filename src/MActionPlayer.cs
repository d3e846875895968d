/*
 * Moves this object's local position from where it stood to a target over a set duration, shaped
 * by the curves of a linked MActionCurveAnimaction. PlayShowAction records the start time, the
 * start position, the target and the offset on each axis. Update then samples each curve at the
 * elapsed fraction and snaps to the target once the time runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MActionPlayer : MonoBehaviour
{
	public MActionPlayer()
	{
	}

	private void Start()
	{
		// A start time far in the past keeps currentTime above the default length of zero. Before
		// any PlayShowAction, Update therefore takes the else branch and never walks the
		// still-null curve list.
		this.startTime = -100f;
	}

	public bool PlayShowAction(string action, Vector3 worldpos, float lenght)
	{
		bool result = false;
		this.startTime = MActionPlayer.GetEngineTime();
		Debug.Log("player curve count:" + this.m_aCurve.m_curveInfos.Count);
		this.m_curveInfos = this.m_aCurve.m_curveInfos;
		Debug.Log("worldpos:" + worldpos);
		this.m_vworldpos = worldpos;
		// Each offset scales its curve's output. With a start x of 100 and a target x of 300,
		// m_scalex is 200, so a curve value of 0.5 places x at 200.
		this.m_scalex = worldpos.x - base.transform.localPosition.x;
		this.m_scaley = worldpos.y - base.transform.localPosition.y;
		this.tempPosition = base.transform.localPosition;
		this.m_actionTimeLength = lenght;
		Time.timeScale = this.m_timeScale;
		// Returns true only when the start and the target lie more than 450 units apart, measured
		// in x and y alone.
		if (Mathf.Abs(Vector2.Distance(this.m_vworldpos, this.tempPosition)) > 450f)
		{
			result = true;
		}
		return result;
	}

	private void Update()
	{
		this.currentTime = MActionPlayer.GetEngineTime() - this.startTime;
		if (this.currentTime <= this.m_actionTimeLength)
		{
			foreach (CurveInfo curveInfo in this.m_curveInfos)
			{
				if (curveInfo.m_type == CurveInfo.TYPE.POSITION_X)
				{
					// The curve is sampled at the elapsed fraction, so halfway through the
					// duration it is evaluated at 0.5.
					this.targetPosition.x = curveInfo.GetValue(this.currentTime / this.m_actionTimeLength) * this.m_scalex + this.tempPosition.x;
				}
				else if (curveInfo.m_type == CurveInfo.TYPE.POSITION_Y)
				{
					this.targetPosition.y = curveInfo.GetValue(this.currentTime / this.m_actionTimeLength) * this.m_scaley + this.tempPosition.y;
				}
			}
		}
		else if (this.currentTime > this.m_actionTimeLength)
		{
			this.targetPosition = this.m_vworldpos;
		}
		base.transform.localPosition = this.targetPosition;
	}

	public static float GetEngineTime()
	{
		// Substitutes a tiny positive value whenever Time.time is exactly zero.
		return (Time.time != 0f) ? Time.time : 1E-06f;
	}

	public static float GetEngineDeltaTime()
	{
		return Time.deltaTime;
	}

	public GameObject pre_model;

	private GameObject model;

	private GameObject m_node;

	public string pre_action;

	private string m_action = "CC";

	public string pre_ide;

	public MActionCurveAnimaction m_aCurve;

	public Vector3 targetPosition = Vector3.zero;

	private float startTime;

	private float currentTime;

	private float m_actionTimeLength;

	private Vector3 tempPosition = Vector3.zero;

	private List<CurveInfo> m_curveInfos;

	private float m_scalex = 1f;

	private float m_scaley = 1f;

	private float m_timeScale = 1f;

	public Vector3 m_vworldpos = Vector3.zero;
}
