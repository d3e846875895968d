/*
 * Parses the sub-id 5 reply: a partner instance id, then five attribute totals and five gained
 * values. The reply has no result code. Both groups are logged after the read.
 */
using UnityEngine;

 //保存伙伴---------
public class PartnerSaveNode : CmdNode
{
    //id 保留伙伴实例ID
    //Get 已获得属性
    //TOTAL 是已获得属性总和
    public int nInstanceID; //伙伴实例ID
    public short sTotalVitality; //总活力
    public short sTotalHealth; //总根骨
    public short sTotalStrong; //总力度
    public short sTotalStamina; //总体力
    public short sTotalDexterity; //总敏捷
    public short sGotVitality; //已获得活力
    public short sGotHealth; //已获得根骨
    public short sGotStrong; //已获得力度
    public short sGotStamina; //已获得体力
    public short sGotDexterity; //已获得敏捷
    public PartnerSaveNode()
        : base(24,5)
    {
        nInstanceID = 0;
        sTotalVitality = 0;
        sTotalHealth = 0;
        sTotalStrong = 0;
        sTotalStamina = 0;
        sTotalDexterity = 0;
        sGotVitality = 0;
        sGotHealth = 0;
        sGotStrong = 0;
        sGotStamina = 0;
        sGotDexterity = 0;
    }

    public void Read(Cache cache)
    {
        // No result short comes before the id here, unlike the train and intimacy replies, so the
        // first value read is the instance id.
        nInstanceID = cache.ReadInt();
        // The totals come first and the gained values second, each in the order vitality, health,
        // strong, stamina, dexterity; the log labels 1 to 5 follow that same order.
        sTotalVitality = cache.ReadShort();
        sTotalHealth = cache.ReadShort();
        sTotalStrong = cache.ReadShort();
        sTotalStamina = cache.ReadShort();
        sTotalDexterity = cache.ReadShort();
        sGotVitality = cache.ReadShort();
        sGotHealth = cache.ReadShort();
        sGotStrong = cache.ReadShort();
        sGotStamina = cache.ReadShort();
        sGotDexterity = cache.ReadShort();
        Debug.Log("保存伙伴:" + nInstanceID);
        Debug.Log("total 1:" + sTotalVitality + " 2:" + sTotalHealth + " 3:" + sTotalStrong + " 4:" + sTotalStamina + " 5:" + sTotalDexterity);
        Debug.Log("get 1:" + sGotVitality + " 2:" + sGotHealth + " 3:" + sGotStrong + " 4:" + sGotStamina + " 5:" + sGotDexterity);
    }
}
