/*
 * Keeps one TCP connection to the game server and sends every game message through it. Connect
 * opens the socket to the static address and port and starts a background thread that runs Run.
 * Run reads one length-prefixed packet at a time into m_RecvCache and hands it to Dispose, which
 * picks the message object for the packet's main command. Outgoing packets are written into
 * m_SendCache and flushed by Send. When the link drops, the receive thread only sets a flag, and
 * the per-frame UpdateTime turns it into the reconnect prompt. BreakLine and
 * SendBreakLineGameServerMessage then reconnect and log in again.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Script.Lib.Log;
using PELDAREL;
using UnityEngine;

/// <summary>
/// 连接游戏服务器的Socket(与 LoginSocket 同样的 Cache 封包: 长度, 主命令, 子命令各一个int, 长度含包头)
/// </summary>
public class GameSocket
{
    /// <summary>
    /// Largest chunk asked of a single Receive call. For a 4000-byte packet, after the first 4
    /// bytes the requests are for 1460, 1460 and 1076 bytes if each call returns in full.
    /// </summary>
    private const int MSS = 1460;
    /// <summary>
    /// 包头: 长度, 主命令, 子命令
    /// </summary>
    private const int HEAD_LENGTH = 12;

    public Socket m_Socket;
    /// <summary>
    /// Emptied before each packet, so between reads it holds at most one packet.
    /// </summary>
    public Cache m_RecvCache;
    /// <summary>
    /// Filled by callers through BeginWrite/EndWrite and flushed by Send. m_nHead and m_nCount mark
    /// the part not yet sent.
    /// </summary>
    public Cache m_SendCache;
    private Thread m_Thread;
    /// <summary>
    /// True while the receive loop may run. Close clears it first, so a Receive error raised by
    /// closing the socket is not taken for a lost link.
    /// </summary>
    private bool m_bThreadFlag = false;
    /// <summary>
    /// 接收线程因断线退出(而不是 Close 关闭)
    /// </summary>
    private bool m_bLostLink = false;

    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(GameSocket));

    public delegate void OnConnectFailed();
    /// <summary>
    /// Called on the thread that called Connect, after a SocketException from Socket.Connect.
    /// </summary>
    public OnConnectFailed OnConnectFailedEvent;

    public delegate void OnConnectSucceed();
    public OnConnectSucceed OnConnectSucceedEvent;

    /// <summary>
    /// 游戏服IP与端口(由选择的服务器设置)
    /// </summary>
    public static string m_szIp = "127.0.0.1";
    /// <summary>
    /// Used by every Connect, so it must be set before connecting or reconnecting.
    /// </summary>
    public static int m_nPort = 0;
    /// <summary>
    /// 已进入游戏场景: 此时掉线要弹出断线重连
    /// </summary>
    public static bool m_IsLinkScenc = false;

    /// <summary>
    /// 福利/活动模块的主命令(回复由节日活动消息处理)
    /// </summary>
    public enum MOUDLE
    {
        /// <summary>
        /// Both members share one value, so either one names the holiday activity main command that
        /// Dispose routes to m_FestivalMessage.
        /// </summary>
        WELFARE = (int)M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY,
        ACTIVE = (int)M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY,
    }

    /// <summary>
    /// 固定长度的包: 包头加一个字节
    /// </summary>
    public enum TOTAL_LENGTH
    {
        /// <summary>
        /// 12 header bytes plus one byte, which is 13.
        /// </summary>
        ANSI_CHAR_LEN = HEAD_LENGTH + 1,
    }

    // 角色协议(主命令13), 子命令同 RoleProtoCmd
    public const int ROLE_GET_REQUEST = ProtoDef.roleprotocol;
    /// <summary>
    /// These are aliases of RoleProtoCmd sub commands. Some send and receive pairs below share one
    /// value.
    /// </summary>
    public const int ROLE_RCV_ALTER_INFO = RoleProtoCmd.S_RoleInfoEcho;
    public const int ROLE_RCV_ALTER_INFO_NTF = RoleProtoCmd.S_UpGradeRep;
    public const int ROLE_SND_SETSHOW = RoleProtoCmd.C_SetShowStateRequest;
    public const int ROLE_RCV_GET_CLOTHES_INFO = RoleProtoCmd.GetClothesRecponse;
    public const int ROLE_RCV_BUY_CLOTHES = RoleProtoCmd.BuyClothesRecponse;
    public const int ROLE_RCV_WEAR_CLOTHES = RoleProtoCmd.WearClothesRecponse;
    public const int ROLE_RCV_PLAYER_DICE_GET = RoleProtoCmd.getHookInfoResult;
    public const int ROLE_RCV_PLAYER_DICE_ARTOR = RoleProtoCmd.resetHookSpeedResult;
    public const int PAY_RCV_GET_NET_PAY_GOLD = RoleProtoCmd.C_PayMoneyNO;
    public const int ROLE_RCV_GET_VIP_REWARD = RoleProtoCmd.GetPlayerInfoRecponse;
    public const int ROLE_RCV_GET_VIP_INFO = RoleProtoCmd.GetVipInfoResponse;
    public const int ROLE_RCV_GET_OTHER_INFO = RoleProtoCmd.PlayerInfo;
    public const int ROLE_RCV_RENAME = RoleProtoCmd.S_NewNameReq;
    public const int ROLE_SND_GET_SOUL_INFO = RoleProtoCmd.S_SoulQueryRep;
    public const int ROLE_RCV_GET_SOUL_INFO = RoleProtoCmd.S_SoulQueryRep;
    public const int ROLE_SND_SOUL_UPGRADE = RoleProtoCmd.S_SoulUpgradeRep;
    public const int ROLE_RCV_SOUL_UPGRADE = RoleProtoCmd.S_SoulUpgradeRep;

    /// <summary>
    /// Each message object below handles one main command in Dispose and gets this socket through
    /// its back-reference field.
    /// </summary>
    public LoginMessage m_LoginMessage;
    public PromptMessage m_promptMessage;
    public SceneMessage m_sceneMessage;
    public RoleMessage m_roleMessage;
    public HaoYouMessage m_haoyouMessage;
    public ItemMessage m_itemMessage;
    public StrengthenMessage m_strengthenMessage;
    public EmailMessage m_emailMessage;
    public AntiAddictionMessage m_AntiAddictionMessage;
    public BattleMessage m_battleMessage;
    public MoveMessage m_moveMessage;
    public GuildSkillMessage m_guildSkillMessage;
    public PaiHangMessage m_PaiHangMessage;
    public BlackAndWhiteMessage m_BlackAndWhiteMessage;
    public PartnerMessage m_partnerMessage;
    public WorldBossMessage m_WorldBossMessage;
    public AchievementMessage m_achievementMsg;
    public RaidMessage m_RaidMessage;
    public TaskMessage m_taskMessage;
    /// <summary>
    /// Unlike the message objects, it is given no reference to the socket.
    /// </summary>
    public TaskContainer taskCon;
    public JiangHuChallengeMessage m_jiangHuChallengeMessage;
    public FestivalMessage m_FestivalMessage;
    public DailyMessage m_dailyMessage;
    public HoleAdventureMessage m_holeAdventureMessage;
    public ShipGameMessage m_shipMessage;
    public ShopMessage m_shopMessage;
    public LoginRewardsMessage m_loginRewardsMessage;
    public KnifeMessage m_knifeMessage;
    public MagicMessage m_MagicMessage;
    public BeginMessage m_beginMsg;
    public OnlineMessage m_OnlineMessage;
    public SecretMessage m_secretMessage;
    public SchoolLessonMessage m_schoolLessonMessage;
    public SchoolMessage m_SchoolMessage;
    public GuildWorshipMessage m_GuildWorshipMessage;
    public GuildBossMessage m_GuildBossMessage;
    public MountMessage m_MountMessage;
    public HeroRoadMessage m_heroRoadMsg;
    public TiantiMessage m_TiantiMessage;
    public VendueMessage m_vendueMessage;
    public TimeRewardMessage m_timeRewardMessage;
    public MainInterfaceMessage m_MainInterfaceMessage;
    public HuntingMessage m_huntingMessage;
    public HuaShanMessage m_huaShanMessage;

    /// <summary>
    /// MainScript 持有的游戏Socket; ClearGameScene 清空后再取时新建
    /// </summary>
    public static GameSocket GetInstance()
    {
        if (MainScript.m_GameSocket == null)
        {
            // The constructor stores the new instance in MainScript.m_GameSocket itself, so the
            // result of new is not kept here.
            new GameSocket();
        }
        return MainScript.m_GameSocket;
    }

    public GameSocket()
    {
        // 消息对象(如 FestivalMessage)在构造时取 MainScript.m_GameSocket, 所以先设置
        MainScript.m_GameSocket = this;

        // 64 KiB for receiving. This size also caps the packet length Run accepts.
        m_RecvCache = new Cache(1024 * 64);
        m_SendCache = new Cache(1024 * 4);

        m_LoginMessage = new LoginMessage();
        m_LoginMessage.m_GameSocket = this;
        m_promptMessage = new PromptMessage();
        m_promptMessage.m_GameSocket = this;
        m_sceneMessage = new SceneMessage();
        m_sceneMessage.m_GameSocket = this;
        m_roleMessage = new RoleMessage();
        m_roleMessage.m_GameSocket = this;
        m_haoyouMessage = new HaoYouMessage();
        m_haoyouMessage.m_GameSocket = this;
        m_itemMessage = new ItemMessage();
        m_itemMessage.m_gameSocket = this;
        m_strengthenMessage = new StrengthenMessage();
        m_strengthenMessage.m_GameSocket = this;
        m_emailMessage = new EmailMessage();
        m_emailMessage.m_GameSocket = this;
        m_AntiAddictionMessage = new AntiAddictionMessage();
        m_AntiAddictionMessage.m_GameSocket = this;
        m_battleMessage = new BattleMessage();
        m_battleMessage.m_GameSocket = this;
        m_moveMessage = new MoveMessage();
        m_moveMessage.m_GameSocket = this;
        m_guildSkillMessage = new GuildSkillMessage();
        m_guildSkillMessage.m_GameSocket = this;
        m_PaiHangMessage = new PaiHangMessage();
        m_PaiHangMessage.m_GameSocket = this;
        m_BlackAndWhiteMessage = new BlackAndWhiteMessage();
        m_BlackAndWhiteMessage.m_GameSocket = this;
        m_partnerMessage = new PartnerMessage();
        m_partnerMessage.m_GameSocket = this;
        m_WorldBossMessage = new WorldBossMessage();
        m_WorldBossMessage.m_GameSocket = this;
        m_achievementMsg = new AchievementMessage();
        m_achievementMsg.m_GameSocket = this;
        m_RaidMessage = new RaidMessage();
        m_RaidMessage.m_GameSocket = this;
        m_taskMessage = new TaskMessage();
        m_taskMessage.m_GameSocket = this;
        // Created between the message objects but not wired to the socket.
        taskCon = new TaskContainer();
        m_jiangHuChallengeMessage = new JiangHuChallengeMessage();
        m_jiangHuChallengeMessage.m_GameSocket = this;
        m_FestivalMessage = new FestivalMessage();
        m_FestivalMessage.m_GameSocket = this;
        m_dailyMessage = new DailyMessage();
        m_dailyMessage.m_GameSocket = this;
        m_holeAdventureMessage = new HoleAdventureMessage();
        m_holeAdventureMessage.m_GameSocket = this;
        m_shipMessage = new ShipGameMessage();
        m_shipMessage.m_GameSocket = this;
        m_shopMessage = new ShopMessage();
        m_shopMessage.m_GameSocket = this;
        m_loginRewardsMessage = new LoginRewardsMessage();
        m_loginRewardsMessage.m_GameSocket = this;
        m_knifeMessage = new KnifeMessage();
        m_knifeMessage.m_GameSocket = this;
        m_MagicMessage = new MagicMessage();
        m_MagicMessage.m_GameSocket = this;
        m_beginMsg = new BeginMessage();
        m_beginMsg.m_GameSocket = this;
        m_OnlineMessage = new OnlineMessage();
        m_OnlineMessage.m_GameSocket = this;
        m_secretMessage = new SecretMessage();
        m_secretMessage.m_GameSocket = this;
        m_schoolLessonMessage = new SchoolLessonMessage();
        m_schoolLessonMessage.m_GameSocket = this;
        m_SchoolMessage = new SchoolMessage();
        m_SchoolMessage.m_GameSocket = this;
        m_GuildWorshipMessage = new GuildWorshipMessage();
        m_GuildWorshipMessage.m_GameSocket = this;
        m_GuildBossMessage = new GuildBossMessage();
        m_GuildBossMessage.m_GameSocket = this;
        m_MountMessage = new MountMessage();
        m_MountMessage.m_GameSocket = this;
        m_heroRoadMsg = new HeroRoadMessage();
        m_heroRoadMsg.m_GameSocket = this;
        m_TiantiMessage = new TiantiMessage();
        m_TiantiMessage.m_GameSocket = this;
        m_vendueMessage = new VendueMessage();
        m_vendueMessage.m_gameSocket = this;
        m_timeRewardMessage = new TimeRewardMessage();
        m_timeRewardMessage.m_gameSocket = this;
        m_MainInterfaceMessage = new MainInterfaceMessage();
        m_MainInterfaceMessage.m_GameSocket = this;
        m_huntingMessage = new HuntingMessage();
        m_huntingMessage.m_GameSocket = this;
        m_huaShanMessage = new HuaShanMessage();
        m_huaShanMessage.m_GameSocket = this;
    }

    /// <summary>
    /// 连接
    /// </summary>
    public void Connect()
    {
        // A new socket each time, so reconnecting after Close does not reuse the closed one.
        m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // Uses the first address the name resolves to.
        IPEndPoint ipEndPoint = new IPEndPoint(Dns.GetHostAddresses(m_szIp)[0], m_nPort);
        try
        {
            m_Socket.Connect(ipEndPoint);
        }
        catch (SocketException e)
        {
            log.Error("GameSocket连接失败: " + e.Message);
            if (OnConnectFailedEvent != null)
            {
                OnConnectFailedEvent();
            }
            // On failure no thread starts and the flags stay as they were.
            return;
        }

        log.Debug("连接游戏服成功");
        // Flags are set before the thread starts so that Run's loop sees m_bThreadFlag as true on
        // its first check.
        m_IsLinkScenc = true;
        m_bLostLink = false;
        m_bThreadFlag = true;

        m_Thread = new Thread(new ThreadStart(this.Run));
        m_Thread.Start();

        if (OnConnectSucceedEvent != null)
        {
            // Runs on the calling thread after the receive thread has already started.
            OnConnectSucceedEvent();
        }
    }

    /// <summary>
    /// 运行(接收线程): 每次读一个完整的包再分发
    /// </summary>
    public void Run()
    {
        try
        {
            while (m_bThreadFlag)
            {
                // Drops whatever the last packet left, so every packet starts at offset 0 of the
                // buffer.
                m_RecvCache.ReSet();

                int n = 0;
                int count = 0;
                try
                {
                    // Reads the 4-byte length field of the header.
                    n = m_Socket.Receive(m_RecvCache.m_Buffer, 4, SocketFlags.None);

                    int nSocketOnceReadNum = BitConverter.ToInt32(m_RecvCache.m_Buffer, 0);
                    // The length arrives in network (big-endian) byte order.
                    nSocketOnceReadNum = System.Net.IPAddress.NetworkToHostOrder(nSocketOnceReadNum);

                    // A zero-byte Receive means the peer closed, and it is treated like a reset.
                    if (n <= 0)
                    {
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    // The length counts the whole packet, header included. Values below 12 or
                    // above the buffer size end the thread through the catch below.
                    if (nSocketOnceReadNum < HEAD_LENGTH || nSocketOnceReadNum > m_RecvCache.m_Buffer.Length)
                    {
                        throw new InvalidOperationException("数据包长度无效: " + nSocketOnceReadNum);
                    }

                    // The 4 length bytes already read count toward the packet length.
                    count += n;
                    do
                    {
                        // Asks only for what is missing, capped at MSS, so the read never runs
                        // into the next packet. With a length of 20, it asks for 16 bytes at
                        // offset 4.
                        n = m_Socket.Receive(m_RecvCache.m_Buffer, count, Math.Min(MSS, nSocketOnceReadNum - count), SocketFlags.None);
                        // Zero bytes while the packet is still incomplete means the connection
                        // closed partway through.
                        if (n <= 0 && count < nSocketOnceReadNum)
                        {
                            throw new SocketException((int)SocketError.ConnectionReset);
                        }
                        count += n;
                    } while (count < nSocketOnceReadNum);
                }
                catch (Exception ex)
                {
                    // If Close already cleared the flag, the error came from closing the socket,
                    // and the thread exits quietly.
                    if (m_bThreadFlag)
                    {
                        log.Error("接收数据失败: " + ex.ToString());
                        // Only a flag is set here. UpdateTime reacts to it on the frame loop.
                        m_bLostLink = true;
                        this.Close();
                    }
                    return;
                }

                // Makes the received bytes visible to Dispose.
                m_RecvCache.m_nCount += count;
                // Message handlers therefore run on this receive thread, not on Unity's main
                // thread.
                this.Dispose();
            }
            log.Debug("GameSocket游戏线程退出");
        }
        catch (System.Exception e)
        {
            // An exception thrown by a handler in Dispose lands here and ends the thread without
            // setting m_bLostLink or clearing m_bThreadFlag.
            Debug.LogError(e.Message + "\n" + e.StackTrace);
        }
    }

    /// <summary>
    /// 按主命令把包交给对应的消息对象
    /// </summary>
    private void Dispose()
    {
        // Loops while a whole header remains. Run fills the cache with one packet, so this
        // normally runs once.
        while (m_RecvCache.m_nCount >= HEAD_LENGTH)
        {
            int nMain;
            int nSub;
            int nLen;
            // Reads the three header ints. The handler called below then reads the packet body
            // from the cache.
            m_RecvCache.BeginRead(out nMain, out nSub, out nLen);
            Debug.Log("GameSocket MainCmd = " + nMain + " SubCmd = " + nSub + " Length = " + nLen);

            // Values written as plain numbers and values taken from constants both name main
            // commands. Each value may appear only once in the switch.
            switch (nMain)
            {
                case (int)Command.MAIN_COMMAND_LOGIN: m_LoginMessage.OnMessage(nSub); break;
                case 11: m_promptMessage.OnMessage(nSub); break;
                case (int)NetworkDefine.CMD_GC.CMD_CG_SCENE: m_sceneMessage.OnMessage(nSub); break;
                case ProtoDef.roleprotocol: m_roleMessage.OnMessage(nSub); break;
                case 14: m_haoyouMessage.OnMessage(nSub); break;
                case (int)CommandModule.CMD_MODULE_ITEM: m_itemMessage.OnMessage(nSub); break;
                case 16: m_strengthenMessage.OnMessage(nSub); break;
                case CmdType.Shop: m_shopMessage.OnMessage(nSub); break;
                case 18: m_emailMessage.OnMessage(nSub); break;
                case 19: m_AntiAddictionMessage.OnMessage(nSub); break;
                case 20: m_battleMessage.OnMessage(nSub); break;
                // Sub commands 8 and 9 of this main command go to the guild skill handler, and all
                // other sub commands go to the move handler.
                case CmdTable.MOVE:
                    // 8, 9 是门派技能(同 ReceiveTest 的分发)
                    if (nSub == 8 || nSub == 9) { m_guildSkillMessage.OnMessage(nSub); }
                    else { m_moveMessage.OnMessage(nSub); }
                    break;
                case 22: m_PaiHangMessage.OnMessage(nSub); break;
                case 23: m_BlackAndWhiteMessage.OnMessage(nSub); break;
                case 24: m_partnerMessage.OnMessage(nSub); break;
                case (int)MESSAGE.CLIENT_WORLDBOSS: m_WorldBossMessage.OnMessage(nSub); break;
                case BaseCmd.AchievementCmd: m_achievementMsg.OnMessage(nSub); break;
                case (int)MODULECMD.CMD_RAID: m_RaidMessage.OnMessage(nSub); break;
                // A second main command also goes to the raid object, through OnSceneMessage
                // instead of OnMessage.
                case (int)MAIN_T.RAID_S_MESSAGE: m_RaidMessage.OnSceneMessage(nSub); break;
                case (int)ModuleID.TASK: m_taskMessage.OnMessage(nSub); break;
                case (int)MessageHandle.JIANGHU: m_jiangHuChallengeMessage.OnMessage(nSub); break;
                case (int)M_PROTOCOLS.CtoL_HOLIDAY_ACTIVITY: m_FestivalMessage.OnMessage(nSub); break;
                case 33: m_dailyMessage.OnMessage(nSub); break;
                case (int)ModuleNumber.HOLEADVENTURE: m_holeAdventureMessage.OnMessage(nSub); break;
                case 35: m_shipMessage.OnMessage(nSub); break;
                case 37: m_loginRewardsMessage.OnMessage(nSub); break;
                case 38: m_knifeMessage.OnMessage(nSub); break;
                case (int)Command.MAIN_COMMAND_MAGICHANDLE: m_MagicMessage.OnMessage(nSub); break;
                case (int)MsgID.BEGIN_INFO_INFO_MSG: m_beginMsg.OnMessage(nSub); break;
                case (int)en_Command_Code.ICON_CMD_ONLINE: m_OnlineMessage.OnMessage(nSub); break;
                case (int)en_Command_Code.ICON_CMD_SUBSCIBE: m_secretMessage.OnMessage(nSub); break;
                case 44: m_schoolLessonMessage.OnMessage(nSub); break;
                // Sub commands 26 to 28 go to worship, and every other sub command goes to the
                // school handler.
                case 45:
                    // 26~28 是门派膜拜(GuildWorshipMessage)
                    if (nSub >= 26 && nSub <= 28) { m_GuildWorshipMessage.OnMessage(nSub); }
                    else { m_SchoolMessage.OnMessage(nSub); }
                    break;
                case 46: m_GuildBossMessage.OnMessage(nSub); break;
                case 47: m_MountMessage.OnMessage(nSub); break;
                case 48: m_heroRoadMsg.OnMessage(nSub); break;
                case 49: m_TiantiMessage.OnMessage(nSub); break;
                case 50: m_vendueMessage.OnMessage(nSub); break;
                case 51: m_timeRewardMessage.OnMessage(nSub); break;
                case 52: m_MainInterfaceMessage.OnMessage(nSub); break;
                case (int)PackType.PACK_HUNTING: m_huntingMessage.OnMessage(nSub); break;
                case 59: m_huaShanMessage.OnMessage(nSub); break;
                default:
                    // An unknown main command is only logged. ReadEnd below still skips its nLen
                    // bytes.
                    Debug.LogError("无效命令 MainCmd = " + nMain + " SubCmd = " + nSub + " Length = " + nLen);
                    break;
            }
            // Consumes the packet by its header length, whatever the handler read, so a handler
            // that reads too little or too much does not shift the next packet.
            m_RecvCache.ReadEnd(nLen);
        }
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    public void Send()
    {
        // With no connection, the pending packet is discarded rather than kept for later.
        if (m_Socket == null || !m_Socket.Connected)
        {
            log.Debug("游戏服没连接上,无法发送消息..");
            m_SendCache.ReSet();
            return;
        }

        // Send may accept fewer bytes than asked, so this loops and advances the head until
        // everything is out.
        while (m_SendCache.m_nCount > 0)
        {
            int count = 0;
            try
            {
                count = this.m_Socket.Send(m_SendCache.m_Buffer, m_SendCache.m_nHead, m_SendCache.m_nCount, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                Debug.LogError(ex.ToString());
                // On an error the remaining bytes, head and count are left as they are.
                return;
            }

            m_SendCache.m_nCount -= count;
            m_SendCache.m_nHead += count;
        }
        // Only reached once everything is sent, so the next BeginWrite starts at offset 0.
        m_SendCache.m_nHead = 0;
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Cleared before the socket is closed, so that Run's catch sees it as false.
        m_bThreadFlag = false;
        // Shutdown is attempted only while connected. A failure there is logged, and the socket is
        // still closed below.
        if (m_Socket != null && m_Socket.Connected)
        {
            try
            {
                m_Socket.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException e)
            {
                log.Error(e.ToString());
            }
        }
        if (m_Socket != null)
        {
            m_Socket.Close();
        }
        log.Debug("关闭了游戏线程");
    }

    /// <summary>
    /// 每帧调用: 在游戏场景中接收线程断线退出时, 通知 ReceiveTest 弹出断线重连
    /// </summary>
    public void UpdateTime()
    {
        // Fires only when the link was lost after entering the game scene. Clearing both flags
        // makes the prompt fire once per loss.
        if (m_bLostLink && m_IsLinkScenc)
        {
            m_bLostLink = false;
            m_IsLinkScenc = false;
            ReceiveTest.LockMsgMethod(ReceiveState.BreakLine);
        }
    }

    /// <summary>
    /// 断线重连: 接收线程已退出时重新连接游戏服
    /// </summary>
    public bool BreakLine()
    {
        // Refuses while the receive loop's flag is set. After a lost link, Close has already
        // cleared it.
        if (m_bThreadFlag) { return false; }

        this.Connect();
        // Returns true once Connect has been called, even if the connection failed. Failure is
        // reported through OnConnectFailedEvent.
        return true;
    }

    /// <summary>
    /// 重连后向游戏服重新登录
    /// </summary>
    public bool SendBreakLineGameServerMessage()
    {
        // The byte count of the UTF-8 account, cast to short, is both added to the packet length
        // and passed to WriteString.
        short sLen = (short)System.Text.Encoding.UTF8.GetByteCount(GameLoginHandle.m_PlatformAccount);
        // The length adds 12 header bytes, one short, two ints and 8 bytes for the long to the
        // account bytes. A 10-byte account gives 12+2+8+8+10 = 40.
        m_SendCache.BeginWrite(GetByteLenght(1, 2) + 8 + sLen, (int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_BREAKLINELOGIN);
        m_SendCache.WriteLong(GameLoginHandle.m_lPlatformAccountID);
        m_SendCache.WriteString(GameLoginHandle.m_PlatformAccount, sLen);
        m_SendCache.WriteInt(GameLoginHandle.m_PlatformID);
        // Needs the role info from an earlier login, because it reads m_roleMessage's current role
        // node.
        m_SendCache.WriteInt(m_roleMessage.m_roleInfoNode.nRoleID);
        m_SendCache.EndWrite();
        Send();
        return true;
    }

    /// <summary>
    /// 包长: 包头12字节加内容
    /// </summary>
    public int GetByteLenght()
    {
        // Header only, 12 bytes, for a packet with no body.
        return HEAD_LENGTH;
    }

    /// <param name="nInt">int 个数</param>
    public int GetByteLenght(int nInt)
    {
        // For example, 3 ints give 12 + 12 = 24.
        return HEAD_LENGTH + 4 * nInt;
    }

    /// <param name="nShort">short 个数</param>
    /// <param name="nInt">int 个数</param>
    public int GetByteLenght(int nShort, int nInt)
    {
        // For example, 1 short and 2 ints give 12 + 2 + 8 = 22.
        return HEAD_LENGTH + 2 * nShort + 4 * nInt;
    }

    /// <param name="nByte">byte 个数</param>
    /// <param name="nShort">short 个数</param>
    /// <param name="nInt">int 个数</param>
    public int GetByteLenght(int nByte, int nShort, int nInt)
    {
        // For example, 1 byte, 1 short and 3 ints give 12 + 1 + 2 + 12 = 27.
        return HEAD_LENGTH + nByte + 2 * nShort + 4 * nInt;
    }
}
