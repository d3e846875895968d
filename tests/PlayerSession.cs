extern alias GameServer;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using GameServer::GameServerStandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The player's start on loopback: the server stand-in on free ports answering from a reply script
/// (the one shipped beside the player unless a test gives its own), the player's settings with the
/// login socket pointed at it (and any further setting lines given), the scene built by the player;
/// typed commands as on its input.
/// </summary>
public sealed class PlayerSession : IDisposable
{
    public const string Anchor = "System/UICamera/Anchor";
    public const string LoginPanel = Anchor + "/LoginPanel";

    public ReplyServer Server;
    readonly ReplyScript m_replies;

    public PlayerSession(string replies = null, float heartbeat = 600, params string[] settings)
    {
        m_replies = ReplyScript.Parse(replies ?? ShippedReplies());
        Server = new ReplyServer(0, 0, m_replies);
        Server.Start();
        Player.Start(Repository("stubs/Player/player.settings"), Repository("src/Data"),
            new[] { "LoginSocket.m_nPort=" + Server.LoginPort, "MainScript.m_GameTimeHeartbeatTime=" + heartbeat }.Concat(settings).ToArray());
        Frames(3);
    }

    public static string Repository(string path)
    {
        for (DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
            if (Directory.Exists(Path.Combine(dir.FullName, "stubs/Player"))) return Path.Combine(dir.FullName, path);
        throw new DirectoryNotFoundException("stubs/Player");
    }

    public static string ShippedReplies()
    {
        return File.ReadAllText(Repository("stubs/GameServer/replies.txt"));
    }

    /// <summary>Runs a typed command, then the frames it asks for; returns what it printed.</summary>
    public string Run(string command)
    {
        StringWriter output = new StringWriter();
        Frames(Player.Execute(command, output));
        return output.ToString();
    }

    public void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.RunFrame();
            Thread.Sleep(Player.FrameSleep);
        }
    }

    /// <summary>Runs frames until done, for at most the frames given (300: about five seconds).</summary>
    public bool Until(Func<bool> done, int frames = 300)
    {
        for (int i = 0; i < frames && !done(); i++) Frames(1);
        return done();
    }

    /// <summary>Account and password typed, login clicked; with wait, until the server list shows.</summary>
    public bool Login(string account, string password, bool wait = true)
    {
        Run("type " + LoginPanel + "/Login_Register/Acc_Input " + account);
        Run("type " + LoginPanel + "/Login_Register/Pass_Input " + password);
        Run("send " + Anchor + " ClickLoginPC");
        return wait ? Until(() => Active(LoginPanel + "/ChooseServer")) : Active(LoginPanel + "/ChooseServer");
    }

    /// <summary>A session logged in on 测试服 as far as the main window, on the shipped script or the one given.</summary>
    public static PlayerSession InGame(string replies = null)
    {
        PlayerSession player = new PlayerSession(replies);
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => !Active(LoginPanel) && Active(Anchor + "/MainPanel(Clone)")));
        return player;
    }

    // The helpers look as the player does: they find what the code made and grow nothing.
    public static bool Active(string path)
    {
        return Player.Find(path) != null;
    }

    /// <summary>The text of the label there; null while the code has made none.</summary>
    public static string Label(string path)
    {
        return Part<UILabel>(path)?.text;
    }

    /// <summary>The component on the object at the path, null while either is not there.</summary>
    public static T Part<T>(string path) where T : Component
    {
        return Engine.Look(() => { GameObject go = GameObject.Find(path); return go != null ? go.GetComponent<T>() : null; });
    }

    /// <summary>The text of the floating tip shown last (it stays a second).</summary>
    public static string FloatingTip()
    {
        Transform tip = null;
        foreach (Transform child in GameObject.Find(Anchor).transform)
            if (child.name == "FloatingTipPanel(Clone)") tip = child;
        return tip == null ? null : Engine.Look(() => tip.GetComponent<UILabel>())?.text;
    }

    /// <summary>Whether the object is active and its label shows the text.</summary>
    public static bool Shows(string path, string text)
    {
        return Active(path) && Label(path) == text;
    }

    /// <summary>The sprite's name on the object.</summary>
    public static string Sprite(string path)
    {
        return Part<UISprite>(path)?.spriteName;
    }

    /// <summary>Whether the object has the child, the child active or not.</summary>
    public static bool Has(string path, string child)
    {
        GameObject parent = Player.Find(path);
        if (parent == null) return false;
        foreach (Transform t in parent.transform)
            if (t.name == child) return true;
        return false;
    }

    /// <summary>The texts of the floating tips shown now.</summary>
    public static string[] FloatingTips()
    {
        return GameObject.Find(Anchor).GetComponentsInChildren<UILabel>(true)
            .Where(label => label.name == "FloatingTipPanel(Clone)").Select(label => label.text).ToArray();
    }

    /// <summary>The text the prompt window shows.</summary>
    public static string Prompt()
    {
        foreach (UILabel label in Player.Find(Anchor + "/PromptPanel(Clone)").GetComponentsInChildren<UILabel>(true))
            if (label.name == "Label") return label.text;
        return null;
    }

    /// <summary>The server goes down, dropping every connection, and comes back on its ports.</summary>
    public void RestartServer()
    {
        int loginPort = Server.LoginPort, gamePort = Server.GamePort;
        Server.Stop();
        Frames(10);
        Server = new ReplyServer(loginPort, gamePort, m_replies);
        Server.Start();
    }

    public void Dispose()
    {
        Player.Quit();
        MainScript.m_GameSocket = null;
        MainScript.m_LoginSocket = null;
        // A session ended in a battle leaves the battle's static state on; a fresh start has it off.
        BattleHandle.m_bBattleState = false;
        Server.Stop();
        // LoginSocket's thread flag is static: the closed sockets' threads must have ended before
        // the next login raises it again.
        Thread.Sleep(200);
    }
}
