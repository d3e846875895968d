/// <summary>
/// 对方同意添加好友后返回的好友信息
/// </summary>
public class COkChanelAddFriendNode : FriendNode.CRequestFriend
{
    public COkChanelAddFriendNode()
    {
        m_nFriendID = 0;
        m_FriendName = string.Empty;
        m_Faction = string.Empty;
    }

    /// <summary>
    /// Same field order as one entry of the friend list in FriendNode.
    /// </summary>
    public void Read(Cache cache)
    {
        m_nFriendID = cache.ReadInt();
        m_FriendName = cache.ReadString();
        m_bJob = cache.ReadByte();
        m_bType = cache.ReadByte();
        m_bOnLine = cache.ReadByte();
        m_sFriendLevel = cache.ReadShort();
        m_sFriendVipLevel = cache.ReadShort();
        m_nFactionId = cache.ReadInt();
        m_Faction = cache.ReadString();
    }
}
