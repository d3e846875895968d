/*
 * Feeds a hand-built friend-chat message into GameSocket's receive cache, then checks that the
 * friend handler's OnMessage parses it into the first FriendChatNode and queues a chat-tip state.
 */
using System.Collections;
using Xunit;

[Collection("Game")]
public class FriendNodeTests
{
    [Fact]
    public void AFriendsChatIsReadWithItsSenderAndKeptInTheList()
    {
        // A fresh queue makes the single Dequeue at the end see only the state this message
        // queues.
        ReceiveTest.m_stateQueue = new Queue();
        GameSocket socket = new GameSocket();
        Cache cache = socket.m_RecvCache;
        // The length adds 12 to the sizes of the fields written below, taken in the same order.
        cache.BeginWrite(12 + 4 + 8 + 3 + 4 + 4 + 8 + 8, 14, 10);
        cache.WriteInt(42);
        cache.WriteString("李四", 6);
        cache.WriteByte(4);
        cache.WriteByte(1);
        cache.WriteByte(1);
        cache.WriteShort(30);
        cache.WriteShort(2);
        cache.WriteInt(7);
        cache.WriteString("天门", 6);
        cache.WriteString("你好", 6);
        int main, sub, length;
        cache.BeginRead(out main, out sub, out length);

        socket.m_haoyouMessage.OnMessage(sub);

        FriendChatNode node = socket.m_haoyouMessage.m_listNode[0];
        Assert.Equal(new object[] { 42, "李四", (byte)4, (byte)1, (short)30, "天门", "你好" },
            new object[] { node.m_nFriendId, node.m_FriendName, node.m_bFriendJob, node.m_bType, node.m_sFriendLevel, node.m_Faction, node.m_Chat });
        Assert.Equal(ReceiveState.ChatTip, (ReceiveState)ReceiveTest.m_stateQueue.Dequeue());
    }
}
