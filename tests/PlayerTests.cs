using UnityEngine;
using Xunit;

/// <summary>
/// The four jobs of the player's start (stubs/Player), each from the scene the player builds,
/// against the server stand-in on loopback answering from the player's reply script, and the
/// login code's error paths.
/// </summary>
[Collection("Game")]
public class PlayerTests
{
    const string Anchor = PlayerSession.Anchor, LoginPanel = PlayerSession.LoginPanel;
    const string ChooseServer = LoginPanel + "/ChooseServer", CreateRole = LoginPanel + "/CreateRole";

    /// <summary>
    /// Unity's GetComponent by name returns null when no such component is on the anchor.
    /// </summary>
    static Component Script(string name)
    {
        return Player.Find(Anchor).GetComponent(name);
    }

    [Fact]
    public void TheLoginWindowOpensAndRefusesAnEmptyAccountOrAPasswordThatIsNotANumber()
    {
        using (PlayerSession player = new PlayerSession())
        {
            Assert.NotNull(Script("UIGamePromptHandle"));
            Assert.True(PlayerSession.Active(LoginPanel + "/Login_Register"));
            Assert.False(PlayerSession.Active(ChooseServer));
            Assert.False(PlayerSession.Active(CreateRole));

            // With wait false, Login reports whether the server list is up right after the click;
            // the refused inputs never bring it up.
            Assert.False(player.Login("", "123456", false));
            Assert.Equal("账户名或密码不能为空", PlayerSession.Prompt());
            // A decimal point passes the pattern but makes no whole number.
            Assert.False(player.Login("tester", "1.5", false));
            Assert.Equal("密码不能为字符串！", PlayerSession.Prompt());
            Assert.False(player.Login("tester", "12ab", false));
            Assert.Equal("密码不能为字符串！", PlayerSession.Prompt());
            // No refused input got as far as making a login socket.
            Assert.Null(MainScript.m_LoginSocket);

            // A login server that refuses the connection is told, and a later login goes through.
            System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            // The listener takes a free port and is stopped at once, so the login socket is
            // pointed at a port where nothing listens and the connection is refused.
            LoginSocket.m_nPort = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Assert.False(player.Login("tester", "123456", false));
            Assert.Equal("无法连接登录服务器", PlayerSession.Label(Anchor + "/MessageTip(Clone)"));
            // Points back at the session's server, whose port the session wrote into the settings
            // at start.
            LoginSocket.m_nPort = player.Server.LoginPort;
            Assert.True(player.Login("tester", "123456"));
        }
    }

    [Fact]
    public void DesktopLoginListsTheServersAndOnTheServerWithoutARoleARoleIsCreated()
    {
        using (PlayerSession player = new PlayerSession())
        {
            Assert.True(player.Login("tester", "123456"));
            Assert.Equal("测试服", PlayerSession.Label(ChooseServer + "/beginLogin/lastServer/Label"));
            // The newest server stands first in the list: 新服, which holds no role.
            Assert.Equal("新服", PlayerSession.Label(ChooseServer + "/serverList/0/serverDemo(Clone)/serverName"));

            // Selects 新服 by its background object and enters; with no role there, the create-role
            // view is open at once, with no wait for frames.
            player.Run("send " + Anchor + " SelectServerEvent " + ChooseServer + "/serverList/0/serverDemo(Clone)/bg");
            player.Run("send " + Anchor + " ClickServerIntoGame");
            Assert.True(PlayerSession.Active(CreateRole));
            Assert.False(PlayerSession.Active(ChooseServer));

            player.Run("type " + CreateRole + "/Input 小明");
            player.Run("send " + Anchor + " ClickIntoGame");
            // Creation goes to the server, so the test waits for the main interface; both ids of 2
            // come from the shipped replies.
            Assert.True(player.Until(() => Script("UIGameMainInterfaceHandle") != null));
            Assert.Equal(2, GameLoginHandle.m_nRoleId);
            Assert.Equal(2, GameLoginHandle.m_serverID);
            Assert.False(PlayerSession.Active(CreateRole));
        }
    }

    [Fact]
    public void EnteringTheGameLoadsTheRoleTheSceneAndTheMainWindow()
    {
        using (PlayerSession player = new PlayerSession())
        {
            Assert.True(player.Login("tester", "123456"));
            player.Run("send " + Anchor + " ClickServerIntoGame");
            // The login panel goes once the scene stands.
            Assert.True(player.Until(() => !PlayerSession.Active(LoginPanel)));

            // Each of these handles is on the anchor once the game is entered.
            foreach (string script in new[] { "GameRoleInfoHandle", "GameSceneHandle", "UIGameMainInterfaceHandle", "BattleHandle", "UIGameChatHandle", "UIGameFirstChargeHandle" })
                Assert.NotNull(Script(script));
            RoleInfoNode role = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;
            Assert.Equal("少侠", role.sRoleName);
            // The player's own role object hangs under SceneRoot.
            Assert.Equal(Player.Find("SceneRoot").transform, ((GameRoleInfoHandle)Script("GameRoleInfoHandle")).PlayerMine.transform.parent);
            // The coin, level, fighting power and map values are those the shipped replies give
            // the role.
            Assert.Equal(12000, MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN]);
            Assert.Equal("LV.12", PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_TopLeft/MainPanel_level_Label"));
            Assert.Equal("3250", PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_TopLeft/MainPanel_fiting_Label"));
            Assert.Equal("新手村", PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_TopRight/Map_Label"));
        }
    }

    [Fact]
    public void HeartbeatsGoOutOnTheirIntervalADroppedLineIsReconnectedAndLogoutReturnsToTheLoginWindow()
    {
        // A heartbeat interval of 0.3 s goes in as the MainScript.m_GameTimeHeartbeatTime setting,
        // so several beats fit inside a wait.
        using (PlayerSession player = new PlayerSession(heartbeat: 0.3f))
        {
            Assert.True(player.Login("tester", "123456"));
            player.Run("send " + Anchor + " ClickServerIntoGame");
            Assert.True(player.Until(() => !PlayerSession.Active(LoginPanel)));

            // Each heartbeat raises m_GameTimeHeartbeat; the gap between two successive values
            // must be at least the 0.3 s interval and at most a second.
            float first = MainScript.m_GameTimeHeartbeat;
            Assert.True(player.Until(() => MainScript.m_GameTimeHeartbeat > first));
            float second = MainScript.m_GameTimeHeartbeat;
            Assert.True(player.Until(() => MainScript.m_GameTimeHeartbeat > second));
            Assert.InRange(MainScript.m_GameTimeHeartbeat - second, 0.3f, 1f);

            // Stopping the server drops the game connection; the new server comes up on the same
            // ports, so the reconnect can reach it.
            player.RestartServer();
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/LoginBreakLinePanel(Clone)")));
            // The reconnect button, wired to MainScript as a prefab's button message would be.
            player.Run("send System GameBreakLine");
            // Reconnected means the socket is connected and the static scene-link flag is up
            // again; heartbeats then resume.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_Socket.Connected && GameSocket.m_IsLinkScenc));
            float afterBreak = MainScript.m_GameTimeHeartbeat;
            Assert.True(player.Until(() => MainScript.m_GameTimeHeartbeat > afterBreak));

            player.Run("send " + Anchor + " Menu_BackToLogin_Event");
            // Two frames let the logout remove the game handles and show the login form.
            player.Frames(2);
            Assert.Null(Script("UIGameMainInterfaceHandle"));
            Assert.Null(Script("GameRoleInfoHandle"));
            Assert.True(PlayerSession.Active(LoginPanel + "/Login_Register"));
        }
    }

    [Fact]
    public void ARoleNameOfOtherThanTwoToSixChineseCharactersIsRefusedBeforeTheGameServerIsAsked()
    {
        using (PlayerSession player = new PlayerSession())
        {
            Assert.True(player.Login("tester", "123456"));
            player.Run("send " + Anchor + " SelectServerEvent " + ChooseServer + "/serverList/0/serverDemo(Clone)/bg");
            player.Run("send " + Anchor + " ClickServerIntoGame");
            // One character is too short and Latin letters are not Chinese; both get the same
            // prompt, and the button's collider stays enabled for another try.
            foreach (string name in new[] { "明", "xiaoming" })
            {
                player.Run("type " + CreateRole + "/Input " + name);
                player.Run("send " + Anchor + " ClickIntoGame");
                Assert.Equal("请输入2-6个汉字", PlayerSession.Prompt());
                Assert.True(PlayerSession.Part<BoxCollider>(CreateRole + "/BtnIntoGame").enabled);
            }
            // No game socket was ever made, so the name was refused before the game server was
            // asked.
            Assert.Null(MainScript.m_GameSocket);
        }
    }

    [Fact]
    public void TheServersRefusalsAreShownATakenNameKeepsTheCreateRoleViewABusyServerSendsBackToLogin()
    {
        // Each session edits one short in the shipped script: after send 10 3 it becomes 3, and
        // after send 10 4 it becomes 5. The client shows these as the refusals asserted below.
        string replies = PlayerSession.ShippedReplies();
        using (PlayerSession player = new PlayerSession(replies.Replace("send 10 3\nshort 0", "send 10 3\nshort 3")))
        {
            Assert.True(player.Login("tester", "123456"));
            player.Run("send " + Anchor + " SelectServerEvent " + ChooseServer + "/serverList/0/serverDemo(Clone)/bg");
            player.Run("send " + Anchor + " ClickServerIntoGame");
            player.Run("type " + CreateRole + "/Input 小明");
            player.Run("send " + Anchor + " ClickIntoGame");
            Assert.True(player.Until(() => PlayerSession.Prompt() == "角色名称已经被使用"));
            Assert.True(PlayerSession.Active(CreateRole));
            // The taken name leaves the view and its button usable for another name.
            Assert.True(PlayerSession.Part<BoxCollider>(CreateRole + "/BtnIntoGame").enabled);
        }
        using (PlayerSession player = new PlayerSession(replies.Replace("send 10 4\nshort 1", "send 10 4\nshort 5")))
        {
            Assert.True(player.Login("tester", "123456"));
            // No server is selected, so entering uses the last server shown, and the busy reply
            // sends the player back to the login form.
            player.Run("send " + Anchor + " ClickServerIntoGame");
            Assert.True(player.Until(() => PlayerSession.Prompt() == "服务器繁忙"));
            Assert.True(PlayerSession.Active(LoginPanel + "/Login_Register"));
            Assert.Null(Script("UIGameMainInterfaceHandle"));
        }
    }
}
