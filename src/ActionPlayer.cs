/*
 * Moves this object's local position linearly over time. The PlayAction coroutine measures elapsed
 * time from startTime and sets the x or y of targetPosition for each POSITION_X or POSITION_Y
 * curve. It then applies the position and restarts itself after the frame ends, until elapsed time
 * reaches m_actionTimeLength.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ActionPlayer : MonoBehaviour
{
    public List<CurveInfo> m_curveInfos;
    public string m_action = "BSHOW1";
    public MActionCurveAnimaction m_aCurve;
    private float currentTime;
    private float startTime = -100;
    private float m_actionTimeLength;
    public Camera m_camaera;
    public Vector3 targetPosition = new Vector3(0, 0, 0);
    public Vector3 tempPosition = Vector3.zero;
    private float m_scalex = 1;
    private float m_scaley = 1;
    private float m_timeScale = 1;

    void Start()
    {

    }

    IEnumerator PlayAction()
    {
        currentTime = GetEngineTime() - startTime;
        if (currentTime >= m_actionTimeLength)
        {
            yield break;
        }
        if (currentTime < m_actionTimeLength)
        {
            foreach (CurveInfo curve in m_curveInfos)
            {
                if(curve.m_type == CurveInfo.TYPE.POSITION_X)
                {
                    // The move is linear from tempPosition: at 0.5 s of a 2 s action, with
                    // m_scalex 1 and tempPosition.x 3, x becomes 0.25 + 3 = 3.25.
                    targetPosition.x = currentTime / m_actionTimeLength * m_scalex + tempPosition.x;
                }
                else if(curve.m_type == CurveInfo.TYPE.POSITION_Y)
                {
                    targetPosition.y = currentTime / m_actionTimeLength * m_scaley + tempPosition.y;
                }
            }
        }
        transform.localPosition = targetPosition;
        yield return new WaitForEndOfFrame();
        // Starts a fresh run each frame instead of looping, and the current run ends here.
        StartCoroutine(PlayAction());
    }

    public static float GetEngineTime()
    {
        return Time.time;
    }
    public static float GetEngineDeltaTime()
    {
        return Time.deltaTime;
    }
}
