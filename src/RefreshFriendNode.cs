/// <summary>
/// 刷新好友列表
/// </summary>
public class RefreshFriendNode
{
    /// <summary>
    /// The reply carries nothing the client keeps; the window asks for the whole list again.
    /// </summary>
    public void Read(Cache cache)
    {
    }
}
