/// <summary>
/// 好友聊天消息
/// </summary>
public class FriendChatNode
{
    public int m_nFriendId;
    public string m_FriendName;
    public byte m_bFriendJob;
    /// <summary>
    /// 0 非好友, 1 好友
    /// </summary>
    public byte m_bType;
    public byte m_bOnLine;
    public short m_sFriendLevel;
    public short m_sVipLevel;
    public int m_FactionId;
    public string m_Faction;
    public string m_Chat;

    public FriendChatNode()
    {
        m_nFriendId = 0;
        m_FriendName = string.Empty;
        m_Faction = string.Empty;
        m_Chat = string.Empty;
    }

    /// <summary>
    /// The sender is laid out as a friend list entry (FriendNode), followed by the chat text.
    /// </summary>
    public void Read(Cache cache)
    {
        m_nFriendId = cache.ReadInt();
        m_FriendName = cache.ReadString();
        m_bFriendJob = cache.ReadByte();
        m_bType = cache.ReadByte();
        m_bOnLine = cache.ReadByte();
        m_sFriendLevel = cache.ReadShort();
        m_sVipLevel = cache.ReadShort();
        m_FactionId = cache.ReadInt();
        m_Faction = cache.ReadString();
        m_Chat = cache.ReadString();
    }
}
