/// <summary>
/// 移出黑名单
/// </summary>
public class RemoveBlackNode
{
    public int m_nRoleId;

    public RemoveBlackNode()
    {
        m_nRoleId = 0;
    }

    public void Read(Cache cache)
    {
        // Only the removed player's id is sent.
        m_nRoleId = cache.ReadInt();
    }
}
