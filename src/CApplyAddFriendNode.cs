/// <summary>
/// 别人申请加自己为好友
/// </summary>
public class CApplyAddFriendNode
{
    public int m_nUserId;
    public string m_Name;
    public byte m_bJob;
    public short m_sLevel;

    public CApplyAddFriendNode()
    {
        m_nUserId = 0;
        m_Name = string.Empty;
        m_bJob = 0;
        m_sLevel = 0;
    }

    /// <summary>
    /// Copies each field, so the copy shares the same m_Name string.
    /// </summary>
    public CApplyAddFriendNode(CApplyAddFriendNode node)
    {
        m_nUserId = node.m_nUserId;
        m_Name = node.m_Name;
        m_bJob = node.m_bJob;
        m_sLevel = node.m_sLevel;
    }

    /// <summary>
    /// Fields are read in wire order: int, string, byte, short. A change in this order would
    /// misread every later field.
    /// </summary>
    public void Read(Cache cache)
    {
        m_nUserId = cache.ReadInt();
        m_Name = cache.ReadString();
        m_bJob = cache.ReadByte();
        m_sLevel = cache.ReadShort();
    }
}
