/// <summary>
/// Reads one int friend ID from a received message.
/// </summary>
public class FriendDeleteNode
{
    public int m_nFriendId;
    public FriendDeleteNode()
    {
        m_nFriendId = 0;
    }
    public void Read(Cache cache)
    {
        m_nFriendId = cache.ReadInt();
    }
}
