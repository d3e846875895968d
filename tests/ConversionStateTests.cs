/*
 * Connects a GameSocket to a loopback listener and has UIGameChatHandle send the text of a label
 * placed under ChatPanel/Interface/Input. It then checks the frame the listener receives: main
 * code 11, sub code 1, and the text with its filtered words masked.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ConversionStateTests
{
    /// <summary>
    /// Connects the game socket to a listener on this machine and gives the listener's end.
    /// </summary>
    internal static Socket ConnectGameSocket(GameSocket socket)
    {
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint when
        // the client connects.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        socket.m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        socket.m_Socket.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
        Socket server = listener.AcceptSocket();
        // Stopping the listener leaves the accepted socket open; only this one connection is
        // needed.
        listener.Stop();
        return server;
    }

    /// <summary>
    /// Reads one frame the client sent into a Cache, positioned after its header.
    /// </summary>
    internal static Cache ReceiveFrame(Socket server, out int main, out int sub)
    {
        Cache cache = new Cache(4096);
        server.ReceiveTimeout = 5000;
        // One Receive is taken as the whole frame. The 5-second timeout makes a frame that never
        // arrives fail the test with a socket error instead of hanging it.
        cache.m_nCount = server.Receive(cache.m_Buffer);
        int length;
        cache.BeginRead(out main, out sub, out length);
        return cache;
    }

    [Fact]
    public void WorldChatGoesOutWithItsFilteredWordsMasked()
    {
        GameSocket socket = new GameSocket();
        Socket server = ConnectGameSocket(socket);
        GameObject input = new GameObject("Label");
        // Each assignment sets the parent of the previous parent, so the hierarchy runs
        // ChatPanel/Interface/Input/Label.
        input.transform.parent = new GameObject("Input").transform;
        input.transform.parent.parent = new GameObject("Interface").transform;
        input.transform.parent.parent.parent = new GameObject("ChatPanel").transform;
        input.AddComponent<UILabel>().text = "你这个傻逼 shit";
        UIGameChatHandle chat = new GameObject("Anchor").AddComponent<UIGameChatHandle>();
        chat.m_GameSocket = socket;

        chat.Chat_Send_Event();

        int main, sub;
        Cache frame = ReceiveFrame(server, out main, out sub);
        Assert.Equal(new[] { 11, 1 }, new[] { main, sub });
        // Each masked word becomes one asterisk per character: the two-character word gives "**"
        // and "shit" gives "****", while the other characters and the space stay.
        Assert.Equal("你这个** ****", frame.ReadString());
        socket.m_Socket.Close();
        server.Close();
    }
}
