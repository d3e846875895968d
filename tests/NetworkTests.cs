/*
 * Drives the player's LoginSocket and GameSocket directly against a ReplyServer, with no scene
 * loop. Each test starts the server from a reply script, connects a socket and sends one request.
 * It then polls with WaitFor until the reply shows in the static ReceiveTest queues. The
 * constructor resets those queues, and Dispose closes whatever sockets and server the test opened
 * and clears MainScript.m_GameSocket, so no static state carries into the next test of the Game
 * collection.
 */
extern alias GameServer;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using GameServer::GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The login and game sockets over loopback, against the server stand-in (stubs/GameServer)
/// started in the test on free ports.
/// </summary>
[Collection("Game")]
public class NetworkTests : IDisposable
{
    ReplyServer m_server;
    LoginSocket m_loginSocket;
    GameSocket m_gameSocket;

    public NetworkTests()
    {
        // The queues are static and xUnit builds a fresh instance per test, so replacing them here
        // keeps an earlier test's leftovers from satisfying a later WaitFor.
        ReceiveTest.m_dataQueue = new Queue();
        ReceiveTest.m_stateQueue = new Queue();
    }

    public void Dispose()
    {
        if (m_loginSocket != null) m_loginSocket.Close();
        if (m_gameSocket != null) m_gameSocket.Close();
        MainScript.m_GameSocket = null;
        if (m_server != null) m_server.Stop();
    }

    void StartServer(ReplyScript script)
    {
        // Port 0 for both listeners; the ports actually bound are read back from LoginPort and
        // GamePort.
        m_server = new ReplyServer(0, 0, script);
        m_server.Start();
    }

    /// <summary>
    /// Polls every 10 ms on the test thread; once 5000 ms have passed the Assert throws, failing
    /// the test instead of hanging it.
    /// </summary>
    static void WaitFor(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done())
        {
            Assert.True(watch.ElapsedMilliseconds < 5000, "timed out");
            System.Threading.Thread.Sleep(10);
        }
    }

    GameSocket ConnectGameSocket()
    {
        // The instance and its address are static and must be set before Connect; the Connected
        // check right after expects Connect to return with the connection made.
        m_gameSocket = GameSocket.GetInstance();
        GameSocket.m_szIp = "127.0.0.1";
        GameSocket.m_nPort = m_server.GamePort;
        m_gameSocket.Connect();
        Assert.True(m_gameSocket.m_Socket.Connected);
        return m_gameSocket;
    }

    void SendOnlineHandle(GameSocket socket)
    {
        // OnlineHandle is a component, so it needs a GameObject; its request goes out on the given
        // socket, and the scripts here answer it with their on game 41 0 rule.
        OnlineHandle handle = new GameObject("Online").AddComponent<OnlineHandle>();
        handle.m_GameSocket = socket;
        handle.SendOnlineHandle(1);
    }

    [Fact]
    public void DesktopLoginIsAnsweredWithTheServerListOfTheShippedScript()
    {
        StartServer(ReplyScript.Parse(PlayerSession.ShippedReplies()));
        LoginSocket.m_szIp = "127.0.0.1";
        LoginSocket.m_nPort = m_server.LoginPort;
        m_loginSocket = new LoginSocket();
        m_loginSocket.m_LoginMessage.m_LoginSocket = m_loginSocket;
        // Sent on connecting, as GameLoginHandle.SendLoginPC is: account, platform id, numeric password.
        m_loginSocket.OnConnectSucceedEvent += () =>
        {
            string account = "player";
            short accountLength = (short)Encoding.UTF8.GetByteCount(account);
            m_loginSocket.m_SendCache.BeginWrite(accountLength + 2 + 12 + 12, 10, 20);
            m_loginSocket.m_SendCache.WriteString(account, accountLength);
            m_loginSocket.m_SendCache.WriteInt(0);
            m_loginSocket.m_SendCache.WriteLong(123456);
            m_loginSocket.m_SendCache.EndWrite();
            m_loginSocket.Send();
        };
        m_loginSocket.Connect();

        // The login reply arrives as a CGameServers object in the data queue; the asserts check
        // that the first of its two entries points at this server's game port.
        WaitFor(() => ReceiveTest.m_dataQueue.Count > 0);
        CGameServers servers = (CGameServers)ReceiveTest.m_dataQueue.Dequeue();
        Assert.Equal(10002, servers.cmd);
        Assert.Equal(2, servers.m_sServerLenght);
        Assert.Equal("127.0.0.1", servers.m_CGameServerList[0].m_sGameServerIp);
        Assert.Equal(m_server.GamePort, servers.m_CGameServerList[0].m_nGameServerPort);
        Assert.Equal("少侠", servers.m_CGameServerList[0].m_sRoleName);
    }

    [Fact]
    public void GameSocketHandsTheReplyToItsMessageClassWhichQueuesItsState()
    {
        StartServer(ReplyScript.Parse("on game 41 0\nsend 41 0\nbyte 0\nbyte 1\n"));
        GameSocket socket = ConnectGameSocket();

        SendOnlineHandle(socket);

        WaitFor(() => ReceiveTest.m_stateQueue.Count > 0);
        Assert.Equal(ReceiveState.OnlineHandle, (ReceiveState)ReceiveTest.m_stateQueue.Dequeue());
        Assert.True(socket.m_OnlineMessage._openOrClose);
        Assert.False(socket.m_OnlineMessage._result);
    }

    [Fact]
    public void FrameLongerThanTheBufferClosesTheSocketAndReportsTheBreakLine()
    {
        // The reply waits a second: a reply closing the socket before Send returns would have Send mark
        // the socket connected again.
        StartServer(ReplyScript.Parse("on game 41 0\nsend 41 0\nlength 1000000\ndelay 1\nbyte 0\nbyte 1\n"));
        // The script gives the reply frame a length of 1000000, longer than the buffer, so the
        // client itself is expected to close the socket.
        GameSocket socket = ConnectGameSocket();

        SendOnlineHandle(socket);

        WaitFor(() => !socket.m_Socket.Connected);
        // The break-line state is read only after UpdateTime runs on the test thread, and it must
        // be the only state queued.
        socket.UpdateTime();
        Assert.Equal(ReceiveState.BreakLine, (ReceiveState)ReceiveTest.m_stateQueue.Dequeue());
        Assert.Empty(ReceiveTest.m_stateQueue);
    }
}
