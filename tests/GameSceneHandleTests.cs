using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class GameSceneHandleTests
{
    [Fact]
    public void AnInstanceOfARaidSceneCountsAsTheRaidMap()
    {
        GameSocket socket = new GameSocket();
        GameObject anchor = new GameObject("Anchor");
        MainScript.GetAnchor = anchor;
        anchor.AddComponent<GameSceneHandle>();
        UIGameRaidHandle raid = anchor.AddComponent<UIGameRaidHandle>();
        // m_GameSocket is non-public, so reflection points the raid handle at this socket, whose
        // role info takes the scene ids set below.
        typeof(UIGameRaidHandle).GetField("m_GameSocket", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(raid, socket);

        socket.m_roleMessage.m_roleInfoNode.nSceneID = 2500000;
        Assert.True(raid.IsRiadMap());
        socket.m_roleMessage.m_roleInfoNode.nSceneID = 17;
        Assert.False(raid.IsRiadMap());
    }

    [Fact]
    public void AtAPortalTheSwitchIsAskedForOnceUntilTheNewSceneStands()
    {
        GameSocket socket = new GameSocket();
        Socket server = ConversionStateTests.ConnectGameSocket(socket);
        GameObject anchor = new GameObject("Anchor");
        MainScript.GetAnchor = anchor;
        GameSceneHandle scene = anchor.AddComponent<GameSceneHandle>();

        scene.SendSwitchScene(2001);
        scene.SendSwitchScene(2001);

        int main, sub;
        Cache frame = ConversionStateTests.ReceiveFrame(server, out main, out sub);
        // The frame read must be main 12, sub 5, with the scene id as payload; the read position
        // reaching the count shows nothing follows the id.
        Assert.Equal(new[] { 12, 5, 2001 }, new[] { main, sub, frame.ReadInt() });
        Assert.Equal(frame.m_nCount, frame.m_nReadPos);
        socket.m_Socket.Close();
        server.Close();
    }
}
