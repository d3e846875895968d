/*
 * Parses the sub-id 7 reply: a result code, the partner instance id and the new skill level, read
 * in that order and then logged.
 */
using UnityEngine;

public class PartnerActiveSkillNode : CmdNode
{
    public short sResult;
    public int nInstanceID; //伙伴实例ID
    public short sSkillLevel; //主动技能等级

    public PartnerActiveSkillNode()
        : base(24,7)
    {
        sResult = -1;
        nInstanceID = 0;
        sSkillLevel = 0;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        nInstanceID = cache.ReadInt();
        sSkillLevel = cache.ReadShort();
        Debug.Log("招式升级:" + nInstanceID + " result:" + sResult + " level:" + sSkillLevel);
    }
}
