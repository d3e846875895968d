/// <summary>
/// 陌生人聊天
/// </summary>
public class StrengChatNode
{
    /// <summary>
    /// Stranger chat is not handled by the friend window, so nothing of the reply is kept.
    /// </summary>
    public void Read(Cache cache)
    {
    }
}
