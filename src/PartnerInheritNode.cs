/*
 * Parses the sub-id 6 reply. The reply holds a result code and, only when that code is 1, two
 * attribute blocks: one for the partner that gives and one for the partner that receives. Each
 * block is an id followed by five total values and five gained values, in the order vitality,
 * health, strong, stamina, dexterity.
 */
using UnityEngine;

public class PartnerInheritNode : CmdNode
{
    /// <summary>
    /// Members take the values 0 to 4 in declaration order, so INHERIT_OK equals 1, the code Read
    /// treats as success; reordering the members would break that match.
    /// </summary>
    public enum INHERIT_RESULT
    {
        DATA_ERROR,         //数据错误
        INHERIT_OK,         //传承成功
        CANNOT_INHERIT,     //无法传承
        NOT_ENOUGHT_SILVER, //金钱不足
        ATTR_FULL           //属性已经满了
    }
    public short sResult; //传承结果
    public int nInheritedPID; //传承者ID

    public short sFromTotalVitality; //传承者的总活力
    public short sFromTotalHealth; //传承者的总根骨
    public short sFromTotalStrong; //传承者的总力度
    public short sFromTotalStamina; //传承者的总体力
    public short sFromTotalDexterity; //传承者的总敏捷
    public short sFromGotVitality; //传承者的已获得活力
    public short sFromGotHealth; //传承者的已获得根骨
    public short sFromGotStrong; //传承者的已获得力度
    public short sFromGotStamina; //传承者的已获得体力
    public short sFromGotDexterity; //传承者的已获得敏捷
    public int nGetInheritedPID; //被传承者的ID
    public short sToTotalVitality; //被传承的活力总和
    public short sToTotalHealth; //被传承的根骨总和
    public short sToTotalStrong; //被传承的力度总和
    public short sToTotalStamina; //被传承的体力总和
    public short sToTotalDexterity; //被传承的敏捷总和
    public short sToGotVitality; //被传承的已获得活力
    public short sToGotHealth; //被传承的已获得根骨
    public short sToGotStrong; //被传承的已获得力度
    public short sToGotStamina; //被传承的已获得体力
    public short sToGotDexterity; //被传承的已获得敏捷

    public PartnerInheritNode()
        : base(24,6)
    {
        sResult = 0;
        nInheritedPID = 0;
        sFromTotalVitality = 0;
        sFromTotalHealth = 0;
        sFromTotalStrong = 0;
        sFromTotalStamina = 0;
        sFromTotalDexterity = 0;
        sFromGotVitality = 0;
        sFromGotHealth = 0;
        sFromGotStrong = 0;
        sFromGotStamina = 0;
        sFromGotDexterity = 0;
        nGetInheritedPID = 0;
        sToTotalVitality = 0;
        sToTotalHealth = 0;
        sToTotalStrong = 0;
        sToTotalStamina = 0;
        sToTotalDexterity = 0;
        sToGotVitality = 0;
        sToGotHealth = 0;
        sToGotStrong = 0;
        sToGotStamina = 0;
        sToGotDexterity = 0;
    }

    /// <summary>
    /// The layout is a result short, then the giver's id, five totals and five gained values, then
    /// the receiver's id, five totals and five gained values.
    /// </summary>
    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
        Debug.Log("传承结果:" + sResult);
        // Any result other than 1 stops the read here, and the id and attribute fields keep their
        // previous values, which are zero for a freshly built node.
        if (sResult != 1)
        {
            Debug.Log("传承失败");
            return;
        }
        // These twenty-two reads must stay in this order, because each one takes the next value
        // from the cache and a swap shifts every later field.
        nInheritedPID = cache.ReadInt();
        sFromTotalVitality = cache.ReadShort();
        sFromTotalHealth = cache.ReadShort();
        sFromTotalStrong = cache.ReadShort();
        sFromTotalStamina = cache.ReadShort();
        sFromTotalDexterity = cache.ReadShort();
        sFromGotVitality = cache.ReadShort();
        sFromGotHealth = cache.ReadShort();
        sFromGotStrong = cache.ReadShort();
        sFromGotStamina = cache.ReadShort();
        sFromGotDexterity = cache.ReadShort();
        nGetInheritedPID = cache.ReadInt();
        sToTotalVitality = cache.ReadShort();
        sToTotalHealth = cache.ReadShort();
        sToTotalStrong = cache.ReadShort();
        sToTotalStamina = cache.ReadShort();
        sToTotalDexterity = cache.ReadShort();
        sToGotVitality = cache.ReadShort();
        sToGotHealth = cache.ReadShort();
        sToGotStrong = cache.ReadShort();
        sToGotStamina = cache.ReadShort();
        sToGotDexterity = cache.ReadShort();
        Debug.Log("传承成功");
        Debug.Log("被传承的:" + nGetInheritedPID + " 传承的:" + nInheritedPID);
    }
}
