/*
 * Carries the setup of one battle for both sides: the rival's identity, stats, partners and moves,
 * then the player's own, plus order and display flags. Read fills every field from a Cache in a
 * fixed wire order. Set copies all fields from another node and gives the copy fresh arrays. The
 * constructor leaves scalars at zero, the name empty and the arrays empty, so code that loops by
 * Length over a node that was never read sees zero elements.
 */
using UnityEngine;

public class BattleRequestNode : CmdNode
{
    public short m_sRivalType;
    public int m_nRivalID;
    public short m_sRivalJob;
    public short m_sRivalLevel;
    public int m_nRivalShow;
    public int[] m_nRivalPartnerID;
    public int m_nRivalHp;
    public int m_nRivalMaxHp;
    public int m_nRivalMp;
    public int m_nRivalWeapon;
    public string m_RivalName;
    public int m_nRivalTitle;
    public int[] m_nRivalMoveID;
    public int m_nShow;
    public int[] m_nPartnerID;
    public int m_nHp;
    public int m_nMaxHp;
    public int m_nMp;
    public int[] m_nMoveID;
    public short m_sOrder;
    public int m_nRivalClothId;
    public byte m_bShowBtn;
    public short m_sJob;
    public short m_sLevel;
    public int m_nWeapon;
    public BattleRequestNode()
        : base(20, 1)
    {
        m_sRivalType = 0;
        m_nRivalID = 0;
        m_sRivalJob = 0;
        m_sRivalLevel = 0;
        m_nRivalShow = 0;
        m_nRivalPartnerID = new int[0];
        m_nRivalHp = 0;
        m_nRivalMaxHp = 0;
        m_nRivalMp = 0;
        m_nRivalWeapon = 0;
        m_RivalName = string.Empty;
        m_nRivalTitle = 0;
        m_nRivalMoveID = new int[0];
        m_nShow = 0;
        m_nPartnerID = new int[0];
        m_nHp = 0;
        m_nMaxHp = 0;
        m_nMp = 0;
        m_nMoveID = new int[0];
        m_sOrder = 0;
        m_nRivalClothId = 0;
        m_bShowBtn = 0;
        m_sJob = 0;
        m_sLevel = 0;
        m_nWeapon = 0;
    }

    #region net func
    /// <summary>
    /// Fields must be read in exactly this order, because each Cache call consumes the next value;
    /// reordering or skipping one shifts everything after it. Partner lists arrive as a short count
    /// followed by that many ints, while move lists come through ReadIntGroud.
    /// </summary>
    public void Read(Cache cache)
    {
        m_sRivalType = cache.ReadShort();
        m_nRivalID = cache.ReadInt();
        Debug.LogWarning("对手ID" + m_nRivalID);
        m_sRivalJob = cache.ReadShort();
        Debug.LogWarning("对手职业" + m_sRivalJob);
        m_sRivalLevel = cache.ReadShort();
        m_nRivalShow = cache.ReadInt();
        // A negative count makes the array allocation throw, and a count of zero yields an empty
        // array.
        int rivalLen = cache.ReadShort();
        m_nRivalPartnerID = new int[rivalLen];
        for (int i = 0; i < rivalLen; i++)
        {
            m_nRivalPartnerID[i] = cache.ReadInt();
        }
        m_nRivalHp = cache.ReadInt();
        m_nRivalMaxHp = cache.ReadInt();
        m_nRivalMp = cache.ReadInt();
        m_nRivalWeapon = cache.ReadInt();
        m_RivalName = cache.ReadString();
        Debug.LogWarning("对手"+m_RivalName);
        m_nRivalTitle = cache.ReadInt();
        m_nRivalMoveID = cache.ReadIntGroud();
        m_nShow = cache.ReadInt();
        int len = cache.ReadShort();
        m_nPartnerID = new int[len];
        for (int i = 0; i < len; i++)
        {
            m_nPartnerID[i] = cache.ReadInt();
        }
        // Only the player's partner IDs are sorted ascending; the rival's keep the order they
        // arrived in.
        m_nPartnerID = partnerArray(m_nPartnerID);
        m_nHp = cache.ReadInt();
        m_nMaxHp = cache.ReadInt();
        m_nMp = cache.ReadInt();
        m_nMoveID = cache.ReadIntGroud();
        m_sOrder = cache.ReadShort();
        m_nRivalClothId = cache.ReadInt();
        m_bShowBtn = cache.ReadByte();
        m_sJob = cache.ReadShort();
        m_sLevel = cache.ReadShort();
        m_nWeapon = cache.ReadInt();
        Debug.LogWarning("m_nRivalClothId"+m_nRivalClothId+" showBtn:"+m_bShowBtn);
        Debug.Log("battle name:" + m_RivalName + " weapon:" + m_nRivalWeapon+" title:"+m_nRivalTitle);
     }

    /// <summary>
    /// Sorts ascending in place by comparing each slot with every later one and swapping when they
    /// are out of order, then returns the same array. Example: {7, 2, 5} becomes {2, 7, 5} when i=0
    /// compares 7 with 2, then {2, 5, 7} when i=1 compares 7 with 5. Empty and single-element
    /// arrays skip the loop.
    /// </summary>
    public int[] partnerArray(int[] partners)
    {
        int temp = 0;
        for (int i = 0; i < partners.Length - 1; i++)
            for (int j = i + 1; j < partners.Length; j++)
            {
                if (partners[i] > partners[j])
                {
                    temp = partners[i];
                    partners[i] = partners[j];
                    partners[j] = temp;
                }
            }
        return partners;
    }


    #endregion
    /// <summary>
    /// Copies every field of node. The four int arrays are rebuilt element by element, so later
    /// changes to node's arrays do not reach this one, while scalars and the name are assigned
    /// directly.
    /// </summary>
    public void Set(BattleRequestNode node)
    {
        m_sRivalType = node.m_sRivalType;
        m_nRivalID = node.m_nRivalID;
        m_sRivalJob = node.m_sRivalJob;
        m_sRivalLevel = node.m_sRivalLevel;
        m_nRivalShow = node.m_nRivalShow;
        m_nRivalPartnerID = new int[node.m_nRivalPartnerID.Length];
        for (int i = 0; i < node.m_nRivalPartnerID.Length; i++)
        {
            m_nRivalPartnerID[i] = node.m_nRivalPartnerID[i];
        }
        m_nRivalHp = node.m_nRivalHp;
        m_nRivalMaxHp = node.m_nRivalMaxHp;
        m_nRivalMp = node.m_nRivalMp;
        m_nRivalWeapon = node.m_nRivalWeapon;
        m_RivalName = node.m_RivalName;
        m_nRivalTitle = node.m_nRivalTitle;
        m_nRivalMoveID = new int[ node.m_nRivalMoveID.Length];
        for (int i = 0; i <  node.m_nRivalMoveID.Length; i++)
        {
            m_nRivalMoveID[i] = node.m_nRivalMoveID[i];
        }
        m_nShow = node.m_nShow;
        m_nPartnerID = new int[ node.m_nPartnerID.Length];
        for (int i = 0; i <  node.m_nPartnerID.Length; i++)
        {
            m_nPartnerID[i] = node.m_nPartnerID[i];
        }
        m_nHp = node.m_nHp;
        m_nMaxHp = node.m_nMaxHp;
        m_nMp = node.m_nMp;
        m_nMoveID = new int[node.m_nMoveID.Length];
        for (int i = 0; i < node.m_nMoveID.Length; i++)
        {
            m_nMoveID[i] = node.m_nMoveID[i];
        }
        m_sOrder = node.m_sOrder;
        m_nRivalClothId = node.m_nRivalClothId;
        m_bShowBtn = node.m_bShowBtn;
        m_sJob = node.m_sJob;
        m_sLevel = node.m_sLevel;
        m_nWeapon = node.m_nWeapon;
    }
}
