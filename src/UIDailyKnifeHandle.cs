/*
 * Runs a timed knife-throwing mini-game window. Server replies come in through ReceiveData, which
 * builds or refreshes the window, starts a round, claims rewards or adds play counts; the matching
 * Send* methods write each request. During a round, two coroutines drive play: MonsterLaw spawns a
 * monster into one of ten reusable slots every 1.2 seconds, and UpdateTime counts down from the
 * server-given length and saves progress every second. Taps fire the knife along an angle computed
 * from the tap point. Reward totals live in KnifeDamageSystem.m_knifeReward, which this class
 * clears, seeds and sends back to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

public class UIDailyKnifeHandle : MonoBehaviour
{
    public  static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIDailyKnifeHandle));
    public enum M_ETIPTYPE
    {
        NONE = 0,
        NOT_ENOUGH,
        ENOUGH
    }
    
    /// <summary>
    /// Effect played on each throw and background loop played while a round runs; both are handed
    /// to MusicManager by name.
    /// </summary>
    private static string MUSIC_KNIFE_SHOT = "sound_50003";
    private static string MUSIC_KNIFE_BG = "music_10013";

    /// <summary>
    /// Chooses which action ClickTipButton takes when the yes button of the tip panel is pressed.
    /// </summary>
    public M_ETIPTYPE m_eTipType = M_ETIPTYPE.NONE;
    public GameSocket m_GameSocket = null;
    /// <summary>
    /// Per-slot stats of the monsters currently on screen, indexed by the same slot number as
    /// m_gMonsterList and refilled by InitMonster each time a slot is reused.
    /// </summary>
    public static MonsterProperties[] m_mInitMonster = new MonsterProperties[10];
    public Camera m_UICamera;
    
    private GameObject[] m_gMonsterList;
    private MonsterProperties[] m_mTotalMonster;
    private UILabel m_uSilver = null;
    private UILabel m_uExperience = null;
    private UILabel m_uSiamSpoonCount = null;
    private UILabel m_uWankedCount = null;
    private UILabel m_uTime = null;
    private UILabel m_uCount = null;
    private UILabel m_uKnifeNum = null;
    private UISprite m_uSpriteKnife = null;
    private int nSpeed = 350, nFrequency = 5;
    
    private int m_nUseCount = 0;		//使用次数
    private int m_nKnifeNum = 0;
    private int m_nSilver;
    private int m_nExperience;
    private int m_nSiamSpoonCount;
    private int m_nWantedCount;
    private int m_nAddCount;
    /// <summary>
    /// Seconds left in the round. It is recomputed from real time by UpdateTime, and any code that
    /// sets it to zero makes UpdateTime end the round on its next tick.
    /// </summary>
    private int m_nCountdownTime = 180;
    /// <summary>
    /// Cleared for one second after a reward claim and at timeout; StartKnife_Request ignores
    /// clicks while it is false.
    /// </summary>
    private bool m_bCanStart = true;
    private GameObject m_gKnifeWindow = null;
    
    /// <summary>
    /// Time.time of the last accepted throw, used for the 0.42 second throw cooldown.
    /// </summary>
    private float m_nLaunchTime = 0.0f;
    /// <summary>
    /// Four spawn lanes at different heights; even lanes start on the right (x = 600), odd lanes on
    /// the left (x = -600). A monster always crosses to the same lane on the opposite side, e.g.
    /// lane 1 goes from (-600,118) to (600,118).
    /// </summary>
    private Vector3[] m_vMonsterPos = new Vector3[4]{new Vector3(600,230,-2),
													new Vector3(-600,118,-2),
													new Vector3(600,  8,-2),
													new Vector3(-600,-100,-2)};

    bool showBuyKnifeTip = true;

    public bool m_IsOpen;
    //VIP等级是否达到了小李飞刀能增加次数的VIP等级
    int[] m_nVipAddCount = new int[] { 0, 0, 0, 0, 0, 1, 2, 3, 4, 5, 6 };

    Vector3 dir = Vector3.zero;
    Vector3 m_vKnifeDir = Vector3.zero;
    private float speed = 5f;

    /// <summary>
    /// MonsterLaw ticks count up to this value and then wrap to 0; every 30th tick spawns a boss,
    /// so a full cycle of 180 ticks has six bosses.
    /// </summary>
    int nTotalTime = 180;                    //一次倒计时刷新的小怪总数
    int nCurTime;                            //当前刷新的小怪数
    /// <summary>
    /// Next slot of m_gMonsterList to reuse; it cycles 0 to 9, so an eleventh spawn overwrites the
    /// oldest monster still on screen.
    /// </summary>
    int nMonsterCount = 0;
    /// <summary>
    /// Set when the window closes so that a pending MonsterLaw chain stops at its next step.
    /// </summary>
    bool m_bClose;
    /// <summary>
    /// Guards against running two UpdateTime coroutines at once; StartUpdateTime sets it and the
    /// timeout path clears it.
    /// </summary>
    bool m_bTime = false;
    /// <summary>
    /// Maps a random key 0-9 to a boss template index: 7, 9 each 3 in 10, and 8, 10 each 2 in 10.
    /// </summary>
    private Dictionary<int, int> m_dRandom = new Dictionary<int, int>();

    /// <summary>
    /// Builds the eleven monster templates. Indices 0-6 are the regular monsters chosen by
    /// RandomMonsterID and 7-10 are bosses chosen through m_dRandom. nLayer is never set here, so
    /// every copy made by InitMonster carries its default value.
    /// </summary>
    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
        m_UICamera = GameObject.Find("System/UICamera").GetComponent<Camera>();

        m_mTotalMonster = new MonsterProperties[11];
        m_mTotalMonster[0] = new MonsterProperties();
        m_mTotalMonster[0].nHP = 1;
        m_mTotalMonster[0].nCurHp = 1;
        m_mTotalMonster[0].sIconName = "mst_00";
        m_mTotalMonster[0].nElapsedTime = 5;
        m_mTotalMonster[0].nRewardsNum = 1;
        m_mTotalMonster[1] = new MonsterProperties();
        m_mTotalMonster[1].nHP = 1;
        m_mTotalMonster[1].nCurHp = 1;
        m_mTotalMonster[1].sIconName = "mst_03_he_bai";
        m_mTotalMonster[1].nRewardsNum = 2;
        m_mTotalMonster[1].nElapsedTime = 7;
        m_mTotalMonster[2] = new MonsterProperties();
        m_mTotalMonster[2].nHP = 2;
        m_mTotalMonster[2].nCurHp = 2;
        m_mTotalMonster[2].sIconName = "mst_04_he_lan";
        m_mTotalMonster[2].nRewardsNum = 3;
        m_mTotalMonster[2].nElapsedTime = 5;
        m_mTotalMonster[3] = new MonsterProperties();
        m_mTotalMonster[3].nHP = 1;
        m_mTotalMonster[3].nCurHp = 1;
        m_mTotalMonster[3].sIconName = "mst_08_Head";
        m_mTotalMonster[3].nRewardsNum = 4;
        m_mTotalMonster[3].nElapsedTime = 7;
        m_mTotalMonster[4] = new MonsterProperties();
        m_mTotalMonster[4].nHP = 2;
        m_mTotalMonster[4].nCurHp = 2;
        m_mTotalMonster[4].sIconName = "mst_07_Head";
        m_mTotalMonster[4].nRewardsNum = 5;
        m_mTotalMonster[4].nElapsedTime = 5;
        m_mTotalMonster[5] = new MonsterProperties();
        m_mTotalMonster[5].nHP = 3;
        m_mTotalMonster[5].nCurHp = 3;
        m_mTotalMonster[5].sIconName = "mst_10_head";
        m_mTotalMonster[5].nRewardsNum = 6;
        m_mTotalMonster[5].nElapsedTime = 7;
        m_mTotalMonster[6] = new MonsterProperties();
        m_mTotalMonster[6].nHP = 3;
        m_mTotalMonster[6].nCurHp = 3;
        m_mTotalMonster[6].sIconName = "mst_09_Head";
        m_mTotalMonster[6].nRewardsNum = 7;
        m_mTotalMonster[6].nElapsedTime = 5;
        m_mTotalMonster[7] = new MonsterProperties();
        m_mTotalMonster[7].nHP = 3;
        m_mTotalMonster[7].nCurHp = 3;
        m_mTotalMonster[7].sIconName = "mst_01_Head";
        m_mTotalMonster[7].nRewardsNum = 8;
        m_mTotalMonster[7].nElapsedTime = 9;
        m_mTotalMonster[8] = new MonsterProperties();
        m_mTotalMonster[8].nHP = 3;
        m_mTotalMonster[8].nCurHp = 3;
        m_mTotalMonster[8].sIconName = "mst_01_Head";
        m_mTotalMonster[8].nRewardsNum = 9;
        m_mTotalMonster[8].nElapsedTime = 9;
        m_mTotalMonster[9] = new MonsterProperties();
        m_mTotalMonster[9].nHP = 3;
        m_mTotalMonster[9].nCurHp = 3;
        m_mTotalMonster[9].nElapsedTime = 9;
        m_mTotalMonster[9].sIconName = "mst_02_Head";
        m_mTotalMonster[9].nRewardsNum = 10;
        m_mTotalMonster[10] = new MonsterProperties();
        m_mTotalMonster[10].nHP = 3;
        m_mTotalMonster[10].nCurHp = 3;
        m_mTotalMonster[10].sIconName = "mst_02_Head";
        m_mTotalMonster[10].nRewardsNum = 11;
        m_mTotalMonster[10].nElapsedTime = 9;
        
        m_dRandom.Add(0, 7);
        m_dRandom.Add(1, 7);
        m_dRandom.Add(2, 7);
        m_dRandom.Add(3, 8);
        m_dRandom.Add(4, 8);
        m_dRandom.Add(5, 9);
        m_dRandom.Add(6, 9);
        m_dRandom.Add(7, 9);
        m_dRandom.Add(8, 10);
        m_dRandom.Add(9, 10);
    }

    /// <summary>
    /// Keeps m_IsOpen in step with the window: once the window object is destroyed or not yet
    /// loaded, the flag reads false.
    /// </summary>
    void Update()
    {
        if(m_gKnifeWindow == null)
        {
            m_IsOpen = false;
        }
    }

    /// <summary>
    /// Only sends the open request; the window is built later in OpenKnifeUI_Event, when the server
    /// reply arrives through ReceiveData.
    /// </summary>
    public void OpenKnifeWindow()
    {
        log.Debug("打开小李飞刀界面");
        SendOpenWindow();
    }

    /// <summary>
    /// Caches the labels, the knife sprite and the ten monster slots HeadInfo0 to HeadInfo9 from
    /// the loaded window. m_gKnifeWindow must already exist, and it runs on every open because a
    /// new window object is created after each close.
    /// </summary>
    void SetUIpreInfo()
    {
        m_uSilver = GetGameUILabel("BottomPanel/KnifeSilver");
        m_uExperience = GetGameUILabel("BottomPanel/KnifeExp");
        m_uSiamSpoonCount = GetGameUILabel("BottomPanel/KnifeSub");
        m_uWankedCount = GetGameUILabel("BottomPanel/KnifeWarrant");
        m_uCount = GetGameUILabel("KnifeAddNm");
        m_uTime = GetGameUILabel("KnifeTime");
        m_uKnifeNum = GetGameUILabel("BottomPanel/KnifeStartLaunchButton/KnifeNum");
        m_uSpriteKnife = GetGameUISprite("Knife");

        Transform transHeadRoot = m_gKnifeWindow.transform.FindChild("KnifeHeadList");
        m_gMonsterList = new GameObject[10];
        for (int i = 0; i < 10; i++ )
        {
            m_gMonsterList[i] = transHeadRoot.FindChild("HeadInfo" + i).gameObject;
        }
    }

    /// <summary>
    /// Returns null in two cases: when the path is missing, which only warns, and when the node
    /// exists without a UILabel, which logs an error. Callers use the result without checking it.
    /// </summary>
    UILabel GetGameUILabel(string sPath)
    {
        Transform trans = m_gKnifeWindow.transform.FindChild(sPath);
        if(trans == null)
        {
            log.Warn("spath:" + sPath);
            return null;
        }
        UILabel uLabel = m_gKnifeWindow.transform.FindChild(sPath).GetComponent<UILabel>();
        if(uLabel == null)
        {
            log.Error("find Game uilabel error path ==" + sPath);
        }
        return uLabel;
    }

    UISprite GetGameUISprite(string sPath)
    {
        UISprite uSprite = m_gKnifeWindow.transform.FindChild(sPath).GetComponent<UISprite>();
        if(uSprite == null)
        {
            log.Error("find uisprite is null path ==" + sPath);
        }
        return uSprite;
    }

    /// <summary>
    /// Handles the open reply. The window is loaded once and reused until closed, then filled from
    /// the server's state node. sGameState 0 means no round is running and the start button is
    /// offered; 1 resumes a running round by restarting music, timer and spawning with the saved
    /// totals; 2 means time is over, so knives and time are zeroed and GameOver shows the claim
    /// button. With no uses left, the start button is hidden and the "word" notice shown.
    /// </summary>
    public void OpenKnifeUI_Event()
    {
        if (m_gKnifeWindow == null)
        {
            m_gKnifeWindow = LoadResources.GetResourceObject("Windows/DayPanel/KnifePanel", MainScript.GetAnchor.transform) as GameObject;
            m_gKnifeWindow.transform.localPosition = new Vector3(0, 0, -10);
        }
        m_IsOpen = true;
        MainScript.SetCurOpenUI(m_gKnifeWindow);
        m_bCanStart = true;
        m_bClose = false;
        // Reset so that StartUpdateTime can start a new timer even if the previous window was
        // closed mid-round.
        m_bTime = false;
        
        SetUIpreInfo();

		m_gKnifeWindow.transform.localPosition = new Vector3(0,0,-10);
        m_gKnifeWindow.gameObject.SetActive(true);
        
        KnifeManNode node = m_GameSocket.m_knifeMessage.m_knifeManNode;
        log.Debug("type:" + node.sType + "time:" + node.sTimeLength + "num:" + node.sKnivesCount + " 可使用次数:" + node.sUseCount + " state:" + node.sGameState + " addcount:" + node.sAddCount);
        // sType 1 is the error reply; the window stays open but none of the fields below are
        // filled.
        if (node.sType == 1)
        {//游戏出错
            log.Error("游戏出错");
            return;
        }

        m_nExperience = node.nExpReward;
        m_nUseCount = node.sUseCount;
        
        m_nSiamSpoonCount = node.sSiamSpoonCount;
        m_nSilver = node.nSilverReward;
        m_nWantedCount = node.sWantedCount;
        m_nKnifeNum = node.sKnivesCount;
        m_nCountdownTime = node.sTimeLength;
        if (node.sGameState == 2)
        {
            m_nKnifeNum = 0;
            m_nCountdownTime = 0;
        }
        UpdateInfo();       //更新奖励信息
        UpdateRestNumber();     //更新次数信息
        m_gKnifeWindow.transform.FindChild("KnifeAdd").gameObject.SetActiveRecursively(true);
        // The add-count control is made visible first and only its button, caption and collider
        // are switched off when uses remain, so it can still appear in a disabled state.
        if (m_nUseCount > 0)
        {
            m_gKnifeWindow.transform.FindChild("KnifeAdd").GetComponent<BoxCollider>().enabled = false;
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddButton").gameObject.SetActiveRecursively(false);
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddword").gameObject.SetActiveRecursively(false);
        }

        ConversionState.MakeUIFull(m_gKnifeWindow.transform.FindChild("Knife_Bg_1"));
        // The full-screen background collider receives taps only during a round; it is switched on
        // again in the resume branch and in StartKnife_Event.
        m_gKnifeWindow.transform.FindChild("Knife_Bg_1").GetComponent<BoxCollider>().enabled = false;
        m_gKnifeWindow.transform.FindChild("KnifeReceiveReward").gameObject.SetActiveRecursively(false);
        m_gKnifeWindow.transform.FindChild("TipInfo").gameObject.SetActiveRecursively(false);
        m_gKnifeWindow.transform.FindChild("word").gameObject.SetActive(false);

        // The knife sprite needs a KnifeDamageSystem component, added once per window, and its
        // static reward totals are cleared before any round data is loaded.
        if (m_uSpriteKnife.GetComponent<KnifeDamageSystem>() == null)
        {
            m_uSpriteKnife.gameObject.AddComponent<KnifeDamageSystem>();
        }
        KnifeDamageSystem.m_knifeReward.Clear();

        if (node.sGameState == 1)
        {
            MainScript.GetAnchor.GetComponent<MusicManager>().Play(MUSIC_KNIFE_BG, true);
            m_gKnifeWindow.transform.FindChild("KnifeAdd").gameObject.SetActiveRecursively(false);
            m_uTime.text = m_nCountdownTime.ToString();

            StartUpdateTime();

            m_uCount.text = m_nUseCount.ToString();
            m_uKnifeNum.text = m_nKnifeNum.ToString();

            // Seeds the shared reward totals with the values already earned, so a resumed round
            // keeps adding to them and SendSaveData sends the combined figures.
            KnifeDamageSystem.m_knifeReward.nKnivesCount = m_nKnifeNum;
            KnifeDamageSystem.m_knifeReward.nExpReward = m_nExperience;
            KnifeDamageSystem.m_knifeReward.nSiamSpoonCount = m_nSiamSpoonCount;
            KnifeDamageSystem.m_knifeReward.nSilverReward = m_nSilver;
            KnifeDamageSystem.m_knifeReward.nWantedCount = m_nWantedCount;
            KnifeDamageSystem.m_knifeReward.nBossNum = node.sBossNum;
            StartCoroutine(MonsterLaw());
            m_gKnifeWindow.transform.FindChild("Knife_Bg_1").GetComponent<BoxCollider>().enabled = true;
            m_uSpriteKnife.enabled = true;
        }
        else if (node.sGameState == 2)
        {
            GameOver();
        }

        // The start button is only shown when no round is running or finished; the check below may
        // hide it again when no uses remain.
        bool bFlag = node.sGameState == 0 ? true : false;
        m_gKnifeWindow.transform.FindChild("KnifeStartGame").gameObject.SetActiveRecursively(bFlag);

        if (m_nUseCount > 0)
        {
            m_gKnifeWindow.transform.FindChild("word").gameObject.SetActive(false);
        }
        else
        {
            m_gKnifeWindow.transform.FindChild("KnifeStartGame").gameObject.SetActiveRecursively(false);  //不可点击开始游戏
            m_gKnifeWindow.transform.FindChild("word").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Ignored for one second after a reward claim and after a timeout, through m_bCanStart.
    /// </summary>
    public void StartKnife_Request()
    {
        if (m_bCanStart == false)
        {
            return;
        }
        SendStartGame();
    }

    /// <summary>
    /// Checks done on the client before asking the server: VIP level below 5 is refused, and an add
    /// count of 6 is the cap. The price shown depends on how many adds were already bought, e.g.
    /// sAddCount 2 gives the 20 price and sAddCount 4 the 30 price. After the player ticks the
    /// dialog's checkbox once, later requests skip the dialog.
    /// </summary>
    public void AddCountKnife_Request()
    {
        int nVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
        if (nVipLevel < 5)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
                ShowFloatingTipWindow("VIP5才能增加次数", new Vector3(0, 0, -0.5f));
            return;
        }
        short nAddCount = m_GameSocket.m_knifeMessage.m_knifeManNode.sAddCount;
        if (nAddCount == 6)
        {
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
                ShowFloatingTipWindow("增加次数已达上限", new Vector3(0, 0, -0.5f));
            return;
        }
        string strTip = string.Empty;
        if (nAddCount >= 0 && nAddCount < 3)
        {
            strTip = "是否花费[ffe600]20[-]元宝增加一次小李飞刀?";
        }
        else if (nAddCount >= 3 && nAddCount < 6)
        {
            strTip = "是否花费[ffe600]30[-]元宝增加一次小李飞刀?";
        }
        if (showBuyKnifeTip == true)
        {
            // The string passed here matches the name of Comfirm_AddCount; renaming either one
            // breaks the link.
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().
                ShowChooseTipWindow(strTip, "Comfirm_AddCount", false);
        }
        else
        {
            Comfirm_AddCount();
        }
    }

    /// <summary>
    /// Reads the checkbox flag shared by the choose-tip dialog. If ticked, confirmations are
    /// skipped for as long as this component lives. The flag is reset so the next dialog starts
    /// unticked.
    /// </summary>
    private void Comfirm_AddCount()
    {
        if (UIGamePromptHandle.m_ChooseTipWindow_checked == true)
        {
            showBuyKnifeTip = false;
        }
        UIGamePromptHandle.m_ChooseTipWindow_checked = false;
        SendAddCount();
    }
    /// <summary>
    /// Writes the cached reward fields and knife count into the labels; it does not read anything
    /// from the server nodes.
    /// </summary>
    public void UpdateInfo()
    {
        m_uSilver.text = m_nSilver.ToString();
        m_uExperience.text = m_nExperience.ToString();
        m_uSiamSpoonCount.text = m_nSiamSpoonCount.ToString();
        m_uWankedCount.text = m_nWantedCount.ToString();
        m_uKnifeNum.text = m_nKnifeNum.ToString();
    }

    /// <summary>
    /// Only copies the fields; UpdateInfo must be called after it to change the display.
    /// </summary>
    public void UpdateRewardInfo(KnifeManStoreReward reward)
    {
        m_nSilver = reward.nSilverReward;
        m_nExperience = reward.nExpReward;
        m_nSiamSpoonCount = reward.nSiamSpoonCount;
        m_nWantedCount = reward.nWantedCount;
        m_nKnifeNum = reward.nKnivesCount;
    }

    public void UpdateRestNumber()
    {
        m_uCount.text = m_nUseCount.ToString();
    }

    /// <summary>
    /// Records the real-time start so UpdateTime can derive the remaining seconds from elapsed real
    /// time instead of counting ticks. The coroutine is started by name, so
    /// StopCoroutine("UpdateTime") could stop it too.
    /// </summary>
    public void StartUpdateTime()
    {
        if (m_bTime == false)
        {
            m_bTime = true;
            this.beginCaleTime = Time.realtimeSinceStartup;
            this.StartCoroutine("UpdateTime");
        }
    }

    /// <summary>
    /// Each run spawns one monster, waits 1.2 seconds and then starts a fresh copy of itself, so
    /// the chain ends only through m_bClose or StopAllCoroutines in GameOver. Ticks 30, 60 and so
    /// on up to 180 spawn bosses, after which the counter wraps to 0.
    /// </summary>
    IEnumerator MonsterLaw()
    {
        if(m_bClose)
        {
            yield break;
        }
        nCurTime++;
        if (nCurTime % 30 == 0)
        {
            InitMonster(true);
        }
        else
        {
            InitMonster(false);
        }
        if (nCurTime >= nTotalTime)
        {
            nCurTime = 0;
        }
        yield return new WaitForSeconds(1.2f);
        StartCoroutine(MonsterLaw());
    }

    private float beginCaleTime;
    private int startCountTime;
    /// <summary>
    /// Counts down once per second until the time hits zero or the window is destroyed. It sends
    /// the current totals every second and once more at timeout. The zero check runs before the
    /// recompute, so a value forced to zero by a throw attempt or CheckKnifeNum ends the round on
    /// the next tick.
    /// </summary>
    IEnumerator UpdateTime()
    {
        startCountTime = m_nCountdownTime;
        while (m_gKnifeWindow != null)
        {
            if (m_nCountdownTime <= 0)
            {
                m_nCountdownTime = 0;
                // Cleared before GameOver so a later round can start a new timer. GameOver stops
                // all coroutines, but this one still runs until its yield break, so the lines
                // after it execute.
                m_bTime = false;
                GameOver();
                m_bCanStart = false;
                SendSaveData();
                yield break;
            }
            // Example: with 180 seconds at start and 3.7 real seconds elapsed, the cast truncates
            // to 3 and the label shows 177.
            m_nCountdownTime = startCountTime - (int)(Time.realtimeSinceStartup - this.beginCaleTime);
            if (m_uTime != null)
            {
                m_uTime.text = m_nCountdownTime.ToString();
            }
            SendSaveData();
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Ends spawning and timing, resets the knife to its launch spot and shows the claim button
    /// with the final knife count and time.
    /// </summary>
    void GameOver()
    {
        StopAllCoroutines();
        InitKnifePos();
        m_gKnifeWindow.transform.FindChild("KnifeReceiveReward").gameObject.SetActiveRecursively(true);
        m_uKnifeNum.text = m_nKnifeNum.ToString();
        m_uTime.text = m_nCountdownTime.ToString();
    }

    /// <summary>
    /// 初始化一个小怪
    /// </summary>
    /// <param name="isBoss">判断出的怪物是不是boss</param>
    void InitMonster(bool isBoss)
    {
        // Picks one of the four lanes in m_vMonsterPos; lanes 1 and 3 start on the left and lanes
        // 0 and 2 on the right.
        int nRandom = UnityEngine.Random.Range(0, 4); //判断出怪物从哪里开始出
        int nRandomIndex = 0;
        if (isBoss)
        {
            nRandomIndex = m_dRandom[UnityEngine.Random.Range(0, 10)];
        }
        else
        {
            nRandomIndex = RandomMonsterID(); //判断出怪物的ID
        } 
        m_gMonsterList[nMonsterCount].SetActiveRecursively(true);
        // Monsters from odd (left) lanes get a negative x scale so the sprite is mirrored to match
        // its direction. Bosses are drawn 1.5 times larger.
        if ((nRandom % 2) == 1)
        {
            if (isBoss)
            {
                m_gMonsterList[nMonsterCount].transform.localScale = new Vector3(-1.5f, 1.5f, 1.5f);
            }
            else
            {
                m_gMonsterList[nMonsterCount].transform.localScale = new Vector3(-1, 1, 1);
            }
        }
        else
        {
            if (isBoss)
            {
                m_gMonsterList[nMonsterCount].transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else
            {
                m_gMonsterList[nMonsterCount].transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // Copies the template into a new object so hits on this monster change only its own slot,
        // never the shared template.
        m_mInitMonster[nMonsterCount] = new MonsterProperties();
        m_mInitMonster[nMonsterCount].nCurHp = m_mTotalMonster[nRandomIndex].nCurHp;
        m_mInitMonster[nMonsterCount].nHP = m_mTotalMonster[nRandomIndex].nHP;
        m_mInitMonster[nMonsterCount].nElapsedTime = m_mTotalMonster[nRandomIndex].nElapsedTime;
        m_mInitMonster[nMonsterCount].nLayer = m_mTotalMonster[nRandomIndex].nLayer;
        m_mInitMonster[nMonsterCount].nRewardsNum = m_mTotalMonster[nRandomIndex].nRewardsNum;
        m_mInitMonster[nMonsterCount].sIconName = m_mTotalMonster[nRandomIndex].sIconName;
        m_gMonsterList[nMonsterCount].transform.localPosition = m_vMonsterPos[nRandom];
        m_gMonsterList[nMonsterCount].transform.eulerAngles = Vector3.zero;
        m_gMonsterList[nMonsterCount].GetComponent<BoxCollider>().enabled = true;
        m_gMonsterList[nMonsterCount].transform.FindChild("Head").GetComponent<UISprite>().spriteName = m_mTotalMonster[nRandomIndex].sIconName;
        // Resizes the head to the pixel size of its atlas sprite, since slots are reused by
        // monsters with different icons.
        Rect rect = m_gMonsterList[nMonsterCount].transform.FindChild("Head").GetComponent<UISprite>().GetAtlasSprite().inner;
        m_gMonsterList[nMonsterCount].transform.FindChild("Head").localScale = new Vector3(rect.width, rect.height, 1);
        // Health bar is refilled and hidden for the new occupant of the slot.
        m_gMonsterList[nMonsterCount].transform.FindChild("hlood").GetComponent<UISlider>().sliderValue = 1;
        m_gMonsterList[nMonsterCount].transform.FindChild("hlood").gameObject.SetActiveRecursively(false);

        TweenPosition tPos = m_gMonsterList[nMonsterCount].GetComponent<TweenPosition>();
        if (tPos == null)
        {
            tPos = m_gMonsterList[nMonsterCount].AddComponent<TweenPosition>();
        }
        else
        {
            tPos.enabled = true;
        }
        // Moves straight across its lane to the mirrored x. Duration is the template's
        // nElapsedTime in seconds, so a template with 9 takes 9 seconds to cross.
        tPos.from = m_vMonsterPos[nRandom];
        tPos.to = m_vMonsterPos[nRandom];
        tPos.to.x = -tPos.to.x;
        tPos.Reset();
        tPos.method = UITweener.Method.Linear;
        tPos.duration = m_mTotalMonster[nRandomIndex].nElapsedTime;

        if (isBoss)
        {
            // Bosses loop their alpha between 0.5 and 1 to pulse. A reused slot that held a boss
            // keeps its TweenAlpha, so for regular monsters it is pinned to 1 and set to play
            // once.
            TweenAlpha tAlpha = m_gMonsterList[nMonsterCount].GetComponent<TweenAlpha>();
            if (tAlpha == null)
            {
                tAlpha = m_gMonsterList[nMonsterCount].AddComponent<TweenAlpha>();
            }
            tAlpha.enabled = true;
            tAlpha.style = UITweener.Style.Loop;
            tAlpha.from = 0.5f;
            tAlpha.to = 1.0f;
        }
        else
        {
            TweenAlpha tAlpha = m_gMonsterList[nMonsterCount].GetComponent<TweenAlpha>();
            if (tAlpha != null)
            {
                tAlpha.from = 1.0f;
                tAlpha.to = 1.0f;
                tAlpha.style = UITweener.Style.Once;
            }
        }

        if (nMonsterCount >= 9)
        {
            nMonsterCount = 0;
        }
        else
        {
            nMonsterCount++;
        }
    }

    /// <summary>
    /// Cumulative thresholds on a roll of 0-99 give template weights of 5, 25, 15, 33, 18, 3 and 1
    /// percent for indices 0 to 6. Example: a roll of 40 falls below 45 and picks index 2.
    /// </summary>
    int RandomMonsterID()
    {
        int nRandomIndex = 0;
        int nRand = UnityEngine.Random.Range(0, 100);
        if(nRand < 5)
        {
            nRandomIndex = 0;
        }
        else if(nRand < 30)
        {
            nRandomIndex = 1;
        }
        else if(nRand < 45)
        {
            nRandomIndex = 2;
        }
        else if(nRand < 78)
        {
            nRandomIndex = 3;
        }
        else if(nRand < 96)
        {
            nRandomIndex = 4;
        }
        else if(nRand < 99)
        {
            nRandomIndex = 5;
        }
        else if(nRand < 100)
        {
            nRandomIndex = 6;
        }
        return nRandomIndex;
    }

    /// <summary>
    /// Destroying the window also ends UpdateTime, whose loop checks for it, while m_bClose stops
    /// MonsterLaw at its next step. Scene music is restored before the window goes away.
    /// </summary>
    public void CloseKnifeUI_Event(GameObject gObject)
    {
		log.Debug("close");
        m_bClose = true;
        PlayerSceneMusic();
        if (m_gKnifeWindow != null)
        {
            Destroy(m_gKnifeWindow);
            m_gKnifeWindow = null;
        }
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// Looks up the player's current scene in the scene table and plays its music; if the id is not
    /// in the table, no music is changed.
    /// </summary>
    private void PlayerSceneMusic()
    {
        int sceneId = MainScript.GetAnchor.GetComponent<GameSceneHandle>().SetSceneId(m_GameSocket.m_roleMessage.m_roleInfoNode);
        string musicName = String.Empty;
        if (MainScript.GetDataBase.scene.ContainsKey(sceneId))
        {
            BaseSceneTemplate baseSceneTemplate = MainScript.GetDataBase.scene[sceneId];
            musicName = baseSceneTemplate.m_strMusic;
            MainScript.GetAnchor.GetComponent<MusicManager>().Play(musicName, true);
        }
    }
    

    /// <summary>
    /// Handles the start reply. The background music starts even if the reply reports failure
    /// (sType 1). On success it seeds use count, knives and countdown from the reply, then starts
    /// the timer and spawning and lets the background take taps.
    /// </summary>
    public void StartKnife_Event()
    {
        log.Debug("StartKnife_Event");
        MainScript.GetAnchor.GetComponent<MusicManager>().Play(MUSIC_KNIFE_BG, true);

        KnifeDamageSystem.m_knifeReward.Clear();

        KnifeManStartNode node = m_GameSocket.m_knifeMessage.m_knifeStartNode;
        log.Debug("游戏状态:" + node.sType);
        if (node.sType == 1)
        {
            string sPromptInfo = "游戏开始失败";
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(sPromptInfo, new Vector3(0, 0, -0.1f));
            return;
        }
        m_nUseCount = node.sUseCount;     //可使用次数
        m_nKnifeNum = node.sKnivesCount;
        KnifeDamageSystem.m_knifeReward.nKnivesCount = node.sKnivesCount;
        // The spawn tick counter is seeded with the round length, which sets where in the 30-tick
        // cycle the first boss appears.
        nCurTime = node.sTimeLength;
        log.Debug("nCurTime:" + nCurTime);
        m_gKnifeWindow.transform.FindChild("KnifeAdd").gameObject.SetActiveRecursively(false);
        m_uTime.text = node.sTimeLength.ToString();
        m_gKnifeWindow.transform.FindChild("KnifeStartGame").gameObject.SetActiveRecursively(false);
        m_nCountdownTime = node.sTimeLength;
        StartUpdateTime();

        m_uCount.text = m_nUseCount.ToString();
        m_uKnifeNum.text = m_nKnifeNum.ToString();
        StartCoroutine(MonsterLaw());
        m_gKnifeWindow.transform.FindChild("Knife_Bg_1").GetComponent<BoxCollider>().enabled = true;
        m_uSpriteKnife.enabled = true;
    }

    /// <summary>
    /// sType 0 is success and stores the new use and add counts. It also writes sAddCount back into
    /// the open-window node, because AddCountKnife_Request reads the cap and price from there. 1 is
    /// the cap, 2 a VIP limit, 3 opens the payment choice and 4 means uses remain.
    /// </summary>
    public void AddKnife_Event()
    {
        KnifeManAddCountNode node = m_GameSocket.m_knifeMessage.m_knifeAddCount;
        log.Debug("add knife event:" + node.sType);
        switch (node.sType)
        {
            case 0:	//	0:成功变1
                m_nUseCount = node.sUseCount;
                m_GameSocket.m_knifeMessage.m_knifeManNode.sAddCount = node.sAddCount;
                UpdateRestNumber();
                m_gKnifeWindow.transform.FindChild("KnifeAdd").GetComponent<BoxCollider>().enabled = false;
                m_gKnifeWindow.transform.FindChild("KnifeStartGame").gameObject.SetActiveRecursively(true);
                m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddButton").gameObject.SetActiveRecursively(false);
                m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddword").gameObject.SetActiveRecursively(false);
                m_gKnifeWindow.transform.FindChild("word").gameObject.SetActiveRecursively(false);
                break;
            case 1:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("已达到增加次数上限", new Vector3(0, 0, -0.1f));
                break;
            case 2:
                short sVipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
                string strPrompt = string.Empty;
                if(sVipLevel < 5)
                {
                    strPrompt = "VIP5才能增加次数";
                }
                else
                {
                    // Example: at VIP 6 the prompt asks for VIP 7.
                    strPrompt = "VIP" + (sVipLevel + 1) + "才能增加更多次数";
                }
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow(strPrompt
                    , new Vector3(0, 0, -0.1f));
                break;
            case 3:
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                break;
            case 4:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("次数没用完", new Vector3(0, 0, -0.1f));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Runs as a coroutine because it pauses one second after a successful claim. The window is
    /// checked again after the wait, since it may have been closed meanwhile. sType 1 and 2 show
    /// prompts, any other nonzero value is only logged, and the displayed totals are zeroed only on
    /// 0.
    /// </summary>
    public IEnumerator ReceiveKnife_Event()
    {
        if (m_gKnifeWindow == null)
        {
            yield break;
        }
        KnifeManStoreRewardNode node = m_GameSocket.m_knifeMessage.m_knifeStoreReward;
        if (node.sType == 1)
        {//异常
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("失败", new Vector3(0, 0, -0.1f));
            yield break;
        }
        else if (node.sType == 2)
        {//背包空间不足
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("[ff0000]背包空间不足[-]", new Vector3(0, 0, -0.1f));
            yield break;
        }
        else if (node.sType != 0)
        {//error
            log.Error("类型错误:" + node.sType);
            yield break;
        }

        m_nExperience = 0;
        m_nSilver = 0;
        m_nSiamSpoonCount = 0;
        m_nWantedCount = 0;
        m_nKnifeNum = 0;
        UpdateInfo();

        m_gKnifeWindow.transform.FindChild("KnifeReceiveReward").gameObject.SetActiveRecursively(false);
        m_nUseCount = node.sUseCount;
        yield return new WaitForSeconds(1);
        if (m_gKnifeWindow == null)
        {
            yield break;
        }

        // With no uses left the add-count control is enabled; otherwise the start button returns
        // and the add control is disabled.
        if (m_nUseCount <= 0)
        {
            m_gKnifeWindow.transform.FindChild("word").gameObject.SetActive(true);
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddButton").gameObject.SetActiveRecursively(true);
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddword").gameObject.SetActiveRecursively(true);
            m_gKnifeWindow.transform.FindChild("KnifeAdd").GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            m_gKnifeWindow.transform.FindChild("KnifeAdd").GetComponent<BoxCollider>().enabled = false;
            m_gKnifeWindow.transform.FindChild("KnifeStartGame").gameObject.SetActiveRecursively(true);
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddButton").gameObject.SetActiveRecursively(false);
            m_gKnifeWindow.transform.FindChild("KnifeAdd/KnifeAddword").gameObject.SetActiveRecursively(false);
            m_gKnifeWindow.transform.FindChild("word").gameObject.SetActive(false);
        }
        UpdateRestNumber();

        if (m_nUseCount <= 0)
        {
            m_gKnifeWindow.transform.FindChild("KnifeAdd").gameObject.SetActiveRecursively(true);
        }
        
    }

    /// <summary>
    /// Blocks StartKnife_Request for one second so a start click cannot follow the claim right
    /// away.
    /// </summary>
    public void ReceiveKnife_Request()
    {
        SendGetReward();
        m_bCanStart = false;
        StartCoroutine(SetStartGame());
    }

    IEnumerator SetStartGame()
    {
        yield return new WaitForSeconds(1);
        m_bCanStart = true;
    }

    /// <summary>
    /// Each request writes only a header with no body: the shared first value and a sub-code of 1
    /// to open, 2 to start, 3 to claim and 4 to add a use.
    /// </summary>
    void SendOpenWindow()	//打开界面
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 38, 1);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    void SendStartGame()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 38, 2);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    void SendGetReward()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 38, 3);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    void SendAddCount()
    {
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), 38, 4);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Sends the running totals with sub-code 5. The field order is: knife count as short, silver
    /// and experience as ints, then the two counts and boss count as shorts. The knife count comes
    /// from this class and the rest from the shared reward record; the casts to short drop the high
    /// bits of larger values.
    /// </summary>
    void SendSaveData()
    {
        KnifeManStoreReward node = KnifeDamageSystem.m_knifeReward;
        log.Debug("发送小李飞刀-保存数据");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(4, 2), 38, 5);
        m_GameSocket.m_SendCache.WriteShort((short)m_nKnifeNum);
        m_GameSocket.m_SendCache.WriteInt(node.nSilverReward);
        m_GameSocket.m_SendCache.WriteInt(node.nExpReward);
        m_GameSocket.m_SendCache.WriteShort((short)node.nSiamSpoonCount);
        m_GameSocket.m_SendCache.WriteShort((short)node.nWantedCount);
        m_GameSocket.m_SendCache.WriteShort((short)node.nBossNum);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// Handles the yes and no buttons of the TipInfo panel. Only the ENOUGH state sends an
    /// add-count request; NONE takes no action on yes.
    /// </summary>
    private void ClickTipButton(GameObject obj)
    {
        if (obj.name == "buttonYes")
        {
            if (m_eTipType == M_ETIPTYPE.NONE)
            {
            }
            else if (m_eTipType == M_ETIPTYPE.NOT_ENOUGH)
            {
                m_gKnifeWindow.transform.FindChild("TipInfo").gameObject.SetActiveRecursively(false);
            }
            else if(m_eTipType == M_ETIPTYPE.ENOUGH)
            {
                SendAddCount();
				m_gKnifeWindow.transform.FindChild("TipInfo").gameObject.SetActiveRecursively(false);
            }
        }
        else if (obj.name == "buttonNo")
        {
            m_gKnifeWindow.transform.FindChild("TipInfo").gameObject.SetActiveRecursively(false);
        }
	}
    
    /// <summary>
    /// Fires one knife at the tapped point. With no knives or no time left, it forces the countdown
    /// to 0 so the timer ends the round. Throws closer together than 0.42 seconds are dropped; that
    /// is a little longer than FireKnife's 0.12 s turn plus 0.27 s flight. A knife is used up even
    /// when the ray hits nothing and no throw is shown.
    /// </summary>
    public void KnifeStartLaunchButton_Event(GameObject obj)
    {
        if (m_nKnifeNum <= 0 || m_nCountdownTime <= 0)
        {
            m_nCountdownTime = 0;
            return;
        }

        if (Time.time - m_nLaunchTime < 0.42f)
        {
            return;
        }
        m_nLaunchTime = Time.time;
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect(MUSIC_KNIFE_SHOT);
        InitKnifePos();

        Ray ray = m_UICamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            // Works in screen pixels so the tap and the knife's launch point can be compared
            // directly.
            Vector3 v = m_UICamera.WorldToScreenPoint(hit.point);
            
            Vector3 vKnifePos = m_UICamera.WorldToScreenPoint(m_uSpriteKnife.transform.position);
            float toOne = v.x - vKnifePos.x;
            // Guards the division below when the tap is exactly above or below the knife.
            toOne = toOne.Equals(0) ? 0.00001f : toOne;
            float tan = Mathf.Atan((v.y - vKnifePos.y) / toOne);
            // The constant is 180/pi, so the value is the line's angle from horizontal in degrees,
            // between -90 and 90.
            double angel = 57.29577951308232 * tan;
            // Turns that into a z rotation from straight up. A tap up and to the right at 45
            // degrees gives 45 - 90 = -45, so the knife turns clockwise. A tap up and to the left
            // gives atan -45 and 90 - 45 = 45, a counter-clockwise turn. A tap nearly straight up
            // gives close to 0.
            angel = angel > 0 ? angel - 90 : 90 - Math.Abs((float)angel);
            StartCoroutine(FireKnife((float)angel, v));
        }

        m_nKnifeNum--;
        KnifeDamageSystem.m_knifeReward.nKnivesCount = m_nKnifeNum;
        m_uKnifeNum.text = m_nKnifeNum.ToString();
    }

    /// <summary>
    /// 初始化飞刀的位置
    /// </summary>
    /// <returns></returns>
    bool InitKnifePos()
    {
        if (m_uSpriteKnife == null)
        {
            return false;
        }
        m_uSpriteKnife.GetComponent<TweenPosition>().enabled = false;
        m_uSpriteKnife.GetComponent<TweenRotation>().enabled = false;
        m_uSpriteKnife.transform.localPosition = new Vector3(0, -222, -10);
        m_uSpriteKnife.transform.eulerAngles = Vector3.zero;
        m_uSpriteKnife.enabled = true;
        return true;
    }

    /// <summary>
    /// Turns the knife toward the target for 0.1 seconds, then flies it in 0.25 seconds to the
    /// screen edge along the line from the launch spot through the target, and finally snaps it
    /// back. Its collider is turned on only for the flight.
    /// </summary>
    IEnumerator FireKnife(float fAngleZ, Vector3 targetPoint)
    {

        TweenRotation tr = m_uSpriteKnife.GetComponent<TweenRotation>();
        if (tr == null)
        {
            tr = m_uSpriteKnife.gameObject.AddComponent<TweenRotation>();
        }
        tr.Reset();
        tr.style = UITweener.Style.Once;
        tr.duration = 0.1f;
        Vector3 pos = Vector3.zero;
        pos.z = fAngleZ;
        tr.to = pos;
        tr.Play(true);
        yield return new WaitForSeconds(0.12f);

        TweenPosition tPos = m_uSpriteKnife.GetComponent<TweenPosition>();
        if (tPos == null)
        {
            tPos = m_uSpriteKnife.gameObject.AddComponent<TweenPosition>();
        }
        tPos.Reset();
        tPos.duration = 0.25f;
        tPos.style = UITweener.Style.Once;
        // Converts the target from screen pixels to coordinates centred on the screen, the same
        // frame as the launch spot.
        targetPoint.x = targetPoint.x - Screen.width / 2;
        targetPoint.y = targetPoint.y - Screen.height / 2;

        Vector3 initPos = new Vector3(0, -222, -10);
        float x1 = initPos.x;
        float y1 = initPos.y;
        float x2 = targetPoint.x;
        float y2 = targetPoint.y;
        // Slope and intercept of the line through the launch spot and the target, y = fK * x + fB.
        float fK = (y2 - y1) / (x2 - x1);
        float fB = y1 - fK * x1;

        Vector3 vPoint = new Vector3(0, 0, -10);
        // Steep angles of 45 degrees or more leave through a side edge, and shallower ones through
        // the top. Example: a rotation of 60 means aiming left, so x is set to -Screen.width/2 and
        // y is read off the line.
        if (Mathf.Abs(fAngleZ) >= 45f)
        {
            vPoint.x = fAngleZ > 0 ? -Screen.width / 2 : Screen.width / 2;
            vPoint.y = fK * vPoint.x + fB;
        }
        else
        {
            vPoint.y = Screen.height / 2;
            vPoint.x = (vPoint.y - fB) / fK;
        }
        tPos.to = vPoint;
        m_uSpriteKnife.GetComponent<BoxCollider>().enabled = true;
        tPos.Play(true);
        yield return new WaitForSeconds(0.27f);
        // InitKnifePos runs at once and resets the knife; its bool result is only yielded.
        yield return InitKnifePos();
    }

    /// <summary>
    /// Shows each string in turn as a clone of the GonsWords label under transParent. Each slides
    /// 150 units down over 0.5 seconds and is destroyed before the next one appears.
    /// </summary>
    IEnumerator SetWorldMoveTip(string[] strTipsArr, Transform transParent)
    {
        Transform trans = m_gKnifeWindow.transform.FindChild("GonsWords");
        GameObject[] group = new GameObject[strTipsArr.Length];
        for (int i = 0; i < strTipsArr.Length; i++)
        {
            group[i] = Instantiate(trans.gameObject) as GameObject;
            group[i].transform.parent = transParent;
            group[i].transform.localPosition = Vector3.zero;
            group[i].transform.localScale = new Vector3(28, 28, 1);
            group[i].GetComponent<UILabel>().text = strTipsArr[i];

            TweenPosition tp = group[i].AddComponent<TweenPosition>();
            tp.enabled = true;
            tp.duration = 0.5f;
            tp.from = new Vector3(0, 0, -10);
            tp.to = new Vector3(0, -150, -10);
            yield return new WaitForSeconds(0.5f);
            Destroy(group[i]);
        }
        yield break;
    }

    /// <summary>
    /// 检查飞刀是否用完
    /// </summary>
    public void CheckKnifeNum()
    {
        if (m_nKnifeNum <= 0)
        {
            m_nCountdownTime = 0;
        }
    }

    /// <summary>
    /// 显示飞刀排行榜
    /// </summary>
    public void ShowKnifeRank()
    {
        KnifeRankNode node = m_GameSocket.m_knifeMessage.m_knifeRankNode;
        log.Debug("node.sLen1" + node.sLen1);
        log.Debug("node.sLen2" + node.sLen2);
        int type1 = node.type1;
        int type2 = node.type2;
        GameObject gRankWindow = m_gKnifeWindow.transform.FindChild("KnifeRankPanel").gameObject;
        gRankWindow.SetActive(true);
        if (type1 == 1)
        {
            for (int i = 1; i <= node.sLen1; i++)
            {
                GameObject gRankItem = gRankWindow.transform.FindChild("sliver" + i).gameObject;
                gRankItem.transform.FindChild("rank").GetComponent<UILabel>().text = i.ToString();
                gRankItem.transform.FindChild("name").GetComponent<UILabel>().text = node.m_List1[i - 1].name;
                gRankItem.transform.FindChild("level").GetComponent<UILabel>().text = node.m_List1[i - 1].sLevel.ToString();
                gRankItem.transform.FindChild("value").GetComponent<UILabel>().text = node.m_List1[i - 1].nNum.ToString();
            }
            for (int i = 1; i <= node.sLen2; i++)
            {
                GameObject gRankItem = gRankWindow.transform.FindChild("exp" + i).gameObject;
                gRankItem.transform.FindChild("rank").GetComponent<UILabel>().text = i.ToString();
                gRankItem.transform.FindChild("name").GetComponent<UILabel>().text = node.m_List2[i - 1].name;
                gRankItem.transform.FindChild("level").GetComponent<UILabel>().text = node.m_List2[i - 1].sLevel.ToString();
                gRankItem.transform.FindChild("value").GetComponent<UILabel>().text = node.m_List2[i - 1].nNum.ToString();
            }
        }
        else //交换了一下位置
        {
            for (int i = 1; i <= node.sLen1; i++)
            {
                GameObject gRankItem = gRankWindow.transform.FindChild("sliver" + i).gameObject;
                gRankItem.transform.FindChild("rank").GetComponent<UILabel>().text = i.ToString();
                gRankItem.transform.FindChild("name").GetComponent<UILabel>().text = node.m_List2[i - 1].name;
                gRankItem.transform.FindChild("level").GetComponent<UILabel>().text = node.m_List2[i - 1].sLevel.ToString();
                gRankItem.transform.FindChild("value").GetComponent<UILabel>().text = node.m_List2[i - 1].nNum.ToString();
            }
            for (int i = 1; i <= node.sLen2; i++)
            {
                GameObject gRankItem = gRankWindow.transform.FindChild("exp" + i).gameObject;
                gRankItem.transform.FindChild("rank").GetComponent<UILabel>().text = i.ToString();
                gRankItem.transform.FindChild("name").GetComponent<UILabel>().text = node.m_List1[i - 1].name;
                gRankItem.transform.FindChild("level").GetComponent<UILabel>().text = node.m_List1[i - 1].sLevel.ToString();
                gRankItem.transform.FindChild("value").GetComponent<UILabel>().text = node.m_List1[i - 1].nNum.ToString();
            }
        }
    }
    /// <summary>
    /// 关闭小李飞刀排行榜界面
    /// </summary>
    public void CloseKnifeRank()
    {
        GameObject gRankWindow = m_gKnifeWindow.transform.FindChild("KnifeRankPanel").gameObject;
        gRankWindow.SetActive(false);
    }


    /// <summary>
    /// Entry point for server replies of this mini-game. Each state calls its handler; the reward
    /// reply runs as a coroutine because its handler waits. States not listed are ignored.
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.KnifeOpenWindow: OpenKnifeUI_Event(); 
                break;
            case ReceiveState.KnifeStartGame: StartKnife_Event();
                break;
            case ReceiveState.KnifeGetReward: StartCoroutine(ReceiveKnife_Event());
                break;
            case ReceiveState.KnifeAddCount: AddKnife_Event();
                break;
        }
    }
}
