//---------------------------------------------------------------------------
// 主要用途：UIGameChatHandle类, 游戏聊天界面类
//---------------------------------------------------------------------------
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Chat window controller. OpenChatWindow loads or reuses the ChatPanel, picks a channel and draws
/// the history through ChatUIShow. Chat_Send_Event sends the typed text to the world sender, the
/// school sender or the "//" command sender, then starts a per-channel cooldown coroutine that
/// updates the shared output button. The field m_chatSendWay is read by the coroutines, both button
/// helpers and ChatUIShow, so switching channels during a cooldown changes which counter the button
/// shows. Most methods find their UI by GameObject.Find paths and so need the ChatPanel to be
/// present.
/// </summary>
public class UIGameChatHandle : MonoBehaviour {

    // 通讯类
    public GameSocket       m_GameSocket;
    // 聊天窗体
    GameObject              m_chatWindow;
    // 聊天频道选择面板
    GameObject              m_ChatChoosePane;
    // 发言时间间隔
    const int               CHAT_LIMIT_TIME = 6;
    // 定义发言时间间隔
    int                     m_worldColdDown;
    /// <summary>
    /// Both counters hold seconds remaining, with 0 meaning free. Each send sets one of them to
    /// CHAT_LIMIT_TIME, and its coroutine lowers it once per second.
    /// </summary>
    int                     m_schoolColdDown;
    // 1: 世界频道 2: 门派频道
    int                     m_chatSendWay = 1;
    // 倒计时
    float m_fCountdown = -1;

	// Use this for initialization
	void Start () {
        // The send methods and OpenChatWindow use this socket, so Start must run before any of
        // them.
        m_GameSocket = MainScript.m_GameSocket;

    }

    // Update is called once per frame
    void Update()
    {
        // The -0.5 threshold separates the idle value -1 from a running count that starts at 0.
        // For example, it goes 0, 0.3, 0.7, 1.05 frame by frame, then resets to -1 and the lock
        // ends.
        if (m_fCountdown > -0.5f)
        {
            m_fCountdown += Time.deltaTime;
            if (m_fCountdown > 1.0f)
            { 
                m_fCountdown = -1; 
            }
        }
    }
    public void OpenChatWindow()
    {
        // The window is created once and kept until Chat_Close_Event destroys it, so later opens
        // reuse it.
        if (m_chatWindow == null)
        {
            m_chatWindow = LoadResources.GetResourceObject("Windows/ChatPanel",
                                (MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)")));
            m_chatWindow.transform.localPosition = new Vector3(0, 0, -10);
        }

        // In ladder mode the window is not registered as the current UI. It is moved under the
        // ladder UI manager and placed at z -5 instead.
        if(!Tianti_UITiantiHandle.instance.isTianti)
        {
            MainScript.SetCurOpenUI(m_chatWindow);
        }
        else
        {
            m_chatWindow.transform.parent = Tianti_UITiantiHandle.instance.m_UIManager.transform;
            m_chatWindow.transform.localPosition = new Vector3(0, 0, -5);
        }

        // Only the world counter is checked here. ResetInputBtn below recomputes the button for
        // whichever channel is active.
        if (m_worldColdDown > 0)
        {
            EnableInputBtn(false);
        }
        bool isBlackAndWhite = MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap();
        // The channel is forced back to world when the role has no school name, on the
        // black-and-white map, or in ladder mode. Otherwise the last chosen channel carries over
        // between opens.
        if (String.IsNullOrEmpty(m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName)
            || isBlackAndWhite
            || Tianti_UITiantiHandle.instance.isTianti)
        {
            //禁止门派聊天
            m_chatSendWay = 1;
        }
        // The label mirrors m_chatSendWay. The path lookup only succeeds while the ChatPanel is
        // present in the scene.
        UILabel label = (GameObject.Find("ChatPanel/Interface/ChooseButton/Label")).GetComponent<UILabel>();
        if (m_chatSendWay == 1)
        {
            label.text = "世  界";
        }
        else if (m_chatSendWay == 2)
        {
            label.text = "门  派";
        }
        ResetInputBtn();
        ChatUIShow();
    }

    // 选择聊天频道按钮
    public void Chat_Button_Event()
    {
        // 黑白决不能点击
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().CheckBlackAndWhite())
        {
            return;
        }
        // 如果没有门派，不可点击
        if (String.IsNullOrEmpty(m_GameSocket.m_roleMessage.m_roleInfoNode.schoolName))
        {
            return;
        }
        if (Tianti_UITiantiHandle.instance.isTianti)
        {
            return;
        }
        Debug.Log("Chat_Button_Event");
        // Toggles the channel picker. If a clone named ChatChoosePane(Clone) exists, the one held
        // in m_ChatChoosePane is destroyed. Otherwise a new one is loaded under the anchor,
        // positioned, then reparented into the chat window.
        GameObject ChatChooseObj = GameObject.Find("ChatChoosePane(Clone)");
        if (ChatChooseObj == null)
        {
            m_ChatChoosePane = LoadResources.GetResourceObject("Windows/ChatChoosePane",
                MainScript.GetAnchor.transform);
            m_ChatChoosePane.transform.localPosition = new Vector3(-1.016998f, -37.71704f, -50);
            m_ChatChoosePane.transform.parent = m_chatWindow.transform;
        }
        else
        {
            LoadResources.DestoryObject(m_ChatChoosePane);
            m_ChatChoosePane = null;
        }
    }

    /// <summary>
    /// Called with 1 for world or 2 for school. Any other index leaves the channel unchanged but
    /// still closes the picker and refreshes the button and the history.
    /// </summary>
    public void Chat_ChooseButton_Event(int index)
    {
        Debug.Log("index:" + index);
        UISlicedSprite schoolButton = (GameObject.Find("ChatPanel/FrameChoose/SchoolButton/Background")).GetComponent<UISlicedSprite>();
        UISlicedSprite worldButton = (GameObject.Find("ChatPanel/FrameChoose/WorldButton/Background")).GetComponent<UISlicedSprite>();
        UILabel label = (GameObject.Find("ChatPanel/Interface/ChooseButton/Label")).GetComponent<UILabel>();
        if (m_ChatChoosePane != null)
        {
            LoadResources.DestoryObject(m_ChatChoosePane);
            m_ChatChoosePane = null;
        }
        if (index == 1)
        {
            m_chatSendWay = 1;
            label.text = "世  界";
        }
        else if (index == 2)
        {
            m_chatSendWay = 2;
            label.text = "门  派";
        }
        ResetInputBtn();
        ChatUIShow();
    }

    // 发送消息按钮
    public void Chat_Send_Event()
    {
        UILabel inputLabel = (GameObject.Find("ChatPanel/Interface/Input/Label")).GetComponent<UILabel>();

        string strMsg = inputLabel.text;
        // Only trailing spaces are removed. Input made only of spaces becomes empty, shows a tip,
        // and returns before any send or cooldown.
        strMsg = strMsg.TrimEnd(' ');
        if (strMsg.Length == 0)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("输入内容不能为空", new Vector3(0.0f, 0.0f, -0.1f));
            return;
        }
        // The input is cleared before sending.
        inputLabel.text = string.Empty;

        bool isGMCommand = false;

        // For example, "//kick" (length 6) becomes the command "kick". A bare "//" (length 2)
        // fails the check and is sent as ordinary chat after filtering.
        if (strMsg.Length > 2 && strMsg[0] == '/' && strMsg[1] == '/')
        {
            isGMCommand = true;
        }

        if (!isGMCommand)
        {
            // Only ordinary chat passes through ConversionState.GetValidWords; commands are sent
            // unfiltered.
            strMsg = ConversionState.GetValidWords(strMsg);

            if (m_chatSendWay == 1)
            {
                SendWorldChatMsg(strMsg);
            }
            else if (m_chatSendWay == 2)
            {
                SendMenpaiChatMsg(strMsg);
            }
        }
        else
        {
            strMsg = strMsg.Substring(2);

            if (strMsg.Length != 0)
            {
                Debug.LogWarning("发送GM命令:" + strMsg);

                SendGMCommandMsg(strMsg);
            }
        }

        // The cooldown is charged after every send, commands included, and always to the active
        // channel. A command typed while on world therefore starts the world cooldown.
        if (m_chatSendWay == 2)
        {
            //设置冷却时间
            m_schoolColdDown = CHAT_LIMIT_TIME;
            // Each send starts a fresh coroutine that reads the counter just set to 6.
            StartCoroutine(SchoolChatSetTime());
        }
        else
        {
            //设置冷却时间
            m_worldColdDown = CHAT_LIMIT_TIME;
            StartCoroutine(FriendChatSetTime());
        }
        // The button is disabled at once, and its label shows the active channel's counter.
        EnableInputBtn(false);
    }

    /// <summary>
    /// 世界聊天冷却计时器
    /// </summary>
    IEnumerator FriendChatSetTime()
    {
        // The loop bound is read once from the starting value, and each pass lowers the shared
        // field before checking it. Starting from 6, the passes give 5, 4, 3, 2 and 1, each
        // followed by a one-second wait. The sixth pass reaches 0 and re-enables the button
        // without waiting, so the lock lasts about five seconds. The button is only touched while
        // world is the active channel.
        for (int i = m_worldColdDown; i > 0; i--)
        {
            --m_worldColdDown;

            if (m_worldColdDown <= 0)
            {
                m_worldColdDown = 0;
                if (m_chatSendWay == 1)
                {
                    EnableInputBtn(true);
                }
                yield break;
            }
            if (m_chatSendWay == 1)
            {
                EnableInputBtn(false);
            }

            yield return new WaitForSeconds(1f);
        }        
    }

    /// <summary>
    /// 门派聊天冷却计时器
    /// </summary>
    IEnumerator SchoolChatSetTime()
    {
        // Mirrors the world timer for the school counter. It updates the button only while the
        // school channel is active, leaving a world-channel button alone.
        for (int i = m_schoolColdDown; i > 0; i--)
        {
            --m_schoolColdDown;

            if (m_schoolColdDown <= 0)
            {
                m_schoolColdDown = 0;
                if (m_chatSendWay == 2)
                {
                    EnableInputBtn(true);
                }
                yield break;
            }

            if (m_chatSendWay == 2)
            {
                EnableInputBtn(false);
            }
            yield return new WaitForSeconds(1f);
        }
    }
    /// <summary>
    /// 输出按钮状态设置
    /// </summary>
    void EnableInputBtn(bool enable)
    {
        // Returns silently when the panel is closed, so a running cooldown coroutine keeps
        // counting without drawing anything. Disabling turns off the collider so clicks are
        // ignored, greys the label through colour markup ending in [-], appends the counter and
        // swaps the sprite.
        GameObject outputBtn = GameObject.Find("ChatPanel/Interface/OutputButton");
            
        
        if (outputBtn == null)
        {
            return;
        }

        BoxCollider boxCollider = outputBtn.GetComponent<BoxCollider>();
        UILabel label = outputBtn.GetComponentInChildren<UILabel>();
        UISlicedSprite sprite = outputBtn.GetComponentInChildren<UISlicedSprite>();
        if (enable == false)
        {
            boxCollider.enabled = false;
            // Any channel other than 1 shows the school counter.
            if (m_chatSendWay == 1)
            {
                label.text = "[b3b3b3]输  出" + "(" + m_worldColdDown + ")" + "[-]";
            }
            else 
            {
                label.text = "[b3b3b3]输  出" + "(" + m_schoolColdDown + ")" + "[-]";
            }
            
            sprite.spriteName = "btns_02";    
        }
        else
        {       
            boxCollider.enabled = true;
            label.text = "[e0be61]输  出" + "[-]";
            sprite.spriteName = "btns_01";    
        }
    }

    /// <summary>
    /// 根据频道与CD状态改变输出按钮状态 在切换频道时调用
    /// </summary>
    void ResetInputBtn()
    {
        // Produces the same two button states as EnableInputBtn, but decides between them from the
        // active channel's own counter. This makes it correct right after a channel switch or
        // reopen.
        GameObject outputBtn = GameObject.Find("ChatPanel/Interface/OutputButton");
        if (outputBtn == null)
        {
            return;
        }

        BoxCollider boxCollider = outputBtn.GetComponent<BoxCollider>();
        UILabel label = outputBtn.GetComponentInChildren<UILabel>();
        UISlicedSprite sprite = outputBtn.GetComponentInChildren<UISlicedSprite>();
        if (((m_worldColdDown > 0) && (m_chatSendWay == 1)) || 
            ((m_schoolColdDown > 0) && (m_chatSendWay == 2)))
        {
            boxCollider.enabled = false;
            sprite.spriteName = "btns_02";
            if (m_chatSendWay == 1)
            {
                label.text = "[b3b3b3]输  出" + "(" + m_worldColdDown + ")" + "[-]";
            }
            else if (m_chatSendWay == 2)
            {
                label.text = "[b3b3b3]输  出" + "(" + m_schoolColdDown + ")" + "[-]";
            }
        }
        else
        {
            boxCollider.enabled = true;
            label.text = "[e0be61]输  出" + "[-]";
            sprite.spriteName = "btns_01";
        }
    }
    // 打开聊天UI
    public void ChatUIShow()
    {
        // Does nothing until OpenChatWindow has loaded the window.
        if (m_chatWindow == null)
        {
            return;
        }

        GameObject ChatShapePane = GameObject.Find("ChatPanel/Interface/ChatShape");
        if (ChatShapePane == null)
        {
            return;
        }

        object obj;
        string strContent = string.Empty;
        int nItem = 0;
        int nCount = 0;
        float item_pos = 0f;
        float total_scale = 0f;
        ChatInfoNode[] chatArray = null;
        if (m_chatSendWay == 1)
        {
            // The history list is copied to an array. Entry i reuses the existing child ChatItem i
            // of the ChatShape pane instead of creating an object.
            chatArray = PromptMessage.m_worldChatList.ToArray();
            for (int i = 0; i < chatArray.Length; ++i)
            {
                GameObject ChatItemNow = ChatShapePane.transform.FindChild("ChatItem" + i).gameObject;
                ChatItemNow.SetActive(true);
                ChatInfoNode m = chatArray[i];

                // nCount rises in step with i, so this rename keeps the item's name unchanged.
                ChatItemNow.name = "ChatItem" + nCount;
                ChatItemNow.transform.parent = ChatShapePane.transform;
                // 用于点击弹出快速队伍面板的index 这里直接用的队伍ID
                ChatItemNow.transform.FindChild("Panel").GetComponent<UIGameButtonMessage>().index = chatArray[i].nTeamID;

                // 只有组队信息显示组队入口
                bool bShow = ((m.sResult == -3) ? true : false);
                // The team entry panel is shown only for entries with sResult -3. Its button index
                // carries the team ID that FastJoinTeam_Event later receives.
                ChatItemNow.transform.FindChild("Panel").GetComponent<BoxCollider>().gameObject.SetActive(bShow);

                // Items stack downward: each sits below the previous one by that item's line count
                // times 40, and the first sits at y 250. For example, if item 0 at 250 has 2
                // lines, item 1 goes to 250 - 80 = 170.
                Transform preChatItem = ChatShapePane.transform.FindChild("ChatItem" + (nCount - 1));
                if (preChatItem != null)
                {
                    item_pos = preChatItem.localPosition.y - nItem * 40;
                }
                else
                {
                    item_pos = 250f;
                }
                ChatItemNow.transform.localPosition = new Vector3(-442, item_pos, -15f);
                ChatItemNow.transform.localScale = new Vector3(25f, 25f, 1f);
                // sResult picks the prefix and colour. 0 is blue world text with the sender name,
                // 3 is green school text with the name, 4 is yellow school text without a name,
                // and anything else is yellow system text.
                if (m.sResult == 0)
                {
                    strContent = GameColor.ColorStrBlue("[世界]" + m.strName + ":" + m.strMsg);
                }
                else if (m.sResult == 3)
                {
                    strContent = GameColor.ColorStrGreen("[门派]" + m.strName + ":" + m.strMsg);
                }
                else if (m.sResult == 4)
                {
                    strContent = GameColor.ColorStrYellow("[门派]" + m.strMsg);
                }
                else 
                {
                    strContent = GameColor.ColorStrYellow("[系统]" + m.strMsg);
                }
                obj = ChatItemNow.GetComponent<UILabel>();
                ((UILabel)obj).text = strContent;
                // The line count comes from the label's processedText. The collider is 1.8 tall
                // per line, with its centre shifted down by half that height so it hangs from the
                // item's top; 3 lines give height 5.4 and centre y -2.7.
                nItem = StrLineNum(ChatItemNow.GetComponent<UILabel>().processedText);
                ChatItemNow.GetComponent<BoxCollider>().size = new Vector3(345f / 10, 1.8f * nItem, 1f);
                ChatItemNow.GetComponent<BoxCollider>().center = new Vector3(17.2f, -1.8f * nItem / 2f, 1f);
                // Adds 40 units per line toward the scroll correction below.
                total_scale += nItem * 40;
                nCount++;
            }
        }
        else if (m_chatSendWay == 2)
        {
            chatArray = PromptMessage.m_schoolChatList.ToArray();
            for (int i = 0; i < chatArray.Length; ++i)
            {
                GameObject ChatItemNow = ChatShapePane.transform.FindChild("ChatItem" + i).gameObject;
                ChatItemNow.SetActive(true);
                ChatInfoNode m = chatArray[i];
                ChatItemNow.name = "ChatItem" + nCount;
                ChatItemNow.transform.parent = ChatShapePane.transform;
                // School entries never show the team entry panel.
                ChatItemNow.transform.FindChild("Panel").gameObject.SetActive(false);
                Transform preChatItem = ChatShapePane.transform.FindChild("ChatItem" + (nCount - 1));
                if (preChatItem != null)
                {
                    item_pos = preChatItem.localPosition.y - nItem * 40;
                }
                else
                {
                    item_pos = 250f;
                }
                ChatItemNow.transform.localPosition = new Vector3(-442, item_pos, -15f);
                ChatItemNow.transform.localScale = new Vector3(25f, 25f, 1f);
                
				// Only sResult 3 gets green text with the sender name; every other school entry is
				// yellow without a name.
				if (m.sResult == 3)
                {
                    strContent = GameColor.ColorStrGreen("[门派]" + m.strName + ":" + m.strMsg);
                }
                else
                {
                    strContent = GameColor.ColorStrYellow("[门派]" + m.strMsg);
                }
                
				obj = ChatItemNow.GetComponent<UILabel>();
                ((UILabel)obj).text = strContent;
                nItem = StrLineNum(ChatItemNow.GetComponent<UILabel>().processedText);
                ChatItemNow.GetComponent<BoxCollider>().size = new Vector3(345f / 10, 1.8f * nItem, 1f);
                ChatItemNow.GetComponent<BoxCollider>().center = new Vector3(17.2f, -1.8f * nItem / 2f, 1f);
                total_scale += nItem * 40;
                nCount++;
            }
        }
        // When content is taller than 500 units, the panel is reset and then moved up by the
        // excess so the newest, lowest lines are visible. For example, a total of 620 moves it up
        // by 120.
        ChatShapePane.GetComponent<UIDraggablePanel>().ResetPosition();
        if (total_scale > 500f)
        {
            float position_fix = total_scale - 500f;
            ChatShapePane.GetComponent<UIDraggablePanel>().ResetPosition();
            ChatShapePane.GetComponent<UIDraggablePanel>().MoveRelative(new Vector3(0f, position_fix, 0f));
        }
        if (chatArray != null)
        {
            // Hides the unused pooled items from the list length up to ChatItem19, so lines left
            // from an earlier, longer list vanish.
            for (int j = chatArray.Length; j < 20; ++j)
            {
                ChatShapePane.transform.FindChild("ChatItem" + j).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Counts newline characters plus one, so an empty string still counts as one line.
    /// </summary>
    private int StrLineNum(string str)
    {
        int nCount = 1;
        int nLen = str.Length;
        for (int i = 0; i < nLen; ++i)
        {
            if (str[i] == '\n')
            {
                nCount++;
            }
        }
        return nCount;
    }
	// 聊天UI界面关闭
    public void Chat_Close_Event()
    {
        // Closing destroys the window, so the next open reloads the prefab. The channel and
        // cooldown counters live on this component and survive. Unused assets are then unloaded
        // and a garbage collection is forced.
        if (m_chatWindow != null)
        {
            Destroy(m_chatWindow);
            m_chatWindow = null;
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    // 发送世界频道消息
    public void SendWorldChatMsg(string msg)
    {
        // The length is the UTF-8 byte count, not the character count. One packet is built in the
        // shared m_SendCache as BeginWrite, WriteString, EndWrite, and then sent. BeginWrite
        // receives that length plus 14 and two numbers; the second number is 1 here.
        Int16 msgLen = (Int16)System.Text.Encoding.UTF8.GetByteCount(msg);
        m_GameSocket.m_SendCache.BeginWrite(msgLen + 14, 11, 1);
        m_GameSocket.m_SendCache.WriteString(msg, msgLen);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    // 发送门派频道消息
    public void SendMenpaiChatMsg(string msg)
    {
        // Same packet sequence as the world sender; only the last BeginWrite number differs (2).
        Int16 msgLen = (Int16)System.Text.Encoding.UTF8.GetByteCount(msg);
        m_GameSocket.m_SendCache.BeginWrite(msgLen + 14, 11, 2);
        m_GameSocket.m_SendCache.WriteString(msg, msgLen);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    // 发送GM命令
    public void SendGMCommandMsg(string msg)
    {
        // Same packet sequence again, with 11 as the last BeginWrite number, for text following
        // "//".
        Int16 msgLen = (Int16)System.Text.Encoding.UTF8.GetByteCount(msg);
        m_GameSocket.m_SendCache.BeginWrite(msgLen + 14, 11, 11);
        m_GameSocket.m_SendCache.WriteString(msg, msgLen);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    // 快速加入队伍
    public void FastJoinTeam_Event(int index)
    {
        // Taps during the one-second lock are ignored.
        if(m_fCountdown > 0 ) 
            return;
		// 大逃杀地图不要入队
        GameObject anchor = MainScript.GetAnchor;
        // Each blocked map or mode below shows a tip and returns without starting the lock.
        if (anchor.GetComponent<UIHuntingHandle>().IsHuntingMap())
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("大逃杀地图不能组队", new Vector3(0.0f, 0.0f, -0.1f));
            return;
        }
        // 黑白决地图不要入队
        if (anchor.GetComponent<BlackAndWhiteHandle>().IsBlackAndWhiteMap())
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("黑白决地图不能组队", new Vector3(0.0f, 0.0f, -0.1f));
            return;
        }
        if (anchor.GetComponent<UIOnline>().ifrun)
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("挂机中无法组队", new Vector3(0.0f, 0.0f, -1.0f));
            return;
        }

        NianShouHandle nianshou = anchor.GetComponent<NianShouHandle>();
        // The NianShou block applies only when all three checks are true.
        if (nianshou.IsNianshouMap()&& nianshou.IsDistanceOK() && nianshou.IsLevelOK())
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("打年兽中无法组队", new Vector3(0.0f, 0.0f, -1.0f));
            return;
        }
        if (anchor.GetComponent<GuildbossHandle>().isInGuild())
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派驻地无法组队", new Vector3(0.0f, 0.0f, -1.0f));
            return;
        }
        if (anchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap())
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("门派战无法组队", new Vector3(0.0f, 0.0f, -1.0f));
            return;
        }
        
        if (Tianti_UITiantiHandle.instance.isTianti)
        {
            anchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("王者竞技无法组队", new Vector3(0.0f, 0.0f, -1.0f));
            return;
        }
        // Index 0 means the entry had no team, so nothing is sent and the lock is not started. Any
        // other value is passed on to the raid handler as the team ID.
        if (index != 0)
        {
            Debug.Log("快速加入队伍:" + index);
            MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().RecruitEnter_Event(index);
            m_fCountdown = 0;
        }
    }
}
