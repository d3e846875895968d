/*
 * Parses the sub-id 3 reply: a result code, the partner instance id, five attribute totals, and
 * then the new intimacy and chivalry values.
 */
using UnityEngine;

//亲密度等级提升------------------------------------------
public class PartnerIntimacyNode : CmdNode
{
    //sResult   伙伴属性提升结果
    //TOTAL 总属性值得提升
    //Intimacy 亲密度变化
    //Chivalrous 侠义值
    public short sResult; //伙伴属性提升结果
    public int nInstanceID; //伙伴实例ID
    public short sTotalVitality; //总活力
    public short sTotalHealth; //总根骨
    public short sTotalStrong; //总力度
    public short sTotalStamina; //总体力
    public short sTotalDexterity; //总敏捷
    public short sIntimacy; //亲密度
    public short sChivalrous; //侠义值
    public PartnerIntimacyNode()
        : base(24,3)
    {
        sResult = 0;
        nInstanceID = 0;
        sTotalVitality = 0;
        sTotalHealth = 0;
        sTotalStrong = 0;
        sTotalStamina = 0;
        sTotalDexterity = 0;
        sIntimacy = 0;
        sChivalrous = 0;
    }

    public void Read(Cache cache)
    {
        // Unlike the inheritance reply, every field is read whatever sResult holds, so the parse
        // assumes the full layout follows each result code.
        sResult = cache.ReadShort();
        nInstanceID = cache.ReadInt();
        sTotalVitality = cache.ReadShort();
        sTotalHealth = cache.ReadShort();
        sTotalStrong = cache.ReadShort();
        sTotalStamina = cache.ReadShort();
        sTotalDexterity = cache.ReadShort();
        sIntimacy = cache.ReadShort();
        sChivalrous = cache.ReadShort();
        Debug.Log("提升伙伴亲密度等级: result:" + sResult + " instid:" + nInstanceID + " sIntimacy:" + sIntimacy + " sChivalrous:" + sChivalrous);
    }
}
