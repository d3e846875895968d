/*
 * Parses the sub-id 4 reply: a result code, the partner instance id and the five gained attribute
 * values. Unlike the save reply, it carries no totals.
 */
using UnityEngine;

 //培养伙伴--------------
public class PartnerTrainNode : CmdNode
{
    public short sResult; //伙伴培养加成结果
    //伙伴属性加成
    public int nInstanceID; //伙伴实例ID
    //Get 已获得属性
    public short sGotVitality; //已获得活力
    public short sGotHealth; //已获得根骨
    public short sGotStrong; //已获得力度
    public short sGotStamina; //已获得体力
    public short sGotDexterity; //已获得敏捷
    public PartnerTrainNode()
        : base(24,4)
    {
        sResult = 0;
        nInstanceID = 0;
        sGotVitality = 0;
        sGotHealth = 0;
        sGotStrong = 0;
        sGotStamina = 0;
        sGotDexterity = 0;
    }

    public void Read(Cache cache)
    {
        // All fields are read whatever sResult holds, so the layout is taken to be the same for
        // every result.
        sResult = cache.ReadShort();
        nInstanceID = cache.ReadInt();
        sGotVitality = cache.ReadShort();
        sGotHealth = cache.ReadShort();
        sGotStrong = cache.ReadShort();
        sGotStamina = cache.ReadShort();
        sGotDexterity = cache.ReadShort();
        Debug.Log("培养加成结果:" + sResult + " nInstanceID:" + nInstanceID);
        Debug.Log("sGotVitality:" + sGotVitality + " sGotHealth:" + sGotHealth + " sGotStrong:" +sGotStrong);
        Debug.Log("sGotStamina:" + sGotStamina + " sGotDexterity:" + sGotDexterity);
    }
}
