/*
 * Routes login sub-commands to handlers that decode the payload from a socket's receive cache and
 * pass the filled node to ReceiveTest.LockDataMethod. The login socket supplies the verification,
 * server list, logoff, version and announcement payloads; the game socket supplies the role
 * creation and server choice payloads. Both sockets are public fields that must be assigned before
 * messages arrive. The server list, logoff and announcement nodes are kept and reused, so each
 * read overwrites the last one; the other nodes are built fresh for each message.
 */
using UnityEngine;
using Assets.Script.Lib.Log;
/// <summary>
/// Orders server entries by ascending m_nGameServerNumber; for example, numbers 3 and 7 give -1, so
/// 3 sorts first.
/// </summary>
public class GameServerNumberComparer : System.Collections.Generic.IComparer<CGameServers.CGameServerList>
{
    public GameServerNumberComparer() { }
    public int Compare(CGameServers.CGameServerList obj1, CGameServers.CGameServerList obj2)
    {
        if (obj1.m_nGameServerNumber > obj2.m_nGameServerNumber)
        {
            return 1;
        }
        else if (obj1.m_nGameServerNumber < obj2.m_nGameServerNumber)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}
public class LoginMessage
{
    public RoleInfoNode m_roleInfoNode;
    public GameSocket m_GameSocket;
    public LoginSocket m_LoginSocket;
    public CGameServers m_CGameServers;
    public CLogoffNotification m_CLogoffNotification;
    public UpdateAncNode m_UpdateAncNode;
    public Logger log = LoggerFactory.GetInstance().GetLogger(typeof(LoginMessage));
    public LoginMessage() {
        this.m_roleInfoNode = new RoleInfoNode();
        this.m_UpdateAncNode = new UpdateAncNode();
        this.m_CGameServers = new CGameServers();
        this.m_CLogoffNotification = new CLogoffNotification();
    }

    /// <summary>
    /// Sub numbers with no matching case are ignored and read nothing from any cache.
    /// </summary>
    public void OnMessage(int nSub)
    {
        Debug.Log("LoginMessage:" + nSub);
        switch (nSub)
        {
            case 1:
                {
                    this.Login_UserLoginVerify_Event(nSub);
                    break;
                }
            case 2:
                {
                    this.Login_GameServers_Event(nSub);
                    break;
                }
            case 3:
                {
                    this.Login_CreateRole_Event(nSub);
                    break;
                }
            case 4:
                {
                    this.Login_ChooseServer_Event(nSub);
                    break;
                }
            case 6:
                {
                    this.Login_HeartbeatPackage_Event(nSub);
                    break;
                }
            case 7:
                {
                    this.Login_LogoffNotification_Event(nSub);
                    break;
                }
            case 21:
                {
                    this.Login_VersionVerification_Event(nSub);
                    break;
                }
            case 30:
                {
                    this.UpdateAnc_Event();
                    break;
                }
        }
    }

    private void Login_UserLoginVerify_Event(int nSub)
    {
        if (m_LoginSocket == null) { Debug.Log("m_LoginSocket == null"); }
        CUserLoginVerify cUserLoginVerify = new CUserLoginVerify();
        // Reads from the login socket, which must be set before this sub-command arrives.
        cUserLoginVerify.Read(m_LoginSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(cUserLoginVerify);
    }

    private void Login_GameServers_Event(int nSub)
    {
        Debug.Log("m_CGameServersm_CGameServers");
        // Reuses the single CGameServers instance, so earlier lists are replaced and the same
        // object is posted each time.
        this.m_CGameServers.Read(this.m_LoginSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(this.m_CGameServers);
    }


    private void Login_CreateRole_Event(int nSub)
    {
        Debug.Log("CreateRole_Event");
        CCreateRole cCreateRole = new CCreateRole();
        // Role creation replies come from the game socket's cache, not the login socket's.
        cCreateRole.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(cCreateRole);
    }

    private void Login_ChooseServer_Event(int nSub)
    {
        log.Debug("收到游戏服10004登录成功信息");
        GameLoginHandle.rate = 0.2f;
        CChooseServer cChooseServer = new CChooseServer();
        // Read must run before posting so the node carries the decoded return value.
        cChooseServer.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(cChooseServer);
        Debug.Log("Login_ChooseServer_Event:" + cChooseServer.m_sChooseReturn);
    }

    private void Login_HeartbeatPackage_Event(int nSub)
    {
        // The heartbeat has no payload to read, so a bare node with the login main command and sub
        // 6 is posted.
        CmdNode cmdNode = new CmdNode((int)Command.MAIN_COMMAND_LOGIN, 6);
        ReceiveTest.LockDataMethod(cmdNode);
    }
    

    private void Login_LogoffNotification_Event(int nSub)
    {
        // Reuses the kept notification node, so its values are overwritten on each notice.
        m_CLogoffNotification.Read(m_LoginSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_CLogoffNotification);
    }

    private void Login_VersionVerification_Event(int nSub)
    {
        if(m_LoginSocket==null)
        {
            Debug.Log("m_LoginSocket == null");
        }
        Debug.Log("Login_VersionVerification_Event");
        CUserVersionVerify cUserVersionVerify = new CUserVersionVerify();
        cUserVersionVerify.Read(m_LoginSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(cUserVersionVerify);
    }



    public void UpdateAnc_Event()
    {
        // Announcement payloads are read from the login socket into the reused node.
        this.m_UpdateAncNode.Read(this.m_LoginSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_UpdateAncNode);

    }
}
