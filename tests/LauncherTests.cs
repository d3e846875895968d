using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

/// <summary>
/// The launcher, the quit dialog and a payment reaching billing, from the player's start; played as
/// Android, the hot update against the update server (Python's http.server on loopback, serving a
/// copy of stubs/UpdateServer) and the channel's login.
/// </summary>
[Collection("Game")]
public class LauncherTests : IDisposable
{
    const string Anchor = PlayerSession.Anchor, LoginPanel = PlayerSession.LoginPanel;
    const string Android = "Application.platform=Android";

    readonly string m_dir = Path.Combine(Path.GetTempPath(), "LauncherTests-" + Guid.NewGuid().ToString("N"));

    public void Dispose()
    {
        // Played as Android leaves the process's platform, files and channel behind; the next
        // test starts from a desktop.
        Application.platform = RuntimePlatform.WindowsPlayer;
        Application.persistentDataPath = null;
        GameLoginHandle.m_PlatformID = 1;
        if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
    }

    [Fact]
    public void TheLauncherKeepsOneAndroidObjectAcrossLoadsAndEscapeOpensTheQuitDialogWhoseNoClosesIt()
    {
        using (PlayerSession player = new PlayerSession())
        {
            GameObject android = Player.Find("Android");
            Assert.Same(AndroidElvolioSDK.Instance, android.GetComponent<AndroidElvolioSDK>());
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<sdk37Login>());
            Assert.True(PlayerSession.Active(LoginPanel + "/Login_Register"));

            player.Run("key Escape");
            player.Frames(1);
            Assert.True(PlayerSession.Active(Anchor + "/AndroidQuitPanel(Clone)"));
            string refused = null;
            AndroidElvolioSDK.Instance.loginFailDelegate += s => refused = s;
            player.Run("send " + Anchor + "/AndroidQuitPanel(Clone) ClickNoButton");
            player.Frames(3);
            // The key was down for one frame: the dialog stays closed. Not signed in, No asks
            // the SDK for a sign-in, which is refused.
            Assert.False(PlayerSession.Active(Anchor + "/AndroidQuitPanel(Clone)"));
            Assert.Equal("not signed in", refused);

            // A new login loads level 0 again: the launcher finds the Android object and keeps it.
            Application.LoadLevel(0);
            player.Frames(3);
            Assert.True(PlayerSession.Active(LoginPanel + "/Login_Register"));
            Assert.Same(android, Player.Find("Android"));
            Assert.Single(UnityEngine.Object.FindObjectsOfType<AndroidElvolioSDK>());
        }
    }

    [Fact]
    public void ADesktopPaymentReachesBillingWhichAnswersUnpaidAndNothingIsCredited()
    {
        using (PlayerSession player = new PlayerSession())
        {
            Assert.True(player.Login("tester", "123456"));
            player.Run("send " + Anchor + " ClickServerIntoGame");
            Assert.True(player.Until(() => !PlayerSession.Active(LoginPanel)));
            player.Frames(2);
            string refused = null;
            AndroidElvolioSDK.Instance.rechargeFailDelegate += s => refused = s;

            player.Run("send " + Anchor + " choseMoneyHandle 300");
            Assert.True(player.Until(() => refused != null));
            Assert.Equal("unpaid", refused);
            PayMoneyInfo pay = MainScript.m_GameSocket.m_roleMessage.payInfo;
            Assert.Equal(7001, pay.payNOId);
            Assert.Equal("300元宝", pay.goodName);
            Assert.Equal(30.0, pay.price);
            Assert.Equal(500, MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD]);

            // A typed amount above 99999 is refused before any request: the range hint, nothing stored.
            player.Run("type " + Anchor + "/MainPanel(Clone)/ChosePayInputLabel 100000");
            player.Run("send " + Anchor + " Choose_pay_Yes_Event 0");
            Assert.Equal("输入1~99999的金额！", PlayerSession.FloatingTip());
            Assert.Equal(30.0, pay.price);
        }
    }

    [Fact]
    public void PlayedAsAndroidTheHotUpdateFetchesWhatIsMissingOrDamagedAndShowsWhenTheServerIsDown()
    {
        int port = FreePort();
        string served = Path.Combine(m_dir, "served"), bundles = Path.Combine(m_dir, "data", "AssetBundles");
        Copy(PlayerSession.Repository("stubs/UpdateServer"), served);
        // The packages' addresses name the README's port; the copy names this test's.
        string mainSet = Path.Combine(served, "ANDROID/Version_2/MainSet.xml");
        File.WriteAllText(mainSet, File.ReadAllText(mainSet).Replace("127.0.0.1:4340", "127.0.0.1:" + port));
        Application.persistentDataPath = Path.Combine(m_dir, "data");
        string[] settings = { Android, "UpdateChecker.serverMainSetURL=http://127.0.0.1:" + port + "/ANDROID/Version_2/MainSet.xml" };
        string[] assets = { "npc_01", "ui_common" };

        Process server = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port + " --directory \"" + served + "\"")
        { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        server.OutputDataReceived += (s, e) => { };
        server.ErrorDataReceived += (s, e) => { };
        server.BeginOutputReadLine();
        server.BeginErrorReadLine();
        try
        {
            Assert.True(Listening(port));
            // First start: both packages are downloaded, with their version files.
            using (PlayerSession player = new PlayerSession(settings: settings))
            {
                Assert.True(player.Until(() => UpdateChecker.instance._updateState == UpdateChecker.UpdateState.OVER));
                Assert.Equal(2, UpdateChecker.instance.downTotalCount);
            }
            foreach (string asset in assets)
                Assert.Equal(File.ReadAllBytes(Path.Combine(served, "ANDROID/Version_2/" + asset + ".unity3d")), File.ReadAllBytes(Path.Combine(bundles, asset + ".unity3d")));
            Assert.Equal("3", File.ReadAllText(Path.Combine(bundles, "npc_01_version.txt")));
            Assert.Equal("7", File.ReadAllText(Path.Combine(bundles, "ui_common_version.txt")));

            // Second start: the copies match MainSet.xml, nothing is downloaded.
            using (PlayerSession player = new PlayerSession(settings: settings))
            {
                Assert.True(player.Until(() => UpdateChecker.instance._updateState == UpdateChecker.UpdateState.OVER));
                Assert.False(UpdateChecker.instance.newVersion);
            }

            // A copy whose MD5 differs from MainSet.xml's is fetched again; the other one stays.
            File.WriteAllText(Path.Combine(bundles, "npc_01.unity3d"), "damaged");
            using (PlayerSession player = new PlayerSession(settings: settings))
            {
                Assert.True(player.Until(() => UpdateChecker.instance._updateState == UpdateChecker.UpdateState.OVER));
                Assert.True(UpdateChecker.instance.newVersion);
                Assert.Equal(1, UpdateChecker.instance.downTotalCount);
            }
            Assert.Equal(File.ReadAllBytes(Path.Combine(served, "ANDROID/Version_2/npc_01.unity3d")), File.ReadAllBytes(Path.Combine(bundles, "npc_01.unity3d")));
        }
        finally
        {
            server.Kill();
            server.WaitForExit();
        }

        // The update server down: the error window tells so.
        using (PlayerSession player = new PlayerSession(settings: settings))
        {
            Transform error = UpdateChecker.instance.errorWindow;
            Assert.True(player.Until(() => error.gameObject.activeSelf));
            Assert.Equal("无法连接到服务器\n更新发生错误，请重新启动游戏", error.FindChild("ChooseTipPanel_Label").GetComponent<UILabel>().text);
            Assert.NotEqual(UpdateChecker.UpdateState.OVER, UpdateChecker.instance._updateState);
        }
    }

    [Fact]
    public void PlayedAsAndroidTheChannelsLoginAsksTheSdkForASignInAndIsRefused()
    {
        Application.persistentDataPath = m_dir;
        // As in a new process, no queue for the servers' answers stands yet: the scene's ReceiveTest
        // makes it before GameLoginHandle connects at once, so the login server's answer has it.
        ReceiveTest.m_stateQueue = ReceiveTest.m_dataQueue = null;
        QueueAtLine error = new QueueAtLine(Console.Error, "开启LoginSocket线程");
        Console.SetError(error);
        using (PlayerSession player = new PlayerSession(settings: new[] { Android, "UpdateChecker.serverMainSetURL=http://127.0.0.1:" + FreePort() + "/ANDROID/Version_2/MainSet.xml" }))
        {
            Console.SetError(error.Error);
            Assert.True(error.Queued);
            // Main37 asked for the sign-in as it woke and waits for its success.
            Assert.NotNull(AndroidElvolioSDK.Instance.loginSuccessDelegate);
            Assert.Equal(3, GameLoginHandle.m_PlatformID);
            Assert.False(PlayerSession.Active(LoginPanel + "/Login_Register"));
            // The login server refuses the sign-in that the channel never gave: the prompt says so.
            Assert.True(player.Until(() => PlayerSession.Prompt() == "连接平台出错，请稍后再试!"));
            Assert.Equal("确定", PlayerSession.Label(Anchor + "/PromptPanel(Clone)/OkButtonLabel"));

            // The SDK's login view closed: Main37 asks again a second later, and is refused again.
            string refused = null;
            AndroidElvolioSDK.Instance.loginFailDelegate += s => refused = s;
            player.Run("send System/Main37 LoginViewClose closed");
            Assert.True(player.Until(() => refused != null));
            Assert.Equal("not signed in", refused);
            Assert.False(AndroidElvolioSDK.Instance.isLogin);
            Assert.Equal("", Main37.m_strUsername);
            Assert.Null(PlayerSession.Part<UIGameMainInterfaceHandle>(Anchor));
        }
    }

    /// <summary>The standard error, noting at the line given whether the servers' answers have their queue.</summary>
    sealed class QueueAtLine : TextWriter
    {
        public readonly TextWriter Error;
        readonly string m_line;
        public bool? Queued;

        public QueueAtLine(TextWriter error, string line)
        {
            Error = error;
            m_line = line;
        }

        public override System.Text.Encoding Encoding { get { return Error.Encoding; } }

        public override void WriteLine(string value)
        {
            if (value.EndsWith(m_line) && Queued == null) Queued = ReceiveTest.m_dataQueue != null;
            Error.WriteLine(value);
        }
    }

    static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    static bool Listening(int port)
    {
        for (int i = 0; i < 100; i++)
        {
            try
            {
                using (TcpClient client = new TcpClient()) { client.Connect(IPAddress.Loopback, port); return true; }
            }
            catch (SocketException) { System.Threading.Thread.Sleep(50); }
        }
        return false;
    }

    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
    }
}
