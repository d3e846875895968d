using UnityEngine;
using System.Collections;

/// <summary>
/// Jitters the target up and down by 5 units every 0.05 s as a hit shake.
/// </summary>
public class KnifeMonsterHitEffect : MonoBehaviour {
    int m_nNum = 0;
    static int m_nHeadNum = 5;
    Vector3 m_vStartPos = Vector3.zero;
    /// <summary>
    /// The stored start height is restored when the shake ends.
    /// </summary>
    public void Init(Vector3 vpos,int num)
    {
        m_vStartPos = vpos;
        m_nNum = num;
    }
    public IEnumerator SetMonsterHitEffect()
    {
       
        Vector3 vpos = transform.localPosition;
        // Odd counts move it up and even counts move it down, so pairs of steps cancel out.
        if (m_nNum % 2 == 1)
        {
            vpos.y += 5;
        }
        else
        {
            vpos.y -= 5;
        }
        transform.localPosition=vpos;
        // Stops after the move at a count above 5 and puts the target back at its start height.
        if (m_nNum>m_nHeadNum)
        {
            vpos.y = m_vStartPos.y;
            transform.localPosition = vpos;
            yield break;
        }
        yield return new WaitForSeconds(0.05f);
        m_nNum++;
        // Each step starts a fresh coroutine, so the caller's yield returns after the first step,
        // not the whole shake.
        StartCoroutine(SetMonsterHitEffect());
    }
}
