/// <summary>
/// 拉入黑名单返回的玩家信息
/// </summary>
public class PullBlacklistNode
{
    public int nRoleId;
    public string m_strName;
    public byte nJob;
    public byte nFlag;
    public byte nOnLine;
    public short nLevel;
    public short nVipLevel;
    public int nFactionId;
    public string nFaction;

    public PullBlacklistNode()
    {
        nRoleId = 0;
        m_strName = string.Empty;
        nFaction = string.Empty;
    }

    /// <summary>
    /// Same field order as one entry of the friend list in FriendNode.
    /// </summary>
    public void Read(Cache cache)
    {
        nRoleId = cache.ReadInt();
        m_strName = cache.ReadString();
        nJob = cache.ReadByte();
        nFlag = cache.ReadByte();
        nOnLine = cache.ReadByte();
        nLevel = cache.ReadShort();
        nVipLevel = cache.ReadShort();
        nFactionId = cache.ReadInt();
        nFaction = cache.ReadString();
    }
}
