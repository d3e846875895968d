/*
 * Takes server system-prompt and chat push commands and sends each one to the game UI: the chat
 * queues, the scrolling announcement bar, bubble notices, floating text, and modal prompt or
 * choice windows. A system prompt's id looks up a cue record. That record's text template gets its
 * placeholders filled from the node's string arguments, and its flags decide which outputs receive
 * the result. Most windows are loaded from resources once. They are shown by moving them to the
 * screen centre and hidden by moving them far off-screen or destroying them. Update runs the
 * two-label announcement marquee and the pack-icon blink, and closes choice and tip windows every
 * frame during battle. The prompt and choice windows store state (curPromptType, the callback
 * name) that their button handlers read later.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

public class UIGamePromptHandle : MonoBehaviour
{

    /// <summary>
    /// Cue id whose message carries a team id in its third string argument; SwitchMsgType passes
    /// that id along with the world chat entry.
    /// </summary>
    private const int TEAM_JOIN_ID = 28009;
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGamePromptHandle));

    public GameSocket m_GameSocket;
    public GameObject m_PromptWindow;
    public GameObject m_MessageTip;

    public int m_nExistPrompt = 0;
    public string m_strPromptInfo;
    public GameObject m_TipWindow;
    public GameObject m_EquipTipWindow;
    public GameObject m_ChooseTipWindow;

    public static bool m_ChooseTipWindow_checked = false;
    /// <summary>
    /// The literal text "null" is the sentinel for no pending callback; ChooseTipWindow_Yes
    /// compares against it and resets to it after firing.
    /// </summary>
    private string m_strCallBackFunction = "null";

    /// <summary>
    /// Estimated widths (characters × 20) of the texts in the two announcement labels; index 0 is
    /// the older, leading label and index 1 the newer, trailing one.
    /// </summary>
    private int[] m_nLength;//2个滚动公告的长度
    private UILabel[] m_LabelAnnouncements = new UILabel[2];//显示滚动公告的label
    private GameObject m_objAnnouncements;//滚动公告背景
    private bool m_bIsAnnouncements = false;//是否显示滚动公告
    /// <summary>
    /// The first two entries are the texts currently shown in the two labels; later entries wait
    /// until the leading label scrolls out.
    /// </summary>
    private ArrayList m_strAnnouncement;//滚动公告数据队列

    private GameObject m_objSystemTipIcon = null;//系统消息提示图标
    private ArrayList m_systemMessages = null;//系统消息队列

    private UISprite m_spriteEmailTip = null;//邮件提示
    private float m_floatEmailTime = 0.0f;

    private UISprite m_spritePackTip = null;//礼包提示
    private float m_floatPackTime = 0.0f;//礼包图标播放间隔时间

    private bool m_bIsPack = false;
    private int m_nPic = 1;

    public bool m_isExpFloating;

    /// <summary>
    /// Set by the ShowPromptWindow overloads and read by PromptPanel_Ok_Event to decide what the OK
    /// button does.
    /// </summary>
    byte curPromptType = 0; //确认窗口弹出类型  0是普通确认    1带充值的提示框   2 带google翻墙的提示框;  3带回登陆界面的提示框
    GameObject closeBtn;
    UILabel okLabel;

    // Use this for initialization
    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;

        // The prompt panel is loaded only when no clone already exists under the anchor, and it
        // starts off-screen at y = 1000 until ShowPromptWindow moves it in.
        if (null == m_PromptWindow)
        {
            if (!MainScript.GetAnchor.transform.FindChild("PromptPanel(Clone)"))
            {
                m_PromptWindow = LoadResources.GetResourceObject("Windows/TipPanel/PromptPanel", MainScript.GetAnchor.transform);
                m_PromptWindow.transform.localPosition = new Vector3(0.0f, 1000.0f, -200.0f);
            }
        }

        addMessageTip();

        m_nExistPrompt = 0;
        
        // These lookups run after the prompt panel is loaded above, because GameObject.Find only
        // finds active objects already in the scene.
        closeBtn = GameObject.Find("PromptPanel/CloseButton");
        GameObject tempObj = GameObject.Find("PromptPanel/OkButtonLabel");
        if (tempObj != null)
        {
            okLabel = tempObj.GetComponent<UILabel>();
        }
    }

    void addMessageTip()
    {
        if (null == m_MessageTip)
        {
            if (!MainScript.GetAnchor.transform.FindChild("MessageTip(Clone)"))
            {
                m_MessageTip = LoadResources.GetResourceObject("Windows/TipPanel/MessageTip", MainScript.GetAnchor.transform);
                m_MessageTip.transform.localPosition = new Vector3(0.0f, 1000.0f, -200.0f);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Alternates the pack icon between two sprites every 0.1 s while ShowPackTip has turned
        // blinking on; ClosePackTip stops it on the first sprite.
        if (m_bIsPack)
        {
            m_floatPackTime += Time.deltaTime;
            if (m_floatPackTime > 0.1f)
            {
                m_floatPackTime = 0.0f;
                if (m_nPic == 1)
                {
                    m_nPic = 2;
                    m_spritePackTip.spriteName = "act_icn_01";
                }
                else
                {
                    m_nPic = 1;
                    m_spritePackTip.spriteName = "act_icn_01_pt";
                }
            }
        }

        //播放滚动公告
        if (m_bIsAnnouncements && null != m_strAnnouncement)
        {
            // With more than two queued texts, a label whose right edge (x + width) has passed x =
            // -280 is off-screen. The leading label is then recycled for the next pending text,
            // which becomes index 1 once the shown text is removed.
            if (2 < m_strAnnouncement.Count)
            {
                if ((m_LabelAnnouncements[0].transform.localPosition.x + (float)m_nLength[0]) < (-280.0f))
                {
                    m_strAnnouncement.RemoveAt(0);

                    ChangeAnnouncementTip((string)m_strAnnouncement[1]);
                }
            }
            else if (2 == m_strAnnouncement.Count)
            {
                if (null != m_LabelAnnouncements[0] && null != m_LabelAnnouncements[1])
                {
                    if ((m_LabelAnnouncements[0].transform.localPosition.x + (float)m_nLength[0]) < (-280.0f))
                    {
                        if ((m_LabelAnnouncements[1].transform.localPosition.x + (float)m_nLength[1]) < (-280.0f))
                        {
                            m_strAnnouncement.RemoveAt(0);
                        }
                    }
                }
            }
            else if (1 == m_strAnnouncement.Count)
            {
                if (null != m_LabelAnnouncements[0] && null != m_LabelAnnouncements[1])
                {
                    if ((m_LabelAnnouncements[0].transform.localPosition.x + (float)m_nLength[0]) < (-280.0f))
                    {
                        if ((m_LabelAnnouncements[1].transform.localPosition.x + (float)m_nLength[1]) < (-280.0f))
                        {
                            m_strAnnouncement.RemoveAt(0);

                            m_objAnnouncements.SetActive(false);
                            m_bIsAnnouncements = false;
                        }
                    }
                }
            }

            // Both labels move left together at 45 units per second, so the gap set by
            // ChangeAnnouncementTip stays the same while they scroll.
            if (null != m_LabelAnnouncements[0] && null != m_LabelAnnouncements[1])
            {
                m_LabelAnnouncements[0].transform.localPosition += Vector3.left * Time.deltaTime * 45.0f;
                m_LabelAnnouncements[1].transform.localPosition += Vector3.left * Time.deltaTime * 45.0f;
            }
        }

        //战斗时关闭部分界面
        if (BattleHandle.m_bBattleState)
        {
            ChooseTipWindow_No();
            CloseTipWindows();
            CloseEquipTipWindows();
        }
    }

    public void ShowPromptMessage(CmdNode cmdNode)
    {
        // System prompts are ignored until the main interface window exists, because several
        // outputs write into it.
        if (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>() == null || MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow == null)
        {
            return;
        }

        if (m_GameSocket == null)
            m_GameSocket = MainScript.m_GameSocket;

        SystemPromptNode node = cmdNode as SystemPromptNode;
        int nid = node.nMsgID;
        log.Debug("接受系统提示数据id:" + nid);
		// Ids of zero or below are dropped without a lookup.
		if (nid > 0)
        {
            SwitchMsgType(nid, node);
        }

    }

    /// <summary>
    /// Fills the cue template for sId with the node's arguments, then sends the text to every
    /// output whose flag is set. System values 8 and 9 return early, so none of the other flags are
    /// handled for those cues.
    /// </summary>
    public void SwitchMsgType(int sId, SystemPromptNode node)
    {
        string str;
        string message = string.Empty;
        int system, gang, notice, note, feedback, mail, msgbox;

        int num = 0;
        if (MainScript.GetDataBase.cue.ContainsKey(sId) == false)
        {
            log.Error("不存在这个id:" + sId);
            return;
        }

        // Every uppercase 'C' is removed from the template before placeholders are filled.
        str = MainScript.GetDataBase.cue[sId].m_strMsg;
        str = str.Replace("C", string.Empty);
        // Each placeholder takes the next argument in order. For a template "Gained %% bonus" with
        // sOther[0] = "5", the output is "Gained 5% bonus".
        for (int i = 0; i < str.Length; i++)
        {

            if (str[i] != '%')
            {
                message += str[i];
                continue;
            }

            else if (str[i] == '%' && (i + 1) < str.Length && str[i + 1] == '%')//是2个%时
            {
                // When the node has no arguments, placeholders are dropped and the rest of the
                // text is kept.
                if (node.sLen == 0)
                    continue;
                message = message + node.sOther[num] + "%";
                num++;
				continue;
			}
            else if (str[i] == '%' && i != 0 && str[i - 1] != '%' || (str[i] == '%' && i == 0))//前面没有%且是1个%
            {
                if (node.sLen == 0)
                    continue;
                message += node.sOther[num];
                num++;
				continue;
			}
        }
        log.Debug("系统推送最终信息为  ：  " + message);

        system = MainScript.GetDataBase.cue[sId].m_nSystem;
        gang = MainScript.GetDataBase.cue[sId].m_nGang;
        notice = MainScript.GetDataBase.cue[sId].m_nNotice;
        note = MainScript.GetDataBase.cue[sId].m_nNote;
        feedback = MainScript.GetDataBase.cue[sId].m_nFeedback;
        mail = MainScript.GetDataBase.cue[sId].m_nMail;
        msgbox = MainScript.GetDataBase.cue[sId].m_nMsgBox;

        if (system == 8)// 充值
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
            return;
        }
        else if (system == 9)// 服务器维护
        {
            // Type 3 gives the prompt an OK label, and PromptPanel_Ok_Event sends the player back
            // to the login UI when it is pressed.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("服务器维护中",3);
            return;
        }
        else if (system == 1)//世界信息
        {
            log.Debug("聊天框系统频道");

            int nTeamID = 0;
            if (TEAM_JOIN_ID == sId)
            {
                // For the team-join cue, the team id from argument index 2 makes AddServiceMsg tag
                // the chat entry with result code -3.
                nTeamID = int.Parse(node.sOther[2]);
                AddServiceMsg(message, nTeamID);
            }
            else
                AddServiceMsg(message);
        }

        if (gang == 1)// 社团信息
        {
            log.Debug("聊天框工会频道");
            AddSchoolMsg(message);
        }

        if (notice == 1)// 滚动公告
        {
            log.Debug("滚动系统公告");
            // Announcements are also written to world chat, so they stay visible after they scroll
            // away.
            AddServiceMsg(message);
            ShowAnnouncementTipWindow(message);
        }

        if (note == 1)// 气泡
        {
            log.Debug("气泡提示");
            ShowSystemTipWindow(message);
        }

        if (feedback == 1)// 聊天飘字
        {
			log.Debug("在队列中插入系统提示飘字！");
			// Queued on a static queue owned by UIGameBagHandle, which shows the floating text.
			UIGameBagHandle.FloatQueue.Enqueue(message);
        }

        if (mail == 1)// 邮件
        {
            log.Debug("邮件");
        }

        if (msgbox == 1)// 弹出提示框
        {
            log.Debug("确认框提示");
            ShowPromptWindow(message);
        }

        //回到登陆界面 强制下线”
        if (node.nMsgID == 24009)
        {
            MainScript.GetInstance.ReturnLoginUI(1);
        }
    }

    void AddServiceMsg(string msg, int nTeamID = 0)
    {
        ChatInfoNode tmpChatInfoNode = new ChatInfoNode();
        // Result codes: -3 for entries with a team id, -1 for normal text, and -2 for text longer
        // than 45 characters. A 46-character message without a team id gets -2.
        tmpChatInfoNode.sResult = (short)((nTeamID != 0) ? -3 : -1);
        tmpChatInfoNode.strMsg = msg;
        if (tmpChatInfoNode.strMsg.Length > 45)
            tmpChatInfoNode.sResult = (short)((nTeamID != 0) ? -3 : -2);
        tmpChatInfoNode.nTeamID = nTeamID;
        // The world chat queue keeps at most 20 entries; the oldest one is removed before a new
        // one is added.
        if (PromptMessage.m_worldChatList.Count >= 20)
        {
            PromptMessage.m_worldChatList.Dequeue();
        }
        PromptMessage.m_worldChatList.Enqueue(tmpChatInfoNode);
        MainScript.GetAnchor.GetComponent<UIGameChatHandle>().ChatUIShow();
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowChatInfo(1);

    }

    /// <summary>
    /// Gang messages use result code 4. The same node object is added to both the school queue and
    /// the world queue, each capped at 20.
    /// </summary>
    void AddSchoolMsg(string msg)
    {
        ChatInfoNode tmpChatInfoNode = new ChatInfoNode();
        tmpChatInfoNode.strMsg = msg;
        tmpChatInfoNode.sResult = 4;
        if (PromptMessage.m_schoolChatList.Count >= 20)
        {
            PromptMessage.m_schoolChatList.Dequeue();
        }
        PromptMessage.m_schoolChatList.Enqueue(tmpChatInfoNode);

        if (PromptMessage.m_worldChatList.Count >= 20)
        {
            PromptMessage.m_worldChatList.Dequeue();
        }
        PromptMessage.m_worldChatList.Enqueue(tmpChatInfoNode);

        MainScript.GetAnchor.GetComponent<UIGameChatHandle>().ChatUIShow();
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowChatInfo(2);


    }


    #region 滚动公告消息提示框
    /// <summary>
    /// 世界滚动公告
    /// </summary>
    /// <param name="strInfo"></param>
    public void ShowAnnouncementTipWindow(string strInfo)
    {
        // The first call (or the first after ClearPromptData) finds the two scene labels and the
        // bar, and creates the width array and the text queue.
        if (null == m_strAnnouncement)
        {
            m_LabelAnnouncements[0] = GameObject.Find("MainPanel/Sys_Info").GetComponent<UILabel>();
            m_LabelAnnouncements[1] = GameObject.Find("MainPanel/Sys_Info02").GetComponent<UILabel>();
            m_objAnnouncements = GameObject.Find("AnnouncementTipPanel");
            m_nLength = new int[2];
            m_strAnnouncement = new ArrayList();
        }

        // The trailing spaces add to both the visible gap and the estimated width of this text.
        strInfo += "          ";
        m_strAnnouncement.Add(strInfo);
        // Only the first two texts are loaded straight into labels; any later text waits in the
        // queue until Update recycles a label. The first text also shows the bar and makes sure
        // Update is running.
        if (2 >= m_strAnnouncement.Count)
        {
            if (1 == m_strAnnouncement.Count)
            {
                m_objAnnouncements.SetActive(true);
                m_objAnnouncements.transform.localPosition = new Vector3(0.0f, 220.0f, 0.0f);
                m_bIsAnnouncements = true;
                enabled = true;
            }

            ChangeAnnouncementTip((string)m_strAnnouncement[m_strAnnouncement.Count - 1]);
        }
    }

    void ChangeAnnouncementTip(string strInfo)
    {
        // The trailing label's width moves to index 0 because the Reverse below turns that label
        // into the leading one.
        m_nLength[0] = m_nLength[1];
        m_nLength[1] = 0;

        // Swapping the array makes the old leading label the new trailing one, so two label
        // objects take turns carrying the texts.
        System.Array.Reverse(m_LabelAnnouncements);
        m_LabelAnnouncements[1].text = strInfo;

        // If the leading label's right edge is already left of x = 280, the new text starts at
        // 280. Otherwise it starts right after the leading label. For example, with the leading
        // label at x = 100 and width 200, the new text starts at 300.
        if (null != m_LabelAnnouncements[0] && null != m_LabelAnnouncements[1] && (m_LabelAnnouncements[0].transform.localPosition.x + (float)m_nLength[0]) < 280.0f)
            m_LabelAnnouncements[1].transform.localPosition = new Vector3(280.0f, -8.0f, -1.0f);
        else
            m_LabelAnnouncements[1].transform.localPosition = new Vector3(m_LabelAnnouncements[0].transform.localPosition.x + (float)m_nLength[0], -8.0f, -1.0f);


        // The width is set after positioning, so the position code above sees 0 for this slot. A
        // 12-character text gets a width of 240.
        m_nLength[1] = strInfo.Length * 20;
    }
    #endregion

    #region 系统消息提示框
    /// <summary>
    /// 显示系统消息
    /// </summary>
    /// <param name="strInfo"></param>
    public void ShowSystemTipWindow(string strInfo, int nType = 0)
    {
        // The list and the icon lookup are created on first use, and both depend on the main
        // window already being loaded.
        if (null == m_systemMessages)
        {
            m_systemMessages = new ArrayList();
            m_objSystemTipIcon = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform.FindChild("Middle/MainPanel_systemTipIcon").gameObject;
        }

        m_systemMessages.Add(strInfo);
        m_objSystemTipIcon.SetActive(true);

        // The bubble icons are re-sorted after the icon's visibility changes.
        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
    }

    /// <summary>
    /// 显示系统消息
    /// </summary>
    void SystemTipWindow_Yes()
    {
        // Shows the oldest queued system message in the prompt window and removes it; the icon is
        // hidden once the queue is empty.
        if (0 < m_systemMessages.Count)
        {
            ShowPromptWindow((string)m_systemMessages[0]);

            m_systemMessages.RemoveAt(0);
            if (0 == m_systemMessages.Count)
            {
                m_objSystemTipIcon.SetActive(false);
            }
        }
        else
        {
            log.Error("Errow : SystemTip");
        }

        MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().SortBubble();
    }


    #endregion

    public void ShowMessageTip(string message)
    {
        // The message tip is loaded again if it was never loaded or has been destroyed.
        if (!m_MessageTip)
        {
            addMessageTip();
        }
        m_MessageTip.GetComponent<TweenPosition>().Play(true);

        UILabel str = m_MessageTip.GetComponentInChildren<UILabel>();
        str.text = message;

        // Each call schedules its own close three seconds later, which clears the text and plays
        // the tween back.
        Invoke("CloseMessageTipWindow", 3);
    }

    //提示框
    public void ShowPromptWindow(string strInfo)
    {
        if (null != m_PromptWindow)
        {
            // The panel is moved from its off-screen parking spot to the centre; the OK handlers
            // move it back to x = 2000.
            m_PromptWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -650.0f);

            GameObject PromptLabel = GameObject.Find("PromptPanel/Label");
            UILabel label = PromptLabel.GetComponent<UILabel>();
            label.text = strInfo;

            // The plain prompt resets to type 0, hides the close button and shows the ordinary OK
            // text, undoing any earlier typed prompt.
            curPromptType = 0;
            if (closeBtn != null) closeBtn.active = false;
            if (okLabel != null) okLabel.text = "确定";
        }
    }

    /// <summary>
    /// 关闭消息提示框
    /// </summary>
    void CloseMessageTipWindow()
    {
        UILabel str = m_MessageTip.GetComponentInChildren<UILabel>();
        str.text = string.Empty;
        m_MessageTip.GetComponent<TweenPosition>().Play(false); ;
    }


    //提示框 带充值;google翻墙
    public void ShowPromptWindow(string strInfo, byte type)
    {
        if (null != m_PromptWindow)
        {
            m_PromptWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);

            GameObject PromptLabel = GameObject.Find("PromptPanel/Label");
            UILabel label = PromptLabel.GetComponent<UILabel>();
            label.text = strInfo;

            if (closeBtn != null)
            {
                // Type 1 adds a close button and a recharge label to OK. Type 2 hides the close
                // button. Type 3 leaves the close button as it was. Any other value changes
                // neither control, but it is still stored in curPromptType.
                if (type == 1)
                {
                    closeBtn.active = true;
                }
                else if (type == 2)
                {
                    closeBtn.active = false;
                }
            }
            if (okLabel != null)
            {
                if (type == 1)
                {
                    okLabel.text = "充值";
                }
                else if (type == 2 || type == 3)
                {
                    okLabel.text = "确定";
                }
            }
            curPromptType = type;
        }
    }

    //显示邮件提示
    public IEnumerator ShowEmailTip()
    {
        // Runs as a coroutine and checks once per second until the main panel's letter icon
        // exists, then shows it with full alpha, its alpha tween and its collider, and stops.
        while (true)
        {
            if (null != MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon"))
            {
                log.Debug("邮件  ：  主界面加载完成");

                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").gameObject.SetActive(true);
                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<UIWidget>().alpha = 1.0f;
                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<TweenAlpha>().enabled = true;
                MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_Letter_icon").GetComponent<BoxCollider>().enabled = true;

                // Makes sure Update runs for this component once the icon is shown.
                enabled = true;
                yield break;
            }
            log.Debug("邮件  ：  主界面还未加载  。。。  等待");

            yield return new WaitForSeconds(1.0f);
        }
    }

    //关闭邮件提示
    public void CloseEmailTip()
    {
        if (null == m_spriteEmailTip)
        {
            m_spriteEmailTip = GameObject.Find("MainPanel_Letter_icon").GetComponent<UISprite>();
        }

        // The icon is reset to its first sprite before being hidden, so it starts from that sprite
        // the next time it is shown.
        m_spriteEmailTip.spriteName = "letter_" + 1;

        m_spriteEmailTip.gameObject.SetActive(false);
    }

    public void ShowPackTip()
    {
        if (null == m_spritePackTip)
        {
            m_spritePackTip = GameObject.Find("MainPanel_Top_btn_5").GetComponent<UISprite>();
        }


        // Turns on the blink in Update and makes sure the component is enabled so Update runs.
        m_bIsPack = true;
        enabled = true;
    }

    public void ClosePackTip()
    {
        if (null == m_spritePackTip)
        {
            m_spritePackTip = GameObject.Find("MainPanel_Top_btn_5").GetComponent<UISprite>();
        }

        m_bIsPack = false;
        m_spritePackTip.spriteName = "act_icn_01";
    }


    /// <summary>
    /// 显示通用Tip窗口
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strIcon"></param>
    /// <param name="strDetail"></param>
    public void ShowTipWindow(string strName, UIAtlas atlas, string strIcon, string strDetail, int nType)
    {
        // The tip window is loaded again after each CloseTipWindows call, because closing destroys
        // it and clears the reference.
        if (null == m_TipWindow)
        {
            m_TipWindow = LoadResources.GetResourceObject("Windows/TipPanel/TipPanel", MainScript.GetAnchor.transform);
        }

        m_TipWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -10.0f);

        m_TipWindow.transform.Find("TipPanel_name").GetComponent<UILabel>().text = strName;

        UISprite icon = m_TipWindow.transform.Find("TipPanel_icon").GetComponent<UISprite>();
        icon.atlas = atlas;
        icon.spriteName = strIcon;

        UILabel detail = m_TipWindow.transform.Find("TipPanel_Property").GetComponent<UILabel>();
        detail.text = strDetail;
    }

    public void ShowTipWindow(string strName, string strIcon, string strDetail)
    {
        if (null == m_TipWindow)
        {
            m_TipWindow = LoadResources.GetResourceObject("Windows/TipPanel/TipPanel", MainScript.GetAnchor.transform);
        }

        // This overload keeps the icon's current atlas and only changes the sprite name. It also
        // places the window at a different depth from the overload that takes an atlas.
        m_TipWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -310.0f);

        m_TipWindow.transform.Find("TipPanel_name").GetComponent<UILabel>().text = strName;

        UISprite icon = m_TipWindow.transform.FindChild("TipPanel_icon").GetComponent<UISprite>();
        icon.spriteName = strIcon;

        UILabel detail = m_TipWindow.transform.FindChild("TipPanel_Property").GetComponent<UILabel>();
        detail.text = strDetail;
    }

    /// <summary>
    /// 显示通用装备Tip窗口
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="strIcon"></param>
    /// <param name="strDetail"></param>
    public void ShowEquipTipWindow(string strName, string strIcon, string strDetail)
    {
        if (null == m_EquipTipWindow)
        {
            m_EquipTipWindow = LoadResources.GetResourceObject("Windows/TipPanel/EquipTipPanel", MainScript.GetAnchor.transform);
        }

        m_EquipTipWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -500.0f);

        m_EquipTipWindow.transform.Find("TipPanel_name").GetComponent<UILabel>().text = strName;

        UISprite icon = m_EquipTipWindow.transform.FindChild("TipPanel_icon").GetComponent<UISprite>();
        icon.spriteName = strIcon;

        UILabel detail = m_EquipTipWindow.transform.FindChild("TipPanel_Property").GetComponent<UILabel>();
        detail.text = strDetail;


    }

    /// <summary>
    /// 关闭通用Tip窗口
    /// </summary>
    public void CloseTipWindows()
    {
        if (null != m_TipWindow)
        {
            // The window is moved off-screen before Destroy, because Destroy takes effect only
            // after the current frame.
            m_TipWindow.transform.localPosition = new Vector3(20000.0f, 0.0f, 0.0f);
            Destroy(m_TipWindow);
            m_TipWindow = null;
        }
    }

    /// <summary>
    /// 关闭通用装备Tip窗口
    /// </summary>
    public void CloseEquipTipWindows()
    {
        if (null != m_EquipTipWindow)
        {
            m_EquipTipWindow.transform.localPosition = new Vector3(20000.0f, 0.0f, 0.0f);
            Destroy(m_EquipTipWindow);
            m_EquipTipWindow = null;
        }
    }

    /// <summary>
    /// 显示选择窗口
    /// </summary>
    /// <param name="strInfo"></param>
    public void ShowChooseTipWindow(string strInfo, string strCallBackFunction, bool checkBox)
    {
        if (null == m_ChooseTipWindow)
        {
            // The checkbox variant is chosen only when the window is loaded. If a choice window is
            // still open, it is reused whatever checkBox says.
            string str = checkBox ? "Windows/TipPanel/ChooseTipPanel2" : "Windows/TipPanel/ChooseTipPanel";

            m_ChooseTipWindow = LoadResources.GetResourceObject(str, MainScript.GetAnchor.transform);
        }

        m_ChooseTipWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -300.0f);
        m_ChooseTipWindow.transform.Find("ChooseTipPanel_Label").GetComponent<UILabel>().text = strInfo;

        // Replaces any callback still waiting from an earlier choice window that was not
        // confirmed.
        m_strCallBackFunction = strCallBackFunction;
    }

    /// <summary>
    /// 显示选择窗口
    /// </summary>
    /// <param name="strInfo">文本提示</param>
    /// <param name="strCallBackFunction">回调函数名，“YES”时通过SendMessage调用</param>
    /// <param name="strYes">“YES”按钮文本</param>
    /// <param name="strNo">“NO”按钮文本</param>
    public void ShowChooseTipWindow(string strInfo, string strCallBackFunction, string strYes, string strNo)
    {
        if (null == m_ChooseTipWindow)
        {
            m_ChooseTipWindow = LoadResources.GetResourceObject("Windows/TipPanel/ChooseTipPanel", MainScript.GetAnchor.transform);
        }

        m_ChooseTipWindow.transform.localPosition = new Vector3(0.0f, 0.0f, -150.0f);
        m_ChooseTipWindow.transform.Find("ChooseTipPanel_Label").GetComponent<UILabel>().text = strInfo;
        m_ChooseTipWindow.transform.Find("ChooseTipPanel_yes_btn").GetComponentInChildren<UILabel>().text = strYes;
        m_ChooseTipWindow.transform.Find("ChooseTipPanel_no_btn").GetComponentInChildren<UILabel>().text = strNo;

        m_strCallBackFunction = strCallBackFunction;
    }

    /// <summary>
    /// 选择窗口 确定
    /// </summary>
    public void ChooseTipWindow_Yes()
    {
        if (null != m_ChooseTipWindow)
        {
            m_ChooseTipWindow.transform.localPosition = new Vector3(20000.0f, 0.0f, 0.0f);
        }

        // SendMessage calls the named method on the scripts of this GameObject. With
        // RequireReceiver, Unity logs an error if none of them has that method. The name is then
        // reset so it cannot fire twice.
        if ("null" != m_strCallBackFunction)
        {
            SendMessage(m_strCallBackFunction, SendMessageOptions.RequireReceiver);
            m_strCallBackFunction = "null";
        }

        Destroy(m_ChooseTipWindow);
        m_ChooseTipWindow = null;
    }

    /// <summary>
    /// 记录记住选项按钮状态
    /// </summary>
    public void ChooseTipWindow_CheckBox(GameObject gb)
    {
        // This static flag is shared by every instance and keeps its value between windows; each
        // click flips it and updates the box sprite.
        m_ChooseTipWindow_checked = !m_ChooseTipWindow_checked;

        if (m_ChooseTipWindow_checked) gb.GetComponent<UISprite>().spriteName = "sl_yes";
        else gb.GetComponent<UISprite>().spriteName = "sl_not";
    }

    /// <summary>
    /// 选择窗口 取消
    /// </summary>
    public void ChooseTipWindow_No()
    {
        if (null != m_ChooseTipWindow)
        {
            m_ChooseTipWindow.transform.localPosition = new Vector3(20000.0f, 0.0f, 0.0f);
            Destroy(m_ChooseTipWindow);
            m_ChooseTipWindow = null;
        }
    }

    /// <summary>
    /// 显示飘动提示窗口
    /// </summary>
    public void ShowFloatingTipWindow(string strInfo, Vector3 vPos)
    {
        GameObject FloatingTip = LoadResources.GetResourceObject("Windows/TipPanel/FloatingTipPanel", MainScript.GetAnchor.transform);
        FloatingTip.GetComponent<UILabel>().text = strInfo;

        // A new instance is made per call and scaled up; iTween raises it 0.3 world units over one
        // second, and it is destroyed when that second ends.
        FloatingTip.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);

        FloatingTip.transform.position = vPos;
        iTween.MoveTo(FloatingTip, vPos + new Vector3(0.0f, 0.3f, 0.0f), 1.0f);

        Destroy(FloatingTip, 1.0f);
    }

    /// <summary>
    /// 显示飘动提示窗口
    /// </summary>
    public void ShowFloatingTipWindow(string strInfo, Vector3 vPos, Color color)
    {
        GameObject FloatingTip = LoadResources.GetResourceObject("Windows/TipPanel/FloatingTipPanel", MainScript.GetAnchor.transform);
        FloatingTip.GetComponent<UILabel>().text = strInfo;
        FloatingTip.GetComponent<UILabel>().color = color;

        FloatingTip.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);

        FloatingTip.transform.position = vPos;
        iTween.MoveTo(FloatingTip, vPos + new Vector3(0.0f, 0.3f, 0.0f), 1.0f);

        Destroy(FloatingTip, 1.0f);
    }

    public void showFloatingTipWindow()
    {
        if (m_GameSocket == null)
            m_GameSocket = MainScript.m_GameSocket;

        // Shows the first argument of the last system prompt stored on the socket, floating up
        // from the world origin.
        SystemPromptNode sc = m_GameSocket.m_promptMessage.m_systemPromptNode;
        string[] message = sc.sOther;
        string m = message[0];

        Vector3 vPos = new Vector3(0.0f, 0.0f, 0.0f);
        GameObject FloatingTip = LoadResources.GetResourceObject("Windows/TipPanel/FloatingTipPanel", MainScript.GetAnchor.transform);
        FloatingTip.GetComponent<UILabel>().text = m;

        FloatingTip.transform.localScale = new Vector3(32.0f, 32.0f, 1.0f);

        FloatingTip.transform.position = vPos;
        iTween.MoveTo(FloatingTip, vPos + new Vector3(0.0f, 0.3f, 0.0f), 1.0f);

        Destroy(FloatingTip, 1.0f);
    }

    #region PromptPanel

    void PromptPanel_Ok_Event(int index)
    {
        // Type 2 opens an external web page unless the platform SDK is PPSdk. Type 3 parks the
        // prompt panel and goes back to the login UI. Type 1 opens the payment choice view. Type 0
        // only closes the panel.
        if (curPromptType == 2)
        {
            if (MainScript.m_PlatformSdk == PlatformSdk.PPSdk)
            {
            }
            else
            {
                Application.OpenURL(" http://www.google.com.hk/");
            }
        }
        else if (curPromptType == 3)
        {
            Transform tran = MainScript.GetAnchor.transform.FindChild("PromptPanel(Clone)");
            if (tran)
            {
                tran.localPosition = new Vector3(2000.0f, 0.0f, -200.0f);
            }
            MainScript.GetInstance.ReturnLoginUI(1);
        }
        else if (curPromptType == 1)
        {
            MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
        }

        // Whatever the type, the prompt panel is moved back off-screen after the action.
        m_PromptWindow.transform.localPosition = new Vector3(2000.0f, 0.0f, -200.0f);
    }


    public void PromptPanel_Close_Event()
    {
        m_PromptWindow.transform.localPosition = new Vector3(2000.0f, 0.0f, -200.0f);
    }

    #endregion

    public void ClearPromptData()
    {
        // Clearing the queue stops the marquee code in Update, and the next announcement searches
        // for the labels again and starts from an empty queue.
        m_strAnnouncement = null;
    }

	public void ReceiveData(CmdNode cmdNode){
		// Dispatches on the sub-command: 90 is a system prompt, 1 and 2 refresh chat with those
		// channel numbers, and 3 refreshes raid chat. Anything else is logged using the node's
		// main command value.
		switch(cmdNode.subCmd)
		{
		case 90://系统提示
			Debug.Log("推送接收到系统提示");
			ShowPromptMessage(cmdNode);
			break;
		case 1:
            MainScript.GetAnchor.GetComponent < UIGameChatHandle>().ChatUIShow();
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowChatInfo(1);
			break;	
		case 2:
            MainScript.GetAnchor.GetComponent<UIGameChatHandle>().ChatUIShow();
            MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().ShowChatInfo(2);
			break;
		case 3:
			MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().showRaidChat();
            break;
        default:
            log.Error("error cmd:" + cmdNode.cmd);
            break;

		}
	}
}
