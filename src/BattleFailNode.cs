/*
 * Holds the short result code from a failed battle request, which stays -1 until Read fills it.
 */
using UnityEngine;

public class BattleFailNode : CmdNode
{
    public short m_sRet;
    public BattleFailNode()
        : base(20, 2)
    {
        m_sRet = -1;
    }


    #region net func
    public void Read(Cache cache)
    {
        m_sRet = cache.ReadShort();
        Debug.LogError("战斗请求失败" + m_sRet);

    }
    #endregion
}
