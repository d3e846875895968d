/*
 * Runs the game's friend window. It sends the friend module's requests over GameSocket, and when
 * ReceiveData reports a reply it redraws the window from the data cached in
 * m_GameSocket.m_haoyouMessage. The window is loaded from a prefab on first open and kept in
 * m_HaoYouWindow. Most reply handlers skip their work while it is null, but the two bubble
 * handlers show a tip on the main panel instead. MainState chooses the tab (friends, recent
 * contacts or blacklist), m_CurLeftlistInfo holds the records behind the left list,
 * m_curClickLeftCount is the selected row, and chat text builds up per contact id in m_dicChat.
 * Several steps are chained by Invoke or coroutines using method names as strings, so renaming
 * those methods breaks the chain without a compile error.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
/// <summary>
/// 好友控制器
/// 
/// </summary>
public class UIHaoYouHandle : MonoBehaviour
{

    /// <summary>
    /// Start fills this from MainScript. initViewData, BlackListReuqest and chatTip_Event read it
    /// again if it is still null, so their sends do not depend on Start having run.
    /// </summary>
    public GameSocket m_GameSocket;

    /// <summary>
    /// Null means the window is closed. HaoYouListReuqest, bubbleTip_Event and chatTip_Event load
    /// it, and only Friend_Close sets it back to null.
    /// </summary>
    public UnityEngine.GameObject m_HaoYouWindow = null;
    /// <summary>
    /// Chat_bubble sets this when a chat arrives. While it is set, the next HaoYouListReuqest opens
    /// the chat through chatTip_Event instead of the plain friend list. It is cleared once an open
    /// window has taken the message.
    /// </summary>
    public bool haveQipao = false;


    /// <summary>
    /// 主窗口状态
    /// 1 表示好友界面
    /// 2 表示最近联系人界面
    /// 3 表示黑名单界面
    /// </summary>
    private int MainState = 0;
    /// <summary>
    /// Seconds left on the stranger-refresh cooldown, used only by refreshCD. The loop counters
    /// named i in other methods are locals that hide this field.
    /// </summary>
    int i = 30;
    /// <summary>
    /// True while a new random-stranger request may be sent. RandomFriend_Event and
    /// Click_RefresRandomFriend_Event set it to false when they send, and refreshCD sets it back at
    /// the end of the countdown.
    /// </summary>
    bool RefreshState = true;

    #region
    //气泡作用提示
    private UnityEngine.GameObject n_ApplyTips = null;
    /// <summary>
    /// Stays null until Chat_bubble first shows the chat bubble with the window closed, which is
    /// why chatTip_Event checks it before hiding it.
    /// </summary>
    private GameObject n_ChatTips = null;
    #endregion

    #region
    /// <summary>
    /// 存储聊天面板左边滚条对象信息
    /// </summary>
    private List<Transform> m_LeftListTransform = new List<Transform>();

    /// <summary>
    /// 当前好友
    /// </summary>
    private List<FriendNode.CRequestFriend> m_CurLeftlistInfo = new List<FriendNode.CRequestFriend>();
    
    /// <summary>
    /// 最近联系人
    /// </summary>
    private List<FriendNode.CRequestFriend> m_CurRecentContactlistInfo = new List<FriendNode.CRequestFriend>();

    /// <summary>
    /// 随机好友
    /// </summary>
    private List<UnityEngine.GameObject> m_RandomFriendList = new List<UnityEngine.GameObject>();
    /// <summary>
    /// Rows built by ApplyAddFriendReturn for pending friend applications. Every call destroys them
    /// and builds them again.
    /// </summary>
    private List<UnityEngine.GameObject> m_AddFriendList = new List<UnityEngine.GameObject>();
    /// <summary>
    /// The last chat sender, copied into a friend record by Chat_bubble so a stranger can join the
    /// recent-contact list.
    /// </summary>
    FriendNode.CRequestFriend fc;          //聊天窗口
    #endregion


    #region 好友聊天和最近联系人相关
    //每个联系人的聊天内容
    private Dictionary<int, string> m_dicChat = new Dictionary<int, string>();
    //好友聊天最多显示10条
    private int m_nMaxChatCount = 12;
    //左边滚条列表中当前点击的条数
    private  int m_curClickLeftCount = -1;
    /// <summary>
    /// The message that Chat_bubble keeps. After their delays, chatTip_EventInitData and
    /// Click_RecentContactInfoList read its type and sender id from here. SaveTalk and
    /// FriendChatReturn declare locals with the same name that hide it.
    /// </summary>
    FriendChatNode node;//聊天时刷新的数据
    #endregion

    /// <summary>
    /// False only while the window exists because bubbleTip_Event created it for an application. In
    /// that case Click_CloseFriend_Event destroys the whole window instead of just moving the panel
    /// away, and sets this back to true.
    /// </summary>
    bool addHasView = true;

    /// <summary>
    /// Ids of senders whose chat arrived while the window was closed. CreateLeftList shows a marker
    /// on their online rows, and clicking a row removes the id. The IndexOf check before adding
    /// keeps each id at most once.
    /// </summary>
    List<int> noSeeTalkIdList = new List<int>();        //记录新聊天的名字列表

    /// <summary>
    /// Static, so every instance writes through the same logger.
    /// </summary>
    public static Assets.Script.Lib.Log.Logger log = Assets.Script.Lib.Log.LoggerFactory.GetInstance().GetLogger(typeof(UIHaoYouHandle));
	// Use this for initialization
	void Start () {
        // The cooldown tick starts at once and repeats every second. It does nothing until a
        // stranger request clears RefreshState.
        m_GameSocket = MainScript.m_GameSocket;
        InvokeRepeating("refreshCD", 0, 1);
	}
    /// <summary>
    /// After a stranger request, counts i down once per second and shows it. i starts at 30, so the
    /// label reads 29, 28 and so on. On the tick where i reaches 1, the label is hidden, i goes
    /// back to 30 and RefreshState turns true, about 29 seconds after the request.
    /// </summary>
    public void refreshCD() {
        
        if (!RefreshState)
        {
            i--;

            //刷新CD条显示
            if (m_HaoYouWindow != null)
            {
                // The window can close during the countdown, so the label is touched only while it
                // exists. The countdown keeps running either way.
                m_HaoYouWindow.transform.FindChild("AddFriendList/Time").GetComponent<UILabel>().gameObject.SetActive(true);
                m_HaoYouWindow.transform.FindChild("AddFriendList/Time").GetComponent<UILabel>().text = i.ToString();
            }
            if (i == 1)
            {
                //无限刷新有30刷新CD
                i = 30;
                RefreshState = true;

                if (m_HaoYouWindow != null)
                {
                    m_HaoYouWindow.transform.FindChild("AddFriendList/Time").GetComponent<UILabel>().gameObject.SetActive(false);
                    // Restores the refresh button that OpenRandomFriendList and
                    // Click_RefresRandomFriend_Event switched to the btns_02 sprite.
                    m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Background").GetComponent<UISprite>().spriteName = "btns_01";
                    m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Label").GetComponent<UILabel>().text = "[e0be61]刷新";
                }
            }
        }
        

        
        
    }
    /// <summary>
    /// 根据状态打开界面
    /// 1 打开信息需求
    /// 2 打开最近信息
    /// 3 打开黑名单
    /// </summary>
    public void OpenHaoYouWindows()
    {
        //如果md存储的界面状态在聊天状态
        if (MainState == 1)
        {
            // Redraws the tab MainState names: 1 is friends, 2 is recent contacts, and anything
            // else, including the starting value 0, is the blacklist. HaoYouInit replies call this
            // directly; ConsentRefuseAddFriend, Click_BlackList_Event and PushBlack_Request call
            // it after short delays.
            ReturnFriendList();
        }
        else if (MainState == 2)        //如果md存储的界面状态在最近联系人状态
        {
            RecentContact();
        }
        else                            //其余情况默认打开黑名单
        {

            BlackListReturn();
        }
    }

    /// <summary>
    /// 请求好友列表
    /// </summary>    
    ///====================
    /// 好友按钮点击，
    /// 按钮出现气泡后点击窗口打开，状态有setChatCon方法确定可获得新聊天的这个人
    /// 原则最新消息的人那个libel会被显示在最上边，在队列返回数据中处理
    /// ==================
    public void HaoYouListReuqest()
    {
        //有气泡先处理气泡
        if (haveQipao)
        {
            // chatTip_Event opens or reuses the window and jumps to the sender. The flag is
            // cleared afterwards so the next click opens the plain list.
            chatTip_Event();        //结果在好友反馈中处理MoreFriendChat，其中判断haveqipao改变状态 在打开时
            haveQipao = false;
            return;
        }
        //没有初始化时，加载界面，界面上需要处理数据
        if (null == m_HaoYouWindow)
        {
            // First open: the prefab is loaded under the main anchor and registered as the current
            // UI before it is filled.
            m_HaoYouWindow = LoadResources.GetResourceObject("Windows/FriendPanel/FriendPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_HaoYouWindow);
            initViewData();

        }
        else
        {
            initViewData();
        }
    }

    /// <summary>
    /// Shows the window at the origin, draws the friends tab at once from the cached dictionary,
    /// asks the server for the friend list, and 0.3 seconds later asks for the blacklist. Both
    /// requests use the same sub-command and differ only in the short written after it.
    /// </summary>
    private void initViewData()
    {
        m_HaoYouWindow.SetActive(true);
        m_HaoYouWindow.transform.localPosition = new Vector3(0, 0, 0);
        if (m_GameSocket == null)
        {
            m_GameSocket = MainScript.m_GameSocket;
        }
        Click_FriendList_Event();
        questFriendList();
        Invoke("BlackListReuqest", 0.3f);
    }
   
    //=================好友系统获得相关=================
    //好友
    private void questFriendList()
    {
        // Every request here has the same shape: BeginWrite(length, 14, sub-command), the fields
        // in order, EndWrite, then Send. Sub-command 1 with the short 1 asks for the friend list.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 14, 1);
        m_GameSocket.m_SendCache.WriteShort(1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //黑名单
    public void BlackListReuqest()
    {
        // Also reached through Invoke from initViewData and chatTip_Event, so the socket is read
        // again if it is missing.
        if (m_GameSocket == null)
        {
            m_GameSocket = MainScript.m_GameSocket;
        }
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), 14, 1);
        // Same sub-command as questFriendList; the short 2 selects the blacklist instead.
        m_GameSocket.m_SendCache.WriteShort(2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }


    /// <summary>
    /// 申请好友请求
    /// 通过id添加
    /// </summary>
    /// <param name="nUserID"></param>
    public void ApplyHaoYou_Request(int nUserID,string m_Name)
    {
        // The UTF-8 byte count is sent, not the character count. "ab" counts 2, while a
        // two-character Chinese name counts 6 because each of those characters takes three bytes.
        // The cast to short caps the value at 32767.
        short sLen = (short)System.Text.Encoding.UTF8.GetByteCount(m_Name);   //编码获取字节长度，ut8编码没有中文字符的时候长度跟字符串长度是一样的，如果有中文就用下边的方法获取长度 
        // Frame length is the name's bytes, plus 4 for the int id, plus the fixed 2 and 12. A
        // 6-byte name gives 6 + 4 + 2 + 12 = 24.
        m_GameSocket.m_SendCache.BeginWrite(sLen + 4 + 2 + 12, 14, 2);
        //字符串长度问题虽然在底层写字符串方法的时候有动态读取，但是前提还是要写入该翰写的字符串长度
        m_GameSocket.m_SendCache.WriteInt(nUserID);//用户名
        m_GameSocket.m_SendCache.WriteString(m_Name, sLen);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    //同意or拒绝请求 nUserID=好友id agree_refuse 1 or 2
    public void ApplyHaoYou_Request(int nUserID, byte agreeORrefuse)
    {
        // Payload is the int id followed by one byte. Click_OkAddFriend_Event passes 1 and
        // Click_ChanelAddFriend_Event passes 0.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1) + 1, 14, 3);
        m_GameSocket.m_SendCache.WriteInt(nUserID);
        m_GameSocket.m_SendCache.WriteByte(agreeORrefuse);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //删除好友请求 nUserID=好友id 
    public void DeleteHaoYou_Request(int nUserID)
    {
        // Sub-command 4. The server's answer arrives as Delete_HaoYou and is handled by
        // DeleteFriendReturn.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 14, 4);
        m_GameSocket.m_SendCache.WriteInt(nUserID);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //拉入黑名单
    public void PullIn_BlackList_Request(int nUserID)
    {
        // Sub-command 5. The answer arrives as PullIn_BlackList and is handled by PullBlackReturn.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 14, 5);
        m_GameSocket.m_SendCache.WriteInt(nUserID);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //移出黑名单
    public void OutBlackList_Request(int userID)
    {
        // Sub-command 6. The answer arrives as Out_BlackList and is handled by RemoveBlackReturn.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), 14, 6);
        m_GameSocket.m_SendCache.WriteInt(userID);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //清空 移除
    public void AllOutBlackList_Request()
    {
        // Sub-command 7 carries no fields, so only the header length is passed.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 14, 7);

        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    /// <summary>
    /// 随机陌生人请求
    /// </summary>
    public void Stranger_Request()
    {
        // Sub-command 8 asks for a batch of random strangers. The answer arrives as Random_HaoYou
        // and is drawn by OpenRandomFriendList. Both callers gate this on RefreshState.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 14, 8);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //刷新好友请求
    public void RefreshHaoYou_Request()
    {
        // Sub-command 9, no fields. The answer arrives as Refurbish_HaoYou, and
        // RefreshFriendReturn then asks for the friend list again.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 14, 9);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 依据I聊天
    /// 这个是有ID时
    /// </summary>
    /// <param name="nUserId"></param>
    /// <param name="chatString"></param>
    public void Chat_HaoYou_Request(int nUserId,string chatString)
    {
        // Same layout as the name-based application: the receiver's int id, then the text with its
        // UTF-8 byte length, under sub-command 10. The caller adds the text to the local chat log,
        // not this method.
        short sLen = (short)System.Text.Encoding.UTF8.GetByteCount(chatString);
        m_GameSocket.m_SendCache.BeginWrite(sLen + 4 + 2 + 12, 14, 10);
        m_GameSocket.m_SendCache.WriteInt(nUserId);//用户名
        m_GameSocket.m_SendCache.WriteString(chatString, sLen);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Writes a short count followed by that many int ids under sub-command 11. With three ids the
    /// fields are 2 + 3 × 4 = 14 bytes, and an empty array writes only the zero count.
    /// </summary>
    public void RefreshHaoYou_Request(int[] nUserId)
    {
        int num = nUserId.Length;
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, num), 14, 11);
        m_GameSocket.m_SendCache.WriteShort((short)num);
        for (int i = 0; i < num; i++)
        {
            m_GameSocket.m_SendCache.WriteInt(nUserId[i]);
        }
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
    //=====================================
    /// <summary>
    /// 随机添加好友 renshushuaixuan 界面响应
    /// </summary>
    /// 
    public void OpenRandomFriendList()
    {
        // Draws the cached random strangers as copies of the ApplyFriend template, two per row.
        if (m_HaoYouWindow == null)
            return;
        for (int i = 0; i < m_RandomFriendList.Count; i++)
        {
            // DestroyImmediate removes the old rows now rather than at the end of the frame, so
            // they do not sit beside the new ones.
            GameObject.DestroyImmediate(m_RandomFriendList[i]);
        }
        m_RandomFriendList.Clear();
        FriendRandomContainer node = m_GameSocket.m_haoyouMessage.m_FriendRandomContainerNode;
        Transform obj = m_HaoYouWindow.transform.FindChild("AddFriendList");
        Transform friendListPanel = obj.FindChild("FriendListPanel");
        // The panel is brought into view by moving it to z -200; Click_CloseFriend_Event moves it
        // away to y 1000.
        obj.localPosition = new Vector3(0, 0, -200);
        Transform addfriend = obj.FindChild("ApplyFriend");
        for (int i = 0; i < node.m_sLen; i++)
        {
            GameObject added = Instantiate(addfriend.gameObject) as GameObject;
            added.transform.parent = friendListPanel;
            // Two columns: even i sits at x -30 and odd i at x 460, with row i/2 placed 125 lower
            // each time. Entry 3 lands at (460, -125) and entry 4 at (-30, -250).
            added.transform.localPosition = new Vector3(i % 2 == 0 ? -30 : 460, -125 * (i / 2), -10);
            added.transform.localScale = Vector3.one;
            //头像
            added.transform.FindChild("Head").GetComponent<UISprite>().spriteName = GetRoleHeadName((int)node.m_RandomFriendList[i].m_bPlayJob);
            added.transform.FindChild("Level").GetComponent<UILabel>().text = node.m_RandomFriendList[i].m_sPlayLevel.ToString();
            added.transform.FindChild("Name").GetComponent<UILabel>().text = node.m_RandomFriendList[i].m_PlayName;
            // The Add button keeps the list index, so Click_RandomAddFriend_Event and
            // RandomRefreshFriend_Add_Event can find the same stranger again in the cached
            // container.
            added.transform.FindChild("Add").GetComponent<UIGameButtonMessage>().index = i;
            m_RandomFriendList.Add(added);
        }
        //刷新事件
        m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Background").GetComponent<UISprite>().spriteName = "btns_02";
        // The refresh button stays in this look until refreshCD restores it at the end of the
        // cooldown.
        m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Label").GetComponent<UILabel>().text = "[969696]刷新";
    }
    /// <summary>
    /// 处理出黑名单信息 remove_black添加出黑名单 
    /// </summary>
    public void RemoveBlackReturn()
    {
        if (m_HaoYouWindow == null)
            return;
        // The id is removed from the local blacklist at once, then the blacklist is requested
        // again.
        int nid = m_GameSocket.m_haoyouMessage.m_RemoveBlackNode.m_nRoleId;
        m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Black.Remove(nid);
        BlackListReuqest();
    }
    /// <summary>
    /// 申请加好友气泡提示
    /// </summary>
    public void ApplyAdd_bubble()
    {
        //处于黑白地图中
        if (MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
            return;

        

        // With the window closed, the application bubble is shown and the main interface re-sorts
        // its bubbles. With the window open, the application list is redrawn directly.
        if (m_HaoYouWindow == null)
        {
            n_ApplyTips = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/FriendTip/bubbleTip").gameObject;
            n_ApplyTips.GetComponent<UISprite>().gameObject.SetActive(true);
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();

        }
        else if (m_HaoYouWindow != null)
        {
            ApplyAddFriendReturn();
        }
    }
    /// <summary>
    /// 气泡提示点击事件
    /// </summary>
    public void bubbleTip_Event()
    {
        // The bubble is hidden first. If the main interface's black-and-white check returns true,
        // nothing else opens.
        n_ApplyTips.SetActive(false);
        //活动中
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
            return;
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
        if (null == m_HaoYouWindow)
        {
            m_HaoYouWindow = LoadResources.GetResourceObject("Windows/FriendPanel/FriendPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_HaoYouWindow);
            // Marks that the window exists only for this application list, so closing that panel
            // destroys the window.
            addHasView = false;

            m_HaoYouWindow.SetActive(true);
            m_HaoYouWindow.transform.localPosition = new Vector3(0, 0, 0);
            ApplyAddFriendReturn();
        }
        else
        {
            m_HaoYouWindow.SetActive(true);
            m_HaoYouWindow.transform.localPosition = new Vector3(0, 0, 0);
            ApplyAddFriendReturn();
        }
    }
    /// <summary>
    /// 处理加好友信息
    /// </summary>
    public void ApplyAddFriendReturn()
    {
        if (m_HaoYouWindow == null)
            return;
        for (int i = 0; i < m_AddFriendList.Count; i++)
        {
            Destroy(m_AddFriendList[i]);
        }
        m_AddFriendList.Clear();

        // The application panel is brought forward by moving it to z -400.
        Transform obj = m_HaoYouWindow.transform.FindChild("FriendList");
        obj.localPosition = new Vector3(0, 0, -400);
        Transform addfriend = obj.FindChild("ApplyFriend");
        Transform friendListPanel = obj.FindChild("FriendListPanel");
        //好友列表
        Dictionary<int, CApplyAddFriendNode> dic_info = m_GameSocket.m_haoyouMessage.m_dicFriendNode;

        int idex = 0;
        foreach (int id in dic_info.Keys)
        {
            GameObject added = Instantiate(addfriend.gameObject) as GameObject;
            added.transform.parent = friendListPanel;
            // One column with rows 110 apart: the third application sits at y -220.
            added.transform.localPosition = new Vector3(0, idex * -110, -30);
            added.transform.localScale = Vector3.one;
            added.transform.FindChild("Head").GetComponent<UISprite>().spriteName = GetRoleHeadName((int)dic_info[id].m_bJob);
            added.transform.FindChild("Level").GetComponent<UILabel>().text = dic_info[id].m_sLevel.ToString() + "[ffffff]级";
            added.transform.FindChild("Name").GetComponent<UILabel>().text = dic_info[id].m_Name;
            // Both buttons carry the dictionary key rather than the row number, because the click
            // handlers look up and remove entries in m_dicFriendNode by key.
            added.transform.FindChild("Chanel").GetComponent<UIGameButtonMessage>().index = id;
            added.transform.FindChild("Ok").GetComponent<UIGameButtonMessage>().index = id;

            m_AddFriendList.Add(added);
            idex++;
        }
    }
    /// <summary>
    /// 收到同意或者拒绝添加好友的消息
    /// </summary>
    public void ConsentRefuseAddFriend()
    {
        if (m_HaoYouWindow == null)
            return;

        // Builds a friend record from the reply and adds it to the cached friend dictionary unless
        // that id is already there.
        COkChanelAddFriendNode addNode = m_GameSocket.m_haoyouMessage.m_COkChanelAddFriendNode;
        if (addNode != null)
        {
            FriendNode.CRequestFriend friend = new FriendNode.CRequestFriend();
            friend.m_bJob = addNode.m_bJob;
            friend.m_bOnLine = addNode.m_bOnLine;
            friend.m_bType = addNode.m_bType;
            friend.m_Faction = addNode.m_Faction;
            friend.m_FriendName = addNode.m_FriendName;
            friend.m_nFactionId = addNode.m_nFactionId;
            friend.m_nFriendID = addNode.m_nFriendID;
            friend.m_sFriendLevel = addNode.m_sFriendLevel;
            friend.m_sFriendVipLevel = addNode.m_sFriendVipLevel;
            ///插入to更新好友队列列表中返回数据啊
            if (!m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.ContainsKey(friend.m_nFriendID)){
                m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.Add(friend.m_nFriendID, friend);
            }
            // The new friend is taken out of the recent-contact list, which is meant to hold
            // non-friends only; RecentContact filters friends out the same way.
            if (m_CurRecentContactlistInfo != null)
            {
                //等于好友后需要清楚最近联系人列表中的联系人
                for (int i = 0; i < m_CurRecentContactlistInfo.Count; i++)
                {
                    if (m_CurRecentContactlistInfo[i] != null && m_CurRecentContactlistInfo[i].m_nFriendID == friend.m_nFriendID)
                        m_CurRecentContactlistInfo.Remove(m_CurRecentContactlistInfo[i]);
                }
            }
            // Asks for the friend list, then waitClick redraws the current tab through
            // OpenHaoYouWindows after 0.2 seconds.
            questFriendList();
            StartCoroutine(waitClick());
        }
    }
    IEnumerator waitClick()
    {
        yield return new WaitForSeconds(0.2f);
        OpenHaoYouWindows();
    }
    /// <summary>
    /// 处理删除好友请求
    /// </summary>
    public void DeleteFriendReturn()
    {
        if (m_HaoYouWindow == null)
            return;
        // The local dictionary is updated before the list is requested, so a redraw that happens
        // before the answer already leaves the friend out.
        int nId = m_GameSocket.m_haoyouMessage.m_FriendDeleteNode.m_nFriendId;
        m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.Remove(nId);
        questFriendList();
    }
    /// <summary>
    /// 处理拉入黑名单
    /// </summary>
    public void PullBlackReturn()
    {
        if (m_HaoYouWindow == null)
            return;
        PullBlacklistNode pullNode = m_GameSocket.m_haoyouMessage.m_PullBlacklistNode;


        // Copies the reply into a record and moves it between the cached dictionaries.
        // Dictionary.Add throws if the id is already blacklisted; Remove does nothing if the id is
        // not a friend.
        FriendNode.CRequestFriend blackFriend = new FriendNode.CRequestFriend();
        blackFriend.m_bJob = pullNode.nJob;
        blackFriend.m_bOnLine = pullNode.nOnLine;
        blackFriend.m_bType = pullNode.nFlag;
        blackFriend.m_Faction = pullNode.nFaction;
        blackFriend.m_FriendName = pullNode.m_strName;
        blackFriend.m_nFactionId = pullNode.nFactionId;
        blackFriend.m_nFriendID = pullNode.nRoleId;
        blackFriend.m_sFriendLevel = pullNode.nLevel;
        blackFriend.m_sFriendVipLevel = pullNode.nVipLevel;
        m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Black.Add(blackFriend.m_nFriendID, blackFriend);

        m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.Remove(blackFriend.m_nFriendID);

        // Both lists are requested back to back here, without the 0.3 second gap used in
        // initViewData.
        BlackListReuqest();
        questFriendList();
    }
    /// <summary>
    /// 处理刷新好友列表
    /// </summary>
    public void RefreshFriendReturn()
    {
        if (m_HaoYouWindow == null)
            return;
        questFriendList();
    }
    #region
    /// <summary>
    /// 聊天气泡提示（别人发起的聊天请求）
    /// </summary>
    public void Chat_bubble()
    {
        //处于黑白地图中
        if (MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
            return;
        
        // Keeps the message and flags a pending bubble. If the window is open, the flag is cleared
        // again further down.
        haveQipao = true;
        node = m_GameSocket.m_haoyouMessage.m_FriendChatNode;

        if (m_HaoYouWindow == null)
        {
            // Window closed: the chat bubble is shown and the sender is recorded as unseen, once
            // per id.
            n_ChatTips = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/Middle/FriendTip/chatTip").gameObject;
            n_ChatTips.gameObject.SetActive(true);
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
            if ( noSeeTalkIdList.IndexOf(node.m_nFriendId) <0){
                noSeeTalkIdList.Add(node.m_nFriendId);
            }
        }


        // The sender is copied into a friend record so it can be added to the recent-contact list.
        fc = new FriendNode.CRequestFriend();
        fc.m_nFriendID = node.m_nFriendId;
        fc.m_FriendName = node.m_FriendName;
        fc.m_bJob = node.m_bFriendJob;
        fc.m_bType = node.m_bType;    //表示在线
        fc.m_bOnLine = node.m_bOnLine;
        fc.m_sFriendLevel = node.m_sFriendLevel;
        fc.m_sFriendVipLevel = node.m_sVipLevel;
        fc.m_nFactionId = node.m_FactionId;
        fc.m_Faction = node.m_Faction;
        // Type 0 senders are handled on the recent-contact tab and type 1 senders on the friends
        // tab. Any other type only leaves the bubble flag set.
        if (fc.m_bType == 0)
        {
            if (m_CurRecentContactlistInfo.Count == 0)
            {
                m_CurRecentContactlistInfo.Add(fc);
            }
            else
            {
                log.Debug("陌生人数据列表为空，那么加入else循环加入数据判断  ");
                // Linear scan so each sender is added once; the list keeps arrival order.
                bool hashava = false;
                for (int i = 0; i < m_CurRecentContactlistInfo.Count; i++)
                {
                    if (m_CurRecentContactlistInfo[i].m_nFriendID == fc.m_nFriendID)
                    {
                        hashava = true;
                    }
                }
                if (!hashava)
                {
                    m_CurRecentContactlistInfo.Add(fc);
                }
            }
            //不为空 已初始化界面下跳转
            if (m_HaoYouWindow != null)
            {
                haveQipao = false;
                // If the sender is the selected row and the recent tab is showing, the text is
                // simply appended. Otherwise it is stored, the tab is switched, and the sender's
                // row is selected after 0.5 seconds. The bounds checks guard the list indexer.
                if (m_curClickLeftCount >= 0 && m_curClickLeftCount < m_CurLeftlistInfo.Count && m_CurLeftlistInfo[m_curClickLeftCount].m_nFriendID == node.m_nFriendId && MainState == 2)
                {
                    FriendChatReturn();
                }
                else
                {
                    // SaveTalk appends the message just received to its sender's log before the
                    // tab is rebuilt.
                    SaveTalk();         //存储一下上一个人的聊天记录
                    ButtonGroud(2);                    //最近联系人
                    Click_RecentContact_Event();    //获取最近联系人queue窗口 跳转到最近联系人队列窗口
                    RecentContact();                //跳转到最近联系人
                    Invoke("Click_RecentContactInfoList", 0.5f);        //出现点击框
                }
            }
        }

        if (fc.m_bType == 1)
        {
            if (m_HaoYouWindow != null)
            {
                haveQipao = false;
                if (m_curClickLeftCount >= 0 && m_curClickLeftCount < m_CurLeftlistInfo.Count && m_CurLeftlistInfo[m_curClickLeftCount].m_nFriendID == node.m_nFriendId && MainState == 1)
                {
                    FriendChatReturn();
                }
                else
                {
                    SaveTalk();
                    ButtonGroud(1);                    //好友列表
                    // haveQipao was cleared above, so this call reloads the friends tab instead of
                    // going back into chatTip_Event.
                    HaoYouListReuqest();            //获取好友列表 跳转到好友队列窗口     
                    Invoke("Click_RecentContactInfoList", 0.5f);
                }
            }
        }
    }
    /// <summary>
    /// 储存聊天内容
    /// </summary>
    public void SaveTalk()
    {
        // Each entry is the sender name inside a color tag, a newline, the text, and a newline. So
        // one message adds two to GetStringConLine's count, unless the text itself contains
        // newlines.
        FriendChatNode node = m_GameSocket.m_haoyouMessage.m_FriendChatNode;
        string chat = "[ffe600]"+node.m_FriendName + ":[-]\n" + node.m_Chat+"\n";
        int key = node.m_nFriendId;
        if (!m_dicChat.ContainsKey(key))
        {
            m_dicChat.Add(key, chat);
        }
        else
        {
            m_dicChat[node.m_nFriendId] += chat;
        }
    }
    /// <summary>
    /// 聊天气泡提示点击事件
    /// </summary>
    public void chatTip_Event()
    {
        // n_ChatTips is still null if no chat bubble was ever shown, for example when every chat
        // arrived with the window open.
        if (n_ChatTips != null)
        {
            n_ChatTips.SetActive(false);
        }
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
        if (null == m_HaoYouWindow)
        {
            m_HaoYouWindow = LoadResources.GetResourceObject("Windows/FriendPanel/FriendPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_HaoYouWindow);
            if (m_GameSocket == null)
            {
                m_GameSocket = MainScript.m_GameSocket;
            }
            // Fresh window: the friend list is requested now and the blacklist after 0.5 seconds,
            // then the view jumps to the sender.
            questFriendList();
            Invoke("BlackListReuqest", 0.5f);
            chatTip_EventInitData();
        }
        else
        {
            chatTip_EventInitData();
        }
    }

    private void chatTip_EventInitData()
    {
        //没有操作过
        m_HaoYouWindow.SetActive(true);
        // Cleared before HaoYouListReuqest is called below; otherwise that call would route
        // straight back into chatTip_Event.
        haveQipao = false;
        //改变右边字体
        if (node.m_bType == 0)
        {
            // Stranger path: shows recent contacts, selects the sender after 0.5 seconds, and
            // stores the latest message through FriendChatReturn.
            ButtonGroud(2);                    //最近联系人
            Click_RecentContact_Event();    //获取最近联系人队列
            RecentContact();
            Invoke("Click_RecentContactInfoList", 0.5f);
            FriendChatReturn();
        }
        else if (node.m_bType == 1)
        {
            // Friend path: shows the friends tab, then MoreFriendChat folds every queued message
            // from m_listNode into the logs.
            ButtonGroud(1);                    //好友列表
            HaoYouListReuqest();            //获取好友列表 跳转到好友队列窗口     
            Invoke("Click_RecentContactInfoList", 0.5f);
            MoreFriendChat();
        }
    }
    /// <summary>
    /// Selects the last sender's row by its position in m_CurLeftlistInfo after another 0.3 second
    /// wait. This is used for both tabs. If the sender is not in the current list, nothing is
    /// selected.
    /// </summary>
    private void Click_RecentContactInfoList()
    {
        for (int i = 0; i < m_CurLeftlistInfo.Count; i++)
        {
            if (m_CurLeftlistInfo[i].m_nFriendID == node.m_nFriendId)
            {
                StartCoroutine(Click_HaoyouLeftInfoList(i));
                return;
            }
        }
    }
    /// <summary>
    /// Runs after the wait, so a reply may have rebuilt the list in between.
    /// Click_HaoyouLeftInfoList_Event checks the index against the current count.
    /// </summary>
    private IEnumerator Click_HaoyouLeftInfoList(int index)
    {
        yield return new WaitForSeconds(0.3f);
        Click_HaoyouLeftInfoList_Event(index);
    }
    /// <summary>
    /// 处理聊天内容
    /// </summary>
    public void MoreFriendChat()
    {
        // Hides the role panel, then appends every queued message to its sender's log. The queue
        // is not emptied here; Friend_Close clears it.
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo").gameObject.SetActive(false);
         log.Warn("点击气泡后   队列长度  ： " + m_GameSocket.m_haoyouMessage.m_listNode.Count);
        if (m_GameSocket.m_haoyouMessage.m_listNode.Count > 0)
        {
            for (int i = 0; i < m_GameSocket.m_haoyouMessage.m_listNode.Count; i++)
            {
                string chat = "[ffe600]" + m_GameSocket.m_haoyouMessage.m_listNode[i].m_FriendName + ":[-]\n" + m_GameSocket.m_haoyouMessage.m_listNode[i].m_Chat + "\n";
                int key = m_GameSocket.m_haoyouMessage.m_listNode[i].m_nFriendId;
                if (!m_dicChat.ContainsKey(key))
                {
                    m_dicChat.Add(key, chat);
                }
                else
                {
                    m_dicChat[m_GameSocket.m_haoyouMessage.m_listNode[i].m_nFriendId] += chat;
                }
                // The label is redrawn only once some row has been selected. Before that, the text
                // waits in m_dicChat until a row click shows it.
                if (m_CurLeftlistInfo.Count > m_curClickLeftCount && m_curClickLeftCount >= 0)    //聊天信息过来还没有点击好友或者联系人列表 在点击后
                {
                    SetChatCon(key);
                }
            }
        }
    }
    /// <summary>
    /// 处理聊天内容 获得到聊天消息 分配信息到个人
    /// </summary>
    public void FriendChatReturn()
    {
        // Appends the latest message to its sender's log in the same format as SaveTalk.
        if (m_HaoYouWindow == null)
            return;

        FriendChatNode node = m_GameSocket.m_haoyouMessage.m_FriendChatNode;

        string chat = "[ffe600]" + node.m_FriendName + ":[-]\n" + node.m_Chat + "\n";
        int key = node.m_nFriendId;
        if (!m_dicChat.ContainsKey(key))
        {
            m_dicChat.Add(key, chat);
        }
        else
        {
            m_dicChat[node.m_nFriendId] += chat;
        }
        if (m_CurLeftlistInfo.Count > m_curClickLeftCount && m_curClickLeftCount >= 0)    //聊天信息过来还没有点击好友或者联系人列表 在点击后
            SetChatCon(key);
       
    }
    /// <summary>
    /// 处理聊天内容 陌生人的处理 咱们暂时就不处理了吧
    /// </summary>
    public void StrangerChatReturn()
    {
        if (m_HaoYouWindow == null)
            return;
    }
    /// <summary>
    /// 好友滚条列表
    /// </summary>
    public void CreateLeftList(List<FriendNode.CRequestFriend> list)
    {

        // Old rows are destroyed at once, skipping entries whose objects are already gone; Unity's
        // null check covers destroyed objects. The reference list is cleared even when nothing new
        // is drawn.
        for (int i = 0, j = m_LeftListTransform.Count; i < j; i++)
        {
            if (m_LeftListTransform[i] != null && m_LeftListTransform[i].gameObject != null)
            {
                GameObject.DestroyImmediate(m_LeftListTransform[i].gameObject);
            }
        }
        m_LeftListTransform.Clear();

        int number = 0;
        // Leaves the left list empty when there are no entries or no window.
        if (list.Count <= 0 || m_HaoYouWindow == null)
            return;

        // The row prefab is loaded from Resources on every call.
        GameObject m_UISelectionListPrefab = Resources.Load("Windows/FriendPanel/FriendStrangerfriend") as GameObject; 
        Transform m_UISelectionListGrid = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfacefriendList");

        // Two passes: online entries (m_bOnLine 1) first, then offline ones (0); entries with any
        // other value are not drawn. number counts drawn rows, so y = 171 - 90 × number gives 171,
        // 81, -9 and so on.
        for (int i = 0; i < list.Count; i++)
        {
            //显示的是在线好友的 在前边

            if (list[i].m_bOnLine == 1)
            {
                GameObject btnGameObject = Instantiate(m_UISelectionListPrefab) as GameObject;
                btnGameObject.transform.parent = m_UISelectionListGrid;
                btnGameObject.transform.localPosition = new Vector3(0, -90 * number + 171, 0);
                btnGameObject.transform.localScale = Vector3.one;
                btnGameObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnl_02";
                btnGameObject.transform.FindChild("Checkmark").GetComponent<UISprite>().spriteName = "btnl_01";
                btnGameObject.GetComponent<UICheckbox>().radioButtonRoot = btnGameObject.transform.parent;
                btnGameObject.GetComponent<BoxCollider>().enabled = true;
                btnGameObject.transform.FindChild("name").GetComponent<UILabel>().text = list[i].m_FriendName.ToString();
                btnGameObject.transform.FindChild("vocation").GetComponent<UILabel>().text = ConversionState.GetRoleJob((int)list[i].m_bJob);
                // Only online rows show the unread marker.
                if (noSeeTalkIdList.IndexOf(list[i].m_nFriendID) > -1)
                {
                    btnGameObject.transform.FindChild("msg").active = true;
                }
                // The row name and button index use the position in list, not the drawn position.
                // An offline friend at list index 0 drawn third is still named with 0, and
                // Click_HaoyouLeftInfoList_Event relies on this to find both the row and its
                // record.
                btnGameObject.transform.name = "FriendStrangerfriend(Clone)" + i;
                btnGameObject.GetComponent<UIGameButtonMessage>().index = i;     //设置下标      
                m_LeftListTransform.Add(btnGameObject.transform);
                number++;
            }
        }

        //优先显示在线好友
        for (int i = 0; i < list.Count; i++)
        {

            //显示的离线好先在后
            if (list[i].m_bOnLine == 0)
            {
                GameObject btnGameObject = Instantiate(m_UISelectionListPrefab) as GameObject;
                btnGameObject.transform.parent = m_UISelectionListGrid;
                btnGameObject.transform.localPosition = new Vector3(0, -90 * number + 171, 0);
                btnGameObject.transform.localScale = Vector3.one;
                btnGameObject.transform.FindChild("name").GetComponent<UILabel>().text = list[i].m_FriendName.ToString();
                btnGameObject.transform.FindChild("vocation").GetComponent<UILabel>().text = ConversionState.GetRoleJob((int)list[i].m_bJob);
                btnGameObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btnl_03";
                btnGameObject.transform.FindChild("Checkmark").GetComponent<UISprite>().spriteName = "btnl_03";
                // Offline rows overwrite the plain texts set just above with color-tagged
                // versions.
                btnGameObject.transform.FindChild("name").GetComponent<UILabel>().text = "[969696]" + list[i].m_FriendName.ToString();
                btnGameObject.transform.FindChild("vocation").GetComponent<UILabel>().text = "[969696]" + ConversionState.GetRoleJob((int)list[i].m_bJob);
                btnGameObject.GetComponent<UIGameButtonMessage>().index = i;            //设置下标 也判定点击事件。判定哪个对象被点击
                btnGameObject.transform.name = "FriendStrangerfriend(Clone)" + i;

                m_LeftListTransform.Add(btnGameObject.transform);
                number++;
            }
        }
        // Scrolls the list back to its start after the rebuild.
        m_UISelectionListGrid.GetComponent<UIDraggablePanel>().ResetPosition();
    }
    /// <summary>
    /// 根据职业获得头像
    /// </summary>
    /// <param name="job"></param>
    /// <returns></returns>
    private string GetRoleHeadName(int job)
    {
        // Jobs 1 to 4 map to their head sprites; any other job gives an empty sprite name.
        string spriteName = string.Empty;
        switch (job)
        {
            case 1:
                spriteName = "head1001";
                break;
            case 2:
                spriteName = "head2001";
                break;
            case 3:
                spriteName = "head3001";
                break;
            case 4:
                spriteName = "head4001";
                break;
            default:
                break;
        }
        return spriteName;
    }
    /// <summary>
    /// 设置显示的聊天信息
    /// </summary>
    /// <param name="id"></param>
    private void SetChatCon(int id)
    {
        // More than m_nMaxChatCount (12) newlines anchors the label at its bottom at y -280;
        // otherwise it is anchored at the top at y 77. Six messages give 12 newlines and stay
        // top-anchored; a seventh makes 14 and switches to the bottom.
        if (m_dicChat.ContainsKey(id))
        {
            if (GetStringConLine(m_dicChat[id]) > m_nMaxChatCount)
            {
                m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().pivot = UIWidget.Pivot.BottomLeft;
                m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").transform.localPosition = new Vector3(-257, -280, 0);
            }
            else
            {
                m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().pivot = UIWidget.Pivot.TopLeft;
                m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").transform.localPosition = new Vector3(-257, 77, 0);
            }
            //设置聊天内容
            m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().text = m_dicChat[id];
        }
        else
        {
            // No log for this id yet: the label is cleared and top-anchored, and its position is
            // left as it was.
            m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().pivot = UIWidget.Pivot.TopLeft;
            m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().text = string.Empty;
        }
    }
    /// <summary>
    /// 获取一个字符串的行数
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    private int GetStringConLine(string text)
    {
        // Counts newline characters only, so lines wrapped by the label are not counted. An empty
        // string gives 0.
        int index = 0;
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i].ToString() == "\n")
            {
                index++;
            }
        }
        return index;
    }
    /// <summary>
    /// 聊天信息移除
    /// </summary>
    public void ChatWindowrestore()
    {
        // Clears the label and moves it to y 70. The pivot stays as SetChatCon last set it.
        GameObject obj = m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().gameObject;
        obj.transform.localPosition = new Vector3(-257, 70, 0);
        obj.GetComponent<UILabel>().text = string.Empty;
    }
    /// <summary>
    /// 左边按钮点击事件如果聊天信息过来没有点过按钮 如何有按钮呢
    /// </summary>
    public void Click_FriendList_Event()
    {
        ReturnFriendList();
    }
    private void ReturnFriendList()
    {
        // Switching to the friends tab clears the selection, so sending and chat redraws need a
        // new row click. It also enables the send button, empties the label and rebuilds the list.
        if (m_HaoYouWindow != null)
        {
            MainState = 1;
            m_curClickLeftCount = -1;
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton").GetComponent<BoxCollider>().enabled = true;
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton/ContactInterfaceSendButtonBackground").GetComponent<UISprite>().spriteName = "btns_01";
            ChatWindowrestore();
            ClickFriendList();
        }
    }
    /// <summary>
    /// 处理好友列表请求 窗口弹出的打开actice
    /// </summary>
    public void ClickFriendList()
    {
        ///先关闭聊天对象界面在这里关闭的好友面板
        if (m_HaoYouWindow != null)
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo").gameObject.SetActive(false);
        }
        //从数据中存储好友列表
        List<FriendNode.CRequestFriend> listfriend = new List<FriendNode.CRequestFriend>();
        // Copies the cached friend dictionary into a new list in the dictionary's enumeration
        // order. The drawn order then comes from CreateLeftList's online-first passes.
        foreach (FriendNode.CRequestFriend f in m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.Values)
        {
            listfriend.Add(f);
        }
        m_CurLeftlistInfo = listfriend;
        CreateLeftList(m_CurLeftlistInfo);      //滚条好友列表
        ButtleEvent_SetActive();

        // ButtleEvent_SetActive has just hidden every action group; the friend actions and info
        // come back only when there is at least one friend.
        if (m_CurLeftlistInfo.Count > 0)
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(true);
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/Event/Friend").gameObject.SetActive(true);
        }
        else
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(false);
            m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().text = string.Empty;
        }
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Friend").gameObject.SetActive(true);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Black").gameObject.SetActive(false);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Recent").gameObject.SetActive(false);
        // The counter shows count/50, for example 7/50. The 50 appears only in this text.
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Friend/Des").GetComponent<UILabel>().text = "[-]好友上限: [ffe600]"+ m_CurLeftlistInfo.Count+"/"+50;
        m_HaoYouWindow.transform.FindChild("ContactInterface/hy_stamp_01").gameObject.SetActive(false);
        
    }
    /// <summary>
    /// 处理左边列表点击 index为配置好的左边列表中的index
    /// </summary>
    /// <param name="index"></param>
    private void Click_HaoyouLeftInfoList_Event(int index)
    {
        // index is the list position that CreateLeftList stored in the row name and the button.
        // Indexes at or past the count are ignored.
        if (m_CurLeftlistInfo.Count <= index)
        {
            return;
        }

        FriendNode.CRequestFriend node = m_CurLeftlistInfo[index];

        //点击列表的头部移除表示新消息的符号
        GameObject left = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfacefriendList").gameObject;
        // Clears the row's unread marker and removes the id from the unseen list.
        left.transform.Find("FriendStrangerfriend(Clone)" + index+"/msg").active = false;
        if (noSeeTalkIdList.IndexOf(node.m_nFriendID) > -1)
        {
            noSeeTalkIdList.Remove(node.m_nFriendID);
        }
        if (m_LeftListTransform != null)
        {
            // Finds the row by stripping the shared name prefix and comparing the rest with the
            // index as text, then checks its checkbox so the radio group selects it.
            Transform tr = m_LeftListTransform.Find((item) => 
            {
                return item.name.Replace("FriendStrangerfriend(Clone)", string.Empty) == index + string.Empty;
            });
            if (tr != null)
            {
                tr.GetComponent<UICheckbox>().isChecked = true;
            }
        }
          
        Transform obj = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info");
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo").gameObject.SetActive(true);
        // Offline contacts have their level hidden; online ones show it.
        if (node.m_bOnLine == 0)
        {
            obj.FindChild("Level").GetComponent<UILabel>().gameObject.SetActive(false);
            obj.FindChild("LevelValue").GetComponent<UILabel>().gameObject.SetActive(false);
        }
        else if (node.m_bOnLine == 1)
        {
            obj.FindChild("LevelValue").GetComponent<UILabel>().text = node.m_sFriendLevel.ToString();
            obj.FindChild("Level").GetComponent<UILabel>().gameObject.SetActive(true);
            obj.FindChild("LevelValue").GetComponent<UILabel>().gameObject.SetActive(true);
        }
        obj.FindChild("head").GetComponent<UISprite>().spriteName = GetRoleHeadName((int)node.m_bJob);
        obj.FindChild("name").GetComponent<UILabel>().text = node.m_FriendName;
        obj.FindChild("vip").GetComponent<UILabel>().text = "Vip" + node.m_sFriendVipLevel.ToString();
        // This selection is what the send, delete, blacklist and add actions read.
        m_curClickLeftCount = index;
        // Blacklisted contacts do not get their chat log drawn.
        if (m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Black.ContainsKey(m_CurLeftlistInfo[index].m_nFriendID))
        {
        }
        else
        {
            SetChatCon(m_CurLeftlistInfo[index].m_nFriendID);
        }
    }
    /// <summary>
    /// 左侧黑名单按钮事件
    /// </summary>
    private void Click_BlackList_Event()
    {
        // Blacklist tab: clears the selection and disables the send button with the btns_02
        // sprite. The list is drawn now and again after 0.2 seconds through OpenHaoYouWindows,
        // which takes the blacklist branch for MainState 3.
        MainState = 3;
        m_curClickLeftCount = -1;
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton").GetComponent<BoxCollider>().enabled = false;
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton/ContactInterfaceSendButtonBackground").GetComponent<UISprite>().spriteName = "btns_02";
        Invoke("OpenHaoYouWindows", 0.2f);
        BlackListReturn();
    }
    /// <summary>
    /// 处理黑名单
    /// </summary>
    public void BlackListReturn()
    {
        //关闭右边的界黑名单
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo").gameObject.SetActive(false);
        // ButtonGroud(3) also sets MainState to 3.
        ButtonGroud(3);
        List<FriendNode.CRequestFriend> listfriend = new List<FriendNode.CRequestFriend>();
        foreach (FriendNode.CRequestFriend f in m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Black.Values)
        {
            listfriend.Add(f);
        }
        // A new list built from the cached blacklist dictionary, so later edits to it do not touch
        // the cache.
        m_CurLeftlistInfo = listfriend;
        CreateLeftList(m_CurLeftlistInfo);        
        ButtleEvent_SetActive();

        if (m_CurLeftlistInfo.Count > 0)
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/Event/Black").gameObject.SetActive(true);
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(true);
        }
        else
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(false);
        }

        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Friend").gameObject.SetActive(false);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Recent").gameObject.SetActive(false);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Black").gameObject.SetActive(true);
        m_HaoYouWindow.transform.FindChild("ContactInterface/hy_stamp_01").gameObject.SetActive(true);
        // The counter shows count/20, for example 3/20.
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Black/Des").GetComponent<UILabel>().text = "黑名单上限: [ffe600]" + (m_CurLeftlistInfo.Count)+"/20";
        GameObject obj = m_HaoYouWindow.transform.FindChild("ContactInterface/Panel").gameObject;
        obj.transform.FindChild("ContactInterfacePromptLabel").GetComponent<UILabel>().text = string.Empty;
    }
    /// <summary>
    /// 左侧最近联系人绑定事件 
    /// </summary>
    private void Click_RecentContact_Event()
    {
        //由左侧的最近联系人主动点击激发的 远程的该函数已实现
        MainState = 2;
        // Recent tab: resets the selection and label, rebuilds the list, re-enables the send
        // button (with null checks around the sprite lookup), and keeps the role panel hidden
        // until a row is clicked.
        m_curClickLeftCount = -1;
        ChatWindowrestore();
        RecentContact();
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton").GetComponent<BoxCollider>().enabled = true;
        Transform obj = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceSendButton/ContactInterfaceSendButtonBackground");
        if (obj!=null)
        {
            UISprite spr = obj.GetComponent<UISprite>();
            if (spr!=null)
            {
                spr.spriteName = "btns_01";
            }
        }
        //关闭角色之前的状态
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo").gameObject.SetActive(false);
    }
    /// <summary>
    /// 接受新聊天的时候插入新的聊天信息
    /// </summary>
    public void RecentContact()
    {
        ChatWindowrestore();
        // Loops over a copy so entries can be removed from the list inside the loop. Anyone now
        // blacklisted or now a friend is dropped.
        foreach (FriendNode.CRequestFriend node in m_CurRecentContactlistInfo.ToArray())
        {
            if(m_GameSocket.m_haoyouMessage.m_frienndNode. m_CRequestFriend_Black.ContainsKey(node.m_nFriendID)){
                m_CurRecentContactlistInfo.Remove(node);
            }
            if (m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Friend.ContainsKey(node.m_nFriendID))
            {
                m_CurRecentContactlistInfo.Remove(node);
            }
        }
        // Assigns the same list object, so while this tab is shown m_CurLeftlistInfo and
        // m_CurRecentContactlistInfo are one list. FriendStranger_Clear_Event's Clear therefore
        // empties both until another tab assigns a new list.
        m_CurLeftlistInfo = m_CurRecentContactlistInfo ;
        CreateLeftList(m_CurLeftlistInfo);       
        ButtleEvent_SetActive();
        if (m_CurRecentContactlistInfo.Count > 0)
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/Event/Recent").gameObject.SetActive(true);
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(true);
        }
        else
        {
            m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/info").gameObject.SetActive(false);
            m_HaoYouWindow.transform.FindChild("ContactInterface/Panel/ContactInterfacePromptLabel").GetComponent<UILabel>().text = string.Empty;
        }
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Friend").gameObject.SetActive(false);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Black").gameObject.SetActive(false);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ButtleEvent/Recent").gameObject.SetActive(true);
        m_HaoYouWindow.transform.FindChild("ContactInterface/hy_stamp_01").gameObject.SetActive(false);
    }
    /// <summary>
    /// 让事件激活前把要激活物体之前
    /// 的都关闭
    /// </summary>
    private void ButtleEvent_SetActive()
    {
        // Hides every child of the Event node so each tab can then show only its own action group.
        Transform obj = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceRoleInfo/Event");
        for (int i = 0; i < obj.childCount; i++)
        {
            obj.GetChild(i).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 移除黑名单
    /// </summary>
    private void RemoveBlack_Event()
    {
        // Sends only when a row is selected. The local list changes when the answer reaches
        // RemoveBlackReturn.
        if (m_curClickLeftCount >= 0)
        {
            FriendNode.CRequestFriend node = m_CurLeftlistInfo[m_curClickLeftCount];
            
            OutBlackList_Request(node.m_nFriendID);
        }
    }
    /// <summary>
    /// 拉黑
    /// </summary>
    private void IntoBlack_Event()
    {
        // The string passed to the confirm window matches the name of the public method
        // PushBlack_Request below.
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否要将好友拉黑！", "PushBlack_Request",false);
    }
    /// <summary>
    /// Sends the blacklist request for the selected row and redraws the current tab after 0.3
    /// seconds.
    /// </summary>
    public void PushBlack_Request()
    {
        if (m_curClickLeftCount >= 0)
        {
            FriendNode.CRequestFriend node = m_CurLeftlistInfo[m_curClickLeftCount];
            PullIn_BlackList_Request(node.m_nFriendID);
            Invoke("OpenHaoYouWindows", 0.3f);
        }
    }
    /// <summary>
    /// 删除
    /// </summary>
    private void DeleteBlack_Event()
    {
        // The string passed to the confirm window matches the name of the public method
        // Delete_Request below.
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否要将好友删除！", "Delete_Request",false);
    }
    public void Delete_Request()
    {
        if (m_curClickLeftCount >= 0)
        {
            // Sends the delete for the selected row. The list changes when DeleteFriendReturn
            // handles the answer.
            FriendNode.CRequestFriend node = m_CurLeftlistInfo[m_curClickLeftCount];
            DeleteHaoYou_Request(node.m_nFriendID);
        }
    }
    /// <summary>
    /// 加为好友
    /// </summary>
    private void AddFriend_Event()
    {
        // Applies to add the selected contact, sending both its id and its name.
        FriendNode.CRequestFriend node = m_CurLeftlistInfo[m_curClickLeftCount];

        ApplyHaoYou_Request(node.m_nFriendID, node.m_FriendName);
    }
    /// <summary>
    /// 随机好友   不是索要随机好友 是已经获取到的好友点击激发加好友的窗口
    /// </summary>
    private void RandomFriend_Event()
    {
        // Shows the cached strangers right away if any were received. A new batch is requested
        // only when the cooldown allows, and sending it starts the cooldown.
        FriendRandomContainer node = m_GameSocket.m_haoyouMessage.m_FriendRandomContainerNode;
        if (node != null)
        {
            OpenRandomFriendList();
        }
        if (RefreshState)
        {
            RefreshState = false;
            Stranger_Request();
        }
    }
    //添加好友
    private void Friend_Add_Event()
    {
        //输入框变白
        if(m_HaoYouWindow.transform.FindChild("AddInterface/AddInterfaceInput").GetComponent<UIInput>()!=null)
        {
            // Empties the input box each time the add panel opens.
            m_HaoYouWindow.transform.FindChild("AddInterface/AddInterfaceInput").GetComponent<UIInput>().text = string.Empty;
        }
        // Shown by moving it to z -30; Friend_Add_Close_Event hides it by moving it to y 1000.
        m_HaoYouWindow.transform.FindChild("AddInterface").localPosition = new Vector3(0, 0, -30);
    }
    private void Friend_Add_Close_Event()
    {
        m_HaoYouWindow.transform.FindChild("AddInterface").localPosition = new Vector3(0, 1000, 0);
    }
    /// <summary>
    /// 关闭右边窗口
    /// </summary>
    private void Click_CloseFriend_Event()
    {
        // Both side panels are moved away rather than deactivated.
        m_HaoYouWindow.transform.FindChild("AddFriendList").localPosition = new Vector3(0, 1000, -100);
        m_HaoYouWindow.transform.FindChild("FriendList").localPosition = new Vector3(0, 1000, -100);
        // The window was opened only for applications, so it is destroyed as a whole here.
        if (!addHasView)
        {
            addHasView = true;
            Friend_Close();
        }
    }
    /// <summary>
    /// 随机添加好友  添加公会好友
    /// </summary>
    /// <param name="index"></param>
    private void Click_RandomAddFriend_Event(int index)
    {
        FriendRandomContainer node = m_GameSocket.m_haoyouMessage.m_FriendRandomContainerNode;
        // index is the list index that OpenRandomFriendList stored on the Add button.
        ApplyHaoYou_Request(node.m_RandomFriendList[index].m_nPlayID, node.m_RandomFriendList[index].m_PlayName);
    }

    /// <summary>
    /// 随机添加刷新
    /// </summary>
    private void Click_RefresRandomFriend_Event()
    {
        // The button is switched to the btns_02 sprite even when the cooldown is still running and
        // no request is sent.
        m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Background").GetComponent<UISprite>().spriteName = "btns_02";
        m_HaoYouWindow.transform.FindChild("AddFriendList/Refresh/Label").GetComponent<UILabel>().text = "[969696]刷新";
        if (RefreshState)
        {
            RefreshState = false;
            Stranger_Request();
        }
    }

    /// <summary>
    /// 添加好友界面事件
    /// </summary>
    /// <param name="index"></param>
    private void Click_OkAddFriend_Event(int index)
    {
        // index is the dictionary key that ApplyAddFriendReturn stored on the button. An unknown
        // key does nothing.
        if (!m_GameSocket.m_haoyouMessage.m_dicFriendNode.ContainsKey(index))
        {
            return;
        }
        int nUserId = m_GameSocket.m_haoyouMessage.m_dicFriendNode[index].m_nUserId;
        ApplyHaoYou_Request(nUserId, (byte)1);
        // The entry is removed locally at once and the panel redrawn without it.
        m_GameSocket.m_haoyouMessage.m_dicFriendNode.Remove(index);
        ApplyAddFriendReturn();
        AfterAddFriendHandle();
    }
    /// <summary>
    /// 处理添加好友的残留
    /// </summary>
    private void AfterAddFriendHandle()
    {
        // Once no applications are left, the panel closes after 0.3 seconds.
        if(m_GameSocket.m_haoyouMessage.m_dicFriendNode.Count==0)
        {
            Invoke("Click_CloseFriend_Event",0.3f);
        }
    }

    private void Click_ChanelAddFriend_Event(int index)
    {
        if (!m_GameSocket.m_haoyouMessage.m_dicFriendNode.ContainsKey(index))
        {
            return;
        }
        int nUserId = m_GameSocket.m_haoyouMessage.m_dicFriendNode[index].m_nUserId;
        // Same as accepting, but sends the byte 0.
        ApplyHaoYou_Request(nUserId, (byte)0);
        m_GameSocket.m_haoyouMessage.m_dicFriendNode.Remove(index);
        ApplyAddFriendReturn();

        AfterAddFriendHandle();
    }
    /// <summary>
    /// 确定添加好友
    /// </summary>
    private void FriendList_Add_Event()
    {
        // An empty input only shows a floating tip. Otherwise the application goes out by name
        // alone, with id 0.
        string inputStr = m_HaoYouWindow.transform.FindChild("AddInterface/AddInterfaceInput").GetComponent<UIInput>().text;
        if (inputStr == string.Empty)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("添加好友名字不能为空", new Vector3(0, 0, -0.1f));
            return;
        }
        Friend_Add_Close_Event();
        ApplyHaoYou_Request(0, inputStr);
    }
    /// <summary>
    /// 点击关闭
    /// </summary>
    private void Friend_Close()
    {
        //清空聊天数据
        m_GameSocket.m_haoyouMessage.m_listNode.Clear();
        //清理状态
        m_GameSocket.m_haoyouMessage.m_frienndNode.list_type = 0;
        // The rows were parented under the window, so only the references are dropped here.
        // m_dicChat and the recent contacts are kept for the next open.
        m_LeftListTransform.Clear();
        LoadResources.DestoryObject(m_HaoYouWindow);
        m_HaoYouWindow = null;
    }

    /// <summary>
    /// 快速添加好友并且删除
    /// </summary>
    /// <param name="addObject"></param>
    private void RandomRefreshFriend_Add_Event(GameObject addObject)
    {
        // The clicked button's index picks the stranger from the cached random list.
        if (addObject != null && addObject.GetComponent<UIGameButtonMessage>() != null)
        {
            int index = addObject.GetComponent<UIGameButtonMessage>().index;
            int pId = m_GameSocket.m_haoyouMessage.m_FriendRandomContainerNode.m_RandomFriendList[index].m_nPlayID;
            string playName = m_GameSocket.m_haoyouMessage.m_FriendRandomContainerNode.m_RandomFriendList[index].m_PlayName;
            ApplyHaoYou_Request(pId, playName);
            // The button is disabled and relabelled so the same stranger cannot be applied to
            // twice from this row.
            addObject.GetComponent<BoxCollider>().enabled = false;
            addObject.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "btns_02";
            addObject.transform.FindChild("Label").GetComponent<UILabel>().text = "已添加";
        }
    }
    /// <summary>
    /// 发送消息
    /// </summary>
    private void FriendStranger_Send_Event()
    {
        //定义通过发送btn找到父类输入文本id 发送文本，根据起始id获得终点位置
        string inputStr = m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceInput").GetComponent<UIInput>().text;
        if (inputStr == string.Empty)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("发送的内容不能为空！", new Vector3(0, 0, -0.1f));
            return;
        }
        // Sending needs a selected row within the current list; otherwise a failure tip is shown.
        if (m_CurLeftlistInfo.Count <= m_curClickLeftCount || m_curClickLeftCount < 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("没有发送成功", new Vector3(0, 0, -0.1f));
            return;
        }
        //这里 只有一个
        int nId1 = m_CurLeftlistInfo[m_curClickLeftCount].m_nFriendID;
        Chat_HaoYou_Request(nId1, inputStr);
        m_HaoYouWindow.transform.FindChild("ContactInterface/ContactInterfaceInput").GetComponent<UIInput>().text = string.Empty;
        // The player's own line uses the role name from the socket's role data, in the same format
        // as incoming messages, and is added to the receiver's log.
        inputStr = "[ffe600]"+m_GameSocket.m_roleMessage.m_roleInfoNode.sRoleName + ":[-]\n" + inputStr + "\n";


        if (!m_dicChat.ContainsKey(nId1))
        {
            m_dicChat.Add(nId1, inputStr);
        }
        else
        {
            m_dicChat[nId1] += inputStr;
        }
        SetChatCon(nId1);
    }
    /// <summary>
    /// 清空最近联系人的队列
    /// </summary>
    public void FriendStranger_Clear_Event()
    {
        // Empties the recent contacts and redraws that tab.
        m_CurRecentContactlistInfo.Clear();
        Click_RecentContact_Event();
    }
    /// <summary>
    /// 底部按钮条 最近联系人in
    /// </summary>
    /// <param name="index"></param>
    public void ButtonGroud(int index)
    {
        // Sets MainState and checks only the matching bottom checkbox. An index other than 1 to 3
        // changes nothing. It needs the window to exist.
        GameObject obj = m_HaoYouWindow.transform.FindChild("FriendChatBackGround").gameObject;
        GameObject objButtonCheck = obj.transform.FindChild("CheckButton").gameObject;


        #region  按钮标记
        if (index == 1)
        {
            MainState = 1;
            objButtonCheck.transform.FindChild("FriChatBaGrdFriendCheck").GetComponent<UICheckbox>().isChecked = true;
            objButtonCheck.transform.FindChild("FriChatBaGrdContactCheck").GetComponent<UICheckbox>().isChecked = false;
            objButtonCheck.transform.FindChild("FriChatBaGrdBlackCheck").GetComponent<UICheckbox>().isChecked = false;
            
        }
        if (index == 2)
        {
            MainState = 2;
            objButtonCheck.transform.FindChild("FriChatBaGrdFriendCheck").GetComponent<UICheckbox>().isChecked = false;
            objButtonCheck.transform.FindChild("FriChatBaGrdContactCheck").GetComponent<UICheckbox>().isChecked = true;
            objButtonCheck.transform.FindChild("FriChatBaGrdBlackCheck").GetComponent<UICheckbox>().isChecked = false;
            
        }
        if (index == 3)
        {
            MainState = 3;
            objButtonCheck.transform.FindChild("FriChatBaGrdFriendCheck").GetComponent<UICheckbox>().isChecked = false;
            objButtonCheck.transform.FindChild("FriChatBaGrdContactCheck").GetComponent<UICheckbox>().isChecked = false;
            objButtonCheck.transform.FindChild("FriChatBaGrdBlackCheck").GetComponent<UICheckbox>().isChecked = true;
            
        }
        #endregion
    }
    /// <summary>
    /// 接受数据
    /// </summary>
    /// <param name="state"></param>
    public void ReceiveData(ReceiveState state)
    {
        // Each reply state goes to one handler that reads its data from
        // m_GameSocket.m_haoyouMessage. States not listed are ignored.
        switch (state)
        {
            case ReceiveState.NewFriend:        //黑名单列表存储到 m_GameSocket.m_haoyouMessage.m_frienndNode.m_CRequestFriend_Black
                ApplyAdd_bubble();
                break;
            case ReceiveState.ChatTip:
                log.Debug("case ReceiveState.ChatTip  :   ");
                Chat_bubble();
                break;
            case ReceiveState.Apply_Haoyou:
                ApplyAddFriendReturn();
                break;
            case ReceiveState.HaoYouInit:
                OpenHaoYouWindows();
                break;
            case ReceiveState.Agree_refuse:
                ConsentRefuseAddFriend();
                break;
            case ReceiveState.Random_HaoYou:
                OpenRandomFriendList();
                break;
            case ReceiveState.Delete_HaoYou:
                DeleteFriendReturn();
                break;
            case ReceiveState.PullIn_BlackList:
                PullBlackReturn();
                break;
            case ReceiveState.Out_BlackList:
                RemoveBlackReturn();
                break;
            case ReceiveState.Refurbish_HaoYou:
                RefreshFriendReturn();
                break;
            case ReceiveState.StrangerChat:
                StrangerChatReturn();
                break;
        }
    }
    #endregion
}
