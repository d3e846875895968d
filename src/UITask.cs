using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

/// <summary>
/// Expected to sit on the MainScript.GetAnchor object: Quest_OperateBt_Evetn and stopAutoPlayYiZhan
/// reach it through GetComponent&lt;UITask&gt;() there, and every window it creates is parented
/// under that anchor.
/// </summary>
public class UITask : MonoBehaviour {

    /// <summary>
    /// One logger shared by every instance, named after this type.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UITask));
    /// <summary>
    /// 任务相应的9个接钮编号 1-7为主线任务对应按钮 100-114为支线任务按钮 200-202为日常按钮
    /// </summary>
    private const int SUB_START = 100;
    /// <summary>
    /// Offset for daily-quest buttons: a row for dailyList position i carries DAILY_START + i, for
    /// example 203 for position 3; TaskDaily_Event and RemoveDailyTaskItem subtract or match it,
    /// and Quest_OperateBt_Evetn sends any index at or above it to the quest log.
    /// </summary>
    private const int DAILY_START = 200;
    /// <summary>
    /// Chinese numerals for 0 to 10, indexed by value; GetNumberChinese and the daily row titles
    /// index it directly, so any digit or leading part above 10 runs off its end.
    /// </summary>
    public static string[] NUMBER_SHOW = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
    /// <summary>
    /// Forty pass phrases for the cipher quest. A quest's baseTask.m_strGetoption holds the decimal
    /// index of its phrase, and ShowThuggeryCipherPanel draws decoys with Random.Range(0, 40), so
    /// that range and this length must change together.
    /// </summary>
    public static string[] THUGGERY_QUEST_SLOGAN = { "九天碎片", "芝麻开门", "青山不改绿水长流", "霜叶红于二月花", "三河合水万年流", "停车坐爱枫林晚", "草是绿的牛是黄的", "一派溪山千古秀", "龙舌草", "武林至尊", 
                                                        "楼兰古尸", "失之东隅收之桑榆", "带着铃铛去做贼", "登高能赋", "调虎离山", "冬寒抱冰", "弃车保帅", "翻手为云覆手为雨", "反其道而行之", "焚林而田竭泽而渔",
                                                        "九天残卷", "血玉寒光", "峰回路转", "月黑风高", "富可敌国", "一步登天", "破釜沉舟", "明大复心一", "夏热握火", "九天之上",
                                                        "重见天日", "掩其无备", "趁你病要你命", "一不做二不休", "日出东方唯我不败", "锐不可当", "伪君子", "天予大任赐我神功", "一步登天", "一统江湖千秋万代"};
    
    /// <summary>
    /// Quest log instance, null while closed. Open_TaskWindow creates it and Quest_CloseBt_Event
    /// destroys and nulls it; rows inside it are found by the name QuestTemplate(Clone) followed by
    /// the row number.
    /// </summary>
    public GameObject m_QuestWindow;
	/// <summary>
	/// Set back to true whenever the NPC window opens or closes, and to false right after
	/// Npc_QuestBt_Event submits the main quest.
	/// </summary>
	public bool taskButtonHandle = true;//解决NPC按钮逻辑问题
    /// <summary>
    /// NPC dialog instance; the quest sub-panel, cipher panel and cipher start panel are children
    /// found inside it, so their cached references go stale when it is destroyed.
    /// </summary>
    public GameObject m_NpcWindow;

    /// <summary>
    /// Gathering progress window; created by OpenCollectWindow and destroyed by CloseCollectWindow.
    /// </summary>
    public GameObject m_CollectWindow;
   

	public GameObject m_WantedWindow;
	/// <summary>
	/// Seconds left on the accepted wanted quest. UpdateQuestWantedTime lowers it by one per tick
	/// and puts it back to 900 after reporting a timeout; ShowWantedData reloads it from
	/// taskCon.nWantedSurTime.
	/// </summary>
	public float surWantedTime = 900f;
    /// <summary>
    /// realtimeSinceStartup of the last wanted countdown tick.
    /// </summary>
    private float m_nWantedQuestTime;

	/// <summary>
	/// Slot 0 to 3 in taskCon.wantedInfo of the wanted quest being given up, set on timeout or by
	/// the abandon button; a timeout whose quest id is in no slot leaves 4.
	/// </summary>
	public int wantedFailIndex;

    public GameObject m_ThuggeryWindow;
    public GameObject m_CipherWindow;
    /// <summary>
    /// Cipher answer countdown: -2 means idle, ShowThuggeryCipherPanel starts it at 1, and Update
    /// adds one per second while it is positive. The remaining time shown is 6 minus this value, so
    /// it reads 5, 4, ... 0, and on reaching 7 a wrong answer is sent and it returns to -2.
    /// </summary>
    private int m_nThuggeryAnswerFlag = -2;
    /// <summary>
    /// realtimeSinceStartup of the last cipher countdown tick.
    /// </summary>
    private float m_nThuggeryTime;
  

    /// <summary>
    /// 1 while the gathering bar fills, 0 otherwise; Update, CancelCollect and PlayYiZhan all test
    /// it.
    /// </summary>
    public int m_nCollectFlag = 0;
    public GameObject m_NpcQuestWindow;

    /// <summary>
    /// Row number of the cycle-quest row in the quest log, used to rebuild its object name; it
    /// stays 0 when no cycle row was built.
    /// </summary>
    public int m_nCycPos;
    public GameObject m_StoryWindow;
	/// <summary>
	/// Story node now shown; Story_NextBt_Event steps on from its m_nId.
	/// </summary>
	public BaseStoryTemplate m_nStoryNode;
    /// <summary>
    /// Label the story text is written to: the blank-screen label or the talk label, chosen per
    /// node in ShowStoryData.
    /// </summary>
    private UILabel m_UILabel;
    /// <summary>
    /// Cleared each time a story node is shown; while true, Story_NextBt_Event shows the same node
    /// again instead of advancing.
    /// </summary>
    private bool m_nStoryWordFlag;

    /// <summary>
    /// Quest the last path-finding request was made for.
    /// </summary>
    public TaskManageNode m_nTaskFindNode = new TaskManageNode();
    /// <summary>
    /// nType of the quest whose gathering target was last clicked.
    /// </summary>
    public QUESTTYPE gatherType;
    /// <summary>
    /// Id of the NPC last clicked on the map; SetMainSubQuestPanel, ShowNpcQuest and
    /// ShowThuggeryCipherPanel compare template NPC ids against it, so ClickMapNpc sets it before
    /// calling them.
    /// </summary>
    public int clickNpcId;
    /// <summary>
    /// Quest id reported when gathering finishes in Update; also set when a map monster starts a
    /// quest battle.
    /// </summary>
    public int curTaskId;
    /// <summary>
    /// Kind of path-finding target: 0 none after CancelCollect, 1 an NPC, 2 a monster, 3 a map
    /// point, 5 a plain NPC lookup from FindNpc.
    /// </summary>
    public int m_nTaskFindTarger;
    public QUESTTYPE m_nTaskFindType;
    public int m_nTaskFindMapId;
	 public int m_nTaskObjectId;
    /// <summary>
    /// Main-panel row that shows the wanted countdown; ShowMainPanelQuestWait records it and
    /// UpdateQuestWantedTime writes to it.
    /// </summary>
    private int mainWantedIndex;//主线通缉的索引
    /// <summary>
    /// Parent for story NPC models, found by name in Start.
    /// </summary>
    private Transform m_sceneRoot;
    private GameSocket m_GameSocket;
	 public bool bIsTask = true;
	/// <summary>
	/// Story NPC wrappers spawned by LoadStoryNpc; ClearStoryNpc destroys them.
	/// </summary>
	private List<GameObject> storyNpc = new List<GameObject>();
    /// <summary>
    /// Local scale given to story NPC models.
    /// </summary>
    private Vector3 m_vModelScal = new Vector3(220, 220, 220);
    /// <summary>
    /// World target passed to path-finding, usually a point 75 units in front of the target model
    /// as computed by ComputeModelPos.
    /// </summary>
    public Vector3 m_nTaskPosition = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Objects destroyed and emptied by DeleteQuestNode before the quest log is rebuilt.
    /// </summary>
    private List<GameObject> m_nQuestList = new List<GameObject>();
    /// <summary>
    /// Main window transform cached by MainPanel_TaskHide; PlayAutoYiZhanLabel refuses to work
    /// until it is set.
    /// </summary>
    private Transform mainPanel = null;
    /// <summary>
    /// True while the main quest is acceptable by state but above the player's level.
    /// </summary>
    public bool UnTaskLevel = false;
    private GameObject fastButton;
    /// <summary>
    /// When true, a wanted refresh that costs 5 gold asks for confirmation first.
    /// </summary>
    public bool showRefreshCollectTip = true;
    /// <summary>
    /// When false, Quest_OperateBt_Evetn ignores a click once its two auto-play checks have passed.
    /// </summary>
    public bool canXun = true;
    /// <summary>
    /// Wanted-window children cached by OpenWantedWindow; ShowWantedData, setTime and the countdown
    /// read them, so the window must have been opened first.
    /// </summary>
    public Transform WantedLabel;
    public Transform WantedMove;
    /// <summary>
    /// Backing field of freezeWantedMove.
    /// </summary>
    private bool _freezeWantedMove;
    public Transform wantedUpdate;
    public Transform wangtedSurPanel;
    /// <summary>
    /// Main-panel quest list and its toggle, cached together with mainPanel in MainPanel_TaskHide.
    /// </summary>
    private Transform TaskZoom;
    private Transform MainPanel_QuestShow;
    /// <summary>
    /// True while the automatic taskList[5] run loops; PlayYiZhan and PlayAutoYizhanLabelShow stop
    /// when it turns false.
    /// </summary>
    public bool autoPlayYizhanFlag = false;
    /// <summary>
    /// Counts label animations; modulo 7 picks which of label0 to label6 moves next.
    /// </summary>
    private int autoLabelCount = 0;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Cached here because nearly every method reads taskCon and the item and role messages
        // through it; Start runs before the first Update, so Update uses it without a check.
        m_GameSocket = MainScript.m_GameSocket;
        // Throws if no object named SceneRoot exists when this component starts.
        m_sceneRoot = GameObject.Find("SceneRoot").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Gathering bar: each frame adds 0.008 to the fill, so a full bar takes 125 frames, about
        // two seconds at 60 frames per second; the time depends on frame rate.
        if (m_nCollectFlag == 1)
        {
            GameObject barTemp = m_CollectWindow.transform.FindChild("CollectItemPanel_Bar").gameObject;
            barTemp.GetComponent<UIFilledSprite>().fillAmount += 0.008f;
            if (barTemp.GetComponent<UIFilledSprite>().fillAmount >= 1.0f)
            {
                // Cleared before closing so later frames stop touching the window that
                // CloseCollectWindow destroys.
                m_nCollectFlag = 0;
                CloseCollectWindow();

                log.Debug("+++++++++++++发送任务完成");
                // The tutorial-partner check gets first claim on the finished gather; only when it
                // does not match clickNpcId is the quest completion sent with curTaskId.
                if (MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().CheckOnTask102(clickNpcId))
                {
                    MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().CheckComplete102();
                }
                else
                {
                    MainScript.GetAnchor.GetComponent<TaskHandle>().SendComplete(curTaskId, QUESTTARGETTYPE.COLLECT_ITEM, clickNpcId);
                }
            }
        }
		// The wanted countdown runs only while slot 2 is accepted. The stamp is reset to the
		// current time rather than advanced by one second, so a 3-second frame gap still counts as
		// one tick and pauses slow the countdown; realtimeSinceStartup keeps it independent of
		// time scale.
		if (m_GameSocket.taskCon.taskList[2].nState == QUESTSTATUS.ACCEPTED) {
			float now = Time.realtimeSinceStartup; 
			if(now - m_nWantedQuestTime >= 1f)
			{
			    UpdateQuestWantedTime(); 
				m_nWantedQuestTime = now;
			}
														
		}

        // Cipher countdown, active only while the flag is positive; it follows the same
        // one-tick-per-gap rule as the wanted timer.
        if (m_nThuggeryAnswerFlag > 0)
        {
            float now = Time.realtimeSinceStartup; 
            if (now - m_nThuggeryTime >= 1f)
            {
                // Unity's == treats a destroyed object as null, so the label update stops once the
                // NPC window holding the cipher panel is destroyed.
                if (m_CipherWindow != null && m_CipherWindow.active)
                {
                    m_CipherWindow.transform.Find("NpcPanel_CipherTime").GetComponent<UILabel>().text = (6 - m_nThuggeryAnswerFlag).ToString();
                }

                m_nThuggeryAnswerFlag += 1;
                // Flag 7 is reached on the sixth tick after ShowThuggeryCipherPanel set it to 1:
                // the window closes and answer 0 is sent for the cipher quest, the same value
                // Cipher_PressBt_Event sends for a wrong choice.
                if (m_nThuggeryAnswerFlag == 7)
                {
                    Npc_CloseBt_Event(0);
                    MainScript.GetAnchor.GetComponent<TaskHandle>().SendThugAnswer(m_GameSocket.taskCon.taskList[3].nid, 0);
                    m_nThuggeryAnswerFlag = -2;
                }

                m_nThuggeryTime = now;
            }
        }

    }


    /// <summary>
    ///  任务栏相关
    /// </summary>
    public void Open_TaskWindow(int index)
    {
        // Rebuilds the quest log: clear tracked objects, create the window on first use, reset its
        // position and header, then add rows. A non-zero index asks ShowQuestData to scroll the
        // cycle row into view.
        DeleteQuestNode();
        if (null == m_QuestWindow)
        {
            // Created under the anchor and registered as the current open UI only on first open.
            m_QuestWindow = LoadResources.GetResourceObject("Windows/QuestPanel/QuestPanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_QuestWindow);
        }
        m_QuestWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        QuestPanelInitialize();

        ShowQuestData(index);
        
    }

    /// <summary>
    /// 任务栏初始化 ， 打开时的初始化
    /// </summary>
    public void QuestPanelInitialize()
    {
        // Activates the whole window tree, resets the scroll position and clip rectangle that
        // ShowQuestData may have moved, refreshes the item 50010 count and the gold label, and
        // clears m_nCycPos before rows are built.
        m_QuestWindow.SetActiveRecursively(true);
        // 任务栏外框初始化
        Transform QuestTaskBar = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar");
        QuestTaskBar.localPosition = new Vector3(2f, 10f, 0f);
        // Clip rectangle as center x, center y, width, height; ShowQuestData shifts the center y
        // by the same amount it moves the bar when scrolling.
        QuestTaskBar.GetComponent<UIPanel>().clipRange = new Vector4(13f, -40f, 1020f, 572f);

        // 玄铁令数目刷新
        int xuantieAmount = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50010);
        m_QuestWindow.transform.Find("xuantieLable").GetComponent<UILabel>().text = xuantieAmount.ToString();

        // 金币数目刷新
        int goldAmount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
        string strLable = goldAmount.ToString();
        // Amounts from 10000 up are shown in units of 万 with integer division: 12345 gives 1万,
        // 250000 gives 25万, 9999 stays 9999.
        if (goldAmount >= 10000)
        {
            goldAmount /= 10000;
            strLable = goldAmount + "万";
        }

        m_QuestWindow.transform.Find("goldLable").GetComponent<UILabel>().text = strLable;
        // Left at 0 if no cycle row is built, which makes the scroll in ShowQuestData skip.
        m_nCycPos = 0;
    }


   

    /// <summary>
    /// 清除早期的页签
    /// </summary>
    public void RemoveQuestList()
    {
        // Destroys every row under Quest_TaskBar. Destroy takes effect at the end of the frame, so
        // childCount and GetChild(i) stay stable while the loop runs.
        if (m_QuestWindow == null)
        {
        
            return;
        }

        Transform QuestTaskBar = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar");
        int count = QuestTaskBar.childCount; ;
        for (int i = 0; i < count; i++)
        {

            Transform child = QuestTaskBar.GetChild(i);
            GameObject.Destroy(child.gameObject);
        }

    }

    /// <summary>
    /// 显示当前任务信息
    /// </summary>
    public void ShowQuestData(int index)
    {
        // Builds one row per visible quest in a fixed order: main, wanted, cipher, side quests,
        // cycle, dailies other than bType 8, taskList[5], then the first bType 8 daily. count is
        // both the row's name suffix and its position (285 units apart), so every Find after
        // InstantiateQuest relies on it. Quest rows appear only in ACCEPTED or COMPLETED state.
        if (m_QuestWindow == null)
        {
          
            return;
        }

        GameObject QuestPanelTaskBar = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar").gameObject;
        int count = 0;
        //主线任务模板赋值
        TaskManageNode currentQuestNode = m_GameSocket.taskCon.taskList[0];
        // 接取任务时才可显示
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED || currentQuestNode.nState == QUESTSTATUS.COMPLETED)
        {
            // New row at y = -285 * count, named QuestTemplate(Clone) plus count.
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            ShowQuestPanelMainQuest(currentQuestNode, count, currentQuestNode.baseTask);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = 1;
            // The CYCQuestNeed block is kept only on the cycle row; every other row removes it.
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;
        }
        //通缉任务栏目赋值
        currentQuestNode = m_GameSocket.taskCon.taskList[2];
        // 接取任务时才可显示
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED || currentQuestNode.nState == QUESTSTATUS.COMPLETED)
        {
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            ShowQuestPanelWantedQuest(currentQuestNode, count);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = 3;
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;
        }

        //密函任务栏目赋值
        currentQuestNode = m_GameSocket.taskCon.taskList[3];
        // 接取任务时才可显示
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED || currentQuestNode.nState == QUESTSTATUS.COMPLETED)
        {
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            ShowQuestPanelThuggeryQuest(currentQuestNode, count);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = 4;
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;
        }

        //支线任务栏目赋值
        int subTotal = m_GameSocket.taskCon.subTaskList.Count;
        for (int i = 0; i < subTotal; i++)
        {
            currentQuestNode = m_GameSocket.taskCon.subTaskList[i];
           
            if (currentQuestNode.nState != QUESTSTATUS.ACCEPTED && currentQuestNode.nState != QUESTSTATUS.COMPLETED)
            {
                log.Debug("该任务不显示: " + i);
                continue;
            }
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            this.ShowQuestPanelSubQuest(count, i);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = SUB_START + i;
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;

        }

        // 循环任务
        currentQuestNode = m_GameSocket.taskCon.taskList[4];
        // 接取任务时才可显示
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED || currentQuestNode.nState == QUESTSTATUS.COMPLETED)
        {
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            // Remembered so the scroll below, ShowAccpetCycQuestData, HideCycQuestData and
            // Quest_FastBt_Event can find this row.
            m_nCycPos = count;
            ShowQuestPanelCYCQuest(currentQuestNode, count);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = 5;
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;
        }

        // 日常的1-3 常
        int total = m_GameSocket.taskCon.dailyTask.sNum;
        for (int i = 0; i < total; i++)
        {
            TaskDailyNode dailyNode = m_GameSocket.taskCon.dailyTask.dailyList[i];
            if (dailyNode.nId == -1 || dailyNode.bType == 8)
            {
                continue;
            }

            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            // The button index and handler for this row are set inside ShowQuestPanelDailyQuest.
            this.ShowQuestPanelDailyQuest(count, i);
            ShowQuestRewardDaily(dailyNode, count);
            count++;
        }
        //驿站2
        currentQuestNode = m_GameSocket.taskCon.taskList[5];
        // taskList[5] row; flag 1 selects the [驿] title.
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED || currentQuestNode.nState == QUESTSTATUS.COMPLETED)
        {
            this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
            ShowQuestPaneJianHuGaoJi(currentQuestNode, count,1);
            (QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/FindQuest").GetComponent<UIGameButtonMessage>()).index = 6;
            GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
            ShowQuestPanelQuestReward(currentQuestNode, count);
            count++;
        }
        //日常 3-8 常
        for (int i = 0; i < total; i++)
        {
            TaskDailyNode dailyNode = m_GameSocket.taskCon.dailyTask.dailyList[i];
            if (dailyNode.nId == -1)
            {
                continue;
            }
            if (dailyNode.bType == 8)
            {
                this.InstantiateQuest(count, QuestPanelTaskBar, new Vector3(0, -285, 0), "Windows/QuestPanel/QuestTemplate");
                GameObject.Destroy(QuestPanelTaskBar.transform.Find("QuestTemplate(Clone)" + count + "/CYCQuestNeed").gameObject);
                this.ShowQuestPanelDailyQuest(count, i);
                ShowQuestRewardDaily(dailyNode, count);
                count++;
                break;
            }
        }

        //剑虎4-6
        if (index != 0)
        {
            if (m_nCycPos > 1)
            {
                QuestPanelTaskBar.transform.localPosition = new Vector3(2f, (m_nCycPos - 1) * 285, 0f);
                QuestPanelTaskBar.GetComponent<UIPanel>().clipRange = new Vector4(13f, -20 + (m_nCycPos - 1) * -285, 1020f, 575f);
            }
        }
			
    }

    #region 任务模板实例化
    /// <summary>
    /// Loads the prefab under fatherObj, places it count steps along pos (row 2 with pos (0,-285,0)
    /// lands at y -570) and appends count to its name. Lookups elsewhere expect the loaded name to
    /// be QuestTemplate(Clone), giving names such as QuestTemplate(Clone)2.
    /// </summary>
    private void InstantiateQuest(int count, GameObject fatherObj, Vector3 pos, string name)
    {
        GameObject quest = LoadResources.GetResourceObject(name, fatherObj.transform);
        quest.transform.parent = fatherObj.transform;
        quest.transform.localPosition = count * pos;
        quest.name = quest.name + count;
    }

    #endregion 任务模板实例化

    /// <summary>
    /// 主线任务页面展示
    /// </summary>
    private void ShowQuestPanelMainQuest(TaskManageNode currentQuestNode, int index, BaseTaskTemplate currentQuest)
    {
        // Fills the main-quest row: vertical title with the [主] tag, target and description; the
        // button reads 寻找目标 while accepted and 完成任务 otherwise, which after the caller's filter
        // means completed.
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index);
        questTempTransform.Find("QuestName").GetComponent<UILabel>().text = "[主]\n" + QuestNameLine(currentQuest.m_strTaskname);
        questTempTransform.Find("FindQuest").GetComponent<UIGameButtonMessage>().index = 1;
        questTempTransform.Find("QuestTarget").GetComponent<UILabel>().text = currentQuest.m_strObjectdes;

        questTempTransform.Find("QuestText").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(currentQuest.m_strPaddes);
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED)
        {
            questTempTransform.Find("FindQuest").GetComponentInChildren<UILabel>().text = "寻找目标";
        }
        else
        {
            questTempTransform.Find("FindQuest").GetComponentInChildren<UILabel>().text = "完成任务";
        }
    }



    /// <summary>
    /// 支线任务页面展示
    /// </summary>
    private void ShowQuestPanelSubQuest(int count, int taskIndex)
    {
        // Same layout as the main row for subTaskList[taskIndex], tagged [支], with button index
        // SUB_START + taskIndex.
        log.Debug("ShowQuestPanelSubQuest:" + count);

        TaskManageNode subTask = m_GameSocket.taskCon.subTaskList[taskIndex];
        if (subTask == null)
        {
            log.Error("sub task error:" + subTask.nid);
            return;
        }

        BaseTaskTemplate subQuest = subTask.baseTask;
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + count);
        questTempTransform.Find("QuestName").GetComponent<UILabel>().text = "[支]\n" + QuestNameLine(subQuest.m_strTaskname);
        (questTempTransform.Find("FindQuest").GetComponent<UIGameButtonMessage>()).index = SUB_START + taskIndex;
        questTempTransform.Find("QuestTarget").GetComponent<UILabel>().text = subQuest.m_strObjectdes;

        questTempTransform.Find("QuestText").GetComponent<UILabel>().text = ConversionState.GetTextWithNewLine(subQuest.m_strPaddes);
        if (subTask.nState == QUESTSTATUS.ACCEPTED)
        {
            questTempTransform.Find("FindQuest").GetComponentInChildren<UILabel>().text = "寻找目标";
        }
        else
        {
            questTempTransform.Find("FindQuest").GetComponentInChildren<UILabel>().text = "完成任务";
        }
    }

    /// <summary>
    /// Fills a daily row from the dayToDay template of the entry's nId. The title uses
    /// NUMBER_SHOW[taskIndex + 1], so position 0 reads 日常一 and positions above 9 run off the
    /// numeral table. The button either goes to the activity through GoExecQuest or submits through
    /// TaskDaily_Event.
    /// </summary>
    public void ShowQuestPanelDailyQuest(int count, int taskIndex)
    {
        TaskDailyNode taskNode = m_GameSocket.taskCon.dailyTask.dailyList[taskIndex];
        if (taskNode == null || !MainScript.GetDataBase.dayToDay.ContainsKey(taskNode.nId))
        {
            log.Error("daily task error:" + taskNode.nId);
            return;
        }

        BaseTaskDailyTemplate dailyNode = MainScript.GetDataBase.dayToDay[taskNode.nId];
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + count);
        
        string strDailyBtQuestLable = "日常" + NUMBER_SHOW[taskIndex + 1];
       
        UILabel questNameLable = questTempTransform.FindChild("QuestName").GetComponent<UILabel>();
        // Title tag plus vertical name, with an extra blank line between the tag and the name.
        questNameLable.text = "[常]\n\n" + QuestNameLine(strDailyBtQuestLable);

        UIGameButtonMessage buttonMessage = questTempTransform.FindChild("FindQuest").GetComponent<UIGameButtonMessage>();
		UILabel questTargetLable = questTempTransform.FindChild("QuestTarget").GetComponent<UILabel>();
		// Cleared because the row template may carry prefab text.
		questTargetLable.text = string.Empty;

        string dailyDes = ConversionState.GetTextWithNewLine(dailyNode.m_strDesc);
        // bType 8 progress counts item 50082 in the bag against a fixed 25, the same threshold
        // ShowMainPanelQuestWait uses to turn the entry green; other dailies show
        // nCurCount/nAllCount, for example （2/5）.
        if (taskNode.bType == 8)
		{
			int ProtectItemNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50082);
			dailyDes = dailyDes +"（"+ProtectItemNum+ "/25）";
		}
		else
		{
			dailyDes = dailyDes +"（"+taskNode.nCurCount+ "/"+taskNode.nAllCount+"）";
		}

        UILabel questTextLable = questTempTransform.FindChild("QuestText").GetComponent<UILabel>();
        questTextLable.text = dailyDes;
		UnityEngine.Transform finQuest = questTempTransform.FindChild ("FindQuest");

		UILabel labelquest = finQuest.GetComponentInChildren<UILabel> ();
        // Daily ids 12 and 13 always get a submit button; other dailies submit only once nCurCount
        // has reached nAllCount and otherwise get a button that goes to the activity.
        if (taskNode.nId == 12 || taskNode.nId == 13)
		{
			// DAILY_START + taskIndex lets TaskDaily_Event and RemoveDailyTaskItem find this entry
			// again.
			buttonMessage.index = taskIndex + DAILY_START;
			buttonMessage.functionName = "TaskDaily_Event";
			labelquest.text = "完成任务";
		}
		else
		{
			if(taskNode.nCurCount < taskNode.nAllCount)
			{
				GoExecQuest(buttonMessage,labelquest,taskNode.nId);
			}
			else
			{

                buttonMessage.index = taskIndex + DAILY_START;
				buttonMessage.functionName = "TaskDaily_Event";
				labelquest.text = "完成任务";
			}
		}
     
    }

	/// <summary>
	/// 前往完成日常任务
	/// </summary>
	/// <param name="taskId">Task identifier.</param>
	private void GoExecQuest(UIGameButtonMessage buttonMessage, UILabel labelQuest, int taskId){
		// Retargets the daily button to open the activity behind the quest: functionName is the
		// handler the button calls and index is its argument. Ids 1–3 and 11 keep the template's
		// index; ids without a case only get the 前往完成 caption.
		labelQuest.text = "前往完成";
		switch(taskId){
		//通天塔
		case 1:
		case 2:
		case 3:
			buttonMessage.functionName = "OpenRaidWindow";
			break;
		// 破阵闯关
		case 4:
		case 5:
		case 6:
			buttonMessage.functionName = "OpenRaidWindow";
			buttonMessage.index = 2;
			break;
		// 宝箱
		case 7:
		case 8:
			buttonMessage.index = 7;
			buttonMessage.functionName = "Day_EnterBt_Event";
			break;
		//练习剑术
		case 9:
			buttonMessage.index = 5;
			buttonMessage.functionName = "Day_EnterBt_Event";
			break;
		//年兽
		case 10:
			buttonMessage.functionName = "Day_EnterBt_Event";
			buttonMessage.index = 3;
			break;
		//上学堂
		case 11:
			buttonMessage.functionName = "OpenSchoolView";
			break;
		default:
			break;
		}
	}

    private void ShowQuestPanelWantedQuest(TaskManageNode currentQuestNode, int index)
    {
        // Wanted row: fixed vertical title and the target name prefixed with 击杀; the button
        // caption is left as the prefab has it.
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index);
        questTempTransform.FindChild("QuestName").GetComponent<UILabel>().text = "[通]\n通\n缉\n任\n务";

        questTempTransform.FindChild("QuestTarget").GetComponent<UILabel>().text = "击杀" + currentQuestNode.baseTask.m_strTaskname;

        questTempTransform.FindChild("QuestText").GetComponent<UILabel>().text = currentQuestNode.baseTask.m_strPaddes;
    }

    /// <summary>
    /// Cipher row; the pass phrase is THUGGERY_QUEST_SLOGAN at the integer parsed from
    /// m_strGetoption, so a non-numeric value throws FormatException and one outside 0–39 throws
    /// IndexOutOfRangeException.
    /// </summary>
    private void ShowQuestPanelThuggeryQuest(TaskManageNode currentQuestNode, int index)
    {
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index);
        questTempTransform.FindChild("QuestName").GetComponent<UILabel>().text = "[密]\n密\n函\n任\n务";

        questTempTransform.FindChild("QuestTarget").GetComponent<UILabel>().text = "密函" + currentQuestNode.baseTask.m_strTaskname;

        questTempTransform.FindChild("QuestText").GetComponent<UILabel>().text = currentQuestNode.baseTask.m_strPaddes + "\n暗号 :" + THUGGERY_QUEST_SLOGAN[int.Parse(currentQuestNode.baseTask.m_strGetoption)];
    }

    /// <summary>
    /// Cycle row. The ring number is taskCount + 1 in Chinese numerals, so taskCount 11 gives 第一十二环
    /// through GetNumberChinese. The button caption changes only while accepted.
    /// </summary>
    private void ShowQuestPanelCYCQuest(TaskManageNode currentQuestNode, int index)
    {
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index);
        questTempTransform.FindChild("QuestName").GetComponent<UILabel>().text = "[循]\n循\n环\n任\n务";

        // Temporary index; ShowQuestData and ShowAccpetCycQuestData overwrite it with 5.
        questTempTransform.FindChild("FindQuest").GetComponent<UIGameButtonMessage>().index = index;
        questTempTransform.FindChild("QuestTarget").GetComponent<UILabel>().text = currentQuestNode.baseTask.m_strObjectdes;

        string str = "第" + GetNumberChinese(currentQuestNode.taskCount + 1) + "环\n" + currentQuestNode.baseTask.m_strPaddes;
        questTempTransform.FindChild("QuestText").GetComponent<UILabel>().text = str;
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED)
        {
            questTempTransform.FindChild("FindQuest").GetComponentInChildren<UILabel>().text = "寻找目标";
        }
    }

    /// <summary>
    /// Row for taskList[5]: shows the yizhan marker, picks the [驿] title for flag 1 or the [武]
    /// title otherwise, and numbers the ring as ShowQuestPanelCYCQuest does; the caller overwrites
    /// its index with 6.
    /// </summary>
    private void ShowQuestPaneJianHuGaoJi(TaskManageNode currentQuestNode, int index, int flag)
    {
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index);
        questTempTransform.FindChild("yizhan").gameObject.SetActive(true);
		if (flag == 1) {
						questTempTransform.FindChild ("QuestName").GetComponent<UILabel> ().text = "[驿]\n洛\n阳\n驿\n站";
					} else {
						questTempTransform.FindChild ("QuestName").GetComponent<UILabel> ().text = "[武]\n洛\n阳\n武\n馆";
					}

		questTempTransform.FindChild("FindQuest").GetComponent<UIGameButtonMessage>().index = index;
        questTempTransform.FindChild("QuestTarget").GetComponent<UILabel>().text = currentQuestNode.baseTask.m_strObjectdes;
        questTempTransform.FindChild("QuestText").GetComponent<UILabel>().text = "第" + GetNumberChinese(currentQuestNode.taskCount + 1) + "环\n" + currentQuestNode.baseTask.m_strPaddes;
        if (currentQuestNode.nState == QUESTSTATUS.ACCEPTED)
        {
            questTempTransform.Find("FindQuest").GetComponentInChildren<UILabel>().text = "寻找目标";
        }
    }

    /// <summary>
    /// 日常任务界面按钮点击
    /// </summary>
    /// <param name="index"></param>
    public void TaskDaily_Event(int index)
    {
        // Turns the button index back into a daily position (203 gives 3), asks taskCon for that
        // entry and submits it by nId; an unknown position is only logged.
        int dailyIndex = index - DAILY_START;
        TaskDailyNode dailyTask = m_GameSocket.taskCon.dailyTask.GetTaskDailyNode(dailyIndex);
        if (dailyTask == null)
        {
            log.Error("error daily task index:" + index);
            return;
        }
        MainScript.GetAnchor.GetComponent<TaskHandle>().SendSubmitTaskDaily(dailyTask.nId);
    }

    // 获取数组调用
    public string GetNumberChinese(int count)
    {
        // Converts 1 to 1099 into Chinese numerals by cases checked in order: whole hundreds below
        // 1000 (300 gives 三百), whole tens below 100 (20 gives 二十, 10 gives 一十), above 100 digit by
        // digit (123 gives 一百二十三), 11 to 99 (15 gives 一十五), then 1 to 10 directly. Zero and
        // negatives return null; from 1100 up the hundreds digit exceeds 10 and indexes past
        // NUMBER_SHOW.
        if (count <= 0)
        {
            return null;
        }
        if (count % 100 == 0 && count < 1000)
        {
            int first = count / 100;
            return NUMBER_SHOW[first] + "百";
        }
        if (count % 10 == 0 && count < 100)
        {
            int first = count / 10;
            return NUMBER_SHOW[first] + "十";
        }
        if (count > 100)
        {
            int first = count / 100;
            int second = (count % 100) / 10;
            int third = (count % 100) % 10;
            return NUMBER_SHOW[first] + "百" + NUMBER_SHOW[second] + "十" + NUMBER_SHOW[third];
        }
        if (count > 10)
        {
            int first = count / 10;
            int second = count % 10;
            return NUMBER_SHOW[first] + "十" + NUMBER_SHOW[second];
        }
        if (count <= 10)
        {
            return NUMBER_SHOW[count];
        }
        return null;
    }

    /// <summary>
    /// 循环任务接取时的刷新
    /// </summary>
    public void ShowAccpetCycQuestData()
    {

        // Refreshes the cycle row in place after acceptance, then the item 50010 and gold labels
        // with the same formatting as QuestPanelInitialize. It needs the quest log open and a
        // cycle row already built, since the row is found through m_nCycPos.
        Transform questTempTransform = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + m_nCycPos);
        ShowQuestPanelCYCQuest(m_GameSocket.taskCon.taskList[4], m_nCycPos);
        questTempTransform.Find("FindQuest").GetComponent<UIGameButtonMessage>().index = 5;
        ShowQuestPanelQuestReward(m_GameSocket.taskCon.taskList[4], m_nCycPos);
        //进入之后更新按钮
        int xuantieAmount = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50010);
        m_QuestWindow.transform.Find("xuantieLable").GetComponent<UILabel>().text = xuantieAmount.ToString();

        int goldAmount = m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD];
        string strLable = goldAmount.ToString();
        if (goldAmount >= 10000)
        {
            goldAmount /= 10000;
            strLable = goldAmount + "万";
        }

        m_QuestWindow.transform.Find("goldLable").GetComponent<UILabel>().text = strLable;
    }

    /// <summary>
    /// 循环任务完成时从界面上删除
    /// </summary>
    public void HideCycQuestData()
    {
        // Removes the cycle row and moves every later row up one slot of 285. childCount still
        // counts the destroyed row until the frame ends, and rows are found by name, so the loop
        // covers rows m_nCycPos + 1 up to the last one.
        GameObject.Destroy(m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + m_nCycPos).gameObject);
        int count = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar").transform.childCount;
        // 重排位置
        for (int i = m_nCycPos + 1; i < count; i++)
        {

            Transform child = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + i);
            if (child != null)
            {
                child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y + 285, child.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 删除通天塔和破阵闯关任务的特定项任务
    /// </summary>
    /// <param name="taskIndex"></param>
    public void RemoveDailyTaskItem(int taskIndex)
    {
        // Hides the row whose button index equals DAILY_START + taskIndex and moves later visible
        // rows up by 285. Matching is by button index, so only rows that ShowQuestPanelDailyQuest
        // gave a submit button are found. The row is deactivated, not destroyed, which keeps names
        // and childCount stable for later scans.
        if (m_QuestWindow == null)
        {
           
            return;
        }

        int offsetIndex = -1;

        Transform QuestPanelTaskBar = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar");
        int count = QuestPanelTaskBar.childCount; ;
        for (int i = 0; i < count; i++)
        {
            Transform child = QuestPanelTaskBar.FindChild("QuestTemplate(Clone)" + i);
            if (child == null)
            {
                continue;
            }

            UIGameButtonMessage buttonMessage = child.FindChild("FindQuest").GetComponent<UIGameButtonMessage>();
            int type = buttonMessage.index;
            if (type == DAILY_START + taskIndex)
            {
                offsetIndex = i;
                child.gameObject.SetActive(false);
                break;
            }
        }

        // No matching row: nothing is hidden or moved.
        if (offsetIndex == -1)
        {
            return;
        }

        count = QuestPanelTaskBar.childCount;
        for (int i = offsetIndex + 1; i < count; i++)
        {
            Transform child = QuestPanelTaskBar.FindChild("QuestTemplate(Clone)" + i);
            if (child == null)
            {
                continue;
            }
            // Rows already hidden by earlier calls stay where they are.
            if (child != null && child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(child.localPosition.x, child.localPosition.y + 285, child.localPosition.z);
            }
        }
    }

    /// <summary>
    /// 循环任务经验奖励计算
    /// </summary>
    public int CYCRewHandle(int count)
    {
        // Cycle-quest experience: (1 + 0.1 * count)^1.2 * level * 200, truncated. At level 30,
        // count 0 gives 6000. Counts 9 and 19, shown as rings 10 and 20, add a second copy of the
        // same term, so count 9 at level 30 gives about 12,960 twice, roughly 25,920.
        int level = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        int exp = (int)(Mathf.Pow(1f + count * 0.1f, 1.2f) * level * 200f);
        if (count == 9)
        {
            exp += (int)(Mathf.Pow(1.9f, 1.2f) * level * 200f);
        }
        else if (count == 19)
        {
            exp += (int)(Mathf.Pow(2.9f, 1.2f) * level * 200f);
        }
        return exp;
    }

    /// <summary>
    /// 日常任务奖励显示
    /// </summary>
    private void ShowQuestRewardDaily(TaskDailyNode dailyNode, int index)
    {
        // Shows a daily template's rewards: silver in slot Reward3, culture in Reward4, practice
        // in Reward8, then items from m_strReward in Reward9 onward. rewardCount advances only for
        // shown rewards and sets their place in the grid. A missing template shows nothing.
        if (!MainScript.GetDataBase.dayToDay.ContainsKey(dailyNode.nId))
        {
            return;
        }

        BaseTaskDailyTemplate dailyTemplate = MainScript.GetDataBase.dayToDay[dailyNode.nId];
        Transform rewards = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index + "/Rewards");
        int rewardCount = 1;

        if (dailyTemplate.m_nSilver > 0)
        {
            Transform reward = rewards.Find("Reward3");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "银两 [ffe600]" + dailyTemplate.m_nSilver;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_silver";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (dailyTemplate.m_nCulture > 0)
        {
            Transform reward = rewards.Find("Reward4");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "修为 [ffe600]" + dailyTemplate.m_nCulture;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_cul";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (dailyTemplate.m_nPractice > 0)
        {
            Transform reward = rewards.Find("Reward8");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "阅历 [ffe600]" + dailyTemplate.m_nPractice;
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }

        string rewardItems = dailyTemplate.m_strReward.Trim();
        // Strings of four characters or fewer are treated as having no items.
        if (rewardItems.Length > 4)
        {
            int[] itemPairs = RewardStr(rewardItems);
            if (itemPairs == null)
            {
                return;
            }
            // Values are read as id, count pairs: {101，2，102，5} gives 101 x2 in Reward9 and 102 x5
            // in Reward10. An odd trailing value is ignored, and an id missing from the item table
            // skips its slot number as well.
            for (int i = 0; i < itemPairs.Length / 2; i++)
            {
                int itemId = itemPairs[i * 2];
                int itemNum = itemPairs[i * 2 + 1];
                if (!MainScript.GetDataBase.item.ContainsKey(itemId))
                {
                    continue;
                }
                BaseItemTemplate itemTemplate = MainScript.GetDataBase.item[itemId];
                Transform reward = rewards.Find("Reward" + (9 + i));
                reward.gameObject.SetActive(true);
                reward.GetComponentInChildren<UISprite>().spriteName = itemTemplate.m_strIcon;
                reward.GetComponentInChildren<UILabel>().text = "x " + itemNum;
                QuestRewardPos(reward, rewardCount, index);
                rewardCount++;
            }
        }
    }

    /// <summary>
    /// 拆分奖励物品字符串
    /// </summary>
    private int[] RewardStr(string strItem)
    {
        // Strips square and curly brackets, splits on the full-width comma ， and parses each part
        // as an integer. Input shorter than four characters returns null; an ASCII comma leaves
        // parts joined, so int.Parse throws on them.
        if (strItem.Length < 4)
        {
            return null;
        }

        string cleaned = strItem.Replace("[", string.Empty).Replace("]", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
        string[] parts = cleaned.Split('，');
        if (parts != null && parts.Length != 0)
        {
            int[] result = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                result[i] = int.Parse(parts[i].Trim());
            }
            return result;
        }
        return null;
    }

    /// <summary>
    /// 任务奖励显示
    /// </summary>
    private void ShowQuestPanelQuestReward(TaskManageNode currentQuestNode, int index)
    {
        // Derives reward values for some quest types and writes them into the node's taskReward,
        // then shows each positive field in its fixed slot, Reward1 to Reward8, placed in order by
        // QuestRewardPos. MAIN and any type without a case show taskReward as it already is.
        int rewardCount = 1;
        int level = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel;
        switch (currentQuestNode.nType)
        {
            case QUESTTYPE.MAIN:
                break;
            case QUESTTYPE.WANTED:
                // GetWantedRew returns [m_nXueYu, m_nExperiencerew, m_nExperrew] for the quest's
                // color.
                int[] wantedRew = GetWantedRew(currentQuestNode.taskColor);
                currentQuestNode.taskReward.m_nXueYu = wantedRew[0];
                currentQuestNode.taskReward.m_nExperiencerew = wantedRew[1];
                currentQuestNode.taskReward.m_nExperrew = wantedRew[2];
                break;
            case QUESTTYPE.THUGGERY:
                int baseExp = 0;
                BaseTaskTemplate thuggeryTemplate = MainScript.GetDataBase.GetTask(currentQuestNode.nid);
                if (thuggeryTemplate != null)
                {
                    baseExp = thuggeryTemplate.m_nExperrew;
                }
                // Cipher experience is level times the template's m_nExperrew plus 4000, so level
                // 40 with 100 gives 8000; ShowThuggeryStartPanel shows the same formula.
                currentQuestNode.taskReward.m_nExperrew = level * baseExp + 4000;
                currentQuestNode.taskReward.m_nTokenrew = 30;
                break;
            case QUESTTYPE.CYCLE:
                log.Debug("循环次数" + currentQuestNode.taskCount);
                currentQuestNode.taskReward.m_nExperrew = CYCRewHandle(currentQuestNode.taskCount);
                // The cycle quest also gives level * 10 of m_nExperiencerew.
                currentQuestNode.taskReward.m_nExperiencerew = level * 10;
                break;
            case QUESTTYPE.YIZHANG:
                log.Debug("循环次数" + currentQuestNode.taskCount);
                // level * 50 + 400 experience; level 40 gives 2400.
                currentQuestNode.taskReward.m_nExperrew = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 50 + 400;
                break;
        }

        Transform rewards = m_QuestWindow.transform.Find("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + index + "/Rewards");
        if (currentQuestNode.taskReward.m_nExperrew > 0)
        {
            Transform reward = rewards.Find("Reward1");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "经验 [ffe600]" + currentQuestNode.taskReward.m_nExperrew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_exp";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_nExperiencerew > 0)
        {
            Transform reward = rewards.Find("Reward2");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "历练 [ffe600]" + currentQuestNode.taskReward.m_nExperiencerew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_pra";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_nSilverrew > 0)
        {
            Transform reward = rewards.Find("Reward3");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "银两 [ffe600]" + currentQuestNode.taskReward.m_nSilverrew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_silver";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_nCulturerew > 0)
        {
            Transform reward = rewards.Find("Reward4");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "修为 [ffe600]" + currentQuestNode.taskReward.m_nCulturerew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_cul";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_nGoldrew > 0)
        {
            Transform reward = rewards.Find("Reward5");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "元宝 [ffe600]" + currentQuestNode.taskReward.m_nGoldrew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icn_gold";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_nTokenrew > 0)
        {
            Transform reward = rewards.Find("Reward6");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "江湖令 [ffe600]" + currentQuestNode.taskReward.m_nTokenrew;
            reward.GetComponentInChildren<UISprite>().spriteName = "icon_60006";
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        // Reward7 and Reward8 keep the sprite the prefab gives them.
        if (currentQuestNode.taskReward.m_nXueYu > 0)
        {
            Transform reward = rewards.Find("Reward7");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "五彩石 [ffe600]" + currentQuestNode.taskReward.m_nXueYu;
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
        if (currentQuestNode.taskReward.m_practice > 0)
        {
            Transform reward = rewards.Find("Reward8");
            reward.gameObject.SetActive(true);
            reward.GetComponentInChildren<UILabel>().text = "阅历 [ffe600]" + currentQuestNode.taskReward.m_practice;
            QuestRewardPos(reward, rewardCount, index);
            rewardCount++;
        }
    }

    /// <summary>
    /// 奖励位置排列，每行三个
    /// </summary>
    private void QuestRewardPos(Transform tran, int count, int index)
    {
        // Places the count-th shown reward: counts 1 to 3 go across the first line at x 0, 189,
        // 378; count 4 and above go on a second line at y -54 starting again at x 0, so count 5
        // lands at (189, -54).
        if (count < 4)
        {
            tran.localPosition = new Vector3((count - 1) * 189, 0f, 0f);
        }
        else
        {
            tran.localPosition = new Vector3((count - 4) * 189, -54f, 0f);
        }
    }

    /// <summary>
    /// 任务名竖排显示
    /// </summary>
    private string QuestNameLine(string strName)
    {
        // Puts a newline after every UTF-16 character so titles read top to bottom; a
        // two-character name becomes four characters, each letter followed by a newline. An empty
        // name gives an empty string.
        string result = string.Empty;
        for (int i = 0; i < strName.Length; i++)
        {
            result = result + strName.Substring(i, 1) + "\n";
        }
        return result;
    }

    /// <summary>
    /// Closes the quest log: destroys it, unloads unused assets, forces a garbage collection and
    /// plays the close sound. The index argument is not used.
    /// </summary>
    public void Quest_CloseBt_Event(int index)
    {
        DeleteQuestNode();
        if (m_QuestWindow != null)
        {
            GameObject.Destroy(m_QuestWindow);
            m_QuestWindow = null;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001");
    }

    public void DeleteQuestNode()
    {
        for (int i = 0; i < m_nQuestList.Count; i++)
        {
            GameObject.Destroy(m_nQuestList[i]);
        }
        m_nQuestList.Clear();
    }

    /// <summary>
    /// 刷新主界面上的主线任务
    /// </summary>
    public void UpdateMainPanelMainQuest()
    {
        // Refreshes only row 0 of the main-panel quest list for the main quest, and returns
        // quietly if that list or row is not built yet.
        string path = "MainPanel(Clone)/M_TopLeft/MainPanel_QuestShow/MainPanelQuestListpanel/MainPanelQuestList";
        Transform MainPanelQuestList = MainScript.GetAnchor.transform.Find(path);
        if (MainPanelQuestList == null || MainPanelQuestList.Find("MainPanel_Quest0") == null)
        {
            return;
        }

        TaskManageNode mainNode = m_GameSocket.taskCon.taskList[0];
        if (mainNode == null)
        {
            log.Warn("主线任务模板出错或者主线列表出错:  " + mainNode.nid);
        }

        Transform mainQuest = MainPanelQuestList.Find("MainPanel_Quest0");
        string strMainInfo = string.Empty;
        // An acceptable quest above the player's level shows its required level in red, sets index
        // 10, which Quest_OperateBt_Evetn sends to the daily window, and raises UnTaskLevel.
        if (mainNode.nState == QUESTSTATUS.CAN_ACCEPT)
        {
            if (mainNode.baseTask.m_nTasklevel > m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel)
            {
                strMainInfo = "[主]" + mainNode.baseTask.m_strTaskname + "[ff0000](" + mainNode.baseTask.m_nTasklevel.ToString() + "级)\n[32b432]    进行日常升级";
                mainQuest.GetComponentInChildren<UIGameButtonMessage>().index = 10;
                UnTaskLevel = true;
            }
            else
            {
                strMainInfo = "[主]" + mainNode.baseTask.m_strTaskname + "\n当前可接取";
                mainQuest.GetComponentInChildren<UIGameButtonMessage>().index = 1;
                UnTaskLevel = false;
            }
        }
        else if (mainNode.nState == QUESTSTATUS.ACCEPTED)
        {
            strMainInfo = "[主]" + mainNode.baseTask.m_strTaskname + "\n[ffffff]" + mainNode.baseTask.m_strBoxdes;
            mainQuest.GetComponentInChildren<UIGameButtonMessage>().index = 1;
            UnTaskLevel = false;
        }
        else if (mainNode.nState == QUESTSTATUS.COMPLETED)
        {
            strMainInfo = "[主]" + mainNode.baseTask.m_strTaskname + "\n[ffffff]" + mainNode.baseTask.m_strBoxdes + "[32b432](完)";
            mainQuest.GetComponentInChildren<UIGameButtonMessage>().index = 1;
        }

        // Any other state, such as NONE or FINISH, builds no text: the shared main node is then
        // marked with nid int.MaxValue and state NONE, the row shows 任务未完待续, and index -1 makes
        // Quest_OperateBt_Evetn ignore clicks.
        if (strMainInfo != string.Empty)
        {
            mainQuest.GetComponentInChildren<UILabel>().text = strMainInfo;
        }
        else
        {
            mainNode.nid = int.MaxValue;
            mainNode.nState = QUESTSTATUS.NONE;
            strMainInfo = "【主】叱咤武林\n  [ff0000]任务未完待续";
            mainQuest.GetComponentInChildren<UILabel>().text = strMainInfo;
            mainQuest.GetComponentInChildren<UIGameButtonMessage>().index = -1;
        }
    }

    /// <summary>
    /// Redraws the whole main-panel quest list. It waits 0.2 s, then once per frame until the main
    /// window exists, then fills rows from 0 upward: main, wanted, cipher, cycle, the daily from
    /// GetFirstDailyTask(false), taskList[5], and the daily from GetFirstDailyTask(true) only when
    /// the first gave none. That is at most six rows, matching MainPanel_Quest0 to
    /// MainPanel_Quest5.
    /// </summary>
    private IEnumerator ShowMainPanelQuestWait()
    {
        yield return new WaitForSeconds(0.2f);
        while (MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow == null)
        {
            log.Debug("没找到mainpanel,循环执行直至主界面出现");
            yield return null;
        }

        Transform MainPanelQuestList = MainScript.GetAnchor.transform.FindChild("MainPanel(Clone)/M_TopLeft/MainPanel_QuestShow/MainPanelQuestListpanel/MainPanelQuestList");
        if (MainPanelQuestList == null)
        {
            yield break;
        }

        // Row 0 is always used; rows 1 to 5 are hidden here and switched back on as they are
        // filled.
        MainPanelQuestList.Find("MainPanel_Quest0/Info").GetComponent<UILabel>().text = string.Empty;
        for (int i = 1; i < 6; i++)
        {
            MainPanelQuestList.Find("MainPanel_Quest" + i).active = false;
        }

        int count = 0;
        TaskManageNode mainTaskNode = m_GameSocket.taskCon.taskList[0];
        log.Debug("刷新任务界面, 当前任务id为  : " + mainTaskNode.nid);

        Transform questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
        string strMainInfo = string.Empty;
        if (mainTaskNode.nState == QUESTSTATUS.CAN_ACCEPT)
        {
            if (mainTaskNode.baseTask.m_nTasklevel > m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel)
            {
                strMainInfo = "[主]" + mainTaskNode.baseTask.m_strTaskname + "[ff0000](" + mainTaskNode.baseTask.m_nTasklevel.ToString() + "级)\n[32b432]    进行日常升级";
                questItem.GetComponentInChildren<UIGameButtonMessage>().index = 10;
                UnTaskLevel = true;
            }
            else
            {
                strMainInfo = "[主]" + mainTaskNode.baseTask.m_strTaskname + "\n当前可接取";
                questItem.GetComponentInChildren<UIGameButtonMessage>().index = 1;
                UnTaskLevel = false;
            }
        }
        else if (mainTaskNode.nState == QUESTSTATUS.ACCEPTED)
        {
            strMainInfo = "[主]" + mainTaskNode.baseTask.m_strTaskname + "\n[ffffff]" + mainTaskNode.baseTask.m_strBoxdes;
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = 1;
            //新手引导
            int taskId = mainTaskNode.nid;
            // Tutorial: with task 100001 accepted, guide step 0 starts, adding the guide component
            // if the anchor lacks it.
            if (taskId == 100001)
            {
                log.Warn("新手指引   人物id为  ： " + taskId);
                UIGameNoviceGuide ngh = MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>();
                if (ngh == null)
                {
                    ngh = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                }
                ngh.InitGuideNode(0);
            }
        }
        else if (mainTaskNode.nState == QUESTSTATUS.COMPLETED)
        {
            strMainInfo = "[主]" + mainTaskNode.baseTask.m_strTaskname + "\n[ffffff]" + mainTaskNode.baseTask.m_strBoxdes + "[32b432](完)";
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = 1;
        }

        if (strMainInfo != string.Empty)
        {
            questItem.active = true;
            MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = strMainInfo;
            count++;
        }
        else
        {
            mainTaskNode.nid = int.MaxValue;
            mainTaskNode.nState = QUESTSTATUS.NONE;
            strMainInfo = "【主】叱咤武林\n  [ff0000]任务未完待续";
            questItem.active = true;
            MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = strMainInfo;
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = -1;
            count++;
        }

        UIGameMainInterfaceHandle mainInterface = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>();
        // On the first redraw only, marks the menu as set up and passes the current main quest id
        // to SetMainPanel; after the fallback above that id is int.MaxValue.
        if (!mainInterface.m_isInitMenu)
        {
            mainInterface.m_isInitMenu = true;
            int currentId = mainTaskNode.nid;
            log.Debug("当前的主线任务为 ： " + currentId);
            log.Warn("+++++++++当前的主线任务为 ： " + currentId);
            if (mainTaskNode != null || mainTaskNode.nState != QUESTSTATUS.NONE)
            {
                mainInterface.SetMainPanel(currentId);
            }
            else
            {
                mainInterface.SetMainPanel(100083);
            }
        }

        // 通缉与密函
        int taskLen = m_GameSocket.taskCon.taskList.Length;
        // Only slots 2 and 3 produce rows in this loop; other accepted slots are handled further
        // down or not shown.
        for (int i = 1; i < taskLen; i++)
        {
            TaskManageNode node = m_GameSocket.taskCon.taskList[i];
            if (node.nState != QUESTSTATUS.ACCEPTED)
            {
                continue;
            }
            if (i == 2)
            {
                log.Debug("通缉任务个数：" + count);
                log.Debug("通缉面板添加");
                questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
                questItem.active = true;
                MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = WantedTimeHandle();
                questItem.GetComponentInChildren<UIGameButtonMessage>().index = i + 1;
                // Remembered so UpdateQuestWantedTime knows which row holds the countdown.
                mainWantedIndex = count;
                count++;
            }
            else if (i == 3)
            {
                // The phrase is prefixed with 暗号: (3 characters); past 7 characters a newline goes
                // after the 7th, so 青山不改绿水长流 becomes 暗号:青山不改 with 绿水长流 on the next line.
                string slogan = "暗号:" + THUGGERY_QUEST_SLOGAN[int.Parse(node.baseTask.m_strGetoption)];
                if (slogan.Length > 7)
                {
                    slogan = slogan.Insert(7, "\n");
                }
                questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
                questItem.active = true;
                MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = "[密]" + node.baseTask.m_strTaskname + "\n[ffffff]" + slogan;
                questItem.GetComponentInChildren<UIGameButtonMessage>().index = i + 1;
                count++;
            }
        }

        // 循环任务
        TaskManageNode taskNode = m_GameSocket.taskCon.taskList[4];
        if (taskNode.nState == QUESTSTATUS.ACCEPTED)
        {
            questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
            questItem.active = true;
            UILabel info = MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>();
            // Cycle progress is shown against a fixed 20, for example taskCount 4 gives 对话5/20;
            // target types without a case leave the label's previous text.
            if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
            {
                info.text = "[循]对话" + (taskNode.taskCount + 1) + "/" + 20 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
            {
                info.text = "[循]战斗" + (taskNode.taskCount + 1) + "/" + 20 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
            {
                info.text = "[循]采集" + (taskNode.taskCount + 1) + "/" + 20 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = 5;
            count++;
        }

        // 日常任务
        bool haveDailyTask = false;
        TaskDailyNode dailyNode = m_GameSocket.taskCon.GetFirstDailyTask(false);
        if (dailyNode != null)
        {
            haveDailyTask = true;
            questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
            questItem.active = true;
            string dailyDesc = string.Empty;
            if (MainScript.GetDataBase.dayToDay.ContainsKey(dailyNode.nId))
            {
                dailyDesc = MainScript.GetDataBase.dayToDay[dailyNode.nId].m_strDesc;
            }
            // The description turns green when the entry reports CanFinish.
            if (dailyNode.CanFinish())
            {
                dailyDesc = GameColor.ColorStrGreen(dailyDesc);
            }
            dailyDesc = ConversionState.GetTextWithNewLine(dailyDesc);
            MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = "[常]" + dailyDesc;
            // 201 is DAILY_START + 1, which Quest_OperateBt_Evetn turns into opening the quest
            // log.
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = 201;
            count++;
        }

        // 驿站任务
        taskNode = m_GameSocket.taskCon.taskList[5];
        // taskList[5] progress is counted against a fixed 200.
        if (taskNode.nState == QUESTSTATUS.ACCEPTED)
        {
            questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
            questItem.active = true;
            UILabel info = MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>();
            if (taskNode.nTarType == QUESTTARGETTYPE.DIALOG)
            {
                info.text = "[驿]对话" + (taskNode.taskCount + 1) + "/" + 200 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.KILL_MONSTER)
            {
                info.text = "[驿]战斗" + (taskNode.taskCount + 1) + "/" + 200 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            else if (taskNode.nTarType == QUESTTARGETTYPE.COLLECT_ITEM)
            {
                info.text = "[驿]采集" + (taskNode.taskCount + 1) + "/" + 200 + "\n[ffffff]" + taskNode.baseTask.m_strBoxdes;
            }
            questItem.GetComponentInChildren<UIGameButtonMessage>().index = 6;
            count++;
        }

        // The GetFirstDailyTask(true) entry gets a row only when no other daily took one; it turns
        // green at 25 of item 50082.
        if (!haveDailyTask)
        {
            dailyNode = m_GameSocket.taskCon.GetFirstDailyTask(true);
            if (dailyNode != null)
            {
                questItem = MainPanelQuestList.Find("MainPanel_Quest" + count);
                questItem.active = true;
                string dailyDesc = string.Empty;
                if (MainScript.GetDataBase.dayToDay.ContainsKey(dailyNode.nId))
                {
                    dailyDesc = MainScript.GetDataBase.dayToDay[dailyNode.nId].m_strDesc;
                }
                int itemNum = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50082);
                if (itemNum >= 25)
                {
                    dailyDesc = GameColor.ColorStrGreen(dailyDesc);
                }
                dailyDesc = ConversionState.GetTextWithNewLine(dailyDesc);
                MainPanelQuestList.Find("MainPanel_Quest" + count + "/Info").GetComponent<UILabel>().text = "[常]" + dailyDesc;
                questItem.GetComponentInChildren<UIGameButtonMessage>().index = 201;
                count++;
            }
        }
    }

    /// <summary>
    /// Entry point for redrawing the main-panel list; each call starts another coroutine, so quick
    /// repeated calls redraw more than once.
    /// </summary>
    public void ShowMainPanelQuestBar()
    {
        log.Debug("刷新主界面的任务栏");
        StartCoroutine(ShowMainPanelQuestWait());
    }

    /// <summary>
    /// 通缉剩余时间文字
    /// </summary>
    public string WantedTimeHandle()
    {
        // Formats surWantedTime as mm:ss after truncating, so 845.7 gives 14:05. Also updates the
        // wanted window's countdown label when that window is open, and returns the main-panel
        // text built from the wanted quest name and the time.
        int num = (int)surWantedTime;
        int minute = num / 60;
        int second = num - (minute * 60);
        string minuteStr = string.Empty;
        if (minute < 10)
        {
            minuteStr = "0" + minute;
        }
        else
        {
            minuteStr = string.Empty + minute;
        }
        string secondStr = string.Empty;
        if (second < 10)
        {
            secondStr = "0" + second;
        }
        else
        {
            secondStr = string.Empty + second;
        }

        if (m_WantedWindow != null && m_WantedWindow.active)
        {
            string timeLable = " 任务中..\n剩余" + minuteStr + ":" + secondStr;
            wangtedSurPanel.GetComponentInChildren<UILabel>().text = timeLable;
        }

        TaskManageNode wantedNode = m_GameSocket.taskCon.taskList[2];
        return "[缉]" + wantedNode.baseTask.m_strTaskname + string.Empty + minuteStr + ":" + secondStr + "\n[ffffff]" + wantedNode.baseTask.m_strTaskname;
    }

    //节点-mvc 中
    public void ClickMapMonster(int monsterId)
    {
        // Handles a click on a map monster, checked in order: raid maps ignore clicks, unknown
        // monsters are ignored, ids 100001–100004 open collect window mode 4, the listed boss ids
        // start a world-boss battle, a cipher-quest monster starts the cipher battle, then a quest
        // whose template m_nPartwo matches starts a quest battle. A taskList match returns at
        // once, while a side-quest match falls through to CheckOnTask104.
        log.Debug("点击的怪物是" + monsterId);
        //副本中怪物点击不请求战斗
		if (MainScript.GetAnchor.GetComponent<UIGameRaidHandle> ().IsRiadMap ()) {
			log.Warn ("点击了副本怪物。不发送战斗请求");
				return;
		}
        if (!MainScript.GetDataBase.monster.ContainsKey(monsterId))
        {
			log.Debug("配置表找不到怪物");
            return;
        }

        // 点击石碑的处理,分进度
        if (monsterId >= 100001 && monsterId <= 100004)
        {
            MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(4);
            return;
        }

        //boss战斗处理
        if ((monsterId >= 1058040 && monsterId <= 1058049) || monsterId == 1054001 || monsterId == 1054002 || (monsterId > 1054003 && monsterId < 1054008))
        {
            MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(monsterId, 0, BattleComeFormType.WORLDBOSS);
            return;
        }

        //密函任务怪物点击处理
        TaskManageNode thuggeryTask = m_GameSocket.taskCon.taskList[3];
        if (thuggeryTask.nState == QUESTSTATUS.ACCEPTED && thuggeryTask.monsterNum > 0)
        {
            for (int i = 0; i < thuggeryTask.monsterNum; i++)
            {
                if (monsterId == thuggeryTask.monsterId[i])
                {
                    // Whichever listed monster was clicked, the request names monsterId[0].
                    MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(thuggeryTask.monsterId[0], thuggeryTask.nid, BattleComeFormType.THUGGERYTASK);
                    return;
                }
            }
        }

        //非密函任务怪物处理
        int total = m_GameSocket.taskCon.taskList.Length;
        // Matches the template's m_nPartwo in any taskList slot whatever its state, and remembers
        // the quest in curTaskId.
        for (int i = 0; i < total; i++)
        {
            TaskManageNode nodes = m_GameSocket.taskCon.taskList[i];
            if (nodes.baseTask.m_nPartwo == monsterId)
            {
                int sendTaskId = nodes.nid;
                curTaskId = sendTaskId;
				log.Debug("monsterId"+monsterId+" taskId"+sendTaskId);
                MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(monsterId, sendTaskId);
                //点击第一个任务怪物 发送此消息
                if (sendTaskId == 100015 && monsterId == 1050005)
                {
                    UIGameNoviceGuide ngh = MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>();
                    if (ngh == null)
                    {
                        ngh = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                    }
                    ngh.InitGuideNode(3);
                }

                return;
            }
        }

        int subTotal = m_GameSocket.taskCon.subTaskList.Count;
        for (int i = 0; i < subTotal; i++)
        {
            TaskManageNode subNode = m_GameSocket.taskCon.subTaskList[i];
            if (subNode.baseTask.m_nPartwo == monsterId)
            {
                int subTaskId = subNode.nid;
                curTaskId = subTaskId;
				log.Debug("sub battle monsterId"+monsterId+" taskId"+subTaskId);
                MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(monsterId, subTaskId);
                break;
            }
        }

                

        MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().CheckOnTask104(monsterId);
    }

    /// <summary>
    /// NPC 采集 点击点
    /// </summary>
    /// <param name="npcId">采集物品Id</param>
    public void ClickMapNpc(int npcId)
    {
        // Routes a click on a map NPC or object, checked in order: hunting, school-fight,
        // NianShouHandle and school-lesson maps claim their own objects (ids not in the NPC table
        // count as boxes); city ids from 24 also pass the id to the raid box handler; then a real
        // NPC is remembered in clickNpcId and is either gathered (NPC type 1) or opens the dialog.
        if (MainScript.GetAnchor.GetComponent<UIHuntingHandle>().IsHuntingMap())
        {
            MainScript.GetAnchor.GetComponent<UIHuntingHandle>().CollectBox(npcId);
            return;
        }

        if (MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().IsSchoolFightMap())
        {
            MainScript.GetAnchor.GetComponent<UISchoolFightHandle>().SendCollectWeapon(npcId);
            return;
        }

        if (MainScript.GetAnchor.GetComponent<NianShouHandle>().IsNianshouMap())
        {
            // NPC ids 100005–100008 on that map open collect window mode 0 with m_boxID -1; other
            // ids missing from the NPC table open it with the id as the box.
            if (npcId >= 100005 && npcId <= 100008)
            {
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().m_boxID = -1;
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(0);
                return;
            }
            //非Npc即为宝箱
            if (!MainScript.GetDataBase.npc.ContainsKey(npcId))
            {
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().m_boxID = npcId;
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(0);
                return;
            }
        }
        if (MainScript.GetAnchor.GetComponent<UISchoolLesson>().IsSchoolLessonMap())
        {
            log.Warn("IsSchoolLessonMap");
            log.Warn("npcId:" + npcId);
            //非Npc即为宝箱
            if (!MainScript.GetDataBase.npc.ContainsKey(npcId))
            {
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().m_boxID = npcId;
                MainScript.GetAnchor.GetComponent<CollectRewardHandle>().OpenCollectWindow(0);
                return;
            }
        }
        //日常任务打开宝箱子界面进行判断
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        // This branch does not return, so an id that is also in the NPC table carries on to the
        // dialog below.
        int cityId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(roleInfo); if (cityId >= 24)
        {
            MainScript.GetAnchor.GetComponent<UIGameRaidHandle>().ClickRaidBox_Event(npcId);
        }

            if (!MainScript.GetDataBase.npc.ContainsKey(npcId))
            {
                return;
            }

        clickNpcId = npcId;

       


        BaseNpcTemplate currentNpc = MainScript.GetDataBase.npc[npcId];
        if (currentNpc.m_nNpcType == 1)
        {
            gatherItemHandle(npcId);
            return;
        }
        MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().CheckComplete103(npcId);

        // Order matters: OpenNpcPanel creates m_NpcWindow, which ShowNpcData and
        // OpenNpcQuestWindow read, and ShowNpcQuest needs the quest sub-panel that
        // OpenNpcQuestWindow found.
        OpenNpcPanel();
        ShowNpcData(npcId);
        OpenNpcQuestWindow();
        ShowNpcQuest(npcId);
    }

    /// <summary>
    /// Decides what the quest part of the NPC dialog shows: a main or side quest step first; else
    /// an accepted dialog-type quest in taskList slots 4 to 6 that targets this NPC, completed on
    /// the spot; else the cipher panel when the cipher quest targets it. It reads taskList[6], so
    /// taskList needs at least seven entries.
    /// </summary>
    public void ShowNpcQuest(int npcId)
    {
        GameObject taskButton = m_NpcQuestWindow.transform.FindChild("TaskBt").gameObject;
        // Resets the task panel position, which the dialog-completion branch moves to y 2000.
        m_NpcQuestWindow.transform.FindChild("NpcPanel_Task").transform.localPosition = new Vector3(0f, -22f, 0f);

        if (SetMainSubQuestPanel(npcId))
        {
            return;
        }

        for (int i = 4; i < 7; i++)
        {
            TaskManageNode nodeTask = m_GameSocket.taskCon.taskList[i];
            if (nodeTask.nState == QUESTSTATUS.ACCEPTED && nodeTask.nTarType == QUESTTARGETTYPE.DIALOG && nodeTask.baseTask.m_nParone == clickNpcId)
            {
                m_NpcQuestWindow.SetActiveRecursively(true);
                taskButton.SetActiveRecursively(true);
                taskButton.transform.localPosition = new Vector3(306f, -144f, 0f);
                taskButton.GetComponentInChildren<UILabel>().text = "确定";
				// Index 2 makes Npc_QuestBt_Event just close the window.
				taskButton.GetComponent<UIGameButtonMessage>().index = 2;
                m_NpcQuestWindow.transform.FindChild("NpcPanel_Task").transform.localPosition = new Vector3(0f, 2000f, 0f);
                MainScript.GetAnchor.GetComponent<TaskHandle>().SendComplete(nodeTask.nid, nodeTask.nTarType, clickNpcId);
                return;
            }
        }



        TaskManageNode thuggeryQuestNode = m_GameSocket.taskCon.taskList[3];
        if (thuggeryQuestNode.nState == QUESTSTATUS.ACCEPTED && thuggeryQuestNode.baseTask != null
                && clickNpcId == thuggeryQuestNode.baseTask.m_nParone)
        {
            ShowThuggeryCipherPanel(thuggeryQuestNode);
        }

    }

    //抽取出函数 sub & main 只用使用同样的函数
    private bool SetMainSubQuestPanel(int npcId)
    {
        // Picks the main quest if it involves this NPC, else the first side quest that does, and
        // fills the quest panel for its state. Returns true when a panel was filled; otherwise it
        // hides the quest window and returns false so ShowNpcQuest tries other quests.
        GameObject taskButton = m_NpcQuestWindow.transform.FindChild("TaskBt").gameObject;

        TaskManageNode mainSubNode = null;
        if (m_GameSocket.taskCon.taskList[0].IsNpcInTask(npcId))
        {
            mainSubNode = m_GameSocket.taskCon.taskList[0];
        }
        else
        {
            int subTotal = m_GameSocket.taskCon.subTaskList.Count;
            for (int i = 0; i < subTotal; i++)
            {
                TaskManageNode node = m_GameSocket.taskCon.subTaskList[i];
                if (node.IsNpcInTask(npcId))
                {
                    mainSubNode = node;
                    break;
                }
            }
        }

        if (mainSubNode == null)
        {
            m_NpcQuestWindow.SetActiveRecursively(false);
            return false;

        }

        log.Debug("task info:" + mainSubNode.nid + " type:" + mainSubNode.nType + " state:" + mainSubNode.nState);


        Transform title = m_NpcQuestWindow.transform.FindChild("NpcPanel_Task/NpcPanel_NpcTask");
        Transform taskState = m_NpcQuestWindow.transform.FindChild("NpcPanel_Task/NpcPanel_TaskState");
        string strNpcMsg = string.Empty;
        if (mainSubNode.nState == QUESTSTATUS.CAN_ACCEPT && mainSubNode.baseTask.m_nGetnpc == clickNpcId)
        {
            // Too low a level: the button reads 接取任务 but gets index 10, a grey sprite and a
            // disabled collider, so it cannot be pressed.
            if (mainSubNode.baseTask.m_nTasklevel > m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel)
            {
                title.GetComponent<UILabel>().text = mainSubNode.baseTask.m_strGetoption + "[ff3232](不可接)";
                taskButton.GetComponentInChildren<UILabel>().text = "接取任务";
                taskButton.GetComponent<UIGameButtonMessage>().index = 10;
                taskButton.GetComponentInChildren<UISprite>().spriteName = "btn_02";
                taskButton.GetComponentInChildren<BoxCollider>().enabled = false;
            }
            else
            {
                title.GetComponent<UILabel>().text = mainSubNode.baseTask.m_strGetoption + "[ffe600](可接取)";
                taskState.GetComponent<UISprite>().spriteName = "subs";
                taskButton.transform.localPosition = new Vector3(306f, -144f, 0f);
                taskButton.GetComponentInChildren<UILabel>().text = "接取任务";
                strNpcMsg = "          " + ConversionState.GetTextWithNewLine(mainSubNode.baseTask.m_strGetdes);
                m_NpcWindow.transform.Find("NpcText").GetComponent<UILabel>().text = strNpcMsg;
                // Index 0 reaches the accept branch of Npc_QuestBt_Event, which acts on
                // taskList[0].
                taskButton.GetComponent<UIGameButtonMessage>().index = 0;
            }
            //新手引导
            int taskId = mainSubNode.nid;
            // Tutorial quests 100001–100004 start guide step 2 when offered and step 1 when
            // completed.
            if (taskId == 100001 || taskId == 100002 || taskId == 100003 || taskId == 100004)
            {
                log.Warn("新手指引   任务id为  ： " + taskId);
                UIGameNoviceGuide ngh = MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>();
                if (ngh == null)
                {
                    ngh = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                }
                ngh.InitGuideNode(2);
            }
        }
        else if (mainSubNode.nState == QUESTSTATUS.ACCEPTED
                && mainSubNode.nTarType == QUESTTARGETTYPE.DIALOG
                && mainSubNode.baseTask.m_nParone == clickNpcId)
        {
            //dialog任务在this 界面提交完成任务
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendComplete(
                mainSubNode.nid, mainSubNode.nTarType, clickNpcId);
            // The completion for a dialog target was sent as soon as the dialog opened; index 1
            // leads to the submit branch of Npc_QuestBt_Event when taskList[0] is COMPLETED.
            taskButton.GetComponent<UIGameButtonMessage>().index = 1;
            taskState.GetComponent<UISprite>().spriteName = "que";
            title.GetComponent<UILabel>().text = mainSubNode.baseTask.m_strGetoption + "[32b432](已完成)";
            taskButton.transform.localPosition = new Vector3(306f, -144f, 0f);
            taskButton.GetComponentInChildren<UILabel>().text = "完成任务";
            strNpcMsg = "          " + ConversionState.GetTextWithNewLine(mainSubNode.baseTask.m_strSubmitdes);
            m_NpcWindow.transform.FindChild("NpcText").GetComponent<UILabel>().text = strNpcMsg;
            //新手引导
            int taskId = mainSubNode.nid;
            if (taskId == 100001 || taskId == 100002 || taskId == 100003 || taskId == 100004)
            {
                log.Warn("新手指引   任务id为  ： " + taskId);
                UIGameNoviceGuide ngh = MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>();
                if (ngh == null)
                {
                    ngh = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                }
                ngh.InitGuideNode(1);
            }
        }
        else if (mainSubNode.nState == QUESTSTATUS.COMPLETED && clickNpcId == mainSubNode.baseTask.m_nSubmitnpc)
        {
            taskState.GetComponent<UISprite>().spriteName = "que";
            title.GetComponent<UILabel>().text = mainSubNode.baseTask.m_strGetoption + "[32b432](已完成)";
            taskButton.transform.localPosition = new Vector3(306f, -144f, 0f);
            taskButton.GetComponentInChildren<UILabel>().text = "完成任务";
            strNpcMsg = "          " + ConversionState.GetTextWithNewLine(mainSubNode.baseTask.m_strSubmitdes);
            m_NpcWindow.transform.FindChild("NpcText").GetComponent<UILabel>().text = strNpcMsg;
            taskButton.GetComponent<UIGameButtonMessage>().index = 1;
            log.Debug("完成内容");
            //新手引导
            int taskId = mainSubNode.nid;
            if (taskId == 100001 || taskId == 100002 || taskId == 100003 || taskId == 100004)
            {
                log.Warn("新手指引   任务id为  ： " + taskId);
                UIGameNoviceGuide ngh = MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>();
                if (ngh == null)
                {
                    ngh = MainScript.GetAnchor.AddComponent<UIGameNoviceGuide>();
                }
                ngh.InitGuideNode(1);
            }
        }
        else
        {
            log.Debug("不是任务内容");
            m_NpcQuestWindow.SetActiveRecursively(false);
            return false;
        }

        return true;
    }

	/// <summary>
	/// Fills the three cipher buttons with the quest's phrase and two decoys and starts the answer
	/// countdown. randKey[0] is the answer; slots 1 and 2 are redrawn from 0–39 until they differ
	/// from every earlier key. randPos is drawn the same way into a permutation of 0–2, so button i
	/// shows randKey[randPos[i]] and the answer lands on a random button.
	/// </summary>
	private void ShowThuggeryCipherPanel (TaskManageNode thuggeryQuestNode)
	{
		if (thuggeryQuestNode.nState != QUESTSTATUS.ACCEPTED) {
			log.Debug("没有密函任务");
			return;
		}
		m_CipherWindow = m_NpcWindow.transform.Find("ThuggeryCipherPanel").gameObject;
		m_CipherWindow.SetActiveRecursively(true);
		
		if (clickNpcId == thuggeryQuestNode.baseTask.m_nParone) {
			int [] randKey = new int[3];
			randKey [0] = int.Parse (thuggeryQuestNode.baseTask.m_strGetoption);
			for (int i = 1;i < 3;i++){
				randKey [i] = UnityEngine.Random.Range (0, 40);
				for (int j = 0;j < i;j++){
					if (randKey [j] == randKey [i]) {
						i--;
						break;
					}
				}
			}
			int [] randPos = new int[3];
			for (int i = 0;i < 3;i++){
				randPos [i] = UnityEngine.Random.Range (0, 3);
				for (int j = 0;j < i;j++){
					if (randPos [j] == randPos [i]) {
						i--;
						break;
					}
				}
				m_CipherWindow.transform.Find("NpcPanel_Cipher" + (i + 1)).GetComponentInChildren<UILabel>().text = THUGGERY_QUEST_SLOGAN[randKey[randPos [i]]];
				// The button index is the phrase index that Cipher_PressBt_Event compares with the
				// answer.
				m_CipherWindow.transform.Find("NpcPanel_Cipher" + (i + 1)).GetComponentInChildren<UIGameButtonMessage>().index = randKey[randPos [i]];
			}

            // Starts the countdown only from idle (-2); opening the panel again mid-countdown
            // keeps the time already used.
            if (m_nThuggeryAnswerFlag < -1)
            {
                m_nThuggeryAnswerFlag = 1;
            }
            m_CipherWindow.transform.Find("NpcPanel_CipherTime").GetComponent<UILabel>().text = (6 - m_nThuggeryAnswerFlag).ToString();
		}
	}
	
	/// <summary>
	/// Handler for a cipher choice, where index is the phrase index set on the button. A match
	/// sends answer 1 and any other value sends 0; the countdown is then reset and the NPC window
	/// closed.
	/// </summary>
	private void Cipher_PressBt_Event(int index)
	{
		TaskManageNode thuggeryQuestNode = m_GameSocket.taskCon.taskList[3];
		if (thuggeryQuestNode.nState != QUESTSTATUS.ACCEPTED) {
			log.Error("密函任务错误: " + thuggeryQuestNode.ToString());
			return;
		}
		if (index == int.Parse(thuggeryQuestNode.baseTask.m_strGetoption)) {
			MainScript.GetAnchor.GetComponent<TaskHandle>().SendThugAnswer(thuggeryQuestNode.nid, 1);
			MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50009");
		} else {
			MainScript.GetAnchor.GetComponent<TaskHandle>().SendThugAnswer(thuggeryQuestNode.nid, 0);
			MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50010");
		}
		m_nThuggeryAnswerFlag = -2;
        Npc_CloseBt_Event(0);
	}

	/// <summary>
	/// 循环任务快速完成任务
	/// </summary> 
	public void Quest_FastBt_Event(int index)
	{
		// Fast-completes the cycle quest from the cycle row's CYCQuestNeed block. With its
		// checkbox ticked the request goes out without checking item 50010; unticked it needs at
		// least one of that item. The button's collider is switched off for a second to stop
		// repeat clicks. Needs the quest log open with a cycle row.
		UnityEngine.Transform task = m_QuestWindow.transform.FindChild ("QuestPanel_Move/Quest_TaskBar/QuestTemplate(Clone)" + m_nCycPos);
		UnityEngine.Transform cycQuestNeed = task.FindChild ("CYCQuestNeed");
		log.Debug("tran:"+cycQuestNeed + " pos:" + m_nCycPos);

		fastButton = cycQuestNeed.FindChild ("FastQuest").gameObject;
		if (cycQuestNeed.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked) {
			TaskManageNode taskNode = m_GameSocket.taskCon.taskList[4];
			MainScript.GetAnchor.GetComponent<TaskHandle>().FastSumbitTask(taskNode.nid, taskNode.nType);
			m_GameSocket.m_taskMessage.ifFastFinish = true;
			fastButton.GetComponent<UnityEngine.BoxCollider>().enabled = false;
			StartCoroutine(FastButtonHandle());
		}
		else {
			int longYuan = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50010);
			if (longYuan > 0) {
				TaskManageNode taskNode = m_GameSocket.taskCon.taskList[4];
				MainScript.GetAnchor.GetComponent<TaskHandle>().FastSumbitTask(taskNode.nid, taskNode.nType);
				m_GameSocket.m_taskMessage.ifFastFinish = true;
				fastButton.GetComponent<UnityEngine.BoxCollider>().enabled = false;
				StartCoroutine(FastButtonHandle());
			}
			else {
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("玄铁令不足[-]");
			}
		}
	}
	
	/// <summary>
	/// Turns the fast button back on after one second unless it was destroyed meanwhile, since
	/// Unity's == treats destroyed objects as null.
	/// </summary>
	private IEnumerator FastButtonHandle()
	{
		yield return new WaitForSeconds(1.0f);
		if (fastButton != null) {
			fastButton.GetComponent<UnityEngine.BoxCollider>().enabled = true;
		}
	}

    /// <summary>
    /// 任务Npc界面
    /// </summary>
    public void OpenNpcQuestWindow()
    {
        // Finds NpcQuestTemplate inside the current NPC window when the cached reference is null;
        // Unity's == treats a destroyed object as null, so after the NPC window is rebuilt the
        // child is found again.
        if (null == m_NpcQuestWindow)
        {
            m_NpcQuestWindow = m_NpcWindow.transform.Find("NpcQuestTemplate").gameObject;
        }
        m_NpcQuestWindow.SetActiveRecursively(true);
        m_NpcQuestWindow.transform.localPosition = new Vector3(0f, 0f, 0);
    }

    /**
     * 采集物品
     */
    public void gatherItemHandle(int npcId)
    {
       
        // Starts gathering for npcId: scans taskList, then subTaskList, for an accepted
        // collect-item quest whose m_nParthree is this id, opens the bar and records the quest.
        // Both scans run, so when each matches, the side quest's values are written last and win.
        // The tutorial check can open the bar too; Update sends the completion when the bar fills.
        int Total = m_GameSocket.taskCon.taskList.Length;
        for (int i = 0; i < Total; i++)
        {
            TaskManageNode nodes = m_GameSocket.taskCon.taskList[i];
            if (nodes.nState == QUESTSTATUS.ACCEPTED
                    && nodes.nTarType == QUESTTARGETTYPE.COLLECT_ITEM
                    && nodes.baseTask.m_nParthree == npcId)
            {
                log.Debug("捡取物品");
                gatherType = nodes.nType;
                OpenCollectWindow();
                m_nCollectFlag = 1;
                curTaskId = nodes.nid;

                break;
            }
        }

        int subTotal = m_GameSocket.taskCon.subTaskList.Count;
        for (int i = 0; i < subTotal; i++)
        {
            TaskManageNode subnodes = m_GameSocket.taskCon.subTaskList[i];
            if (subnodes.nState == QUESTSTATUS.ACCEPTED
                    && subnodes.nTarType == QUESTTARGETTYPE.COLLECT_ITEM
                    && subnodes.baseTask.m_nParthree == npcId)
            {
                log.Debug("捡取物品");
                gatherType = subnodes.nType;
                OpenCollectWindow();
                m_nCollectFlag = 1;
                curTaskId = subnodes.nid;

                break;
            }
        }

        //新手引导
        if (MainScript.GetAnchor.GetComponent<SecretPartnerHandle>().CheckOnTask102(npcId))
        {
            log.Debug("捡取物品");
            OpenCollectWindow();
            m_nCollectFlag = 1;
        }
    }

    /// <summary>
    /// Reuses the window if present; z 20 sets its depth under the anchor.
    /// </summary>
    private void OpenCollectWindow()
    {
        if (null == m_CollectWindow)
        {
            m_CollectWindow = LoadResources.GetResourceObject("Windows/QuestPanel/CollectItemPanel", MainScript.GetAnchor.transform);
        }
        m_CollectWindow.SetActiveRecursively(true);
        m_CollectWindow.transform.localPosition = new Vector3(0f, 0f, 20);
    }

    /// <summary> 
    /// 关闭子采集界面
    /// </summary> 
    public void CloseCollectWindow()
    {
        // Zeroes the fill before destroying the window, then drops the reference and unused
        // assets. It needs m_CollectWindow to exist.
        m_CollectWindow.transform.FindChild("CollectItemPanel_Bar").GetComponent<UIFilledSprite>().fillAmount = 0f;
        GameObject.Destroy(m_CollectWindow);
        m_CollectWindow = null;
        LoadResources.UnloadUnusedAssets();
    }

    /// <summary>
    /// NPC界面  节点-mvc
    /// </summary> 
    public void OpenNpcPanel()
    {
        // Closes any prompt, creates and registers the NPC window on first use, hides the cipher
        // start panel, and during tutorial quests 100001–100004 disables the quest button's
        // collider.
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().PromptPanel_Close_Event();
        if (null == m_NpcWindow)
        {
			m_NpcWindow = LoadResources.GetResourceObject("Windows/NpcPanel/NpcPanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_NpcWindow);
        }
        m_NpcWindow.transform.FindChild("ThuggeryStartPanel").gameObject.SetActive(false);
        taskButtonHandle = true;

        TaskManageNode mainNode = m_GameSocket.taskCon.taskList[0];
        int taskId = mainNode.nid;
        if (taskId == 100001 || taskId == 100002 || taskId == 100003 || taskId == 100004)
        {
            m_NpcWindow.transform.FindChild("NpcQuestTemplate/TaskBt").GetComponent<BoxCollider>().enabled =false;
        }
    }


    /// <summary>
    /// 显示Npc信息
    /// </summary>
    /// <param name="Npcid"></param>
    public void ShowNpcData(int Npcid)
    {
        // Fills name, head texture and greeting for an NPC, then lays out option buttons from
        // m_nOption split on |. Each button gets index int.Parse of the NPC id followed by the
        // option number, so NPC 1064001 option 0 gives 10640010, the value Npc_Fuction_Event
        // switches on. The NPC must be in the table; ClickMapNpc checks before calling.
        log.Debug("show npc data:" + Npcid);

        BaseNpcTemplate m_CurnpcTemplate = MainScript.GetDataBase.npc[Npcid];

        m_NpcWindow.transform.FindChild("NpcName").GetComponent<UILabel>().text = m_CurnpcTemplate.m_strName;
        Texture headTempture = Resources.Load("UI/Head/" + m_CurnpcTemplate.m_strHead) as Texture;
        m_NpcWindow.transform.FindChild("NpcIcon").GetComponent<UITexture>().mainTexture = headTempture;
		m_NpcWindow.transform.FindChild("NpcIcon").localScale = new Vector3 (420, 500, 1);
        m_NpcWindow.transform.FindChild("NpcText").GetComponent<UILabel>().text = "          " + ConversionState.GetTextWithNewLine(m_CurnpcTemplate.m_strMsg);


        log.Debug("m_CurrentClickNpc.m_strHead " + m_CurnpcTemplate.m_strHead + " option:" + m_CurnpcTemplate.m_nOption);
        // The text 0 means no option buttons.
        if ("0" == m_CurnpcTemplate.m_nOption)
        {
			return;
		}
		string[] npcOption = m_CurnpcTemplate.m_nOption.Split('|');

		// NPC 1068001: when m_bSpringRewardPush is 0 the greeting changes and its option buttons
		// are hidden.
		if (Npcid == 1068001) {
			bool isGeted = m_GameSocket.m_FestivalMessage.m_bSpringRewardPush == 0 ? true : false;
			if(isGeted) {
				m_NpcWindow.transform.FindChild("NpcText").GetComponent<UILabel>().text = "          今日已领，请明天再来！";
			}
			for (int i = 0; i < npcOption.Length; i++) {
				var btn = m_NpcWindow.transform.FindChild("NpcFunction" + i).gameObject;
				// Option i sits at y 45 - 60i: 45, -15, -75 and so on.
				btn.transform.localPosition = new Vector3(151f, 45f - i * 60,0f);  
				btn.GetComponentInChildren<UILabel>().text = npcOption[i];
				btn.GetComponentInChildren<UIGameButtonMessage>().index = int.Parse(m_CurnpcTemplate.m_nId + "" + i);
				btn.SetActive(!isGeted);
			}
			return;
		}

		for (int i = 0; i < npcOption.Length; i++) {
			var btn = m_NpcWindow.transform.FindChild("NpcFunction" + i).gameObject;
			btn.transform.localPosition =new Vector3(151f, 45f - i * 60,0f);  
			btn.GetComponentInChildren<UILabel>().text = npcOption[i];
			btn.GetComponentInChildren<UIGameButtonMessage>().index = int.Parse(m_CurnpcTemplate.m_nId + "" + i);
		}
    }


    /// <summary>
    /// Destroys the NPC window with its child panels, then unloads assets and collects garbage;
    /// taskButtonHandle is reset even when no window exists.
    /// </summary>
    public void Npc_CloseBt_Event(int index)
    {
        taskButtonHandle = true;
        if (m_NpcWindow != null)
        {
            GameObject.Destroy(m_NpcWindow);
            m_NpcWindow = null;
            Resources.UnloadUnusedAssets();
            System.GC.Collect();

        }
    }

    /// <summary>
    /// NPC界面操作点击
    /// </summary>
    /// <param name="index"></param>
    public void Npc_Fuction_Event(int index)
    {
        // Closes the NPC window first, then acts on the NPC-id-plus-option code built in
        // ShowNpcData: 10640010 and 10640020 leave the black-and-white mode, 10640011, 10640021
        // and 10603710 open shop 2, and 10680010 claims the reward from NPC 1068001. Other codes
        // only close the window.
        Npc_CloseBt_Event(0);
        switch (index)
        {
			case 10640010:
				MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteExit();
				MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BlackAndWhiteExitHandle();
				break;
			case 10640020:
				MainScript.GetAnchor.GetComponent<BlackAndWhiteHandle>().SendBlackAndWhiteExit();
				MainScript.GetAnchor.GetComponent<UIBlackAndWhite>().BlackAndWhiteExitHandle();
				break;
			case 10640011:
			case 10640021:
		    case 10603710:
				MainScript.GetAnchor.GetComponent<UIGameShopHandle> ().OpenShopWindow (2);
				break;
			case 10680010:
				getFestivalReward(1068001);
				break;
        }
    }

    /// <summary>
    /// Sends one int, the NPC id, with BeginWrite given the length from GetByteLenght(1) and the
    /// header arguments 32 and 10.
    /// </summary>
    private void getFestivalReward(int npcId) {
		m_GameSocket.m_SendCache.BeginWrite (m_GameSocket.GetByteLenght (1), 32, 10);
		m_GameSocket.m_SendCache.WriteInt (npcId);
		m_GameSocket.m_SendCache.EndWrite ();
		m_GameSocket.Send ();
    }

    /// <summary>
    /// 任务界面打开
    /// </summary>
    /// <param name="index"></param>
    public void Npc_QuestBt_Event(int index)
    {
        // Quest button of the NPC dialog: 10 (level too low) does nothing, 2 (dialog done) closes
        // the window, and any other index acts on taskList[0]: CAN_ACCEPT sends accept, COMPLETED
        // sends submit and clears taskButtonHandle, other states are logged.
        if (index == 10)
        {
            //等级不够
            return;
        }

        if (index == 2)
        {
            // 完成对话任务
            Npc_CloseBt_Event(0);
            return;
        }

        TaskManageNode node = m_GameSocket.taskCon.taskList[0];

        log.Debug("taskNode.nState=" + node.nState);
        if (node.nState == QUESTSTATUS.CAN_ACCEPT)
        {
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendAcceptTask(node.nid, node.nType);
        }
        else if (node.nState == QUESTSTATUS.COMPLETED)
        {
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendSumbitTask(node.nid, node.nType);
            taskButtonHandle = false;
        }
        else
        {
            log.Error("按钮不可用");
        }

    }

    /// <summary>
    /// 任务栏点击任务寻路事件
    /// </summary>
    /// <param name="index"></param> 
    public void Quest_OperateBt_Evetn(int index)
    {
        // Click on a quest row or main-panel entry: path-finds to the quest named by index. Gates
        // come first: running online auto-play asks to stop, a running taskList[5] loop asks to
        // stop unless index is 6, canXun false ignores the click, and 10 opens the daily window.
        // Then 200 and up opens the quest log, below 100 picks taskList[index - 1] (1 main, 3
        // wanted, 4 cipher, 5 cycle, 6 taskList[5]), else subTaskList[index - 100].
        log.Debug("task index:" + index);
        //任务寻路，停止挂机
        if(MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止挂机？", "OnlineMoveSelete", false);
            return;
        }
        if (index != 6 && MainScript.GetAnchor.GetComponent<UITask>().autoPlayYizhanFlag)
        {
            MainScript.GetAnchor.GetComponent<UITask>().stopAutoPlayYiZhanTips();
            return;
        }
        if (!canXun) {
            return;
        }
		if (index == 10) {
			MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().Main_DayBt_Event(0);
			return;
		}
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_bTaskRoute = true;
        // ResetPrevPos is skipped for index 6, the index PlayYiZhan sends.
        if (index != 6)
        {
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().ResetPrevPos();
        }
        //从当前任务跳转，需要重置寻路记录

        log.Debug("开始任务寻路");
        // 0 and -1, the main-panel fallback, stop here after m_bTaskRoute was already set.
        if (index < 1)
        {
            return;
        }
        if (m_QuestWindow != null && m_QuestWindow.active)
        {
            Quest_CloseBt_Event(0);
        }

        if (index == 4 && m_NpcWindow != null && m_NpcWindow.active)
        {
            Npc_CloseBt_Event(0);
        }
        // 置空
        CancelCollect();

        // Daily indexes never path-find; they reopen the quest log.
        if (index >= DAILY_START)
        {
            Open_TaskWindow(0);
			return;
        }
        else if (index < SUB_START)
        {
            m_nTaskFindNode = m_GameSocket.taskCon.taskList[index - 1];
        }
        else
        {
            int subIndex = index - SUB_START;
            m_nTaskFindNode = m_GameSocket.taskCon.subTaskList[subIndex];
            log.Debug("sub task id:" + m_nTaskFindNode.nid + " type:" + m_nTaskFindNode.nType + " state:" + m_nTaskFindNode.nState);
        }

        TaskFindWay(m_nTaskFindNode);
    }

    /// <summary>
    /// Clears the path target and click effect, and stops a filling gathering bar by closing its
    /// window.
    /// </summary>
    public void CancelCollect()
    {
        m_nTaskFindTarger = 0;
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().clickType = GameRoleInfoHandle.ClickType.NONE;
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().HideClickEffect();
        m_nTaskFindType = QUESTTYPE.NONE;

        if (this.m_nCollectFlag == 1)
        {
            m_nCollectFlag = 0;
           CloseCollectWindow();
        }
    }
    //任务前往的方式
    private void TaskFindWay(TaskManageNode taskNode)
    {
        // Sets the target fields and starts path-finding for a quest. Cipher quests go to the NPC
        // in m_nParone when monsterNum is 0, else to the monster in m_nPartwo. Other accepted
        // quests go by target type; main and side quests that are acceptable or completed go to
        // their giver or submitter NPC. Other cases do nothing.
        if (taskNode.nType == QUESTTYPE.THUGGERY)
        {
            if (taskNode.monsterNum == 0)
            {
                 m_nTaskFindTarger = 1;
                 BaseNpcTemplate mNpcTemplate = MainScript.GetDataBase.npc[taskNode.baseTask.m_nParone];
                 log.Debug(mNpcTemplate.m_strName);
                 m_nTaskObjectId = mNpcTemplate.m_nId;
                 m_nTaskFindMapId = mNpcTemplate.m_nScene;
                 // Path-finding aims 75 units in front of the NPC, while the raw table coordinate
                 // is passed separately.
                 m_nTaskPosition = ComputeModelPos(mNpcTemplate.m_vCoordinate, mNpcTemplate.m_vFace);
                 Vector3 serverPos = mNpcTemplate.m_vCoordinate;
                 MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPos.x, serverPos.y, serverPos.z);
                 return;
            }
            else if (taskNode.monsterNum > 0)
            {

                 m_nTaskFindTarger = 2;
                 BaseMonsterTemplate mMonsterTemplate = MainScript.GetDataBase.monster[taskNode.baseTask.m_nPartwo];
                 log.Debug(mMonsterTemplate.m_strName);
                 m_nTaskObjectId = mMonsterTemplate.m_nId;
                 m_nTaskFindMapId = mMonsterTemplate.m_nMapID;
                 m_nTaskPosition = ComputeModelPos(mMonsterTemplate.m_vCoordinate, mMonsterTemplate.m_vFace);
                 Vector3 serverPosMon = mMonsterTemplate.m_vCoordinate;

                 MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPosMon.x, serverPosMon.y, serverPosMon.z);
                 return;
            }
        }


        log.Debug("TaskFindWay task state:" + taskNode.nState + " targetType:" + taskNode.nTarType);
        if (taskNode.nState == QUESTSTATUS.ACCEPTED)
        {
            switch (taskNode.nTarType)
            {
                case QUESTTARGETTYPE.DIALOG:
                    m_nTaskFindTarger = 1;
                    BaseNpcTemplate mNpcTemplate = MainScript.GetDataBase.npc[taskNode.baseTask.m_nParone];
                    log.Debug(mNpcTemplate.m_strName);
                    m_nTaskObjectId = mNpcTemplate.m_nId;
                    m_nTaskFindMapId = mNpcTemplate.m_nScene;
                    m_nTaskPosition = ComputeModelPos(mNpcTemplate.m_vCoordinate, mNpcTemplate.m_vFace);
                    Vector3 serverPos = mNpcTemplate.m_vCoordinate;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPos.x, serverPos.y, serverPos.z);
                    break;
                case QUESTTARGETTYPE.COLLECT_ITEM:
                    m_nTaskFindTarger = 1;
                    BaseNpcTemplate mThreeTemplate = MainScript.GetDataBase.npc[taskNode.baseTask.m_nParthree];
                    log.Debug(mThreeTemplate.m_strName);
                    m_nTaskObjectId = mThreeTemplate.m_nId;
                    m_nTaskFindMapId = mThreeTemplate.m_nScene;
                    m_nTaskPosition = ComputeModelPos(mThreeTemplate.m_vCoordinate, mThreeTemplate.m_vFace);
                    Vector3 serverPosThree = mThreeTemplate.m_vCoordinate;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPosThree.x, serverPosThree.y, serverPosThree.z);
                    break;
                case QUESTTARGETTYPE.KILL_MONSTER:
                    m_nTaskFindTarger = 2;
                    BaseMonsterTemplate mMonsterTemplate = MainScript.GetDataBase.monster[taskNode.baseTask.m_nPartwo];
                    log.Debug(mMonsterTemplate.m_strName);
                    m_nTaskObjectId = mMonsterTemplate.m_nId;
                    m_nTaskFindMapId = mMonsterTemplate.m_nMapID;
                    m_nTaskPosition = ComputeModelPos(mMonsterTemplate.m_vCoordinate, mMonsterTemplate.m_vFace);
                    Vector3 serverPosMon = mMonsterTemplate.m_vCoordinate;

                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPosMon.x, serverPosMon.y, serverPosMon.z);
                    break;
                case QUESTTARGETTYPE.MOVE:
                    m_nTaskFindTarger = 3;
                    // Move targets come from m_nParfour as map id, x, y; z is fixed at -2000 and
                    // no table coordinate is passed.
                    int[] fourTemplate = taskMoveGround(taskNode.baseTask.m_nParfour);
                    m_nTaskFindMapId = fourTemplate[0];
                    m_nTaskPosition = new Vector3(fourTemplate[1], fourTemplate[2], -2000f);
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, false, 0, 0, 0);
                    break;
                default:
                    break;
            }
        }
        else if (taskNode.nType == QUESTTYPE.MAIN || taskNode.nType == QUESTTYPE.SUB)
        {
            switch (taskNode.nState)
            {
                case QUESTSTATUS.CAN_ACCEPT:
                    m_nTaskFindTarger = 1;
                    // A giver NPC id of 0 means the quest is accepted at once without travelling;
                    // a submitter id of 0 below submits at once the same way.
                    if (taskNode.baseTask.m_nGetnpc == 0)
                    {
                        MainScript.GetAnchor.GetComponent<TaskHandle>().SendAcceptTask(taskNode.nid, taskNode.nType);
                        log.Debug("直接接受任务");
                        break;
                    }
                    log.Warn("m_nGetnpc:                           " + taskNode.baseTask.m_nGetnpc); 
                    BaseNpcTemplate mGetnpcTemplate = MainScript.GetDataBase.npc[taskNode.baseTask.m_nGetnpc];
                    log.Debug(mGetnpcTemplate.m_strName);
                    m_nTaskObjectId = mGetnpcTemplate.m_nId;
                    m_nTaskFindMapId = mGetnpcTemplate.m_nScene;
                    m_nTaskPosition = ComputeModelPos(mGetnpcTemplate.m_vCoordinate, mGetnpcTemplate.m_vFace);
                    Vector3 serverPosGetnpc = mGetnpcTemplate.m_vCoordinate;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPosGetnpc.x, serverPosGetnpc.y, serverPosGetnpc.z);
                    break;
                case QUESTSTATUS.COMPLETED:
                    m_nTaskFindTarger = 1;
                     if (taskNode.baseTask.m_nSubmitnpc == 0)
                    {
                        MainScript.GetAnchor.GetComponent<TaskHandle>().SendSumbitTask(taskNode.nid, taskNode.nType);
                        log.Debug("直接提交任务");
                        break;
                    }
                    BaseNpcTemplate mSumbitnpcTemplate = MainScript.GetDataBase.npc[taskNode.baseTask.m_nSubmitnpc];
                    log.Debug(mSumbitnpcTemplate.m_strName);
                    m_nTaskObjectId = mSumbitnpcTemplate.m_nId;
                    m_nTaskFindMapId = mSumbitnpcTemplate.m_nScene;
                    m_nTaskPosition = ComputeModelPos(mSumbitnpcTemplate.m_vCoordinate, mSumbitnpcTemplate.m_vFace);
                    Vector3 serverPosSumbitnpc = mSumbitnpcTemplate.m_vCoordinate;
                    MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, true, serverPosSumbitnpc.x, serverPosSumbitnpc.y, serverPosSumbitnpc.z);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Closes a visible NPC window, then redraws the main-panel list.
    /// </summary>
    public void UpdateQuestBarAndNpcWindow()
    {
        if (m_NpcWindow != null && m_NpcWindow.activeSelf)
        {
            Npc_CloseBt_Event(0);
        }

        ShowMainPanelQuestBar();
    }

    /// <summary>
    /// 拆分 坐标 ID
    /// </summary>
    /// <param name="taskMovePos"></param>
    /// <returns></returns>
    public int[] taskMoveGround(string taskMovePos)
    {
        // Parses text such as [3，120，450] into map id, x and y: strips square brackets and splits
        // on the full-width comma. Strings shorter than 3 characters give three zeros; fewer than
        // three parts throws.
        int[] returnRes = new int[3];
        if (taskMovePos.Length >= 3)
        {
            string[] strTemp = stringHandle(taskMovePos).Split('，');
            for (int i = 0; i < 3; i++)
            {
                returnRes[i] = int.Parse(strTemp[i]);

            }
        }
        else
        {
            returnRes = new int[3];
        }

        return returnRes;
    }

    //去除[]
    public string stringHandle(string str)
    {
        // Removes square brackets only; curly brackets stay.
        string res = str.Replace("[", string.Empty).Replace("]", string.Empty);
        return res;
    }
    public void FindNpc(int NpcId){
        
        // Path-finds to any NPC by id with target kind 5 and no table coordinate; the id must be
        // in the NPC table.
        m_nTaskFindTarger = 5;
        BaseNpcTemplate mNpcTemplate = MainScript.GetDataBase.npc[NpcId];
        log.Debug(mNpcTemplate.m_strName);
        m_nTaskObjectId = mNpcTemplate.m_nId;
        m_nTaskFindMapId = mNpcTemplate.m_nScene;
        m_nTaskPosition = ComputeModelPos(mNpcTemplate.m_vCoordinate, mNpcTemplate.m_vFace);
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(m_nTaskFindMapId, m_nTaskPosition, false, 0, 0, 0);   
    }
    /// <summary>
    /// 计算模型位置
    /// </summary>
    /// <param name="resourcePos"></param>
    /// <param name="direction"></param>
    /// <returns></returns>
    public Vector3 ComputeModelPos(Vector3 resourcePos, Vector3 direction)
    {
        // Returns a point 75 units from resourcePos in the direction set by the Y rotation in
        // direction: the angle is 90 - y degrees, its cosine goes into x and its sine into y, and
        // z stays. A rotation of 90 gives (+75, 0); 0 gives (0, +75).
        float q = -(direction.y - 90.0f);
        float angle = (Mathf.PI / 180.0f) * q; //计算度度数
        float x = 75 * Mathf.Cos(angle);
        float z = 75 * Mathf.Sin(angle);
        Vector3 convertPos = new Vector3(resourcePos.x + x, resourcePos.y + z, resourcePos.z);


        return convertPos;
    }


    #region 剧情
    /// <summary>
    /// 剧情界面
    /// </summary>
    /// <param name="storyId"></param>
	public void StoryView(int storyId)
    {
		// Opens the story dialog at storyId: closes any prompt and an active NPC window, keeps the
		// node in m_nStoryNode, creates the window on first use and shows the node. storyId must
		// be in the story table.
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().PromptPanel_Close_Event();
       if (m_NpcWindow != null && m_NpcWindow.active)
       {
           Npc_CloseBt_Event(0);
       }
       BaseStoryTemplate storyNode = MainScript.GetDataBase.story[storyId];
		m_nStoryNode = storyNode;
        if (m_StoryWindow == null)
        {
            log.Debug("木有");
			m_StoryWindow = LoadResources.GetResourceObject("Windows/StoryPanel", MainScript.GetAnchor.transform);
			MainScript.SetCurOpenUI(m_StoryWindow);
       }
        m_StoryWindow.transform.localPosition = new Vector3(0f, 0f, -20f);
        ShowStoryData(storyNode);
    }

    /// <summary>
    /// 剧情处理加阴影
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    private GameObject SetRoleShadow(GameObject obj, bool isPlant)
    {
        // Wraps a model in a new object carrying its name, position and rotation, parented to the
        // scene root; the model is renamed Role and becomes its child, and a shadow prefab is
        // added under the wrapper. For plants the shadow's name child is raised to y 80.
        GameObject parent = new GameObject();

        parent.name = obj.name;
        parent.transform.localPosition = obj.transform.localPosition;
        parent.transform.localRotation = obj.transform.localRotation;

        parent.transform.parent = m_sceneRoot;

        obj.name = "Role";
        obj.transform.parent = parent.transform;

        GameObject shadow = LoadResources.GetResourceObject("Effects/shadow", parent.transform);
        if (isPlant)
        {
            shadow.transform.FindChild("name").localPosition = new Vector3(0, 80, 0);
        }
        return parent;
    }

    /// <summary>
    /// Destroys every spawned story NPC and empties the list.
    /// </summary>
    public void ClearStoryNpc()
    {
		int count = storyNpc.Count;
        for (int i = 0; i < count; i++)
        {
			GameObject.Destroy(storyNpc[i]);
        }
		storyNpc.Clear();
    }

    public void LoadStoryNpc(BaseNpcTemplate npc)
    {
        // Spawns an NPC model at its table coordinate, scale and facing, wraps it with a shadow,
        // tilts the wrapper to 330 degrees on X while turning the shadow back by -330, names it by
        // NPC id and gives it a Role component that loops the WAIT animation. A missing model is
        // logged and skipped.
        GameObject obj = LoadResources.GetResourceObject("Model/" + npc.m_strModel, m_sceneRoot, npc.m_vCoordinate, m_vModelScal, npc.m_vFace);
        
        if (obj == null)
        {
            log.Debug("npc is null:" + npc.m_strModel + "npc id" + npc.m_nId);
            return;
        }

        obj = SetRoleShadow(obj, npc.m_nNpcType == 1 ? true : false);//判断是否是植物;
        obj.transform.FindChild("Role").localEulerAngles = npc.m_vFace;

        obj.transform.localEulerAngles = new Vector3(330, 0, 0);
        obj.transform.FindChild("shadow(Clone)").localEulerAngles = new Vector3(-330, 0, 0);
        obj.name = npc.m_nId.ToString();
        Role role = obj.AddComponent<Role>();
        role.id = npc.m_nId;
        role.m_type = RoleType.NPC;
        role.m_sName = "[ffe600]" + npc.m_strName + "[-]";
        role.m_Animation = obj.transform.FindChild("Role").GetComponent<Animation>();
        role.Play("WAIT", WrapMode.Loop);
        storyNpc.Add(obj);
    }

    /// <summary>
    /// Parses [a，b，c] into integers: strips square brackets and splits on the full-width comma; a
    /// non-numeric part throws.
    /// </summary>
    public int[] StoryNpc(string npcId)
    {
        npcId = npcId.Replace("[", string.Empty).Replace("]", string.Empty);
        string[] strTemp = npcId.Split('，');
        int[] returnRes = new int[strTemp.Length];
        for (int i = 0; i < strTemp.Length; i++)
        {
            returnRes[i] = int.Parse(strTemp[i]);
        }
        return returnRes;
    }


    /// <summary>
    /// Shows one story node. A node with NPC ids spawns them, skipping ids not in the table, and
    /// they stay until StoryEnd. Head zero shows the blank screen and moves the talk panel to y
    /// 2000; otherwise the talk panel shows with icon on the left for side 1 or the right for any
    /// other side, and head one uses the player's head and name. The text goes into whichever label
    /// was picked.
    /// </summary>
    private void ShowStoryData(BaseStoryTemplate storyNode)
    {
        Transform StoryPanelTalk = m_StoryWindow.transform.FindChild("StoryPanel_Talk");
        // Stretches the talk background to the UI width.
        StoryPanelTalk.FindChild("StoryPanel_Bg").transform.localScale = new Vector3(UIGameMainInterfaceHandle.m_uiWidth, 184f, 1f);

        //显示剧情中的NPC及设置NPC信息
        if (!storyNode.m_nNpcID.Equals("0"))
        {
            log.Debug("刷新剧情NPC");
            int npcLength = StoryNpc(storyNode.m_nNpcID).Length;
            int[] npcIds = new int[npcLength];
            npcIds = StoryNpc(storyNode.m_nNpcID);
            for (int i = 0; i < npcLength; i++)
            {
                if (MainScript.GetDataBase.npc.ContainsKey(npcIds[i]))
                {
                    BaseNpcTemplate npc = MainScript.GetDataBase.npc[npcIds[i]];
                    LoadStoryNpc(npc);
                }
            }
        }
        if ("zero" == storyNode.m_strHead)
        {

            m_StoryWindow.transform.FindChild("StoryPanel_BlankScreen").localPosition = new Vector3(0f, 0f, 0f);
            StoryPanelTalk.localPosition = new Vector3(0f, 2000f, 0f);

            m_UILabel = m_StoryWindow.transform.FindChild("StoryPanel_BlankScreen/StoryPanel_BlankScreen_Info").GetComponent<UILabel>();
        }
        else
        {
            m_StoryWindow.transform.FindChild("StoryPanel_BlankScreen").localPosition = new Vector3(0f, 2000f, 0f);
            StoryPanelTalk.transform.localPosition = new Vector3(0f, 0f, 0f);
            if (storyNode.m_nSide == 1)
            {
                StoryPanelTalk.Find("StoryPanel_Icon").transform.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth / 2f + 210f, -130f, -11f);
                StoryPanelTalk.Find("StoryPanel_Part").transform.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth / 2f + 560f, 0f, -10f);
            }
            else
            {
				StoryPanelTalk.Find("StoryPanel_Icon").transform.localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth / 2f - 210f, -130f, -11f);
				StoryPanelTalk.Find("StoryPanel_Part").transform.localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth / 2f - 770f, 0f, -10f);
            }
            if ("one" == storyNode.m_strHead)
            {
                StoryPanelTalk.Find("StoryPanel_Icon").GetComponent<UITexture>().mainTexture = Resources.Load("UI/Head/" + ReturnRoleHeadStr()) as Texture;
                StoryPanelTalk.Find("StoryPanel_Part/StoryPanel_Name").GetComponent<UILabel>().text = m_GameSocket.m_roleMessage.m_roleInfoNode.sRoleName + ":";
            }
            else
            {
                StoryPanelTalk.Find("StoryPanel_Icon").GetComponent<UITexture>().mainTexture = Resources.Load("UI/Head/" + storyNode.m_strHead) as Texture;
                StoryPanelTalk.Find("StoryPanel_Part/StoryPanel_Name").GetComponent<UILabel>().text = storyNode.m_strName;
            }

            m_UILabel = StoryPanelTalk.Find("StoryPanel_Part/StoryPanel_Info").GetComponent<UILabel>();

        }
        m_nStoryWordFlag = false;//文字是否全部出来
        m_UILabel.text = ConversionState.GetTextWithNewLine(storyNode.m_strTalk);
    }

    /// <summary>
    /// Head texture name for professions 1 to 4; any other value returns string.Empty.
    /// </summary>
    public string ReturnRoleHeadStr()
    {
        string headStr = string.Empty;
        switch (m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession)
        {
            case 1:
                headStr = "head1001_3";
                break;
            case 2:
                headStr = "head2001_3";
                break;
            case 3:
                headStr = "head3001_3";
                break;
            case 4:
                headStr = "head4001_3";
                break;
            default:
                break;
        }
        return headStr;
    }

    /// <summary>
    /// Next button: with the text flag set the current node is shown again; otherwise the story
    /// ends when node m_nId + 1 is missing or has m_nStep 1, and else advances to it. So node 501
    /// moves to 502 unless 502 is absent or its step is 1.
    /// </summary>
    public void Story_NextBt_Event(int index)
    {
        if (m_nStoryWordFlag)
        {
            ShowStoryData(m_nStoryNode);
        }
        else if (!MainScript.GetDataBase.story.ContainsKey(m_nStoryNode.m_nId + 1))
        {
            log.Debug("找不到剧情了");
            StoryEnd();
        }
        else if (MainScript.GetDataBase.story[(m_nStoryNode.m_nId + 1)].m_nStep == 1 || m_nStoryNode == null)
        {
            StoryEnd();
        }
        else
        {
            m_nStoryNode = MainScript.GetDataBase.story[(m_nStoryNode.m_nId + 1)];
            ShowStoryData(m_nStoryNode);
        }
    }

    /// <summary>
    /// 剧情结束
    /// </summary>
    public void StoryEnd() 
    {
        // Closes the story, destroys its NPCs and frees memory, then continues by main-quest
        // state: COMPLETED path-finds to the main quest; CAN_ACCEPT and FINISH first look up the
        // template of id nid - 1 and stop when its m_nTeachid is in the teach table, else
        // path-find. A missing template leaves teachId 0 for that check.
        log.Debug("剧情结束");
        GameObject.Destroy(m_StoryWindow);
        m_StoryWindow = null;
        ClearStoryNpc();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        //显示下一步
        switch (m_GameSocket.taskCon.taskList[0].nState)
        {
            case QUESTSTATUS.COMPLETED:
                log.Warn("完成任务处理剧情");
                log.Debug("Quest_OperateBt_Evetn 7");
                Quest_OperateBt_Evetn(1);
                break;
            case QUESTSTATUS.CAN_ACCEPT:
                int taskId = m_GameSocket.taskCon.taskList[0].nid - 1;
                int teachId = 0;
                BaseTaskTemplate mBaseTaskTemplate = MainScript.GetDataBase.GetTask(taskId);
                if (mBaseTaskTemplate != null)
                {
                    teachId = mBaseTaskTemplate.m_nTeachid;
                }
                log.Warn("新手指引  任务id为 ： " + taskId + "指引id为 ： " + teachId);
                if (MainScript.GetDataBase.teach.ContainsKey(teachId))
                { return; }
                Quest_OperateBt_Evetn(1);
                log.Debug("Quest_OperateBt_Evetn 8");
                break;
            case QUESTSTATUS.FINISH:
                taskId = m_GameSocket.taskCon.taskList[0].nid - 1;
                teachId = 0;
                BaseTaskTemplate taskBase = MainScript.GetDataBase.GetTask(taskId);
                if (taskBase != null)
                {
                    teachId = taskBase.m_nTeachid;
                }
                log.Warn("新手指引  任务id为 ： " + taskId + "指引id为 ： " + teachId);
                if (MainScript.GetDataBase.teach.ContainsKey(teachId))
                {   return; }
                Quest_OperateBt_Evetn(1);
                log.Debug("Quest_OperateBt_Evetn 9");
                break;
        }

    }

    public void StoryEndHandle() 
    {
    }
    #endregion

    #region 通缉界面处理
    public void OpenWantedWindow()
    {
        // Creates and registers the wanted window on first use, caches its child transforms for
        // the other wanted methods and sends SendWantedInfo; it does not fill the board itself.
        if (null == m_WantedWindow)
        {
            m_WantedWindow = LoadResources.GetResourceObject("Windows/WantedPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_WantedWindow);
        }
		WantedLabel = m_WantedWindow.transform.Find("WantedPanel_Label");
		wantedUpdate = m_WantedWindow.transform.Find("WantedPanel_WantedList");
		WantedMove = wantedUpdate.Find ("WantedPanel_Move");
		wangtedSurPanel = WantedMove.Find ("surTime");
        
		MainScript.GetAnchor.GetComponent<TaskHandle>().SendWantedInfo();
    }

    #region 动画播放时禁止点击揭榜
    /// <summary>
    /// Set true to make Wanted_UpdateBt_Event ignore refresh clicks; ShowWantedBarResultStart
    /// clears it.
    /// </summary>
    [HideInInspector]
    public bool freezeWantedMove
	{
		get
		{
			return _freezeWantedMove;
		}
		set
		{
			_freezeWantedMove = value;
		}
	}
	#endregion

    /// <summary>
    /// 显示当前任务信息
    /// </summary>
    public void ShowWantedData()
    {
        // Fills the wanted board: currency counts, countdowns, kill and free-refresh counts, the
        // timer overlay and four cards from taskCon.wantedInfo[0..3]. The setTime coroutine is
        // stopped and restarted by name so only one chain counts down.
        StopCoroutine("setTime");
        GameSocket gameSocket = MainScript.m_GameSocket;
        //资源数值变化
        MoneyInfoNode moneyInfoNode = MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode;
        WantedLabel.Find("WantedPanel_GoldCount").GetComponent<UILabel>().text = moneyInfoNode.moneyMap[MoneyType.MT_GOLD].ToString();
        WantedLabel.Find("WantedPanel_TokCount").GetComponent<UILabel>().text = m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50006).ToString();
        //通缉令剩余时间
        surWantedTime = m_GameSocket.taskCon.nWantedSurTime;
        surWantedTime = m_GameSocket.taskCon.nWantedSurTime;
        StartCoroutine("setTime");
        WantedLabel.Find("WantedPanel_KillCount").GetComponent<UILabel>().text = "已击杀:[ffe600] " + MainScript.m_GameSocket.taskCon.nWantedCount + "/6";
        if (gameSocket.m_roleMessage.m_roleInfoNode.sVipLevel >= 3)
        {
            int count = gameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
            // VIP level v gives v - 2 free refreshes, shown as remaining over total: VIP 5 with
            // nWantedResCount 1 reads 2/3.
            WantedLabel.Find("WantedPanel_VipKillCount").GetComponent<UILabel>().text = "VIP" + count + "免费刷新 [ffe600]" + (count - 2 - gameSocket.taskCon.nWantedResCount) + "/" + (count - 2);
        }
        else
        {
            WantedLabel.Find("WantedPanel_VipKillCount").GetComponent<UILabel>().text = "VIP3以上可以免费刷新";
        }

        TaskManageNode wantedNode = gameSocket.taskCon.taskList[2];
        if (wantedNode.nState == QUESTSTATUS.ACCEPTED)
        {
            // The overlay sits over the first card whose state is 1, at 246 units per card; with
            // none it ends at x 984.
            int i = 0;
            for ( i = 0; i < 4; i++)
            {
                if (m_GameSocket.taskCon.wantedInfo[i].state == 1)
                {
                    break;
                }
            }
            log.Debug("已接了：" + i);
			wangtedSurPanel.localPosition = new Vector3 (i * 246, 0, 0);
        } else {
			wangtedSurPanel.localPosition = new Vector3 (2000, 0, 0);
		}
        wangtedSurPanel.GetComponentInChildren<UILabel>().text = string.Empty;

		wantedUpdate.active = true;//这里需要延迟到wanted info协议返回再Active
        for (int i = 0; i < 4; i++)
        {
            string[] bgStars = GetBossColor(gameSocket.taskCon.wantedInfo[i].color);
            int[] wantedRew = GetWantedRew(gameSocket.taskCon.wantedInfo[i].color);

            BaseTaskTemplate wantedTask = MainScript.GetDataBase.GetTask(gameSocket.taskCon.wantedInfo[i].id);
            BaseMonsterTemplate wantedMon = MainScript.GetDataBase.monster[wantedTask.m_nPartwo];

            if (wantedMon != null)
            {

                log.Debug("图片资源为：" + wantedMon.m_strAllHead);

                Texture headTempture = Resources.Load("UI/Head/" + wantedMon.m_strAllHead) as Texture;
                if (headTempture != null)
                {
                    WantedMove.Find("WantedItem" + i + "/NpcIcon").GetComponent<UITexture>().mainTexture = headTempture;
                }
                else
                {
                    log.Debug("木有找到: " + wantedMon.m_strAllHead);
                }

                WantedMove.Find("WantedItem" + i + "/wantedBg").GetComponent<UISprite>().spriteName = bgStars[0];
                WantedMove.Find("WantedItem" + i + "/wantedName").GetComponent<UILabel>().text = wantedTask.m_strTaskname;
                WantedMove.Find("WantedItem" + i + "/WantedRewInfo/WantedRewXueyu").GetComponent<UILabel>().text = string.Empty + wantedRew[0];
                WantedMove.Find("WantedItem" + i + "/WantedRewInfo/WantedRewSliver").GetComponent<UILabel>().text = string.Empty + wantedRew[1];
                WantedMove.Find("WantedItem" + i + "/WantedRewInfo/WantedRewExp").GetComponent<UILabel>().text = string.Empty + wantedRew[2];
                int level = gameSocket.taskCon.wantedInfo[i].color;
                // Stars 1 to 5 are lit up to the card's color value.
                for (int j = 1; j <= 5; j++)
                {
                    if (j <= level)
                    {
                        WantedMove.Find("WantedItem" + i + "/level/star" + j).active = true;
                    }
                    else
                    {
                        WantedMove.Find("WantedItem" + i + "/level/star" + j).active = false;
                    }
                }


                WantedButtonState(i, wantedNode);
                headTempture = null;
            }
        }
        //强制刷新WantedMove子节点状态
        WantedMove.Translate(new Vector3(0, 0, -0.01f));
    }

	/// <summary>
	/// Shows nWantedSurResTime as hh:mm:ss (3725 gives 01:02:05), lowers that shared counter by one
	/// without going below 0, waits one second and restarts itself by name so StopCoroutine with
	/// the name setTime can end the chain. It ends once the wanted window is gone.
	/// </summary>
	public IEnumerator setTime(){
		if(m_WantedWindow == null){
			yield break;
		}
		TimeSpan time = new TimeSpan(0, 0, m_GameSocket.taskCon.nWantedSurResTime); 

		string hour = time.Hours.ToString();
		if (hour.Length == 1) {
			hour = "0"+hour;
		}
		string minute = time.Minutes.ToString();
		if (minute.Length == 1) {
			minute = "0"+minute;
		}
		string second = time.Seconds.ToString();
		if (second.Length == 1) {
			second = "0"+second;
		}
		WantedLabel.Find("WantedPanel_Time").GetComponent<UILabel>().text = "距离下次刷新: [ffe600] " + hour + ":" + minute + ":" + second;
		
		m_GameSocket.taskCon.nWantedSurResTime = m_GameSocket.taskCon.nWantedSurResTime-1;
		if (m_GameSocket.taskCon.nWantedSurResTime <= 0) {
			m_GameSocket.taskCon.nWantedSurResTime = 0;
		}
		yield return new WaitForSeconds(1.0f);
		StartCoroutine("setTime");
	}
    /// <summary>
    /// Sets a card's button and stamp from its wantedInfo state: state 0 with no wanted quest
    /// accepted shows 揭榜; with one accepted, state 1 shows 放弃 and others hide the button. States 2
    /// and 3 then hide the button and show the win or fail stamp.
    /// </summary>
    private void WantedButtonState(int index, TaskManageNode taskNode)
    {
        GameObject wantedButton = WantedMove.Find("WantedItem" + index + "/Button").gameObject;
        if (taskNode.nState != QUESTSTATUS.ACCEPTED && m_GameSocket.taskCon.wantedInfo[index].state == 0)
        {
            wantedButton.transform.localPosition = new Vector3(-375f, -195f, 0f);
            wantedButton.GetComponentInChildren<UILabel>().text = "揭榜";
            WantedPromptState(index, 0);

        }
        else if (taskNode.nState == QUESTSTATUS.ACCEPTED)   //接取了通缉任务的处理
        {
            log.Debug("检测状态"+m_GameSocket.taskCon.wantedInfo[index].state);
            if (m_GameSocket.taskCon.wantedInfo[index].state == 1)    //放弃与挑战
            {
                wantedButton.transform.localPosition = new Vector3(-375f, -195f, 0f);
                wantedButton.GetComponentInChildren<UILabel>().text = "放弃";
                WantedPromptState(index, 0);
            }
            else
            {
                wantedButton.transform.localPosition = new Vector3(0f, 2000f, -0f);
                WantedPromptState(index, 0);
            }
        }

        if (m_GameSocket.taskCon.wantedInfo[index].state == 3)
        {
            wantedButton.transform.localPosition = new Vector3(0f, 2000f, 0f);
            WantedPromptState(index, 2);
        }
        else if (m_GameSocket.taskCon.wantedInfo[index].state == 2)
        {
            wantedButton.transform.localPosition = new Vector3(0f, 2000f, 0f);
            WantedPromptState(index, 1);
        }

    }
    public void Wanted_JadeBt_Event()
    {
		MainScript.GetAnchor.GetComponent<UIGamePromptHandle> ().ShowPromptWindow ("尚未开放");
    }

    /// <summary>
    /// One wanted countdown tick. At 0 or below it finds the slot of the current wanted quest,
    /// reports failure, asks for fresh task info and resets to 900. Otherwise it writes mm:ss (61
    /// gives 01:01) to the wanted window and to the main-panel row, then lowers the time by one, so
    /// the first tick shows the full 15:00.
    /// </summary>
    private void UpdateQuestWantedTime()
    {
        if (surWantedTime <= 0)
        {
            int nid = m_GameSocket.taskCon.taskList[2].nid;
            int index = 0;
            for (index = 0;index < 4; index ++)
            {
                if (m_GameSocket.taskCon.wantedInfo[index].id == nid)
                {
                    break;
                }
            }
            wantedFailIndex = index;
            log.Debug("时间到了放弃通缉任务:当前时间"+surWantedTime);
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendWantedfail(nid);
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendTaskInfo();
            surWantedTime = 900f;
        }
        else
        {
            int num = (int)surWantedTime;
            int minute = num / 60;
            int second = num - (minute * 60);
            string minuteStr = string.Empty;
            if (minute < 10)
            {
                minuteStr = "0" + minute;
            }else{
                minuteStr = string.Empty + minute;
            }
            string secondStr = string.Empty;
            if (second < 10)
            {
                secondStr = "0" + second;
            }
            else
            {
                secondStr = string.Empty + second;
            }



			if (m_WantedWindow != null && m_WantedWindow.active) {
				string timeLable = "通缉中...\n剩余时间：[ffe600]" + minuteStr + ":" + secondStr;
				wangtedSurPanel.GetComponentInChildren<UILabel> ().text = timeLable;
			}


            TaskManageNode wantedNode = m_GameSocket.taskCon.taskList[2];
            string questF = "[缉]" + wantedNode.baseTask.m_strTaskname + string.Empty + minuteStr + ":" + secondStr + "\n[ffffff]" + wantedNode.baseTask.m_strTaskname;
         
                TaskManageNode mainNode = m_GameSocket.taskCon.taskList[0];
                // With a main quest in row 0 the wanted countdown is the next row, the same order
                // ShowMainPanelQuestWait uses.
                if (mainNode.nState == QUESTSTATUS.CAN_ACCEPT || mainNode.nState == QUESTSTATUS.ACCEPTED || mainNode.nState == QUESTSTATUS.COMPLETED)
                {
                    mainWantedIndex = 1;
                }

            string path = "MainPanel(Clone)/M_TopLeft/MainPanel_QuestShow/MainPanelQuestListpanel/MainPanelQuestList";
            Transform MainPanelQuestList = MainScript.GetAnchor.transform.Find(path);
            if(MainPanelQuestList == null){
                return;
            }
            MainPanelQuestList.Find("MainPanel_Quest" + mainWantedIndex + "/Info").GetComponentInChildren<UILabel>().text = questF;
            

            surWantedTime--;
        }
    }
    /// <summary>
    /// 显示通缉结果图标
    /// </summary>
    /// <param name="index"></param>
    /// <param name="state"></param>
    private void WantedPromptState(int index, int state)
    {
        // State 0 moves the stamp off screen, 1 shows stamp_win and 2 shows stamp_fall at the same
        // spot.
        GameObject wantedComplete = WantedMove.Find("WantedItem" + index + "/result").gameObject;
        if (state == 0)
        {
            wantedComplete.transform.localPosition = new Vector3(0f, 2000f, 0f);
        }
        else if (state == 1)
        {
            wantedComplete.transform.localPosition = new Vector3(-310f, -19f, -2f);
            wantedComplete.GetComponent<UISprite>().spriteName = "stamp_win";
        }
        else if (state == 2)
        {
            wantedComplete.transform.localPosition = new Vector3(-310f, -19f, -2f);
            wantedComplete.GetComponent<UISprite>().spriteName = "stamp_fall";
        }
    }

    /// <summary>
    /// Wanted rewards by color 1–5 as [m_nXueYu, m_nExperiencerew, m_nExperrew]. At level 40, color
    /// 3 gives [2, 40*3*8 = 960, 40*115*6 = 27600]; color 1 multiplies by 6 instead of 8. Other
    /// colors give zeros.
    /// </summary>
    private int[] GetWantedRew(int color)
    {
        int[] rewardRes = new int[3];
        switch (color)
        {
            case 1:
                rewardRes[0] = 1;
                rewardRes[1] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * color * 6;
                rewardRes[2] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 115 * 1;
                break;
            case 2:
                rewardRes[0] = 1;
                rewardRes[1] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * color * 8;
                rewardRes[2] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 115 * 2;
                break;
            case 3:
                rewardRes[0] = 2;
                rewardRes[1] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * color * 8;
                rewardRes[2] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 115 * 6;
                break;
            case 4:
                rewardRes[0] = 4;
                rewardRes[1] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * color * 8;
                rewardRes[2] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 115 * 12;
                break;
            case 5:
                rewardRes[0] = 8;
                rewardRes[1] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * color * 8;
                rewardRes[2] = m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel * 115 * 15;
                break;

            default:
                break;
        }
        return rewardRes;
    }
    /// <summary>
    /// Card sprite names for colors 1–5; ShowWantedData uses the first entry. Other colors leave
    /// both entries null.
    /// </summary>
    private string[] GetBossColor(int color)
    {
        string[] bgStars = new string[2];
        if (color == 1)
        {
            bgStars[0] = "card_01";
            bgStars[1] = "Card_green";
        }
        else if (color == 2)
        {
            bgStars[0] = "card_02";
            bgStars[1] = "Card_blue";
        }
        else if (color == 3)
        {
            bgStars[0] = "card_03";
            bgStars[1] = "Card_purple";
        }
        else if (color == 4)
        {
            bgStars[0] = "card_04";
            bgStars[1] = "Card_orange";
        }
        else if (color == 5)
        {
            bgStars[0] = "card_05";
            bgStars[1] = "Card_yellow";
        }
        return bgStars;
    }

    #region 通缉界面关闭
    /// <summary>
    /// Destroys the wanted window and frees memory; a running setTime ends on its next pass because
    /// the window is then null.
    /// </summary>
    public void Wanted_CloseBt_Event(int index)
    {
        if (m_WantedWindow != null)
        {
            GameObject.Destroy(m_WantedWindow);
            m_WantedWindow = null;
        }
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    #endregion

    /// <summary>
    /// 通缉界面刷新
    /// </summary>
    /// <param name="index"></param>
    public void Wanted_UpdateBt_Event(int index)
    {
		// Refresh button. Ignored while the card tween runs or freezeWantedMove is set. Then:
		// under 5 gold with no free refresh and no item 50006 opens the pay view; a free refresh
		// or the item refreshes directly; otherwise the 5-gold refresh is confirmed first when
		// showRefreshCollectTip is true.
		iTween wantedMoveTween = this.WantedMove != null ? this.WantedMove.GetComponent<iTween>() : null;
		if (wantedMoveTween && wantedMoveTween.isRunning) {
			log.Warn ("wantedMove is moving ! OnClick is return for protection!");
			return;
		}

		if (this.freezeWantedMove) {
			return;
		}
		
        if (m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] < 5 
			&& m_GameSocket.taskCon.nWantedResCount <= 0
			&& m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50006) < 1) 
		{
			MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
		} else
		if(m_GameSocket.taskCon.nWantedResCount > 0 || m_GameSocket.m_itemMessage.m_bagInfoNode.GetItemNumByTid(50006) >= 1) {
			MainScript.GetAnchor.GetComponent<TaskHandle>().SendWantedRefresh();
		}else{
			if(showRefreshCollectTip){
				MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否花费[ffe600]5[ffffff]元宝刷新通缉面板?", "SendWantedRefresh", true);
			}else{
				MainScript.GetAnchor.GetComponent<TaskHandle>().SendWantedRefresh();
			}
		}
    }

    public void ShowWantedBarResultStart()
    {
		// First half of the refresh animation: unfreezes, disables the close button, and tweens
		// the cards over 0.5 s to the world height of local point (0, -460) in this component's
		// transform, then calls ShowWantedBarResultContinue.
		_freezeWantedMove = false;
        Vector3 pos = new Vector3(0f, -460f, 0f);
        pos = transform.TransformPoint(pos);
        m_WantedWindow.transform.Find("WantedPanel_CloseBt").GetComponent<BoxCollider>().enabled = false;
        iTween.MoveTo(WantedMove.gameObject, iTween.Hash("y", pos.y, "time", 0.5, "onComplete", "ShowWantedBarResultContinue", "onCompleteTarget", this.gameObject));
    }

    public void ShowWantedBarResultContinue()
    {
        // Jumps the cards to local y 450, redraws them with the new data and tweens them back to y
        // 0; ShowWantedBarResultFinish then re-enables the close button.
        WantedMove.transform.localPosition = new Vector3(0f, 450f, 0f);
        ShowWantedData();
        iTween.MoveTo(WantedMove.gameObject, iTween.Hash("y", 0, "time", 0.5, "onComplete", "ShowWantedBarResultFinish", "onCompleteTarget", this.gameObject));
    }
    public void ShowWantedBarResultFinish()
    {
        m_WantedWindow.transform.Find("WantedPanel_CloseBt").GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// 通缉按纽状态，揭榜与放弃
    /// </summary>
    /// <param name="index"></param>
    public void Wanted_AcceptBt_Event(int index)
    {
        // index is the 1-based card number. State 0 accepts that card's quest, state 1 gives it up
        // and records the slot in wantedFailIndex; other states do nothing.
        log.Debug("+++++++++++++按了通缉界面按钮");
        if (m_GameSocket.taskCon.wantedInfo[index - 1].state == 0)
        {
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendAcceptTask(m_GameSocket.taskCon.wantedInfo[index - 1].id, QUESTTYPE.WANTED);
        }
        else if (m_GameSocket.taskCon.wantedInfo[index - 1].state == 1)
        {
            log.Debug("++++++++++++++++放弃通缉任务");
            wantedFailIndex = (index - 1);
            MainScript.GetAnchor.GetComponent<TaskHandle>().SendWantedfail(m_GameSocket.taskCon.wantedInfo[index - 1].id);
        }
    }
    #endregion
    #region 密函界面处理

    public void OpenThuggeryStartPanel()
    {
        // Shows the cipher start panel inside the NPC window, creating and registering that window
        // if needed, and centers both.
        if (null == m_NpcWindow)
        {
            m_NpcWindow = LoadResources.GetResourceObject("Windows/NpcPanel/NpcPanel", MainScript.GetAnchor.transform);
            MainScript.SetCurOpenUI(m_NpcWindow);
        }
        m_ThuggeryWindow = m_NpcWindow.transform.Find("ThuggeryStartPanel").gameObject;
        m_ThuggeryWindow.active = true;
        m_ThuggeryWindow.SetActiveRecursively(true);
        ShowThuggeryStartPanel();

        m_NpcWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
        m_ThuggeryWindow.transform.localPosition = new Vector3(0f, 0f, 0f);
    }

    public void ShowThuggeryStartPanel()
    {
        // Shows the contact NPC from anhaoNpc, the pass phrase and the rewards, using the same
        // level * m_nExperrew + 4000 and 30 as the cipher reward row. An NPC missing from the
        // table stops it after logging.
        TaskManageNode taskNode = m_GameSocket.taskCon.taskList[3];
        BaseTaskTemplate thuggeryTaskTemplate = MainScript.GetDataBase.GetTask(taskNode.nid);
        if (!MainScript.GetDataBase.npc.ContainsKey(taskNode.anhaoNpc))
        {
            log.Error("配置表找不到NPC:" + taskNode.anhaoNpc);
            return;
        }
        BaseNpcTemplate npcTemplate = MainScript.GetDataBase.npc[taskNode.anhaoNpc];

        //刷新密函上的NPC信息
        m_NpcWindow.transform.FindChild("NpcName").GetComponent<UILabel>().text = npcTemplate.m_strName;
        m_NpcWindow.transform.FindChild("NpcIcon").GetComponent<UITexture>().mainTexture = Resources.Load("UI/Head/" + npcTemplate.m_strHead) as Texture;

        string str = string.Empty;
        str = "此次密函的关键,切记暗号: [ff3232]\n" + THUGGERY_QUEST_SLOGAN[int.Parse(taskNode.baseTask.m_strGetoption)] + "[-]报出暗号,便可在不惊动护法的情况下搞定\n" + "[ff3232]" + taskNode.baseTask.m_strTaskname;
        m_NpcWindow.transform.Find("NpcText").GetComponent<UILabel>().text = "        " + str;

        m_ThuggeryWindow.transform.Find("ExpValue").GetComponent<UILabel>().text = "经验: [ffe600]" + ((m_GameSocket.m_roleMessage.m_roleInfoNode.sLevel) * thuggeryTaskTemplate.m_nExperrew + 4000);
        m_ThuggeryWindow.transform.Find("TokValue").GetComponent<UILabel>().text = "江湖令: [ffe600]" + 30;
    }

    #endregion


	// 这个是游戏版本升级的，主菜单栏和快捷键栏隐藏
    // 主界面右侧栏目的隐藏

	public void MainPanel_TaskHide(){

		// Toggles the main-panel quest list between shown and tucked: shown puts it at x 251 with
		// the toggle at x 243, tucked at x 16 with the toggle at x 10 rotated 180 degrees about Y.
		// bIsTask records the current way; the transforms are cached on the first call.
		if (mainPanel == null){
			mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform;

            TaskZoom = mainPanel.FindChild("M_TopLeft/MainPanel_TaskZoom");
            MainPanel_QuestShow = mainPanel.FindChild("M_TopLeft/MainPanel_QuestShow");
		}

		if(!bIsTask){
			MainPanel_QuestShow.transform.localPosition = new Vector3(251f, 12f, 0f); 
			TaskZoom.transform.localPosition = new Vector3(243f, -359f, 0f); 
			TaskZoom.transform.localRotation = Quaternion.Euler(0, 0f, 0f);

			bIsTask = true;
        }else{	
			MainPanel_QuestShow.transform.localPosition = new Vector3(16f, 12f, 0f);										
			TaskZoom.transform.localPosition = new Vector3(10f, -359f, 0f); 				
			TaskZoom.transform.localRotation = Quaternion.Euler(0, 180f, 0f);
			bIsTask = false;
		}
	}
    //驿站
    public void autoPlayYiZhan()
    {
		// Starts automatic runs of taskList[5]: refused on city ids above 12, while online
		// auto-play runs (asking to stop it) or below VIP 7. If not already running it sets the
		// flag, starts PlayYiZhan by name and the label animation, and closes the quest log.
		int cityId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
		if (cityId > 12) {
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("活动地图无法做驿站任务");
			return;
		}
       //驿站任务，停止挂机
        if (MainScript.GetAnchor.GetComponent<UIOnline>().ifrun)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止挂机？", "OnlineMoveSelete", false);
            return;
		}
		int vipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
		if (vipLevel < 7) {
			MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowPromptWindow("VIP7以上可免费使用该功能", 1);
			return;
		}

        if (!autoPlayYizhanFlag)
        {
            autoPlayYizhanFlag = true;
            StartCoroutine("PlayYiZhan");
            autoLabelCount = 0;
            StartCoroutine(PlayAutoYizhanLabelShow());

            Quest_CloseBt_Event(0);
        }
    }
    /// <summary>
    /// Every 2.5 s while the flag is set: when no gathering is in progress it drops the NPC window
    /// and, outside battle and map loading, path-finds with index 6. It restarts itself by name so
    /// stopAutoPlayYiZhan can stop the chain.
    /// </summary>
    private IEnumerator PlayYiZhan()
    {
        if (!autoPlayYizhanFlag)
        {
            yield break;
        }
        //保证上一次寻址已经成功等待寻路完成
        if (m_nCollectFlag == 0)
        {
            if (m_NpcWindow != null)
            {
                GameObject.Destroy(m_NpcWindow);
                m_NpcWindow = null;
                LoadResources.UnloadUnusedAssets();
            }
            if (!BattleHandle.m_bBattleState && !GameSceneHandle.s_isLoadingMap)
            {
                Quest_OperateBt_Evetn(6);
                log.Debug("Quest_OperateBt_Evetn 10");

            }
        }        
        //等待每次寻路
        yield return new WaitForSeconds(2.5f);
        StartCoroutine("PlayYiZhan");
    }

    /// <summary>
    /// Stops the automatic run: clears the flag, stops the PlayYiZhan chain, hides the label,
    /// cancels gathering and halts movement. The label coroutine calls it again when it sees the
    /// flag cleared.
    /// </summary>
    public void stopAutoPlayYiZhan()
    {
        autoPlayYizhanFlag = false;

        StopCoroutine("PlayYiZhan");
        Transform mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform;
        Transform LabelAll = mainPanel.FindChild("Middle/AutoYiZhanLabel");
        LabelAll.active = false;

        MainScript.GetAnchor.GetComponent<UITask>().CancelCollect();
        MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().MoveMyLocate();//停止寻路
    }
    /// <summary>
    /// Asks for confirmation before stopAutoPlayYiZhan runs.
    /// </summary>
    public void stopAutoPlayYiZhanTips()
    {
        MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("是否停止自动跑驿站?","stopAutoPlayYiZhan","确认","取消");
    }
    //显示标志
    public void PlayAutoYiZhanLabel(bool flag)
    {
        // Only shows the label; flag false does nothing. Needs mainPanel cached by
        // MainPanel_TaskHide.
        if (mainPanel == null)
        {
            log.Error("PlayAutoYiZhanLabel mainPanel is null");
            return;
        }
        Transform LabelAll = mainPanel.FindChild("Middle/AutoYiZhanLabel");

        if (flag)
        {
            LabelAll.active = true;
        }
    }
    /// <summary>
    /// Moves one of label0 to label6 forward and back over 0.4 s each, resets its y and z to 0,
    /// then moves on to the next, so count 9 picks label2. It repeats while the flag is set; once
    /// cleared it hides the labels and calls stopAutoPlayYiZhan.
    /// </summary>
    IEnumerator PlayAutoYizhanLabelShow()
    {
        Transform mainPanelTran = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform;
        Transform LabelAll = mainPanelTran.FindChild("Middle/AutoYiZhanLabel");
        LabelAll.active = true;
        int index = autoLabelCount % 7;
        Transform label = LabelAll.FindChild("label"+index);
        TweenPosition tp = label.GetComponent<TweenPosition>();
        label.GetComponent<TweenPosition>().enabled = true;
        float durationTime = 0.4f;

        tp.duration = durationTime;
        tp.Play(true);
        yield return new WaitForSeconds(durationTime);
        tp.Play(false);
        yield return new WaitForSeconds(durationTime);
        
        autoLabelCount++;
        Vector3 pos = new Vector3(label.localPosition.x,0,0);
        label.GetComponent<TweenPosition>().enabled = false;
        label.localPosition = pos;
        if (autoPlayYizhanFlag)
        {
             StartCoroutine(PlayAutoYizhanLabelShow());
        }
        else
        {
            LabelAll.active = false;
            stopAutoPlayYiZhan();
        }
    }

}
