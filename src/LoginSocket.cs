/*
 * Keeps a TCP connection to a login server and turns its byte stream into login commands. Connect
 * resolves the address from the static settings, opens the socket, fires the success or failure
 * callback and starts a background thread running Run. Run reads one length-prefixed packet at a
 * time into the receive cache, then calls Dispose, which reads complete frames and passes main
 * login commands to LoginMessage. Send flushes whatever SendBreakLineLoginMessage or other callers
 * wrote into the send cache. The static m_bThreadFlag ties things together: the Run loop keeps
 * going while it is set, Close clears it, and BreakLine reconnects only once it is cleared.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.Script.Lib.Log;
using UnityEngine;

public class LoginSocket
{
    /// <summary>
    /// Caps each Receive call for the packet body at 1460 bytes, so a large packet is read over
    /// several calls.
    /// </summary>
    private const int MSS = 1460;

    public Socket m_Socket;
    public Cache m_RecvCache;
    public Cache m_SendCache;
    private Thread m_Thread;
    public LoginMessage m_LoginMessage;

    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoginSocket));

    public delegate void OnConnectFailed();
    public OnConnectFailed OnConnectFailedEvent;

    public delegate void OnConnectSucceed();
    public OnConnectSucceed OnConnectSucceedEvent;

    /// <summary>
    /// 连接网络的条件
    /// </summary>
    public enum CONNECT_TYPE
    {
        Domain = 0,    //域名
        Internet = 1,    //公网IP
        Local = 2,    //本地服ip
    }

    /// <summary>
    /// 连接类型（可选）
    /// </summary>
    private static CONNECT_TYPE m_connectType = CONNECT_TYPE.Internet;

    /// <summary>
    /// 域名
    /// </summary>
    private static string m_sDomainName = "login.gameserver.example";
    /// <summary>
    /// 公网IP
    /// </summary>
    public static string m_szIp = "203.0.113.161";
    /// <summary>
    /// 端口
    /// </summary>
    public static int m_nPort = 4320;

    public LoginSocket()
    {
        // Run rejects any packet whose declared length is larger than this 2048-byte buffer.
        m_RecvCache = new Cache(2048);
        m_SendCache = new Cache(1024);
        m_LoginMessage = new LoginMessage();
    }

    /// <summary>
    /// Being static, it is shared by every instance, so Close on one instance also ends the Run
    /// loop of any other instance's thread.
    /// </summary>
    public static bool m_bThreadFlag = true;

    /// <summary>
    /// 连接
    /// </summary>
    public void Connect()
    {
        m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        IPEndPoint ipEndPoint = new IPEndPoint(IPAddress.Parse(GetIp()), GetPort());
        try
        {
            m_Socket.Connect(ipEndPoint);
        }
        catch (SocketException e)
        {
            log.Error("Run连接失败: " + e.Message);
            if (OnConnectFailedEvent != null)
            {

                OnConnectFailedEvent();

            }
            return;

        }

        log.Error("连接成功");
        if (OnConnectSucceedEvent != null)
        {
            OnConnectSucceedEvent();
        }


        // Set before the thread starts so that a flag cleared by an earlier Close does not make
        // the new Run loop exit at once.
        m_bThreadFlag = true;

        m_Thread = new Thread(new ThreadStart(this.Run));
        m_Thread.Start();

        log.Error("开启LoginSocket线程");

    }

    /// <summary>
    /// 运行
    /// </summary>
    public void Run()
    {
        try
        {
            m_SendCache.ReSet();
            m_RecvCache.ReSet();

            while (m_bThreadFlag)
            {
                m_RecvCache.ReSet();

                if (m_RecvCache.m_nCount > 0)
                {
                    log.Debug("有数据没有处理:" + m_RecvCache.m_nCount);
                }

                int nLen = m_RecvCache.m_nMax - m_RecvCache.m_nCount;

                if (nLen > 0)
                {

                    int n = 0;
                    int count = 0;
                    int nSocketOnceReadNum = 0;
                    try
                    {
                        n = m_Socket.Receive(m_RecvCache.m_Buffer, 4, SocketFlags.None);

                        // The first 4 bytes hold the whole packet length, prefix included, in
                        // network byte order. For example, a prefix of 100 leaves 96 bytes, which
                        // one Receive of Math.Min(1460, 96) can fetch.
                        nSocketOnceReadNum = BitConverter.ToInt32(m_RecvCache.m_Buffer, 0);
                        nSocketOnceReadNum = System.Net.IPAddress.NetworkToHostOrder(nSocketOnceReadNum);

                        if (nSocketOnceReadNum < n || nSocketOnceReadNum > m_RecvCache.m_Buffer.Length)
                        {
                            throw new InvalidOperationException("数据包长度无效: " + nSocketOnceReadNum);
                        }

                        count += n;
                        do
                        {
                            n = m_Socket.Receive(m_RecvCache.m_Buffer, count, Math.Min(MSS, nSocketOnceReadNum - count), SocketFlags.None);
                            // Zero bytes before the packet is complete means the peer closed the
                            // connection, so it is treated as a reset.
                            if (n <= 0 && count < nSocketOnceReadNum)
                            {
                                throw new SocketException((int)SocketError.ConnectionReset);
                            }
                            count += n;
                        } while (count < nSocketOnceReadNum);
                    }


                    catch (Exception ex)
                    {
                        // When the flag is already false, Close has shut the socket on purpose and
                        // the resulting error ends the thread without logging.
                        if (m_bThreadFlag)
                        {
                            log.Error("接收数据失败: " + ex.ToString());
                            this.Close();
                        }
                        return;

                    }

                    // n is the result of the last Receive call, and the whole packet length is
                    // added so that Dispose sees the complete frame.
                    if (n > 0)
                    {
                        m_RecvCache.m_nCount += count;
                    }

                }
                else
                {
                    Debug.LogError("没有空间接收数据");
                    this.Close();
                }

                this.Dispose();
            }

            log.Error("LoginSocket游戏线程退出");
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
        }
    }

    private void Dispose()
    {
        while (true)
        {
            // Fewer than 12 buffered bytes is not enough for a frame header, so it waits for the
            // next packet.
            if (m_RecvCache.m_nCount < 12) { return; }


            Debug.Log("==================读取数据开始======LoginSocket==============");

            int nMain;
            int nSub;
            int nLen;
            m_RecvCache.BeginRead(out nMain, out nSub, out nLen);

            Debug.Log("MainCmd = " + nMain + " SubCmd = " + nSub + " Length = " + nLen);

            switch (nMain)
            {
                case (int)Command.MAIN_COMMAND_LOGIN:
                    {
                        m_LoginMessage.OnMessage(nSub);
                        break;
                    }
                default:
                    {
                        Debug.LogError("无效命令");
                        Debug.LogError("MainCmd = " + nMain + " SubCmd = " + nSub + " Length = " + nLen);
                        break;
                    }
            }
            // Advances by the frame length whether or not the command was recognised, so an
            // unknown frame is skipped rather than read again.
            m_RecvCache.ReadEnd(nLen);

            Debug.Log("***************读取数据结束******************");
        }
    }

    /// <summary>
    /// 发送数据
    /// </summary>
    public void Send()
    {

        if (!m_Socket.Connected)
        {
            log.Debug("登录服没连接上,无法发送消息..");
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowMessageTip("与登录服断开链接");
            return;

        }

        if (m_SendCache.m_nCount > 0)
        {
            int count = 0;

            try
            {
                // Sends from m_nHead for the pending byte count, and Send may take only part of
                // it. With 30 bytes pending and 20 sent, the count drops to 10, the head moves
                // forward by 20, and the recursive call sends the rest. A SocketException leaves
                // the unsent bytes in the cache.
                count = this.m_Socket.Send(m_SendCache.m_Buffer, m_SendCache.m_nHead, m_SendCache.m_nCount, SocketFlags.None);
            }
            catch (SocketException ex)
            {
                Debug.LogError(ex.ToString());
                return;
            }

            m_SendCache.m_nCount -= count;
            m_SendCache.m_nHead += count;

            if (m_SendCache.m_nCount == 0)
            {
                // Moves the head back to the start of the buffer once everything has been sent.
                m_SendCache.m_nHead = 0;
            }

            if (m_SendCache.m_nCount > 0)
            {
                Send();
            }
        }
    }

    /// <summary>
    /// 关闭
    /// </summary>
    public void Close()
    {
        // Cleared first so that the Run thread treats the error caused by the shutdown below as a
        // normal exit.
        m_bThreadFlag = false;
        if (m_Socket != null && m_Socket.Connected)
        {
            try
            {
                m_Socket.Shutdown(SocketShutdown.Both);
                Thread.Sleep(10);
                m_Socket.Close();
                if (m_Thread.IsAlive)
                {
                    m_Thread.Abort();
                }
            }
            catch (SocketException e)
            {
                log.Error(e.ToString());
            }
        }
        log.Error("关闭了登陆线程");
    }

    /// <summary>
    /// 中断连接
    /// </summary>
    public bool BreakLine()
    {
        Debug.Log("m_bThreadFlag:" + m_bThreadFlag);
        // Returns false while the connection is still marked as running. Unlike Connect, a connect
        // failure here throws to the caller and fires no callback.
        if (m_bThreadFlag) { return false; }

        m_Socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        m_Socket.Connect(new IPEndPoint(IPAddress.Parse(GetIp()), GetPort()));

        m_bThreadFlag = true;
        m_Thread = new Thread(new ThreadStart(Run));
        m_Thread.Start();
        Debug.LogError("开启登陆线程~~~~BreakLine");
        return true;
    }

    public bool SendBreakLineLoginMessage()
    {
        // Byte count of the UTF-8 encoded account, cast to short. The BeginWrite total adds 2,
        // then 12 more to match the header size Dispose waits for, then 12 for the int and the
        // long (4 + 8). A 10-byte account gives 36.
        short sLen = (short)System.Text.Encoding.UTF8.GetByteCount(GameLoginHandle.m_PlatformAccount);
        m_SendCache.BeginWrite(sLen + 2 + 12 + 12, (int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_BREAKLINELOGIN);
        m_SendCache.WriteString(GameLoginHandle.m_PlatformAccount, sLen);
        m_SendCache.WriteInt(GameLoginHandle.m_PlatformID);
        m_SendCache.WriteLong(GameLoginHandle.m_lPlatformAccountID);
        m_SendCache.EndWrite();
        Send();
        return true;
    }

    /// <summary>
    /// 获取IP（用于各种情况自动判断）
    /// </summary>
    private static string GetIp()
    {
        string netDomain = string.Empty;
        if (m_connectType == CONNECT_TYPE.Domain)
        {
            netDomain = m_sDomainName;
        }
        else
        {
            netDomain = m_szIp;
        }
        // Also works for the IP setting, because an IP literal resolves to itself. Only the first
        // address returned is used.
        IPAddress[] addresses = Dns.GetHostAddresses(netDomain);
        return addresses[0].ToString();
    }

    /// <summary>
    /// 获取端口
    /// </summary>
    private static int GetPort()
    {
        // In Local mode only the port changes; GetIp still returns the public IP setting.
        if (m_connectType == CONNECT_TYPE.Local) { return 4321; }

        return m_nPort;
    }


}
