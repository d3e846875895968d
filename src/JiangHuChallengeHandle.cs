/*
 * Runs a 150-floor challenge panel. It asks the server for floor state through the shared
 * GameSocket, fills a seven-slot carousel of monster portraits centred on the current floor, and
 * lets the player drag to browse floors, challenge the centred floor, or sweep. Server replies
 * arrive through ReceiveData, which routes them to the open, challenge-reply and sweep-result
 * handlers. leftMove, rightMove and FinishMove share the carousel state: m_nCurrentPic tracks how
 * the seven Role objects are rotated, and m_nCurrentChallengeIndex holds the centred floor, which
 * changes only once the tween time has passed. While a move or sweep animates, LimitUi disables
 * the panel's buttons; afterwards they are re-enabled and the floor details and sweep button are
 * refreshed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attached to MainScript's anchor object. The close handler destroys this component together with
/// the panel, so every field below starts fresh when the panel is opened again.
/// </summary>
public class JiangHuChallengeHandle : MonoBehaviour
{
    #region 定义

    /// <summary>
    /// Screen position of a press that may start a drag. Vector3.zero means no drag is pending, so
    /// a release with this value does nothing. It is reset to zero after each drag and on close.
    /// </summary>
    private Vector3 m_vClickPos = Vector3.zero;
    /// <summary>
    /// Floors are numbered 1..MAX_BOSS. Floor n uses entry n-1 of the monster ID table.
    /// </summary>
    private const int MAX_BOSS = 150;

    public GameSocket m_GameSocket;
    DataBase m_DataBase;
    public GameObject m_JiangHuChallengeWindow;

    /// <summary>
    /// Seven local slot positions, left (0) to right (6), with slot 3 at x 0 as the centre. Moves
    /// scale slot 3 to 1, its neighbours to 0.85 and the next slot outward to 0.7.
    /// </summary>
    private Vector3[] JIANGHU_CHALLENGE_POS = new Vector3[] { new Vector3(-580, 41, 0), new Vector3(-415, 41, 0), new Vector3(-226, 41, 0), new Vector3(0, 41, 0),
                                                                new Vector3(226, 41, 0), new Vector3(415, 41, 0), new Vector3(580, 41, 0)};
    /// <summary>
    /// Floor shown in the centre slot. It is seeded from the server's m_nMaxIndex, and the move
    /// logic keeps it within 1..MAX_BOSS.
    /// </summary>
    private int m_nCurrentChallengeIndex;
    /// <summary>
    /// Built in Awake: floor n maps to monster ID 1052000 + n.
    /// </summary>
    private int[] JIANGHUCHALLENGE_MONSTER_ID;

    /// <summary>
    /// Rotation offset 0..6 of the Role0..Role6 objects. Role i sits in slot (i + m_nCurrentPic)
    /// mod 7. leftMove decrements it and rightMove increments it, wrapping at the ends.
    /// </summary>
    private int m_nCurrentPic;
    /// <summary>
    /// Set to 0 by leftMove and 1 by rightMove. FinishMove reads it to decide whether the floor
    /// goes up or down.
    /// </summary>
    private int m_nJiangHuChallengeMoveFlag;
    /// <summary>
    /// Role object that jumped to the opposite edge during the last move, so FinishMove knows which
    /// portrait to repaint.
    /// </summary>
    private int m_nJiangHuChallengeIndex;
    /// <summary>
    /// Temporary spinning prefab used only by SweepEffect. It is created on demand and destroyed
    /// when the spin ends.
    /// </summary>
    private GameObject m_JhEffectWindow;

    /// <summary>
    /// Gold price of the next paid sweep. JiangHuResetButtonSet sets it, and the sweep confirmation
    /// prompt shows it.
    /// </summary>
    private int m_goldCost;


    #endregion

    #region 生命周期方法


    /// <summary>
    /// Awake runs before any handler, so the socket, database and monster table are ready before
    /// the first request goes out.
    /// </summary>
    private void Awake()
    {
        m_GameSocket = MainScript.m_GameSocket;
        m_DataBase = MainScript.GetDataBase;
        JIANGHUCHALLENGE_MONSTER_ID = new int[MAX_BOSS];

        for (int i = 0; i < MAX_BOSS; i++)
        {
            // Example: i = 0 gives 1052001 for floor 1, and i = 149 gives 1052150 for floor 150.
            JIANGHUCHALLENGE_MONSTER_ID[i] = (1052000 + (i + 1));
        }
    }
    private void Start()
    {

    }
    void Update()
    {

        // A drag has two phases. A press counts only when NGUI's last hit is tagged "Jianghu", and
        // the following release starts JiangHuChallengeMove, which compares the x positions.
        if (Input.GetMouseButtonDown(0))
        {
            if (UICamera.lastHit.transform != null && UICamera.lastHit.transform.tag == "Jianghu")
                m_vClickPos = Input.mousePosition;
        }
        // A release with no recorded press (m_vClickPos still zero) is ignored.
        if (Input.GetMouseButtonUp(0) && m_vClickPos != Vector3.zero)
        {
            StartCoroutine(JiangHuChallengeMove());
        }
    }
    #endregion
    #region 获取服务器数据方法


    /// <summary>
    /// Loads the panel under the anchor if it is not already loaded, makes it the current UI, and
    /// sends an empty init request. The panel is filled later, when the reply comes back through
    /// ReceiveData as JhOpen.
    /// </summary>
    public void JiangHuInitRequest()
    {
        if (null == m_JiangHuChallengeWindow)
        {
            m_JiangHuChallengeWindow = LoadResources.GetResourceObject("Windows/JiangHuChallengePanel", MainScript.GetAnchor.transform);
        }

        MainScript.SetCurOpenUI(m_JiangHuChallengeWindow);

        // GetByteLenght receives 0 here because nothing is written between BeginWrite and
        // EndWrite. The challenge request passes 1 and writes one int.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MessageHandle.JIANGHU, (int)MessageJiangHu.JIANGHUCHALLENGE_REQUEST);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
        Debug.Log("数据发送成功");
    }
    public void OpenJianghuWindow()
    {
        ShowJiangHuChallengePanelData();
    }
    /// <summary>
    /// Centres the carousel on the server's highest reached floor, then fills the floor details and
    /// the sweep button. Slot i is painted on Role i directly, which matches the layout only while
    /// m_nCurrentPic is still 0, as it is on a fresh component.
    /// </summary>
    public void ShowJiangHuChallengePanelData()
    {
        m_nCurrentChallengeIndex = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex;
        Debug.Log(" 当前怪物的层数   +   m_nCurrentChallengIndex: " + m_nCurrentChallengeIndex);
        // The server may report MAX_BOSS + 1. Clamping it keeps the lookup at index floor-1 inside
        // the 150-entry table.
        if (m_nCurrentChallengeIndex == MAX_BOSS + 1)
            m_nCurrentChallengeIndex = MAX_BOSS;

        // Slots 0..6 show floors current-3..current+3. For example, floor 10 gives floors 7..13,
        // and floor 2 gives -1..5, where ShowPicInfo paints the two floors below 1 as blank
        // placeholders.
        for (int i = 0; i < 7; i++)
            ShowPicInfo(m_nCurrentChallengeIndex - 3 + i, i);

        CurrentSetInfo();
        JiangHuResetButtonSet();
    }

    /// <summary>
    /// Refreshes the detail area for the centred floor: rewards from the monster table, the floor
    /// number, recommended power, the first-kill name, the kill button and the reward item icons.
    /// </summary>
    private void CurrentSetInfo()
    {
        if (m_JiangHuChallengeWindow == null)
            return;

        Debug.LogWarning("m_nCurrentChallengIndex: " + m_nCurrentChallengeIndex);
        // Needs the centred floor in 1..MAX_BOSS, because entry floor-1 is read. The recommend
        // table below is indexed by the floor itself, not floor-1.
        int monsterID = JIANGHUCHALLENGE_MONSTER_ID[m_nCurrentChallengeIndex - 1];
        GameObject.Find("JiangHuChallengPanel/Reward1").GetComponent<UILabel>().text = m_DataBase.monster[monsterID].m_nExp.ToString();
        GameObject.Find("JiangHuChallengPanel/Reward2").GetComponent<UILabel>().text = m_DataBase.monster[monsterID].m_nCulture.ToString();
        GameObject.Find("JiangHuChallengPanel/CurrentPos").GetComponent<UILabel>().text = m_nCurrentChallengeIndex.ToString();
        m_JiangHuChallengeWindow.transform.FindChild("Varible/fightValue").GetComponent<UILabel>().text = "[-]推荐战斗力：[ffe600]" + m_DataBase.recommend[m_nCurrentChallengeIndex].m_nPoint;

        // The first-kill label is cleared when no first kills are recorded or when the floor is
        // above sFloorNum. Otherwise the first sFloorNum entries of nameList are searched for a
        // matching sIndex. If none matches, the label keeps its previous text.
        if (m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.sFloorNum == 0 || m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.sFloorNum < m_nCurrentChallengeIndex)
            GameObject.Find("JiangHuChallengPanel/FirstKill").GetComponent<UILabel>().text = string.Empty;
        else
        {
            for (int i = 0; i < m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.sFloorNum; i++)
            {
                if (m_nCurrentChallengeIndex == m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.nameList[i].sIndex)
                {
                    //显示玩家名
                    GameObject.Find("JiangHuChallengPanel/FirstKill").GetComponent<UILabel>().text = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.nameList[i].m_strJiangHuChallengeName;
                }
            }
        }

        // The kill button is enabled only when the carousel is centred on m_nMaxIndex. Browsing to
        // any other floor disables it.
        if (m_nCurrentChallengeIndex == m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex)
        {
            SetButtonState(0, "JiangHuChallengPanel/KillButton");
        }
        else
        {
            SetButtonState(1, "JiangHuChallengPanel/KillButton");
        }


        // Reward icons depend on floor mod 5, and off-screen items are parked at y 2000. Floor 7
        // (mod 2) shows only icon_42001. Floor 10 (mod 0) also shows icon_60001 at y -266. Floor
        // 105 shows icon_60018 instead, plus Item3.
        if (m_nCurrentChallengeIndex % 5 == 1 || m_nCurrentChallengeIndex % 5 == 3)
        {
            GameObject.Find("JiangHuChallengPanel/Item1").GetComponent<UISprite>().spriteName = "icon_41001";
            GameObject.Find("JiangHuChallengPanel/Item2").transform.localPosition = new Vector3(-180.4273f, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Item3").transform.localPosition = new Vector3(-70.42721f, 2000, 0);
        }
        else if (m_nCurrentChallengeIndex % 5 == 2 || m_nCurrentChallengeIndex % 5 == 4)
        {
            GameObject.Find("JiangHuChallengPanel/Item1").GetComponent<UISprite>().spriteName = "icon_42001";
            GameObject.Find("JiangHuChallengPanel/Item2").transform.localPosition = new Vector3(-180.4273f, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Item3").transform.localPosition = new Vector3(-70.42721f, 2000, 0);
        }
        else if (m_nCurrentChallengeIndex % 5 == 0 && m_nCurrentChallengeIndex != 0)
        {
            GameObject.Find("JiangHuChallengPanel/Item1").GetComponent<UISprite>().spriteName = "icon_41001";
            GameObject.Find("JiangHuChallengPanel/Item2").GetComponent<UISprite>().spriteName = "icon_60001";
            GameObject.Find("JiangHuChallengPanel/Item2").transform.localPosition = new Vector3(-180.4273f, -266, 0);

            if (m_nCurrentChallengeIndex > 100)
            {
                GameObject.Find("JiangHuChallengPanel/Item3").transform.localPosition = new Vector3(-70.42721f, -266, 0);
                GameObject.Find("JiangHuChallengPanel/Item2").GetComponent<UISprite>().spriteName = "icon_60018";
            }
            else
            {
                GameObject.Find("JiangHuChallengPanel/Item3").transform.localPosition = new Vector3(-70.42721f, 2000, 0);
            }
        }
        else
        {
            GameObject.Find("JiangHuChallengPanel/Item2").transform.localPosition = new Vector3(-180.4273f, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Item3").transform.localPosition = new Vector3(-70.42721f, 2000, 0);
        }
    }
    /// <summary>
    /// Sets the sweep button from the number of sweeps already used (m_nResetCount) and the VIP
    /// level. The first sweep is free; the second needs VIP 2 and 50 gold, the third VIP 3 and 100,
    /// the fourth VIP 4 and 150, and a count of 4 is the limit. For example, VIP 3 with 2 used
    /// shows 100 and enables the button, while VIP 1 with 1 used disables it.
    /// </summary>
    private void JiangHuResetButtonSet()
    {
        if (m_JiangHuChallengeWindow == null)
            return;

        UILabel ResetGold = GameObject.Find("JiangHuChallengPanel/ResetGold").GetComponent<UILabel>();
        GameObject CostRewrite = m_JiangHuChallengeWindow.transform.FindChild("Varible/Reset").gameObject;
        int nCount = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nResetCount;

        // A highest reached floor of 1 means no floor is cleared yet, so there is nothing to
        // sweep. The button is disabled and no cost is shown.
        if (m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex == 1)
        {
            SetButtonState(1, "JiangHuChallengPanel/ReSetButton");
            GameObject.Find("JiangHuChallengPanel/ResetGold").GetComponent<UILabel>().text = string.Empty;
            CostRewrite.SetActiveRecursively(false);
        }
        else
        {
            Debug.LogWarning("已经扫荡的次数为  ： " + nCount);

            int vipLevel = m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel;
            Debug.Log("角色当前的vip属性为  ： " + vipLevel);

            // Counts above 4 match no branch, so the button and labels keep whatever state they
            // already had.
            if (nCount == 0)
            {
                ResetGold.text = "本次扫荡免费";
                CostRewrite.SetActiveRecursively(false);
                SetButtonState(0, "JiangHuChallengPanel/ReSetButton");
            }
            else if (nCount == 1)
            {
                if (vipLevel >= 2)
                {
                    ResetGold.text = string.Empty;
                    CostRewrite.SetActiveRecursively(true);
                    CostRewrite.transform.FindChild("ResetGold").GetComponent<UILabel>().text = "50";
                    // m_goldCost is stored here so that JiangHuChallenge_Reset_Event can quote it
                    // in its confirmation prompt.
                    m_goldCost = 50;
                    SetButtonState(0, "JiangHuChallengPanel/ReSetButton");
                }
                else
                {
                    ResetGold.text = "VIP等级越高,扫荡次数越多";
                    CostRewrite.SetActiveRecursively(false);
                    SetButtonState(1, "JiangHuChallengPanel/ReSetButton");
                }
            }
            else if (nCount == 2)
            {
                if (vipLevel >= 3)
                {
                    ResetGold.text = string.Empty;
                    CostRewrite.SetActiveRecursively(true);
                    CostRewrite.transform.FindChild("ResetGold").GetComponent<UILabel>().text = "100";
                    m_goldCost = 100;
                    SetButtonState(0, "JiangHuChallengPanel/ReSetButton");
                }
                else
                {
                    ResetGold.text = "VIP等级越高,扫荡次数越多";
                    CostRewrite.SetActiveRecursively(false);
                    SetButtonState(1, "JiangHuChallengPanel/ReSetButton");
                }
            }
            else if (nCount == 3)
            {
                if (vipLevel >= 4)
                {
                    ResetGold.text = string.Empty;
                    CostRewrite.SetActiveRecursively(true);
                    CostRewrite.transform.FindChild("ResetGold").GetComponent<UILabel>().text = "150";
                    m_goldCost = 150;
                    SetButtonState(0, "JiangHuChallengPanel/ReSetButton");
                }
                else
                {
                    ResetGold.text = "VIP等级越高,扫荡次数越多";
                    CostRewrite.SetActiveRecursively(false);
                    SetButtonState(1, "JiangHuChallengPanel/ReSetButton");
                }
            }
            else if (nCount == 4)
            {
                ResetGold.text = "扫荡次数达到上限";
                CostRewrite.SetActiveRecursively(false);
                SetButtonState(1, "JiangHuChallengPanel/ReSetButton");
            }
        }
    }
    /// <summary>
    /// A type of 0 enables the collider and shows the btn_01 sprite. Any other value shows btn_02
    /// and disables the collider. The button is found with GameObject.Find, so it must be active in
    /// the scene.
    /// </summary>
    void SetButtonState(int type, string gameObjName)
    {
        GameObject button = GameObject.Find(gameObjName);

        if (type == 0)
        {
            button.GetComponent<BoxCollider>().enabled = true;
            button.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_01";
        }
        else
        {
            button.GetComponentInChildren<UISlicedSprite>().spriteName = "btn_02";
            button.GetComponent<BoxCollider>().enabled = false;
        }
    }
    #endregion

    #region 事件处理方法

    /// <summary>
    /// 关闭窗口
    /// </summary>
    /// <param name="index"></param>
    public void JiangHuChallenge_Close_Event(int index)
    {

        // Clearing the pending press stops a release that comes after closing from starting a
        // move.
        m_vClickPos = Vector3.zero;
        // DestroyImmediate removes the panel at once, so later GameObject.Find calls in this frame
        // no longer reach it.
        DestroyImmediate(m_JiangHuChallengeWindow);
        // This removes this very component. Destroy takes effect at the end of the frame, so the
        // remaining lines still run.
        Destroy(MainScript.GetAnchor.GetComponent<JiangHuChallengeHandle>());
        m_JiangHuChallengeWindow = null;
        Resources.UnloadUnusedAssets();
        GC.Collect();
        MainScript.GetAnchor.GetComponent<MusicManager>().PlayEffect("sound_50001", false, 1);
    }

    /// <summary>
    /// Sends a challenge request for the centred floor. The index argument is ignored.
    /// </summary>
    public void JiangHuChallenge_ChallengeSweep_Event(int index)
    {
        JiangHuChallengeRequest();
    }
    /// <summary>
    /// 请求江湖的挑战
    /// </summary>
    public void JiangHuChallengeRequest()
    {
        // Challenges are refused while a scene is loading.
        if (GameSceneHandle.s_isLoadingMap)//加载场景时候不可以点击挑战
            return;

        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1), (int)MessageHandle.JIANGHU, (int)MessageJiangHu.JIANGHUCHALLENGE_BATTLE_REQUEST);
        // Sends the centred floor's monster ID; for example, floor 12 sends 1052012. The floor
        // must be in 1..MAX_BOSS for this lookup.
        m_GameSocket.m_SendCache.WriteInt(JIANGHUCHALLENGE_MONSTER_ID[m_nCurrentChallengeIndex - 1]);
        Debug.Log("请求挑战怪物的id为  ： " + JIANGHUCHALLENGE_MONSTER_ID[m_nCurrentChallengeIndex - 1].ToString());
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

        // The battle source is recorded on BattleHandle before the server replies.
        MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.JIANGHUTIAOZHAN;
    }
    /// <summary>
    /// 江湖挑战返回值
    /// </summary>
    public void JiangHuChallengeResponse()
    {
        Debug.LogWarning("江湖挑战返回值");
        JiangHuChallengeNode jiangHuChallengeNode = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuChallengeNode;
        int nState = jiangHuChallengeNode.sState;
        Debug.LogWarning("返回的挑战状态为   ：  " + nState);

        switch (nState)
        {
            case 0:
                Debug.Log("bossId不正确");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("bossId不正确", new Vector3(0f, 0f, -1f));
                break;
            case 1:
                Debug.Log("可以挑战");
                JiangHuChallengeBattleRequest(m_nCurrentChallengeIndex);
                break;
            case 2:
                Debug.Log("全部挑战完毕");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("全部挑战完毕", new Vector3(0f, 0f, -1f));
                break;
            case 3:
                Debug.Log("江湖挑战未开始");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("江湖挑战未开始", new Vector3(0f, 0f, -1f));
                break;
        }
    }

    /// <summary>
    /// 重置消耗元宝表现事件
    /// </summary>
    /// <param name="index"></param>
    public void JiangHuChallenge_Reset_Event(int index)
    {
        // The first sweep goes out with no prompt. Later sweeps ask for confirmation with the
        // m_goldCost price unless the player has ticked the prompt's checkbox. The prompt calls
        // JiangHuChallengeSweepRequest back by name.
        if (m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nResetCount == 0)//免费扫荡
            JiangHuChallengeSweepRequest();
        else if (showJiangHuChallengeTip)
            MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowChooseTipWindow("扫荡需要花费元宝[ffe600]" + m_goldCost, "JiangHuChallengeSweepRequest", true);
        else
            JiangHuChallengeSweepRequest();
    }

    /// <summary>
    /// This flag lives on this component, so the preference is lost when the close handler destroys
    /// the component.
    /// </summary>
    private bool showJiangHuChallengeTip = true;
    /// <summary>
    /// 请求扫荡
    /// </summary>
    public void JiangHuChallengeSweepRequest()
    {
        // Reads the prompt's static checkbox flag and then clears it, so the next prompt starts
        // unchecked.
        if (UIGamePromptHandle.m_ChooseTipWindow_checked)
        {
            showJiangHuChallengeTip = false;
        }

        UIGamePromptHandle.m_ChooseTipWindow_checked = false;

        // The reset button stays disabled until JiangHuSweepReward re-enables it through LimitUi,
        // either directly or at the end of SweepEffect.
        GameObject.Find("JiangHuChallengPanel/ReSetButton").GetComponent<BoxCollider>().enabled = false;//限制两下请求
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)MessageHandle.JIANGHU, (int)MessageJiangHu.JIANGHUCHALLENGE_WIPEOUT_REQUEST);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();

        Debug.Log("江湖扫荡数据发送成功");
    }

    /// <summary>
    /// 请求战斗
    /// </summary>
    public void JiangHuChallengeBattleRequest(int nIndex)
    {
        if (nIndex < 1 || nIndex > MAX_BOSS)
            return;

        Debug.Log(nIndex);
        MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.JIANGHUTIAOZHAN;
        JiangHuChallenge_Close_Event(0);
    }

    /// <summary>
    /// Runs once the battle is over: it reopens the challenge entry through the daily handler and
    /// clears the battle source.
    /// </summary>
    public void AfterJiangHuChallengeBattle()
    {
        Debug.Log("战斗结束处理!!!!");
        MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().Day_EnterBt_Event((int)DayState.Jianghu);
        MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType = BattleComeFormType.NONE;
    }

    /// <summary>
    /// Handles a sweep result. Success keeps the UI locked while SweepEffect plays, and SweepEffect
    /// unlocks it at the end. Every other state unlocks the UI right away after showing a tip or
    /// the pay view.
    /// </summary>
    public void JiangHuSweepReward()
    {
        JiangHuResetNode jiangHuResetNode = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuRestNode;
        int nState = jiangHuResetNode.sState;
        Debug.Log("江湖扫荡的状态为  ：  " + nState);

        switch (nState)
        {
            case 0:
                Debug.Log("江湖挑战尚未开始");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("江湖挑战尚未开始", new Vector3(0f, 0f, -1f));
                LimitUi(true);
                break;
            case 1:
                Debug.Log("扫荡成功");
                LimitUi(false);
                StartCoroutine(SweepEffect());
                break;
            case 2:
                Debug.Log("元宝不足");
                MainScript.GetAnchor.GetComponent<ChosePayHandle>().openPayChoseView();
                LimitUi(true);
                break;
            case 3:
                Debug.Log("今天扫荡次数达到上限");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("今天扫荡次数达到上限", new Vector3(0f, 0f, -1f));
                LimitUi(true);
                break;
            case 4:
                Debug.Log("一次挑战都没完成");
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("一次挑战都没完成", new Vector3(0f, 0f, -1f));
                LimitUi(true);
                break;
        }
        // The new sweep count is copied into the init node for every state, so the next
        // JiangHuResetButtonSet call shows the next price.
        m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nResetCount = jiangHuResetNode.sRestCount;
    }
    /// <summary>
    /// Snaps the carousel back toward floor 1 with current-1 instant right moves, then steps left
    /// through allFloor-1 floors spread over 1.5 s. For example, with allFloor 30 each step takes
    /// 0.05 s plus a 0.01 s margin.
    /// </summary>
    public IEnumerator SweepScuess()
    {
        float allTime = 1.5f;//所有动作总时间

        int allFloor = m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex;
        float eachTime = allTime / allFloor;
        int current = m_nCurrentChallengeIndex;

        for (int i = 1; i < current; i++)
        {
            rightMove(0);
            yield return new WaitForSeconds(0);
        }
        yield return new WaitForSeconds(0.2f);//0.2s是每次向右移的开始

        for (int i = 1; i < allFloor; i++)
        {
            leftMove(eachTime);
            yield return new WaitForSeconds(eachTime + 0.01f);
        }
        yield return new WaitForSeconds(1.5f);
        LimitUi(true);
        CurrentSetInfo();
        JiangHuResetButtonSet();
    }

    /// <summary>
    /// Plays a sweep spin on a temporary prefab, then repaints the real carousel and unlocks the
    /// UI. The drag area is hidden while the spin runs.
    /// </summary>
    public IEnumerator SweepEffect()
    {
        if (null == m_JiangHuChallengeWindow)
        {
            yield break;
        }
        GameObject Move = GameObject.Find("JiangHuChallengePanel/Move");
        Move.SetActive(false);

        if (null == m_JhEffectWindow)
            m_JhEffectWindow = LoadResources.GetResourceObject("Windows/JiangHuChallenge/MovePreafb", m_JiangHuChallengeWindow.transform);

        int current = 0;
        int currentMonsterId = 0;
        for (int i = 0; i < 7; i++)
        {
            // The prefab always shows the monsters of floors 1..7 (table entries 0..6), whatever
            // floor is centred.
            currentMonsterId = JIANGHUCHALLENGE_MONSTER_ID[i];
            m_JhEffectWindow.transform.FindChild("AllRole/Role" + i + "/Name").GetComponent<UILabel>().text = m_DataBase.monster[currentMonsterId].m_strName;
            m_JhEffectWindow.transform.FindChild("AllRole/Role" + i + "/Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/" + m_DataBase.monster[currentMonsterId].m_strAllHead) as Texture;
        }

        // Ten steps of 0.1 s each. Every step moves each prefab role one slot to the left, and the
        // role in slot 0 wraps to slot 6. current counts down 0, 6, 5... to produce the shift.
        for (int j = 1; j <= 10; j++)
        {
            for (int i = 0; i < 7; i++)
            {
                GameObject current7 = m_JhEffectWindow.transform.FindChild("AllRole/Role" + i).gameObject;
                int index = i - 1 + current;
                if (index > 6)
                    index -= 7;
                if (index < 0)
                    index += 7;
                if (index == 2)
                {
                    iTween.ScaleTo(current7, iTween.Hash("x", 0.85, "y", 0.85, "time", 0.1f));
                }
                else if (index == 3)
                {
                    iTween.ScaleTo(current7, iTween.Hash("x", 1f, "y", 1f, "time", 0.1f));
                }
                else if (index == 4)
                {
                    iTween.ScaleTo(current7, iTween.Hash("x", 0.85, "y", 0.85, "time", 0.1f));
                }
                else if (index == 1)
                {
                    iTween.ScaleTo(current7, iTween.Hash("x", 0.7, "y", 0.7, "time", 0.1f));
                }
                // TransformPoint turns the local slot position into world space for iTween.MoveTo.
                Vector3 localPos = transform.TransformPoint(JIANGHU_CHALLENGE_POS[index]);
                iTween.MoveTo(current7, localPos, 0.1f);
            }
            current--;
            if (current == -1)
            {
                current = 6;
            }
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(m_JhEffectWindow);
        m_JhEffectWindow = null;
        Move.SetActive(true);
        // Visits the Role objects in on-screen order from slot 0, which holds role (7 -
        // m_nCurrentPic) mod 7. For example, with m_nCurrentPic 2 the visit starts at role 5,
        // which gets floor current-3.
        int currentIndex = 6 - m_nCurrentPic;
        for (int i = 0; i < 7; i++)
        {
            currentIndex++;
            if (currentIndex == 7)
            {
                currentIndex = 0;
            }
            ShowPicInfo(m_nCurrentChallengeIndex - 3 + i, currentIndex);
        }
        LimitUi(true);
        CurrentSetInfo();
        JiangHuResetButtonSet();
    }


    /// <summary>
    /// Rotates the carousel one slot to the left, toward higher floors. Each role moves to slot (i
    /// - 1 + m_nCurrentPic) mod 7. The role leaving slot 0 jumps straight to slot 6, and FinishMove
    /// repaints it after the tween.
    /// </summary>
    public void leftMove(float time)
    {
        Debug.Log("左移");
        // Stops at the highest reached floor unless that floor is MAX_BOSS, and always stops at
        // MAX_BOSS. For example, with a highest floor of 20, a centred floor of 20 cannot move
        // left.
        if ((m_nCurrentChallengeIndex >= m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex && m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex != MAX_BOSS) || m_nCurrentChallengeIndex == MAX_BOSS)
            return;//最大层数挑战到即可
        m_nJiangHuChallengeMoveFlag = 0;
        Debug.LogWarning("m_nCurrentPic  :  " + m_nCurrentPic);
        for (int i = 0; i < 7; i++)
        {
            GameObject current = GameObject.Find("JiangHuChallengPanel/Role" + i);
            int index = i - 1 + m_nCurrentPic;

            if (index > 6)
                index -= 7;
            if (index < 0)
                index += 7;

            // Role (7 - m_nCurrentPic) mod 7 is the one in slot 0 before the move, so it is the
            // one that wraps to the right edge.
            m_nJiangHuChallengeIndex = 7 - m_nCurrentPic;
            if (m_nJiangHuChallengeIndex == 7)
                m_nJiangHuChallengeIndex = 0;
            if (index == 2)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.85, "y", 0.85, "time", time));
            }
            else if (index == 3)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 1f, "y", 1f, "time", time));
            }
            else if (index == 4)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.85, "y", 0.85, "time", time));
            }
            else if (index == 1)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.7, "y", 0.7, "time", time));
            }


            Vector3 localPos = transform.TransformPoint(JIANGHU_CHALLENGE_POS[index]);
            if (i == m_nJiangHuChallengeIndex)
            {
                // The wrapping role is placed instantly with localPosition instead of tweened, so
                // it does not slide across the whole carousel.
                current.transform.localPosition = JIANGHU_CHALLENGE_POS[6];
                StartCoroutine(FinishMove(time));
            }
            else
                iTween.MoveTo(current, localPos, time);
        }
        m_nCurrentPic--;
        if (m_nCurrentPic == -1)
        {
            m_nCurrentPic = 6;
        }
    }
    /// <summary>
    /// Mirror of leftMove, toward lower floors. Roles move to slot (i + 1 + m_nCurrentPic) mod 7,
    /// and role 6 - m_nCurrentPic (the one in slot 6) jumps to slot 0.
    /// </summary>
    public void rightMove(float time)
    {
        Debug.Log("右移");
        Debug.Log("当前挑战劫数为  ： " + m_nCurrentChallengeIndex);
        // Stops at floor 1 unless the highest reached floor is MAX_BOSS. In that case floor 1 can
        // move right, and FinishMove wraps the centre to floor 150.
        if (m_nCurrentChallengeIndex == 1 && m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex != MAX_BOSS)
            return;//最初层数
        m_nJiangHuChallengeMoveFlag = 1;
        Debug.LogWarning("m_nCurrentPic  :  " + m_nCurrentPic);
        for (int i = 0; i < 7; i++)
        {
            GameObject current = GameObject.Find("JiangHuChallengPanel/Role" + i);
            int index = i + 1 + m_nCurrentPic;
            if (index > 6)
                index -= 7;
            m_nJiangHuChallengeIndex = 6 - m_nCurrentPic;
            if (index == 4)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.85, "y", 0.85, "time", time));
            }
            else if (index == 3)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 1f, "y", 1f, "time", time));
            }
            else if (index == 5)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.7, "y", 0.7, "time", time));
            }
            else if (index == 2)
            {
                iTween.ScaleTo(current, iTween.Hash("x", 0.85, "y", 0.85, "time", time));
            }


            Vector3 localPos = transform.TransformPoint(JIANGHU_CHALLENGE_POS[index]);
            if (i == m_nJiangHuChallengeIndex)
            {
                current.transform.localPosition = JIANGHU_CHALLENGE_POS[0];
                StartCoroutine(FinishMove(time));
            }
            else
            {
                iTween.MoveTo(current, localPos, time);
            }
        }
        m_nCurrentPic++;
        if (m_nCurrentPic == 7)
            m_nCurrentPic = 0;
    }

    /// <summary>
    /// Records the press position directly, a second way to start a drag besides the tag check in
    /// Update.
    /// </summary>
    public void JiangHuChallenge_MoveBt_Event()
    {
        m_vClickPos = Input.mousePosition;
    }
    /// <summary>
    /// A drag of more than 1 pixel to the right calls rightMove and shows lower floors; more than 1
    /// pixel to the left calls leftMove. After the 0.5 s tween and a 1 s wait, the UI is unlocked
    /// and refreshed, even when no move happened.
    /// </summary>
    public IEnumerator JiangHuChallengeMove()
    {
        Debug.Log("移动");
        Debug.Log(m_vClickPos + "  " + Input.mousePosition);

        if (Input.mousePosition.x - m_vClickPos.x > 1)
        {
            LimitUi(false);
            rightMove(0.5f);
        }
        else if (Input.mousePosition.x - m_vClickPos.x < -1)
        {
            LimitUi(false);
            leftMove(0.5f);
        }
        m_vClickPos = Vector3.zero;
        yield return new WaitForSeconds(1.0f);
        LimitUi(true);
        CurrentSetInfo();
        JiangHuResetButtonSet();
    }
    /// <summary>
    /// Re-enabling turns on the kill and reset colliders whatever their proper state is. For this
    /// reason, callers follow LimitUi(true) with CurrentSetInfo and JiangHuResetButtonSet to
    /// restore them.
    /// </summary>
    public void LimitUi(bool show)
    {
        GameObject.Find("JiangHuChallengePanel/Move").GetComponent<BoxCollider>().enabled = show;
        GameObject.Find("JiangHuChallengePanel/CloseButton").GetComponent<BoxCollider>().enabled = show;
        GameObject.Find("JiangHuChallengPanel/KillButton").GetComponent<BoxCollider>().enabled = show;
        GameObject.Find("JiangHuChallengPanel/ReSetButton").GetComponent<BoxCollider>().enabled = show;
    }
    /// <summary>
    /// Waits for the tween to end, then moves the centred floor by one and repaints the role that
    /// wrapped. For example, moving left from floor 10 centres floor 11 and paints floor 14 on the
    /// role now in slot 6.
    /// </summary>
    IEnumerator FinishMove(float time)
    {
        yield return new WaitForSeconds(time);
        if (m_nJiangHuChallengeMoveFlag == 0)
        {
            m_nCurrentChallengeIndex++;
            Debug.Log("左移结束后   当前的劫数m_nCurrentChallengeIndex为  ：   " + m_nCurrentChallengeIndex);
            if (m_nCurrentChallengeIndex > MAX_BOSS)
                m_nCurrentChallengeIndex = 1;
            ShowPicInfo(m_nCurrentChallengeIndex + 3, m_nJiangHuChallengeIndex);
        }
        else
        {
            m_nCurrentChallengeIndex--;
            Debug.Log("右移结束后   当前的劫数m_nCurrentChallengeIndex为  ：   " + m_nCurrentChallengeIndex);
            if (m_nCurrentChallengeIndex < 1)
                m_nCurrentChallengeIndex = MAX_BOSS;
            ShowPicInfo(m_nCurrentChallengeIndex - 3, m_nJiangHuChallengeIndex);
        }

        CurrentSetInfo();
    }


    /// <summary>
    /// 显示顶部图片信息
    /// </summary>
    /// <param name="nCount"> 需要显示的关数 </param>
    /// <param name="index">  对应的角色顺序值  0-6 </param>
    private void ShowPicInfo(int nCount, int index)
    {
        if (m_JiangHuChallengeWindow == null)
            return;

        // monsterId stays 0 outside 1..MAX_BOSS. It is read only in branches where the floor is
        // inside that range.
        int monsterId = 0;

        if (nCount > 0 && nCount < MAX_BOSS + 1)
            monsterId = JIANGHUCHALLENGE_MONSTER_ID[nCount - 1];


        if (nCount < m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex && nCount > 0 && nCount < MAX_BOSS + 1)
        {
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/" + m_DataBase.monster[monsterId].m_strAllHead) as Texture;
            // Each repaint moves the icon 0.01 further along negative z, and the shift adds up
            // over repeated repaints of the same slot.
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition = GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition + new Vector3(0, 0, -0.01f);   //修改表现
            GameObject.Find("JiangHuChallengPanel/Role" + index + "State").transform.localPosition = new Vector3(-60, 136.0f, 0);                                                                              //增加已通关显示
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Name").GetComponent<UILabel>().text = m_DataBase.monster[monsterId].m_strName;

        }
        else if (nCount > MAX_BOSS)
        {
            Debug.LogWarning("还未开启的！");
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/unknow") as Texture;
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition = GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition + new Vector3(0, 0, -0.01f);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "State").transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Name").GetComponent<UILabel>().text = "敬请期待";
        }
        else if (nCount < 1)
        {
            Debug.LogWarning("1层之前的！");
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/unknow") as Texture;
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition = GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition + new Vector3(0, 0, -0.01f);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "State").transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Name").GetComponent<UILabel>().text = string.Empty;
        }
        else if (nCount == m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex)
        {
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/" + m_DataBase.monster[monsterId].m_strAllHead) as Texture;
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition = GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition + new Vector3(0, 0, -0.01f);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "State").transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Name").GetComponent<UILabel>().text = m_DataBase.monster[monsterId].m_strName;
        }
        else if (nCount > m_GameSocket.m_jiangHuChallengeMessage.m_JiangHuInitNode.m_nMaxIndex && nCount < MAX_BOSS + 1)
        {
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").GetComponent<UITexture>().material.mainTexture = Resources.Load("UI/Head/unknow") as Texture;
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition = GameObject.Find("JiangHuChallengPanel/Role" + index + "Icon").transform.localPosition + new Vector3(0, 0, -0.01f);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "State").transform.localPosition = new Vector3(0, 2000, 0);
            GameObject.Find("JiangHuChallengPanel/Role" + index + "Name").GetComponent<UILabel>().text = string.Empty;
        }
    }


    #endregion

    /// <summary>
    /// Entry point for server replies to this panel. Jhclose is accepted but does nothing.
    /// </summary>
    public void ReceiveData(ReceiveState state)
    {
        switch (state)
        {
            case ReceiveState.JhResponse:
                JiangHuChallengeResponse();
                break;
            case ReceiveState.JhOpen:
                OpenJianghuWindow();
                break;
            case ReceiveState.Jhreset:
                JiangHuSweepReward();
                break;
            case ReceiveState.Jhclose:
                break;
        }
    }
}
