/*
 * Drives the client's login flow: it reads credentials from a PC form or from a platform SDK,
 * sends them over a LoginSocket, builds a paged server picker from the returned list, and then
 * either opens role creation or connects a GameSocket and sends the enter-game request. Socket
 * connect events are the glue, since handlers subscribed before Connect send the next packet, and
 * SendLoginPC, OnConnectSucceedSend, SendIntoGameServer and RequestCreateRole each unsubscribe
 * themselves so they run once per connect. ReceiveData routes server replies by subcommand to the
 * handlers below. Static fields carry the account, server and role IDs across the steps and to
 * other classes.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Script.Lib.Log;
using UnityEngine;

public class GameLoginHandle : MonoBehaviour {

    /// <summary>
    /// Sent as a string in the version check, and split on dots into three bytes in
    /// SendIntoGameServer, so it must keep three dot-separated parts each within 0-255.
    /// </summary>
    public static string versionNum = "1.11.0";
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(GameLoginHandle));

    public CGameServers m_CGameServers;
    public LoginSocket m_LoginSocket;
    public GameSocket m_GameSocket;
    /// <summary>
    /// Filled from the chosen server entry or from SdkLogin, and written as a long in the
    /// enter-game and create-role packets.
    /// </summary>
    public static long m_lPlatformAccountID = 0;
    public static int m_serverID = 0;
    public static int m_nRoleId = 0;

    public static string m_PlatformAccount = string.Empty;
    public static long m_LoginUin = 0;

    /// <summary>
    /// Decides which SendSDKLogin branch runs and is written into every login and game packet; it
    /// starts at 1 unless other code changes it.
    /// </summary>
    public static int m_PlatformID = 1;

    /// <summary>
    /// Progress value from 0 to 1 that SetSpriteRote shows on the loading bar; SendIntoGameServer
    /// sets 0.1, IntoGameInfo sets 0.9, and the coroutine resets it to 0 when it finishes.
    /// </summary>
    public static float rate = 0.0f;
    /// <summary>
    /// Holds the typed numeric password on PC, or the SDK key or session string on mobile.
    /// </summary>
    private string VerificationCode = string.Empty;

    private int m_nChooseArea;
    /// <summary>
    /// Job number 1-4 chosen in Create_Choose; RequestCreateRole sends it and ClickRandomName uses
    /// it to pick a female or male given name.
    /// </summary>
    private int m_nJob;

    float m_ChooseRoleTime = 0;

    private float m_ChooseRoleDeathTime = 1f;

    /// <summary>
    /// Address of the server the player picked; ConnectGameSocket copies both values into the
    /// static GameSocket fields before connecting.
    /// </summary>
    private string currentServerIp = string.Empty;
    private int currentServerPort;

    /// <summary>
    /// Area tab container and server list container, with their template children, are cached by
    /// ShowServerList; OpenServerListEvent returns early until they are set.
    /// </summary>
    private Transform areaParent;
    private Transform serverParent;
    private Transform areaDemo;
    private Transform serverListDemo;

    /// <summary>
    /// The server list object currently visible; OpenServerListEvent hides it before showing the
    /// newly chosen one.
    /// </summary>
    private Transform currentServerListModel;

    /// <summary>
    /// Either the "bg" button of a clicked server item or the lastServer highlight;
    /// ClickServerIntoGame looks at its parent names to tell which list the choice came from.
    /// </summary>
    private Transform currentSelectServer;

    /// <summary>
    /// Set only when the first entry of the received list has a nonzero m_nUnixTime; null means
    /// there is no quick-login server.
    /// </summary>
    private CGameServers.CGameServerList lastLoginServer;

    public List<CGameServers.CGameServerList> serverList = new List<CGameServers.CGameServerList>();

    /// <summary>
    /// At most 8 servers whose state is 5 or 3, kept in received order; recommended item buttons
    /// index into this list rather than serverList.
    /// </summary>
    private List<CGameServers.CGameServerList> recommendList = new List<CGameServers.CGameServerList>();

    private float ScrollBarSize;

    /// <summary>
    /// While true, SetSpriteRote keeps refreshing the loading bar every 0.1 s; setting it false
    /// makes the next tick show 100% and stop.
    /// </summary>
    private bool isAngle = false;

    // Use this for initialization
    void Start()
    {
        InitData();
    }

    public void InitData()
    {
        log.Debug("initData");
        // Reuses an existing LoginPanel child, otherwise loads the prefab under the anchor and
        // scales its background to the screen aspect at a 768-unit height, e.g. a 1920x1080 screen
        // gives 1920*768/1080 ≈ 1365.3 by 768.
        Transform loginPanel = transform.FindChild("LoginPanel");
        if (loginPanel == null)
        {
            log.Debug("LoginPanel为空");
            loginPanel = LoadResources.GetResourceObject("Windows/LoginPanel", MainScript.GetAnchor.transform).transform;
            loginPanel.name = "LoginPanel";
            loginPanel.FindChild("BG").transform.localScale = new Vector3(Screen.width * (768.0f / Screen.height), 768.0f, 0.0f);
            loginPanel.FindChild("ChooseServer").gameObject.SetActive(false);
            loginPanel.FindChild("CreateRole").gameObject.SetActive(false);
        }

        //连接登录服务器
        if (ConversionState.IsMobilePlatform())
        {
            // Mobile logins come from the SDK, so the account form is hidden and the login socket
            // connects at once; on success OnConnectSucceedHandle sends the version check and
            // OnConnectSucceedSend sends the SDK login.
            loginPanel.FindChild("Login_Register").gameObject.SetActive(false);
            m_LoginSocket = new LoginSocket();
            m_LoginSocket.m_LoginMessage.m_LoginSocket = m_LoginSocket;
            MainScript.m_LoginSocket = m_LoginSocket;
            m_LoginSocket.OnConnectFailedEvent += new LoginSocket.OnConnectFailed(OnConnectFailedHandle);
            m_LoginSocket.OnConnectSucceedEvent += new LoginSocket.OnConnectSucceed(OnConnectSucceedHandle);
            m_LoginSocket.OnConnectSucceedEvent += new LoginSocket.OnConnectSucceed(OnConnectSucceedSend);
            m_LoginSocket.Connect();
        }
        else
        {
            // On PC nothing connects yet; the form is shown and prefilled with the saved account
            // and password, and ClickLoginPC starts the connection.
            loginPanel.FindChild("Login_Register").gameObject.SetActive(true);
            transform.FindChild("LoginPanel/Login_Register/Acc_Input").GetComponent<UIInput>().text = StoringInformation.GetString("saveAcc");
            transform.FindChild("LoginPanel/Login_Register/Pass_Input").GetComponent<UIInput>().text = StoringInformation.GetString("savePass");
        }

        // Creates the SceneRoot object only if none exists, so calling InitData again does not
        // duplicate it.
        if (GameObject.Find("SceneRoot") == null)
        {
            GameObject sceneRoot = LoadResources.GetResourceObject("Windows/SceneRoot", null);
            sceneRoot.name = "SceneRoot";
        }

    }

    //PC平台点击登录
    void ClickLoginPC()
    {
        m_PlatformAccount = transform.FindChild("LoginPanel/Login_Register/Acc_Input").GetComponent<UIInput>().text;
        VerificationCode = transform.FindChild("LoginPanel/Login_Register/Pass_Input").GetComponent<UIInput>().text;
        // The pattern allows digits with an optional dot, but the password must also parse as a
        // long, so only plain digit strings in long range pass: "123456" passes while "12.5" and
        // "abc" are rejected.
        Regex re = new Regex(@"^\d+(\.)?\d*$");
        if (string.IsNullOrEmpty(VerificationCode) || string.IsNullOrEmpty(m_PlatformAccount))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("账户名或密码不能为空");
            // Each rejection path stops the server-list polling and hides the wait tip so the form
            // is usable again.
            StopCoroutine("WaitForServerList");
            closeWaitTips();
            return;
        }
        long parsedCode;
        if (!re.IsMatch(VerificationCode) || !long.TryParse(VerificationCode, out parsedCode))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("密码不能为字符串！");
            StopCoroutine("WaitForServerList");
            closeWaitTips();
            return;
        }

        // Creates the socket on first click and wires both success handlers before Connect, so the
        // version check and the PC login packet go out once the connection succeeds.
        if (m_LoginSocket == null)
        {
            m_LoginSocket = new LoginSocket();
        }
        //连接登录服务器
        m_LoginSocket.OnConnectFailedEvent += new LoginSocket.OnConnectFailed(OnConnectFailedHandle);
        m_LoginSocket.OnConnectSucceedEvent += new LoginSocket.OnConnectSucceed(OnConnectSucceedHandle);
        m_LoginSocket.OnConnectSucceedEvent += new LoginSocket.OnConnectSucceed(SendLoginPC);
        m_LoginSocket.m_LoginMessage.m_LoginSocket = m_LoginSocket;
        MainScript.m_LoginSocket = m_LoginSocket;
        m_LoginSocket.Connect();
    }

    //PC平台登录
    void SendLoginPC()
    {
        // Removing itself first makes the login packet go out only once per successful connect;
        // removal works because delegates built from the same target and method compare equal.
        m_LoginSocket.OnConnectSucceedEvent -= new LoginSocket.OnConnectSucceed(SendLoginPC);

        Transform loginWaitTips = transform.FindChild("LoginPanel/WaitTips");
        if (loginWaitTips) loginWaitTips.gameObject.SetActive(true);
        ///初始转菊花提示
        if (MainScript.GetAnchor.GetComponent<UIGamePromptHandle>() == null) MainScript.GetAnchor.AddComponent<UIGamePromptHandle>();

        //自动更新
        if (MainScript.GetAnchor.GetComponent<UpdateAncHandle>() == null) MainScript.GetAnchor.AddComponent<UpdateAncHandle>();
        //读取存储的账户密码
        m_PlatformAccount = transform.FindChild("LoginPanel/Login_Register/Acc_Input").GetComponent<UIInput>().text;
        VerificationCode = transform.FindChild("LoginPanel/Login_Register/Pass_Input").GetComponent<UIInput>().text;

        // The account is saved on every login, while the password is saved only when the remember
        // toggle shows "turn_on", which RecordPassWorld flips.
        StoringInformation.SetString("saveAcc", m_PlatformAccount);
        if (transform.FindChild("LoginPanel/Login_Register/ClickRememberPass").GetComponent<UISprite>().spriteName == "turn_on")
        {
            StoringInformation.SetString("savePass", transform.FindChild("LoginPanel/Login_Register/Pass_Input").GetComponent<UIInput>().text);
        }

        log.Debug("用户名:" + m_PlatformAccount + " LoginUin:" + m_LoginUin + " 平台ID:" + m_PlatformID);

        short m_accountLength = (short)Encoding.UTF8.GetByteCount(m_PlatformAccount);
        short m_verificationCodeLength = (short)Encoding.UTF8.GetByteCount(VerificationCode);

        log.Debug("非Ios登录,发10020协议");
        // The size argument adds fixed constants to the account's UTF-8 byte count, e.g. a 5-byte
        // account gives 5+2+12+12 = 31; the payload is account string, platform ID int and the
        // password parsed to a long.
        m_LoginSocket.m_SendCache.BeginWrite(m_accountLength + 2 + 12 + 12, 10, 20);
        m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accountLength);
        m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);//平台id
        m_LoginSocket.m_SendCache.WriteLong(long.Parse(VerificationCode));
        m_LoginSocket.m_SendCache.EndWrite();
        m_LoginSocket.Send();

    }

    void SendSDKLogin()
    {
        log.Debug("SendSDKLogin");
        Transform loginWaitTips = transform.FindChild("LoginPanel/WaitTips");
        if (loginWaitTips) loginWaitTips.gameObject.SetActive(true);
        ///初始转菊花提示
        if (MainScript.GetAnchor.GetComponent<UIGamePromptHandle>() == null) MainScript.GetAnchor.AddComponent<UIGamePromptHandle>();

        //自动更新
        if (MainScript.GetAnchor.GetComponent<UpdateAncHandle>() == null) MainScript.GetAnchor.AddComponent<UpdateAncHandle>();

        log.Debug("用户名:" + m_PlatformAccount + " LoginUin:" + m_LoginUin);

        // Both lengths are UTF-8 byte counts rather than character counts, so multi-byte
        // characters are measured correctly for WriteString.
        short m_accountLength = (short)Encoding.UTF8.GetByteCount(m_PlatformAccount);
        short m_verificationCodeLength = (short)Encoding.UTF8.GetByteCount(VerificationCode);

        // Off mobile, or for a platform ID other than 1 to 5, nothing is sent and the wait tip
        // stays up.
        if (ConversionState.IsMobilePlatform())
        {
            if (m_PlatformID == 2)//91平台
            {
                log.Debug("91开始登录服登录...");
                // Only the ID 2 branch checks the socket first; a dropped connection shows a
                // message and returns to the login UI instead of sending.
                if (m_LoginSocket.m_Socket == null || !m_LoginSocket.m_Socket.Connected)
                {
                    MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowMessageTip("与登录服断开链接");
                    ReturnGameLogin(0);
                    return;
                }
                // ID 2 also carries m_LoginUin as a long, so its size adds 8 more than the ID 1, 3
                // and 5 layout.
                m_LoginSocket.m_SendCache.BeginWrite(m_accountLength + 2 + m_verificationCodeLength + 2 + 12 + 4+8, 10, 1);
                m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accountLength);
                m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);//平台id
                m_LoginSocket.m_SendCache.WriteLong(m_LoginUin);
                m_LoginSocket.m_SendCache.WriteString(VerificationCode, m_verificationCodeLength);
                m_LoginSocket.m_SendCache.EndWrite();
                log.Debug("91平台准备发送10001到登录服");
                m_LoginSocket.Send();
            }
            else if (m_PlatformID == 1 || m_PlatformID == 3)//pp平台|37wan平台
            {
                m_LoginSocket.m_SendCache.BeginWrite(m_accountLength + 2 + m_verificationCodeLength + 2 + 12 + 4, 10, 1);
                m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accountLength);
                m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);//平台id
                m_LoginSocket.m_SendCache.WriteString(VerificationCode, m_verificationCodeLength);
                m_LoginSocket.m_SendCache.EndWrite();
                string m_Platform = m_PlatformID == 1 ? "pp" : "37wan";
                log.Debug(m_Platform + "平台准备发送10001到登录服");
                m_LoginSocket.Send();
            }
            else if (m_PlatformID == 4)//uc平台
            {
                // ID 4 sends only the account and platform ID, so its size leaves out the
                // verification string and its length prefix.
                m_LoginSocket.m_SendCache.BeginWrite(m_accountLength + 2 + 12 + 4, 10, 1);
                m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accountLength);
                m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);//平台id
                m_LoginSocket.m_SendCache.EndWrite();
                log.Debug("uc平台准备发送10001到登录服");
                m_LoginSocket.Send();
            }
            else if (m_PlatformID == 5)//5gwan平台
            {
                m_LoginSocket.m_SendCache.BeginWrite(m_accountLength + 2 + m_verificationCodeLength + 2 + 12 + 4, 10, 1);
                m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accountLength);
                m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);//平台id
                m_LoginSocket.m_SendCache.WriteString(VerificationCode, m_verificationCodeLength);
                m_LoginSocket.m_SendCache.EndWrite();
                log.Debug("5gwan平台准备发送10001到登录服");
                m_LoginSocket.Send();
            }
        }
    }

    //请求服务器列表
    public void LoginConnect()
    {
        // Runs when the server list reply arrives: it stops the resend loop started by
        // UserLoginVerify, hides the wait tip, takes the parsed list from the login message and
        // switches from the login form to the server picker.
        log.Debug("处理10002消息,生成服务器列表");
        StopCoroutine("WaitForServerList");
        closeWaitTips();
        m_CGameServers = m_LoginSocket.m_LoginMessage.m_CGameServers;
        int length = m_CGameServers.m_sServerLenght;

        if (transform.FindChild("LoginPanel"))
        {

            Transform loginWidget = transform.FindChild("LoginPanel/Login_Register");
            if (loginWidget)
            {
                loginWidget.gameObject.SetActive(false);
            }

            Transform chooseServerWidget = transform.FindChild("LoginPanel/ChooseServer");
            chooseServerWidget.gameObject.SetActive(true);
            Transform areaParent = chooseServerWidget.FindChild("AllArea/Area1");

            ShowServerList();
        }

    }

    /// <summary>
    /// Called by an area tab with its index; the list objects are named by that index in
    /// ShowServerList, so the tab finds its list by name and swaps it in for the visible one.
    /// </summary>
    void OpenServerListEvent(int index)
    {
        if (areaParent == null || serverParent == null || areaDemo == null || serverListDemo == null)
        {
            log.Error("areaParent == null || serverParent == null || areaDemo == null || serverListDemo == null");
            return;
        }

        Transform currentServerList = serverParent.FindChild((index).ToString());
        if (currentServerList == null)
        {
            log.Error("没找到对应列表:" + index);
            return;
        }
        // Assumes a list is already showing, which ShowServerList sets up when the received list
        // is not empty.
        currentServerListModel.gameObject.SetActive(false);
        currentServerList.gameObject.SetActive(true);
        currentServerListModel = currentServerList;

    }

    /// <summary>
    /// Keeps one highlight on: the previous selection's "heightLight" sibling is turned off only
    /// when a different button is clicked, then the clicked one is lit and remembered.
    /// </summary>
    void SelectServerEvent(GameObject button)
    {
        if (currentSelectServer != null)
        {
            if (button.transform != currentSelectServer)
            {
                currentSelectServer.parent.FindChild("heightLight").gameObject.SetActive(false);
            }
        }
        button.transform.parent.FindChild("heightLight").gameObject.SetActive(true);
        currentSelectServer = button.transform;
    }

    /// <summary>
    /// Resets the selection and both lists, then destroys every generated child except the
    /// templates "demo", "recommend" and "listDemo" that later rebuilds clone from.
    /// </summary>
    void ClearServerList(Transform areaParent, Transform serverParent)
    {
        currentSelectServer = null;
        lastLoginServer = null;
        serverList.Clear();
        recommendList.Clear();

        for (int i = 0; i < areaParent.childCount; i++)
        {
            Transform tran = areaParent.GetChild(i);
            if (tran.name == "demo" || tran.name == "recommend") continue;
            // Object.Destroy takes effect after the current frame, so childCount and the indices
            // stay stable while this loop runs.
            GameObject.Destroy(tran.gameObject);
        }
        for (int i = 0; i < serverParent.childCount; i++)
        {
            Transform tran = serverParent.GetChild(i);
            if (tran.name == "listDemo") continue;
            GameObject.Destroy(tran.gameObject);
        }
    }

    void ShowServerList()
    {
        log.Debug("生成服务器列表");

        areaParent = transform.FindChild("LoginPanel/ChooseServer/serverArea");
        serverParent = transform.FindChild("LoginPanel/ChooseServer/serverList");
        areaDemo = areaParent.FindChild("demo");
        serverListDemo = serverParent.FindChild("listDemo");

        //清空列表
        ClearServerList(areaParent, serverParent);

        // With an empty reply the picker is cleared but not rebuilt.
        if (m_CGameServers.m_CGameServerList.Length < 1)
        {
            log.Error("服务器列表为空");
            return;
        }

        //添加进列表
        for (int i = 0; i < m_CGameServers.m_CGameServerList.Length; i++)
        {
            // States 5 and 3 qualify for the recommended page, which takes the first 8 in received
            // order; every server also goes into the full list.
            if (m_CGameServers.m_CGameServerList[i].m_nGameServerState == 5 || m_CGameServers.m_CGameServerList[i].m_nGameServerState == 3)
            {
                //添加到推荐列表
                if (recommendList.Count < 8)
                {
                    recommendList.Add(m_CGameServers.m_CGameServerList[i]);
                }
            }
            serverList.Add(m_CGameServers.m_CGameServerList[i]);
        }

        ShowRecommendList();

        // The first entry, as received and before sorting, is the quick-login candidate when its
        // m_nUnixTime is nonzero; it is lit as the default selection, so ClickServerIntoGame uses
        // it unless the player picks another.
        if (serverList[0].m_nUnixTime != 0)
        {
            transform.FindChild("LoginPanel/ChooseServer/beginLogin/lastServer/Label").GetComponent<UILabel>().text = serverList[0].m_sGameServerName.ToString();
            currentSelectServer = transform.FindChild("LoginPanel/ChooseServer/beginLogin/lastServer/heightLight");
            currentSelectServer.gameObject.SetActive(true);
            //最后一次登陆的服务器
            lastLoginServer = serverList[0];
        }
        else
        {
            transform.FindChild("LoginPanel/ChooseServer/beginLogin/lastServer/Label").GetComponent<UILabel>().text = "";

            transform.FindChild("LoginPanel/ChooseServer/beginLogin/lastServer/heightLight").gameObject.SetActive(false);
        }

        //排序
        GameServerNumberComparer comparer = new GameServerNumberComparer();
        // Must run after the quick-login entry has been read from serverList[0] above, since
        // sorting reorders the list with GameServerNumberComparer.
        serverList.Sort(comparer);

        //区域
        int areaCount = (serverList.Count + 7) / 8;
        int pos = 0;
        int count = 8;

        //服务器
        int moveIndex = serverList.Count - 1;

        // Areas are built from highest to lowest while pos grows, so the highest area sits at the
        // top: with 19 servers, area 2 ("17-24服") is at y=0 and holds entries 18 to 16, area 1
        // holds 15 to 8, and area 0 holds 7 to 0.
        for (int i = areaCount - 1; i >= 0; i--)
        {

            GameObject area = (GameObject)(Instantiate(areaDemo.gameObject));
            area.transform.parent = areaParent;
            area.transform.localPosition = new Vector3(0, -pos * 105, 0);
            pos++;
            area.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            area.GetComponent<BoxCollider>().enabled = true;
            area.transform.FindChild("name").GetComponent<UILabel>().text = (i * 8 + 1).ToString() + "-" + (i * 8 + 8) + "服";
            area.SetActive(true);
            // This index names the matching list object below and is what OpenServerListEvent
            // receives when the tab is clicked.
            area.GetComponent<UIGameButtonMessage>().index = i;


            GameObject serverListObj = (GameObject)Instantiate(serverListDemo.gameObject);
            serverListObj.transform.parent = serverParent;
            serverListObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            serverListObj.name = i.ToString();
            Transform serverDemo = serverListObj.transform.FindChild("serverDemo");

            // Only the highest area can be partial: with 19 servers it gets 19 - 2*8 = 3 items; it
            // also becomes the visible list when there is no recommended page.
            if (i == areaCount - 1)
            {
                count = serverList.Count - i * 8;
                if (recommendList.Count == 0)
                {
                    area.GetComponent<UICheckbox>().startsChecked = true;
                    serverListObj.gameObject.SetActive(true);
                    currentServerListModel = serverListObj.transform;
                }
            }
            else
            {
                count = 8;
            }

            for (int j = 0; j < count; j++)
            {
                GameObject item = (GameObject)Instantiate(serverDemo.gameObject);
                item.transform.parent = serverListObj.transform;
                item.transform.FindChild("serverName").GetComponent<UILabel>().text = (serverList[moveIndex].m_sGameServerName).ToString();

                // The button keeps its index into the sorted serverList, which ClickServerIntoGame
                // reads back to find the chosen entry.
                item.transform.FindChild("bg").GetComponent<UIGameButtonMessage>().index = moveIndex;
                // Two columns 365 units apart and rows 120 units apart, e.g. j=3 goes to (365,
                // -120).
                item.transform.localPosition = new Vector3((j % 2) * 365, -120 * (j / 2), 0);
                item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                item.SetActive(true);

                // The head icon shows only when the player already has a role on that server.
                if (serverList[moveIndex].m_nRoleID == 0)
                {
                    item.transform.FindChild("headIcon").gameObject.SetActive(false);
                }

                string serverState = "";
                // States -2, -1, 2 and 3 each pick a tip sprite; any other state disables the tip
                // sprite.
                switch (serverList[moveIndex].m_nGameServerState)
                {
                    case -2:
                        serverState = "ServerTips_2";
                        break;
                    case -1:
                        serverState = "ServerTips_1";
                        break;
                    case 2:
                        serverState = "ServerTips2";
                        break;
                    case 3:
                        serverState = "ServerTips3";
                        break;
                    default:
                        item.transform.FindChild("serverTips").GetComponent<UISprite>().enabled = false;
                        break;
                }
                item.transform.FindChild("serverTips").GetComponent<UISprite>().spriteName = serverState;

                moveIndex--;


            }

        }
    }
    //推荐列表显示
    private void ShowRecommendList()
    {
        // With no recommended servers the full list's highest area becomes the default view
        // instead.
        if (recommendList.Count < 1)
        {
            return;
        }
        log.Debug("推荐服务器不为空");
        GameObject serverList = (GameObject)Instantiate(serverListDemo.gameObject);
        serverList.transform.parent = serverParent;
        serverList.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // The name "9999" marks this list; ClickServerIntoGame checks it to index into
        // recommendList instead of serverList.
        serverList.name = "9999";
        Transform serverDemo = serverList.transform.FindChild("serverDemo");

        areaParent.FindChild("recommend").GetComponent<UICheckbox>().startsChecked = true;
        serverList.gameObject.SetActive(true);
        currentServerListModel = serverList.transform;

        for (int j = 0; j < recommendList.Count; j++)
        {
            GameObject item = (GameObject)Instantiate(serverDemo.gameObject);
            item.transform.parent = serverList.transform;
            item.transform.FindChild("serverName").GetComponent<UILabel>().text = (recommendList[j].m_sGameServerName).ToString();

            // Here the index is the position in recommendList, not in the sorted serverList.
            item.transform.FindChild("bg").GetComponent<UIGameButtonMessage>().index = j;
            item.transform.localPosition = new Vector3((j % 2) * 365, -120 * (j / 2), 0);
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            item.SetActive(true);

            if (recommendList[j].m_nRoleID == 0)
            {
                item.transform.FindChild("headIcon").gameObject.SetActive(false);
            }

            string serverState = "";
            switch (recommendList[j].m_nGameServerState)
            {
                case -2:
                    serverState = "ServerTips_2";
                    break;
                case -1:
                    serverState = "ServerTips_1";
                    break;
                case 2:
                    serverState = "ServerTips2";
                    break;
                case 3:
                    serverState = "ServerTips3";
                    break;
                default:
                    item.transform.FindChild("serverTips").GetComponent<UISprite>().enabled = false;
                    break;
            }
            item.transform.FindChild("serverTips").GetComponent<UISprite>().spriteName = serverState;
        }
    }

    //点击进入游戏
    void ClickServerIntoGame()
    {
        // Entering needs the login connection; if it dropped, the player is sent back to the login
        // UI.
        if (m_LoginSocket.m_Socket == null || !m_LoginSocket.m_Socket.Connected)
        {
            log.Debug("与登录服断开链接");
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowMessageTip("与登录服断开链接");
            ReturnGameLogin(0);
            return;
        }
        // No explicit choice, or the lastServer highlight, means quick login with the remembered
        // server; without one the player is asked to choose a server.
        if (currentSelectServer == null || currentSelectServer.parent.name == "lastServer")
        {
            if (lastLoginServer == null)
            {
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请选择服务器!");
                return;
            }

            m_lPlatformAccountID = lastLoginServer.m_lPlatformAccountID;
            m_serverID = lastLoginServer.m_nGameServerNumber;
            m_nRoleId = lastLoginServer.m_nRoleID;

            currentServerIp = lastLoginServer.m_sGameServerIp;
            currentServerPort = lastLoginServer.m_nGameServerPort;

        }
        else
        {
            int index = currentSelectServer.GetComponent<UIGameButtonMessage>().index;
            List<CGameServers.CGameServerList> tempServerList;
            // currentSelectServer is an item's "bg" button, so its grandparent is the list object,
            // and the name "9999" marks the recommended page.
            if (currentSelectServer.parent.parent.name == "9999")
            {
                Debug.Log("选中服务器推荐列表");
                //从推荐列表选择服务器
                tempServerList = recommendList;
            }
            else
            {
                tempServerList = serverList;
            }
            if (tempServerList.Count == 0)
            {
                log.Error("serverList.Count == 0");
                return;
            }
            // A zero account ID in the entry leaves the value set by the SDK or an earlier
            // selection in place.
            if (tempServerList[index].m_lPlatformAccountID != 0)
            {
                m_lPlatformAccountID = tempServerList[index].m_lPlatformAccountID;
            }

            m_serverID = tempServerList[index].m_nGameServerNumber;
            m_nRoleId = tempServerList[index].m_nRoleID;

            currentServerIp = tempServerList[index].m_sGameServerIp;
            currentServerPort = tempServerList[index].m_nGameServerPort;
        }
        if (currentServerIp == "0.0.0.0")
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("服务器维护中!");
            return;
        }


        // Role ID 0 means no role exists on this server, so role creation runs first; otherwise
        // the game socket connects and sends the enter-game request.
        if (m_nRoleId == 0)
        {
            showCreateRoleView();
        }
        else
        {
            ConnectGameSocket("login");
        }
    }

    /// <summary>
    /// 重新请求服务器列表
    /// </summary>
    private void RequestServerAgain()
    {

        // Resends the server list request with the account, platform ID and account ID;
        // WaitForServerList calls it every 5 seconds until the list arrives.
        short m_accLength = (short)Encoding.UTF8.GetByteCount(m_PlatformAccount);
        long m_id = m_lPlatformAccountID;

        m_LoginSocket.m_SendCache.BeginWrite(m_accLength + 2 + 4 + 8 + 12, 10, 22);
        m_LoginSocket.m_SendCache.WriteString(m_PlatformAccount, m_accLength);
        m_LoginSocket.m_SendCache.WriteInt(m_PlatformID);
        m_LoginSocket.m_SendCache.WriteLong(m_id);
        m_LoginSocket.m_SendCache.EndWrite();

        log.Debug("再次请求服务器列表..");
        m_LoginSocket.Send();
    }

    /// <summary>
    /// 连接gamesocket
    /// </summary>
    void ConnectGameSocket(string type)
    {
        // The handler chosen by type sends the next packet once the game socket is connected, and
        // each handler unsubscribes itself after use.
        m_GameSocket = GameSocket.GetInstance();
        //链接游戏服务器
        if (type == "login")
        {
            m_GameSocket.OnConnectSucceedEvent += new GameSocket.OnConnectSucceed(SendIntoGameServer);
        }
        else
        {
            m_GameSocket.OnConnectSucceedEvent += new GameSocket.OnConnectSucceed(RequestCreateRole);
        }
        // The static address fields must be set before Connect, which reads them from GameSocket.
        GameSocket.m_szIp = currentServerIp;
        GameSocket.m_nPort = currentServerPort;

        log.Debug("尝试链接gamesocket   ip:" + currentServerIp + "  port:" + currentServerPort);
        m_GameSocket.Connect();
    }

    //显示创建角色界面
    public void showCreateRoleView()
    {
        // Shows role creation with the loading panel moved out of view and a random starting job
        // from 0 to 3, since the int Random.Range excludes its upper bound.
        transform.FindChild("LoginPanel/ChooseServer").gameObject.SetActive(false);
        transform.FindChild("LoginPanel/CreateRole").gameObject.SetActive(true);
        SetAngle(false);
        Create_Choose(UnityEngine.Random.Range(0, 4));
    }

    //进入游戏
    public void SendIntoGameServer()
    {
        // Runs on game socket connect for an existing role, or from ReturnCreateRole after a role
        // is made; it shows the loading bar at 10% and sends the enter-game packet.
        MainScript.GetInstance.Main_AddComponent();
        transform.FindChild("LoginPanel/ChooseServer").gameObject.SetActive(false);
        SetAngle(true);
        rate = 0.1f;
        log.Debug("开始游戏服10004验证....");
        long id = m_lPlatformAccountID;
        string platformAccount = m_PlatformAccount;
        log.Debug("平台帐号:" + platformAccount);
        short serverId = (short)m_serverID;
        int roleId = m_nRoleId;
        // "1.11.0" splits into 1, 11 and 0, sent as three single bytes at the end of the packet.
        string[] strPacketVersion = versionNum.Split('.');

        log.Debug("id:" + id + " 用户名:" + platformAccount + " 服务ID:" + serverId + " 角色Id:" + roleId); ;
        int m_nameLength = Encoding.UTF8.GetByteCount(platformAccount);
        // The size adds fixed constants and three version bytes to the account's UTF-8 byte count;
        // the payload order is account ID, account, platform ID, server ID as short, role ID and
        // the version bytes.
        m_GameSocket.m_SendCache.BeginWrite(8 + 4 + 4 + 12 + m_nameLength + 4 + 3,10,4);

        m_GameSocket.m_SendCache.WriteLong(m_lPlatformAccountID);
        m_GameSocket.m_SendCache.WriteString(platformAccount, (short)m_nameLength);
        m_GameSocket.m_SendCache.WriteInt(m_PlatformID);
        m_GameSocket.m_SendCache.WriteShort(serverId);
        m_GameSocket.m_SendCache.WriteInt(roleId);
        m_GameSocket.m_SendCache.WriteByte(byte.Parse(strPacketVersion[0]));
        m_GameSocket.m_SendCache.WriteByte(byte.Parse(strPacketVersion[1]));
        m_GameSocket.m_SendCache.WriteByte(byte.Parse(strPacketVersion[2]));
        m_GameSocket.m_SendCache.EndWrite();

        m_GameSocket.Send();
        // Unsubscribing after the send means a later reconnect does not repeat this request.
        m_GameSocket.OnConnectSucceedEvent -= new GameSocket.OnConnectSucceed(SendIntoGameServer);
    }

    //选择某职业
    void Create_Choose(int count)
    {
        log.Error("随机角色号:" + count);
        // Builds the preview for job index count (0-3); sprites, model path and weapon use
        // count+1, e.g. count 2 gives "job_03", "Model/role3005" and weapon ID (10+3)*10000+11 =
        // 130011.
        m_ChooseRoleTime = Time.time;

        transform.FindChild("LoginPanel/CreateRole/job").GetComponent<UISprite>().spriteName = "job_0" + (count + 1);
        transform.FindChild("LoginPanel/CreateRole/JobDes").GetComponent<UISprite>().spriteName = "intro_0" + (count + 1);
        transform.FindChild("LoginPanel/CreateRole/job").GetComponent<UISprite>().MakePixelPerfect();
        transform.FindChild("LoginPanel/CreateRole/JobDes").GetComponent<UISprite>().MakePixelPerfect();
        Transform showRole = transform.FindChild("LoginPanel/CreateRole/ShowRole");
        //删除以前模型
        if (showRole.childCount > 0)
        {
            for (int i = 0; i < showRole.childCount; i++)
            {
                LoadResources.DestoryObject(showRole.GetChild(i).gameObject);
            }
        }
        string roleMod = "001";
        string aniStr = "ATK5";
        string effectName = string.Empty;
        switch (count)
        {
            case 0:
                roleMod = "005";
                aniStr = "ATK7";
                effectName = "effect_11100";
                break;
            case 1:
                roleMod = "005";
                aniStr = "ATK9";
                effectName = "effect_12100";
                break;
            case 2:
                roleMod = "005";
                aniStr = "ATK7";
                effectName = "effect_13100";
                break;
            case 3:
                roleMod = "005";
                aniStr = "ATK5";
                effectName = "effect_14100";
                break;
        }

        GameObject role = LoadResources.GetResourceObject("Model/role" + (count + 1) + roleMod,
                                                                showRole,
                                                                new Vector3(-120, -190, -90),
                                                                new Vector3(400, 400, 400),
                                                                new Vector3(0, 180, 0));
        // Layer 8 is applied to the model, its direct children and two levels of effect children
        // so all parts of the preview render together.
        role.transform.FindChild("role" + (count + 1) + roleMod).gameObject.layer = 8;

        int weaponId = (10 + count + 1) * 10000 + 11;
        GameRoleInfoHandle.LoadWeapon(count + 1, weaponId, role, 8);

        //设置子节点layer
        for (int i = 0; i < role.transform.childCount; i++)
        {
            role.transform.GetChild(i).gameObject.layer = 8;
        }

        // Plays the job's attack animation, then PlayQueued starts "WAIT" after it ends.
        Animation rAni = role.GetComponent<Animation>();
        rAni.Play(aniStr);

        //添加特效
        GameObject effect = LoadResources.GetResourceObject("Effects/" + effectName, role.transform.parent);
        // A missing effect resource is skipped and the preview shows without it.
        if (effect != null)
        {
            effect.transform.eulerAngles = new Vector3(0, 180, 0);
            effect.transform.position = role.transform.position;
            effect.transform.localScale = new Vector3(1, 1, 1);
            for (int i = 0; i < effect.transform.childCount; i++)
            {
                Transform child1 = effect.transform.GetChild(i);
                child1.gameObject.layer = 8;
                if (child1.childCount > 0)
                {
                    for (int j = 0; j < child1.childCount; j++)
                    {
                        child1.GetChild(j).gameObject.layer = 8;
                    }
                }
            }

            effect.name = effectName;
            effect.layer = 8;
        }

        rAni.PlayQueued("WAIT");

        // Stored as 1-4 for RequestCreateRole and ClickRandomName.
        m_nJob = count + 1;

    }

    void ClickIntoGame()
    {
        log.Debug("ClickIntoGame:");
        // The button is disabled to block repeat clicks; each early return re-enables it, and
        // ReturnCreateRole or ReturnChooseServer re-enable it after the server answers.
        BoxCollider intoBox = transform.FindChild("LoginPanel/CreateRole/BtnIntoGame").GetComponent<BoxCollider>();
        intoBox.enabled = false;
        if (m_LoginSocket.m_Socket == null || !m_LoginSocket.m_Socket.Connected)
        {

            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowMessageTip("与登录服断开链接");
            intoBox.enabled = true;
            ReturnGameLogin(0);
            return;
        }
        String platformAccount = m_PlatformAccount;
        String nickName = transform.FindChild("LoginPanel/CreateRole/Input").GetComponent<UIInput>().text;
        short m_accountLength = (short)Encoding.UTF8.GetByteCount(platformAccount);
        short m_nickNameLength = (short)Encoding.UTF8.GetByteCount(nickName);

        // Fewer than 4 UTF-8 bytes rejects the name; with IsChina requiring all ideographs, each 3
        // bytes, this means at least two characters.
        if (m_nickNameLength < 4)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-6个汉字");
            intoBox.enabled = true;
            return;
        }

        log.Debug("判断中文前");
        if (!IsChina(nickName))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("请输入2-6个汉字");
            intoBox.enabled = true;
            log.Debug("判断是中文");
            return;
        }

        // The name passes only if the text returned by GetValidWords still contains it unchanged.
        if (!ConversionState.GetValidWords(nickName).Contains(nickName))
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("敏感字啊.不要太粗鲁好吧！");
            intoBox.enabled = true;
            return;
        }
        // The create request is sent from RequestCreateRole once the game socket connects.
        ConnectGameSocket("createRole");
    }

    /// <summary>
    /// 发起创角请求
    /// </summary>
    void RequestCreateRole()
    {
        log.Debug("GameobectSocket连接成功,开始创角申请");
        // Unsubscribes first so a later connect does not send another create request.
        m_GameSocket.OnConnectSucceedEvent -= new GameSocket.OnConnectSucceed(RequestCreateRole);
        long id = m_lPlatformAccountID;
        string platformAccount = m_PlatformAccount;
        short serverId = (short)m_serverID;
        // The job number goes out twice, once as a short and once as an int, along with account
        // ID, account, platform ID, server ID and nickname.
        short m_sConfig = (short)m_nJob;
        int m_type = (short)m_nJob;
        string nickname = transform.FindChild("LoginPanel/CreateRole/Input").GetComponent<UIInput>().text;
        log.Debug("name:" + nickname + "m_nJob:" + m_nJob);
        short m_accountLength = (short)Encoding.UTF8.GetByteCount(platformAccount);
        short m_nickNameLength = (short)Encoding.UTF8.GetByteCount(nickname);

        log.Debug("平台帐号:" + platformAccount);
        // The size adds fixed constants to the account and nickname byte counts, e.g. a 6-byte
        // nickname and 5-byte account give 5+6+32+4 = 47.
        m_GameSocket.m_SendCache.BeginWrite(m_accountLength + m_nickNameLength + 32 + 4,10, 3);

        m_GameSocket.m_SendCache.WriteLong(id);
        m_GameSocket.m_SendCache.WriteString(platformAccount, m_accountLength);
        m_GameSocket.m_SendCache.WriteInt(m_PlatformID);
        m_GameSocket.m_SendCache.WriteShort(serverId);
        m_GameSocket.m_SendCache.WriteShort(m_sConfig);
        m_GameSocket.m_SendCache.WriteInt(m_type);
        m_GameSocket.m_SendCache.WriteString(nickname, m_nickNameLength);
        m_GameSocket.m_SendCache.EndWrite();

        m_GameSocket.Send();
    }

    /// <summary>
    /// True only for a non-empty string whose characters are all in the Unicode range U+4E00 to
    /// U+9FFF: "张三" passes, "张a" and "" fail.
    /// </summary>
    public bool IsChina(string CString)
    {
        bool BoolValue = false;
        int tempZ = 0;
        int startChar = Convert.ToInt32("4e00", 16);
        int endChar = Convert.ToInt32("9fff", 16);
        for (int i = 0; i < CString.Length; i++)
        {
            try
            {
                // A code point above U+FFFF from a surrogate pair falls outside the range and
                // fails; an invalid surrogate throws and the catch also returns false.
                tempZ = char.ConvertToUtf32(CString, i);

                if (tempZ >= startChar && tempZ <= endChar)
                {
                    BoolValue = true;
                }
                else
                {
                    BoolValue = false;
                    break;
                }
            }
            catch (Exception e)
            {
                BoolValue = false;
                break;
            }

        }
        return BoolValue;
    }

    //点击随机名字
    void ClickRandomName()
    {
        log.Debug("ClickRandomName:");
        Transform nickNameTran = transform.FindChild("LoginPanel/CreateRole/Input");
        //生成姓id     
        int surname_count = UnityEngine.Random.Range(1, 237);
        //生成名id
        int man_count = UnityEngine.Random.Range(1, MainScript.GetDataBase.randomName.Count);
        //读取姓
        string surname = MainScript.GetDataBase.randomName[surname_count].m_surname;
        //男性女胜名
        string random_Name = string.Empty;

        // The Job.SIKONG job takes the female given name; every other job takes the male one.
        if (m_nJob == (int)Job.SIKONG)
        {
            random_Name = MainScript.GetDataBase.randomName[man_count].m_woman;
        }
        else
        {
            random_Name = MainScript.GetDataBase.randomName[man_count].m_man;
        }

        nickNameTran.GetComponent<UIInput>().text = surname + random_Name;
    }

    /// <summary>
    /// Handles the create-role reply: 0 stores the new role ID and enters the game over the already
    /// connected game socket; the other listed codes show a message and re-enable the create
    /// button.
    /// </summary>
    public void ReturnCreateRole(CmdNode cmdNode)
    {
        BoxCollider intoBox = transform.FindChild("LoginPanel/CreateRole/BtnIntoGame").GetComponent<BoxCollider>();
        CCreateRole cRole = (CCreateRole)cmdNode;
        log.Debug("返回创建角色消息:" + cRole.m_sCreateRoleReturn);
        switch (cRole.m_sCreateRoleReturn)
        {
            case 0:
                //记录角色id
                m_nRoleId = cRole.m_nRoleId;

                transform.FindChild("LoginPanel/CreateRole").gameObject.SetActive(false);
                SendIntoGameServer();
                SetAngle(true);
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("异常失败");
                intoBox.enabled = true;
                break;
            case 2:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("未知错误");
                intoBox.enabled = true;
                break;
            case 3:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("角色名称已经被使用");
                intoBox.enabled = true;
                break;
            case 4:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("非法字符");
                intoBox.enabled = true;
                break;
            case 5:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("名字过短");
                intoBox.enabled = true;
                break;
            // Code 6 shows its message but leaves the create button disabled.
            case 6:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("用户已经创建角色");
                break;
            case 9:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("名字太长");
                intoBox.enabled = true;
                break;
        }
    }

    /// <summary>
    /// Handles the enter-game reply: 1 requests role info, 2 does nothing, and every other code
    /// shows a message and returns to the login UI with mode 1.
    /// </summary>
    public void ReturnChooseServer(CmdNode cmdNode)
    {
        if (m_GameSocket == null)
        {
            log.Error("gameSocket为null");
            return;
        }
        // Re-enables the create button for every reply so a failed attempt can be retried.
        Transform intoBox = transform.FindChild("LoginPanel/CreateRole/BtnIntoGame");
        if (intoBox)
        {
            intoBox.GetComponent<BoxCollider>().enabled = true;
        }

        CChooseServer cChooseServer = (CChooseServer)cmdNode;

        log.Warn("cc.m_sChooseReturn:" + cChooseServer.m_sChooseReturn);
        switch (cChooseServer.m_sChooseReturn)
        {
            case 0:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("登录异常,请重新登录");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().SendGetRoleInfo();//获取角色信息，所需参数为空
                break;
            case 2:
                break;
            case 5:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("服务器繁忙");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 6:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("登陆太快");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 7:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("" + " ip被封");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 8:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("账号被封");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 9:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("服务器人数已满");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            case 10:
                //版本不一致
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("不支持该客户端版本");
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
            default:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("未知错误,服务器发来:" + cChooseServer.m_sChooseReturn);
                MainScript.GetInstance.ReturnLoginUI(1);
                break;
        }
    }
    //版本验证信息返回
    public void ReturnVersionVerification(CmdNode cmdNode)
    {
        CUserVersionVerify cVersionVerify = (CUserVersionVerify)cmdNode as CUserVersionVerify;

        // Result 0 marks the client as outdated in Main37, stores the update URL from the reply
        // and shows the update prompt with mode 2.
        int version = cVersionVerify.m_nVerifyResults;
        if (version == 0)
        {
            //版本不一致，需要升级
            Main37.m_isOldVersion = 1;

            Main37.newVersionURL = cVersionVerify.m_VersionURL;
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("检测到新版本，前往更新", 2);
        }

    }

    //连接成功
    public void OnConnectSucceedHandle()
    {
        checkVersion();
        //版本验证	
    }

    /// <summary>
    /// Mobile only: once connected it sends the SDK login with Main37's username, session and uid
    /// (cast to int), then unsubscribes so later connects don't resend it.
    /// </summary>
    public void OnConnectSucceedSend()
    {

        log.Debug("执行OnConnectSucceedSend");
        if (ConversionState.IsMobilePlatform())
        {
            SdkLogin(Main37.m_strUsername, Main37.m_strSession, (int)Main37.m_uid);
        }
        m_LoginSocket.OnConnectSucceedEvent -= new LoginSocket.OnConnectSucceed(OnConnectSucceedSend);
    }
    //版本验证
    private void checkVersion()
    {
        // The version check is sent only on mobile; the size adds fixed constants to the version
        // string's byte count and the payload is platform ID then version.
        if (ConversionState.IsMobilePlatform())
        {
            GameLoginHandle.log.Error("连接成功,请求验证版本号版本号为GameLoginHandle.versionNum：" + GameLoginHandle.versionNum);
            short m_byteLength = (short)Encoding.UTF8.GetByteCount(GameLoginHandle.versionNum);
            m_LoginSocket.m_SendCache.BeginWrite(m_byteLength + 2 + 16, 10, 21);
            m_LoginSocket.m_SendCache.WriteInt(GameLoginHandle.m_PlatformID);   //平台ID
            m_LoginSocket.m_SendCache.WriteString(GameLoginHandle.versionNum, m_byteLength);
            m_LoginSocket.m_SendCache.EndWrite();
            m_LoginSocket.Send();
        }
    }

    public void UserLoginVerify(CmdNode cmdNode)
    {
        CUserLoginVerify cLog = (CUserLoginVerify)cmdNode;
        log.Debug("10001验证结果返回 ： " + Convert.ToString(cLog.m_nVerifyResults, 16));
        // Any nonzero result returns to the login UI with mode 3; success starts
        // WaitForServerList, which resends the list request every 5 seconds until LoginConnect
        // stops it.
        if (cLog.m_nVerifyResults != 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("连接平台出错，请稍后再试!");
            MainScript.GetInstance.ReturnLoginUI(3);
            return;
        }
        log.Debug("10001验证成功");


        StartCoroutine("WaitForServerList");
    }

    void OnConnectFailedHandle()
    {
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowMessageTip("无法连接登录服务器");
        MainScript.GetInstance.ReturnLoginUI(3);
    }

    void Update()
    {
    }

    //应用程序退出时关闭登录线程
    public void OnApplicationQuit()
    {
        // Also called from IntoGameInfo, so the login socket is closed when the game starts and
        // not only on quit.
        if (m_LoginSocket != null)
        {
            Debug.Log("进入游戏关闭登录线程");
            m_LoginSocket.Close();
        }
    }

    //点击注册
    void ClickRegister()
    {
        transform.FindChild("LoginPanel/QuickRegister").gameObject.SetActive(true);
    }

    //点击快速注册确定
    void ClickOkRegister()
    {
        transform.FindChild("LoginPanel/QuickRegister").gameObject.SetActive(false);
    }

    void ClickOkCancel()
    {
        transform.FindChild("LoginPanel/QuickRegister").gameObject.SetActive(false);
    }

    //记录密码事件
    void RecordPassWorld()
    {
        string spriteName = transform.FindChild("LoginPanel/Login_Register/ClickRememberPass").GetComponent<UISprite>().spriteName;
        // Any value other than "turn_off" becomes "turn_off", so the toggle always ends in one of
        // the two states SendLoginPC checks.
        transform.FindChild("LoginPanel/Login_Register/ClickRememberPass").GetComponent<UISprite>().spriteName = spriteName == "turn_off" ? "turn_on" : "turn_off";
    }

    /// <summary>
    /// sdk登录
    /// </summary>
    public void SdkLogin(string PlatformAccount, string key, int PlatformAccountID)
    {
        // Stores the SDK identity in the fields SendSDKLogin reads, then sends the login at once.
        m_PlatformAccount = PlatformAccount;
        VerificationCode = key;
        m_lPlatformAccountID = PlatformAccountID;
        log.Debug("m_PlatformAccount:" + m_PlatformAccount);
        SendSDKLogin();
    }
    /// <summary>
    /// Stops polling and hides the wait tip; count 1 returns to the server picker and re-enables
    /// the create button, and any other value returns to the login UI with mode 3. Every call in
    /// this class passes 0.
    /// </summary>
    private void ReturnGameLogin(int count)
    {
        StopCoroutine("WaitForServerList");
        closeWaitTips();
        if (count == 1)
        {
            transform.FindChild("LoginPanel/ChooseServer").gameObject.SetActive(true);
            transform.FindChild("LoginPanel/CreateRole").gameObject.SetActive(false);
            Transform intoBox = transform.FindChild("LoginPanel/CreateRole/BtnIntoGame");
            if (intoBox)
            {
                intoBox.GetComponent<BoxCollider>().enabled = true;
            }
        }
        else
        {
            MainScript.GetInstance.ReturnLoginUI(3);
        }
    }

    /// <summary>
    /// Hides the account form on Android and iPhone, where login comes from the SDK, and shows it
    /// on other platforms.
    /// </summary>
    public void SetGameLoginHandle()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            transform.FindChild("LoginPanel/Login_Register").gameObject.SetActive(false);
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            transform.FindChild("LoginPanel/Login_Register").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("LoginPanel/Login_Register").gameObject.SetActive(true);
        }
    }

    //链接到游戏服
    public void IntoGameInfo()
    {
        // Closes the login socket, sets progress to 90%, and clears isAngle so the running
        // SetSpriteRote fills the bar to 100% on its next tick; the panel is removed half a second
        // later.
        OnApplicationQuit();
        rate = 0.9f;
        isAngle = false;
        StartCoroutine(DeleteTranform());

    }
    IEnumerator DeleteTranform()
    {
        yield return new WaitForSeconds(0.5f);
        log.Debug("删除loginPanel");

        Transform loginPanel = this.transform.FindChild("LoginPanel");
        if (loginPanel)
        {
            LoadResources.DestoryObject(loginPanel.gameObject);

        }
    }

    /// <summary>
    /// True brings the loading panel forward to z -600 and starts the progress loop; false pushes
    /// it back to z 2000.
    /// </summary>
    public void SetAngle(bool _isAngle)
    {
        isAngle = _isAngle;
        Transform loading = transform.FindChild("LoginPanel/Loading");
        loading.gameObject.SetActive(true);
        loading.transform.FindChild("bg").transform.localScale = new Vector3(Screen.width * (768.0f / Screen.height), 768.0f, 0.0f);

        if (loading != null)
        {
            if (_isAngle)
            {
                ScrollBarSize = 0.2f;
                loading.localPosition = new Vector3(0, 0, -600f);
                StartCoroutine(SetSpriteRote(loading));
            }
            else
            {
                loading.localPosition = new Vector3(0, 0, 2000);
            }
        }
    }

    private void WriteDate()
    {
    }

    IEnumerator SetSpriteRote(Transform t)
    {
        // Each pass redraws the bar from rate and starts a new copy of itself after 0.1 s, so it
        // keeps updating until isAngle is false or the transform is gone.
        if (transform == null) yield break;

        if (!isAngle)
        {
            t.FindChild("Loading/Bar").GetComponent<UIFilledSprite>().fillAmount = 1.0f;
            t.FindChild("Label").GetComponent<UILabel>().text = " 100 %";
            yield return null;
            // Resets progress after showing 100% so the next loading screen starts from zero.
            rate = 0f;
            yield break;
        }

        t.FindChild("Loading/Bar").GetComponent<UIFilledSprite>().fillAmount = rate / 1f;
        t.FindChild("Label").GetComponent<UILabel>().text = (rate * 100f).ToString("0") + "%";
        yield return new WaitForSeconds(0.1f);
        if (t != null)
        {
            StartCoroutine(SetSpriteRote(t));
        }
    }

    /// <summary>
    /// 等待请求服务器列表
    /// </summary>
    /// <returns></returns>
    IEnumerator WaitForServerList()
    {
        log.Debug("等待服务器列表...");
        // Started by its string name so StopCoroutine("WaitForServerList") can stop it; each pass
        // waits 5 seconds, resends the list request and restarts itself.
        yield return new WaitForSeconds(5.0f);
        RequestServerAgain();
        StartCoroutine("WaitForServerList");
    }

    /// <summary>
    /// 关闭等待提示信息
    /// </summary>
    private void closeWaitTips()
    {
        Transform waitWidget = transform.FindChild("LoginPanel/WaitTips");
        if (waitWidget)
        {
            waitWidget.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 打开登陆提示窗口
    /// </summary>
    public void OpenLoginBreakLinePanel()
    {
        // Loads the break-line panel only if no child named "LoginBreakLinePanel(Clone)" is found,
        // so repeated calls do not stack panels.
        Transform loginBreakLinePanel = MainScript.GetAnchor.transform.FindChild("LoginBreakLinePanel(Clone)");

        if (loginBreakLinePanel == null)
        {
            GameObject loginTips = LoadResources.GetResourceObject("Windows/TipPanel/LoginBreakLinePanel", MainScript.GetAnchor.transform);
            if (loginTips != null)
            {
                loginTips.transform.localPosition = new Vector3(0, 0, -600);
            }
        }
    }

    private void ReLoginEvent(GameObject breakLinePanel)
    {
        // Destroys the parent of the clicked object and returns to the login UI with mode 1.
        LoadResources.DestoryObject(breakLinePanel.transform.parent.gameObject);
        MainScript.GetInstance.ReturnLoginUI(1);
    }

    private void ReConnectionEvent()
    {
        // The reconnect coroutine from MainScript runs on this component, then every scene is
        // cleared.
        StartCoroutine(MainScript.GetInstance.LoginBreakLine());
        MainScript.GetInstance.ClearAllScene();
    }

    private void StopSomeCoroutine()
    {
        MainScript.GetInstance.ReturnLoginUI(1);
    }

    /// <summary>
    /// 91SDK发消息到登录服
    /// </summary>
    /// <param name="m_UserName">用户名</param>
    /// <param name="m_SessionID">验证码</param>
    /// <param name="m_91LoginUin">91平台中的id</param>
    public void Sdk91Login(string m_UserName, string m_SessionID, long m_91LoginUin)
    {
        // Unlike SdkLogin this keeps m_lPlatformAccountID as it is and stores the platform UIN,
        // which SendSDKLogin writes only for platform ID 2.
        m_PlatformAccount = m_UserName;
        VerificationCode = m_SessionID;
        m_LoginUin = m_91LoginUin;
        log.Debug("91平台用户名:" + m_PlatformAccount + " 91平台Uin: " + m_LoginUin);
        SendSDKLogin();
    }

    /// <summary>
    /// 计算系统网络延迟
    /// </summary>
    public void CalcNetWorkDelay()
    {
        // Delay is the time since the heartbeat time stored in MainScript, measured when the
        // heartbeat reply arrives.
        MainScript.GetInstance.netWorkDelay = Time.time - MainScript.m_GameTimeHeartbeat;
    }
    

    #region 服务器返回数据
    public void ReceiveData(CmdNode cmdNode)
    {
        log.Debug("GameLoginHandles收到状态:" + cmdNode.cmd);
        // Dispatches by subcommand: K_Time is ignored, a service exception opens the update
        // window, maintenance info returns to the login UI, and unlisted subcommands do nothing.
        switch (cmdNode.subCmd)
        {
            case (int)LoginSubCmd.K_Login:
                UserLoginVerify(cmdNode);
                break;
            case (int)LoginSubCmd.K_LoginConnect:
                LoginConnect();
                break;
            case (int)LoginSubCmd.K_CreateRole:
                ReturnCreateRole(cmdNode);
                break;
            case (int)LoginSubCmd.K_ChooseServer:
                ReturnChooseServer(cmdNode);
                break;
            case (int)LoginSubCmd.K_HeartBeat:
                CalcNetWorkDelay();
                break;
            case (int)LoginSubCmd.K_Time:
                break;
            case (int)LoginSubCmd.K_UserVersionVerify:
                //版本验证返回
                ReturnVersionVerification(cmdNode);
                break;
            case (int)LoginSubCmd.K_ServiceException:
                MainScript.GetAnchor.GetComponent<UpdateAncHandle>().OpenUpdateAncWindow();
                break;
            case (int)LoginSubCmd.K_MAINTENANCE_INFO:
                StopSomeCoroutine();
                break;

        }
    }
    #endregion
}
