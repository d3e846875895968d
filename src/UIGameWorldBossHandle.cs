/*
 * Runs the world boss event screen. It builds and caches the boss window widgets, refreshes them
 * from the server's boss data, and runs a one-second countdown that also attacks the boss when the
 * player stands close to it. It also shows the settlement and buff purchase panels. ReceiveData is
 * the entry point for server world boss sub-commands: it sends each one to a refresh, settlement,
 * ready wait or buff handler, or passes it to other handlers on the anchor object. WorldBossUI
 * must run before the refresh methods, because they read the widget fields it caches. Update and
 * the refresh methods share nResidue and timeFlag: each server refresh resets the countdown, and
 * Update lowers it once a second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Lib.Log;

public class UIGameWorldBossHandle : MonoBehaviour {

    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIGameWorldBossHandle));

    /// <summary>
    /// Assigned in Start from MainScript. Every piece of boss, role and scene data shown here is
    /// read through its message objects.
    /// </summary>
    private GameSocket m_GameSocket;   //网络连接脚本
    private Camera m_SceneCamera;

    public Transform mainPanel;

    /// <summary>
    /// The two window instances are created once in WorldBossUI and destroyed in
    /// WorldBoss_Close_Event. Every other widget field below is a child of one of them.
    /// </summary>
    private GameObject m_WorldBossCurrent;
    private GameObject m_WorldBossAdds;
    private GameObject m_WorldBossAdd;
    private Transform m_WorldBossResult;
    private GameObject m_TopLeft;
    private GameObject m_MiddleRight;
    private Transform WorldBossRank;
    private Transform WorldBossCurrentUpRight;
    private Transform WorldBossCurrentPlayinfo;
    /// <summary>
    /// Toggle for WorldBoss_TaskHandler. It starts true, so the first call moves the rank panel to
    /// the further-left position.
    /// </summary>
    private bool nIsTask = true;

    /// <summary>
    /// Reset to 0 in WorldBossUI and compared against 20 in WorldBossAddChange.
    /// </summary>
    public int nWorldBossBuyCount = 0;
    private UIFilledSprite nWBossCurrentReward;
    private UILabel nWBossCurrentSliver;
    private UILabel nWBossCurrentHurt;
    private UIFilledSprite nWBossCurrentBlood;
    private UILabel nWBossMyName;
    private UILabel nWBossMyPosition;
    private UILabel nWBossMyValue;
    private UILabel nWroldBossCurrentBossName;
    private UISprite BOSSHead;
    private UILabel BOSSLV;
    private UILabel BossHpLabel;
    private BoxCollider WBNatrueUpButton;
    private UISprite WBNatrueUpButtonBac;
    private UILabel WBTimeLabel;
    private UILabel WBAddLabel;

    /// <summary>
    /// Seconds left in the current stage. It is loaded from the server's nLeftTime and lowered once
    /// per Update tick.
    /// </summary>
    private int nResidue = 0;
    /// <summary>
    /// Reset to 0 in WorldBossUI, so the first data refresh after opening sets the stage label once
    /// and then raises the flag to 1.
    /// </summary>
    private int nMaster = 0;

    /// <summary>
    /// Fixed destination used when the boss head is clicked, passed both as the role's target and
    /// to path finding.
    /// </summary>
    private Vector3 worldBossPos = new Vector3(1867f, 5308f, -835f);
    // 世界BOSS结束结果倒计时
    private float m_nTimeCount = 0;
    /// <summary>
    /// Gates Update. Both WorldBossUI and WorldBossReadyTime set it only after the time label
    /// exists, and closing clears it.
    /// </summary>
    public bool timeFlag = false;
    private int nOne;
    private int nTwo;
    private int nThree;

    /// <summary>
    /// Set to 1 when the countdown runs out, unless it already holds 2.
    /// </summary>
    private int ntemp = 0;

    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
    }

    /// <summary>
    /// Counts seconds only while timeFlag is set. The remainder above one second is discarded when
    /// the counter resets, so each tick starts from zero.
    /// </summary>
    void Update()
    {
        if (!timeFlag)
        {
            return;
        }
        m_nTimeCount += Time.deltaTime;
        if (!(m_nTimeCount > 1f))
        {
            return;
        }
        /// 按时攻击BOSS
        if (!BattleHandle.m_bBattleState)
        {
            FightWorldBoss();
        }
        m_nTimeCount = 0f;
        // Shows minutes and seconds of the value before it is decremented; whole hours are dropped
        // by the modulo. For nResidue 3725: 3725 % 3600 = 125, giving 125 / 60 = 2 and 125 % 60 =
        // 5, which displays "02:05".
        string timeStrings = string.Format("{0:00}:{1:00}", new object[]
		{
			(nResidue % 3600) / 60,
			(nResidue % 3600) % 60
		});
        WBTimeLabel.text = timeStrings;
        nResidue--;
        // The label is overwritten with "00:00" in the same tick, so once the count reaches zero
        // or below, the player sees 00:00 after every tick.
        if (nResidue <= 0)
        {
            if (ntemp != 2)
            {
                ntemp = 1;
            }
            WBTimeLabel.text = "00:00";
        }
    }

    /// <summary>
    /// 攻击世界BOSS
    /// </summary>
    private void FightWorldBoss()
    {
        List<Role> moster = m_GameSocket.m_sceneMessage.sceneMosterList;
        if (moster == null)
            return;
        // Picks the first monster in the scene list that carries either of the two boss ids. If
        // neither is present, nothing is sent.
        Role worldBoss = moster.Find((boss) =>
        {
            return boss.id == 1054001 || boss.id == 1054002;
        });
        if (worldBoss != null)
        {
            GameObject mine = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
            // The Vector3 positions convert to Vector2, so only x and y count toward the 15-unit
            // range.
            if ((Vector2.Distance(worldBoss.transform.localPosition, mine.transform.localPosition) < 15f))
            {
                MainScript.GetAnchor.GetComponent<BattleHandle>().SendBattleRequest(worldBoss.id, 0, BattleComeFormType.WORLDBOSS);
            }

        }
    }

    /// <summary>
    /// Pushes the top-right group far off to the side (x 20000) and shifts the quest, task-zoom and
    /// anti-addiction widgets so the boss windows have room. MoveInIcon puts them back.
    /// </summary>
    public void MoveOutIcon()
    {
        Vector3 pos = new Vector3(20000, -80f, 0);
        mainPanel.FindChild("M_TopRight").localPosition = pos;

        mainPanel.FindChild("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(-60f, 12f, 0);
        mainPanel.FindChild("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(-75f, -359f, 0);
        mainPanel.FindChild("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(-300f, -290f, 0);

    }

    public void MoveInIcon()
    {
        log.Debug("MoveInIcon");
        // The top-right group returns to the corner given by half the main UI width and height.
        mainPanel.transform.FindChild("M_TopRight").localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth / 2f, UIGameMainInterfaceHandle.m_uiHeight / 2f, 0f);
        mainPanel.FindChild("M_TopLeft/MainPanel_QuestShow").localPosition = new Vector3(251f, 12f, 0);
        mainPanel.FindChild("M_TopLeft/MainPanel_TaskZoom").transform.localPosition = new Vector3(243f, -359f, 0);
        mainPanel.FindChild("M_TopLeft/AntiAddiction").transform.localPosition = new Vector3(111f, -482f, 0);
    }

    /// <summary>
    /// Returning early when the boss window is already gone keeps repeated close calls from
    /// rerunning the teardown. It also stops the timer and the waits first, so neither Update nor a
    /// pending ready wait touches labels that have been destroyed.
    /// </summary>
    public void WorldBoss_Close_Event()
    {
        if (m_WorldBossCurrent == null)
            return;
        timeFlag = false;
        StopAllCoroutines();
        GameObject.Destroy(m_WorldBossCurrent);
        m_WorldBossCurrent = null;
        GameObject.Destroy(m_WorldBossAdds);
        m_WorldBossAdds = null;
        MoveInIcon();
        // Unloading after both Destroy calls lets assets used only by the destroyed windows be
        // released.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public void WorldBoss_Exit()
    {

    }

    /// <summary>
    /// Hides the result panel by moving it off-screen rather than destroying it. WorldBossRankData
    /// moves it back to show a new settlement.
    /// </summary>
    public void WorldBossRank_Close_Event()
    {
        m_WorldBossResult.localPosition = new Vector3(0, 1000f, 0);
    }

    public void WorldBossRankData()
    {
        // CloseUI runs before the window check, so other open UI is closed even when no result
        // panel is available.
        MainScript.CloseUI();

        if (m_WorldBossResult == null)
        {
            log.Warn("界面已经关闭");
            return;
        }

        UILabel exp = m_WorldBossResult.FindChild("WorldResult_exp/WorldResult_expValue").GetComponent<UILabel>();
        UILabel sliver = m_WorldBossResult.FindChild("WorldResult_silOne/WorldResult_silValue1").GetComponent<UILabel>();
        UISprite sliverBags1 = m_WorldBossResult.FindChild("WorldResult_silThree/WorldResult_silIcn3").GetComponent<UISprite>();
        UILabel sliverBags1Name = m_WorldBossResult.FindChild("WorldResult_silThree/WorldResult_silName3").GetComponent<UILabel>();
        UILabel sliverBags1Value = m_WorldBossResult.FindChild("WorldResult_silThree/WorldResult_silValue3").GetComponent<UILabel>();
        UISprite sliverBags2 = m_WorldBossResult.FindChild("WorldResult_silFour/WorldResult_silIcn4").GetComponent<UISprite>();
        UILabel sliverBags2Name = m_WorldBossResult.FindChild("WorldResult_silFour/WorldResult_silName4").GetComponent<UILabel>();
        UILabel sliverBags2Value = m_WorldBossResult.FindChild("WorldResult_silFour/WorldResult_silValue4").GetComponent<UILabel>();
        UILabel rankValue = m_WorldBossResult.FindChild("title").GetComponent<UILabel>();
        WorldBossSettle worldBossSettle = m_GameSocket.m_WorldBossMessage.worldBossSettle;
        // A settle rank of 0 shows the not-in-top-five text instead of a rank number.
        if (worldBossSettle.settleRank != 0)
        {
            rankValue.text = "本次活动排名第[ffe600]" + worldBossSettle.settleRank;
        }
        else
        {
            rankValue.text = "本次活动未进前5";
        }
        exp.text = worldBossSettle.exp.ToString();
        sliver.text = worldBossSettle.nSliver.ToString();
        // Each bonus row is hidden as a whole (icon, name and value) when its reward is zero or
        // less, and shown with the value otherwise.
        if (worldBossSettle.targetRew <= 0)
        {
            sliverBags1.enabled = false;
            sliverBags1Name.enabled = false;
            sliverBags1Value.enabled = false;
        }
        else
        {
            sliverBags1.enabled = true;
            sliverBags1Name.enabled = true;
            sliverBags1Value.enabled = true;
            sliverBags1Value.text = worldBossSettle.targetRew.ToString();
        }

        if (worldBossSettle.lastHitRew <= 0)
        {
            sliverBags2.enabled = false;
            sliverBags2Name.enabled = false;
            sliverBags2Value.enabled = false;
        }
        else
        {
            sliverBags2.enabled = true;
            sliverBags2Name.enabled = true;
            sliverBags2Value.enabled = true;
            sliverBags2Value.text = worldBossSettle.lastHitRew.ToString();
        }
        // Bringing the panel to z -5 places it in front of the boss windows at z -1.
        m_WorldBossResult.localPosition = new Vector3(0, 0, -5f);
    }

    public void ExitWorldBoss()
    {
        // Asks the scene handler to switch to scene 23. Leaving the boss map is carried out by
        // that handler.
        MainScript.GetAnchor.GetComponent<GameSceneHandle>().SendSwitchScene(23);
    }

    public void WorldBossUI()
    {
        // The main interface window is fetched on every call, so mainPanel always refers to the
        // current main window before icons are moved.
        mainPanel = MainScript.GetAnchor.GetComponent<UIGameMainInterfaceHandle>().m_MainWindow.transform;
        m_TopLeft = mainPanel.FindChild("M_TopLeft").gameObject;
        m_MiddleRight = mainPanel.FindChild("M_MiddleRight").gameObject;
        MoveOutIcon();
        nMaster = 0;

        // Windows are created only when missing, so calling this again reuses the existing
        // instances while still re-reading their children below.
        if (null == m_WorldBossCurrent)
        {
            m_WorldBossCurrent = LoadResources.GetResourceObject("Windows/WorldBossCurrent", MainScript.GetAnchor.transform);
            m_WorldBossCurrent.transform.parent = m_MiddleRight.transform;
            m_WorldBossCurrent.transform.localPosition = new Vector3(-500f, 0f, -1f);
        }

        if (null == m_WorldBossAdds)
        {
            m_WorldBossAdds = LoadResources.GetResourceObject("Windows/WorldBossAdds", MainScript.GetAnchor.transform);
            m_WorldBossAdds.transform.parent = m_TopLeft.transform;
            m_WorldBossAdds.transform.localPosition = new Vector3(500f, -380f, -1f);
        }

        m_WorldBossAdd = m_WorldBossAdds.transform.FindChild("WorldBossAdd").gameObject;

        m_WorldBossResult = m_WorldBossCurrent.transform.FindChild("WorldBossResult");
        WorldBossRank = m_WorldBossAdds.transform.FindChild("Rank");
        WorldBossCurrentUpRight = m_WorldBossCurrent.transform.FindChild("UpRight");
        nWorldBossBuyCount = 0;
        nWBossCurrentReward = WorldBossRank.FindChild("DownRight/Reward").GetComponent<UIFilledSprite>();
        nWBossCurrentSliver = WorldBossRank.FindChild("DownRight/Sliver").GetComponent<UILabel>();
        nWBossCurrentHurt = WorldBossRank.FindChild("DownRight/HurtLabel").GetComponent<UILabel>();
        nWBossMyName = WorldBossRank.FindChild("RankMy/MyName").GetComponent<UILabel>();
        nWBossMyPosition = WorldBossRank.FindChild("RankMy/MyPosition").GetComponent<UILabel>();
        nWBossMyValue = WorldBossRank.FindChild("RankMy/MyValue").GetComponent<UILabel>();

        WBNatrueUpButton = m_WorldBossAdds.transform.FindChild("WBNatrueUpButton").GetComponent<BoxCollider>();
        WBNatrueUpButtonBac = m_WorldBossAdds.transform.FindChild("WBNatrueUpButton/Background").GetComponent<UISprite>();

        WorldBossCurrentPlayinfo = WorldBossRank.FindChild("Playinfo");

        WBTimeLabel = WorldBossCurrentUpRight.FindChild("TimeLabel").GetComponent<UILabel>();
        WBAddLabel = m_WorldBossAdd.transform.FindChild("WorldBossAdd_Label").GetComponent<UILabel>();

        nWroldBossCurrentBossName = WorldBossCurrentUpRight.FindChild("BOSSName").GetComponent<UILabel>();
        BOSSHead = WorldBossCurrentUpRight.FindChild("BOSSHead").GetComponent<UISprite>();
        BossHpLabel = WorldBossCurrentUpRight.FindChild("WorldBossHpLabel").GetComponent<UILabel>();
        BOSSLV = WorldBossCurrentUpRight.FindChild("LvLabel").GetComponent<UILabel>();
        // Set last, so Update never runs before WBTimeLabel and the other cached widgets are
        // assigned.
        timeFlag = true;
    }

    public void UpdateWorldBossHead()
    {
        StartCoroutine(UpdateWorldBossAddWait());
    }

    /// <summary>
    /// Unlike WorldBossReadyTime, this wait does not retry. If the window's top-right part is not
    /// cached after half a second, the head update is dropped.
    /// </summary>
    private IEnumerator UpdateWorldBossAddWait()
    {
        yield return new WaitForSeconds(.5f);
        if (WorldBossCurrentUpRight == null)
        {
            log.Warn("世界BOSS界面还没加载完成");
            yield break;
        }

        WorldBossType worldBossInfo = m_GameSocket.m_WorldBossMessage.worldBossInfo;
        log.Warn("wordBossInfo.BossId+" + worldBossInfo.BossId);
        if (worldBossInfo.BossId == 1054001)
        {
            log.Warn("西门吹雪");
            nWroldBossCurrentBossName.text = "西门吹血";
            BOSSHead.spriteName = "bhead0015";
            BOSSLV.text = "60";
        }
        else if (worldBossInfo.BossId == 1054002)
        {
            log.Warn("独孤求败");
            nWroldBossCurrentBossName.text = "孤独求败";
            BOSSHead.spriteName = "bhead0012";
            BOSSLV.text = "60";
        }
    }

    /// <summary>
    /// Called on each fight or add-attribute response. It returns unless the timer is running and
    /// the window exists, so a late response after closing does nothing.
    /// </summary>
    public void WorldBossCurrentData()
    {

        if (timeFlag == false)
        {
            return;
        }

        if (null == m_WorldBossCurrent)
        {
            return;
        }

        WorldBossType worldBossInfo = m_GameSocket.m_WorldBossMessage.worldBossInfo;
        // Replacing the local countdown with the server value on every refresh corrects any drift
        // from the per-second decrement in Update.
        nResidue = worldBossInfo.nLeftTime;
        // Boss health as a percentage: 750000 of 1000000 gives 0.75, shown as "75.00%".
        float num = (float)worldBossInfo.nBossBlood / (float)worldBossInfo.nBossBloodMax;
        BossHpLabel.text = (num * 100f).ToString("0.00") + "%";

        nWBossMyName.text = "[-]" + m_GameSocket.m_roleMessage.m_roleInfoNode.sRoleName + "[-]";
        // The player's share is computed only when the maximum is nonzero. Any positive damage
        // shows at least 0.01%: 50 of 1000000 is 0.00005, below the 0.0001 floor, so it displays
        // "0.01%".
        if (worldBossInfo.nBossBloodMax != 0)
        {
            float num1 = (float)worldBossInfo.nDamage / (float)worldBossInfo.nBossBloodMax;
            if (worldBossInfo.nDamage > 0)
            {
                if (num1 > 0.0001f)
                {
                    nWBossMyValue.text = "[-]" + (num1 * 100f).ToString("0.00") + "%[-]";
                }
                else
                {
                    nWBossMyValue.text = "[-]0.01%[-]";
                }
            }
            else
            {
                nWBossMyValue.text = "[-]0.00%[-]";
            }

        }

        log.Debug("myValue:" + nWBossMyValue +
                                    " valueText:" + nWBossMyValue.text +
                                    " damage:" + worldBossInfo.nDamage);
        log.Debug("boss cur:" + worldBossInfo.nBossBlood +
                                    " all:" + worldBossInfo.nBossBloodMax);
        string playerText = string.Empty;
        string percent = string.Empty;
        // Builds two parallel multi-line texts, one line per rank entry, with name and share on
        // matching lines. Each share is floored at 0.0001, so no listed player shows less than
        // 0.01%.
        for (int i = 0; i < worldBossInfo.rankNodeList.Count; i++)
        {
            playerText += (i + 1) + "  " + worldBossInfo.rankNodeList[i].playerName + "\n";
            float damageShare = (float)(worldBossInfo.rankNodeList[i].nDamage / (float)worldBossInfo.nBossBloodMax);
            if (damageShare < 0.0001)
            {
                damageShare = 0.0001f;
            }
            percent += (damageShare * 100f).ToString("0.00") + "%\n";
            log.Debug("other:" + worldBossInfo.rankNodeList[i].nDamage + " percent:" + percent);
        }
        WorldBossCurrentPlayinfo.FindChild("pelyerInfo").GetComponent<UILabel>().text = playerText;
        WorldBossCurrentPlayinfo.FindChild("percent").GetComponent<UILabel>().text = percent;

        nWBossCurrentSliver.text = "[-]银两：" + worldBossInfo.nSliver.ToString() + "[-]";
        // The health bar is split into four sprites, each covering one quarter of the maximum.
        // With 900 of 1000: segments 0 to 2 are full because 900 exceeds 250, 500 and 750, and
        // segment 3 gets (900 - 750) / 250 = 0.6.
        for (int i = 0; i < 4; i++)
        {
            nWBossCurrentBlood = WorldBossCurrentUpRight.FindChild("BloodValue" + i).GetComponent<UIFilledSprite>();
            if (worldBossInfo.nBossBlood > 0.25f * (i + 1) * worldBossInfo.nBossBloodMax)
            {
                nWBossCurrentBlood.fillAmount = 1f;
            }
            else
            {
                nWBossCurrentBlood.fillAmount = (worldBossInfo.nBossBlood - 0.25f * i * worldBossInfo.nBossBloodMax) / (worldBossInfo.nBossBloodMax * 0.25f);
            }
        }

        // The four tier checks cover every damage value, so exactly one runs and sets the silver
        // label, bar fill and progress text. Fill is measured against the tier's upper bound:
        // damage 75000 falls in the second tier, giving 75000 / 100000 = 0.75 and "75000/100000".
        if (worldBossInfo.nDamage < 50000)
        {
            nWBossCurrentSliver.text = "[-]银两：" + 30000 + "[-]";
            nWBossCurrentReward.fillAmount = worldBossInfo.nDamage / 50000f;
            nWBossCurrentHurt.text = "[-]" + worldBossInfo.nDamage.ToString() + "/50000[-]";
        }

        if (worldBossInfo.nDamage < 100000 && worldBossInfo.nDamage >= 50000)
        {
            nWBossCurrentSliver.text = "[-]银两：" + 60000 + "[-]";
            nWBossCurrentReward.fillAmount = worldBossInfo.nDamage / 100000f;
            nWBossCurrentHurt.text = "[-]" + worldBossInfo.nDamage.ToString() + "/100000[-]";
        }

        if (worldBossInfo.nDamage < 150000 && worldBossInfo.nDamage >= 100000)
        {
            nWBossCurrentSliver.text = "[-]银两：" + 120000 + "[-]";
            nWBossCurrentReward.fillAmount = worldBossInfo.nDamage / 150000f;
            nWBossCurrentHurt.text = "[-]" + worldBossInfo.nDamage.ToString() + "/150000[-]";
        }

        // From 150000 upward the progress is capped: fill stays full and the text always reads
        // 150000/150000.
        if (worldBossInfo.nDamage >= 150000)
        {
            nWBossCurrentSliver.text = "[-]银两：" + 120000 + "[-]";
            nWBossCurrentReward.fillAmount = 1f;
            nWBossCurrentHurt.text = "[-]" + 150000 + "/150000[-]";
        }

        // Puts both windows back at the positions they were given on creation.
        m_WorldBossCurrent.transform.localPosition = new Vector3(-500f, 0f, -1f);
        m_WorldBossAdds.transform.localPosition = new Vector3(500f, -380f, -1f);

        if (worldBossInfo.BossId == 1054001)
        {
            nWroldBossCurrentBossName.text = "西门吹血";
            BOSSHead.spriteName = "bhead0015";
            BOSSLV.text = "60";
        }
        else if (worldBossInfo.BossId == 1054002)
        {
            nWroldBossCurrentBossName.text = "孤独求败";
            BOSSHead.spriteName = "bhead0012";
            BOSSLV.text = "60";
        }

        // The stage label switches to the remaining-time text only on the first refresh after
        // WorldBossUI. WorldBossReadyTime sets the preparation text instead.
        if (nMaster == 0)
        {
            nMaster = 1;
            log.Debug("goodHour");
            WorldBossCurrentUpRight.FindChild("worldBossStage").GetComponent<UILabel>().text = "剩余时间:";
        }
    }

    /// <summary>
    /// At 20 purchases or more the button is disabled, its background switches to the grey sprite,
    /// and the add panel is moved off-screen. Below that the label shows 5% per purchase, so 3
    /// purchases show "+15%".
    /// </summary>
    public void WorldBossAddChange()
    {
        if (nWorldBossBuyCount >= 20)
        {
            WBNatrueUpButton.enabled = false;
            WBNatrueUpButtonBac.spriteName = "bubg_01_g";
            m_WorldBossAdd.transform.localPosition = new Vector3(0f, 1000f, 0f);
        }
        else
        {
            WBNatrueUpButton.enabled = true;
            WBNatrueUpButtonBac.spriteName = "bubg_01";
            WBAddLabel.text = "全属性+" + (nWorldBossBuyCount * 5).ToString() + "%";
        }
    }

    /// <summary>
    /// Moves the buff panel on screen at z -10 so it sits in front of the boss windows, then fills
    /// it from the current purchase count.
    /// </summary>
    public void WorldBossNatureUp(int index)
    {
        m_WorldBossAdd.transform.localPosition = new Vector3(100f, 0f, -10f);
        updateBossBuffInfo();
    }
    public void updateBossBuffInfo()
    {
        // The server's purchase count indexes the buff table directly. With 3 purchases the label
        // shows entry 3's bonus and the offer previews entry 4.
        int buffbuycount = m_GameSocket.m_WorldBossMessage.worldBossInfo.buffBuy;
        log.Warn("buffBuy" + buffbuycount);
        if (buffbuycount > 0)
        {
            BaseBossBuffTemplate bossB = MainScript.GetDataBase.bossBuff[buffbuycount];
            WBAddLabel.text = "全属性+" + bossB.m_nNote + "%";
        }
        else
        {
            WBAddLabel.text = "全属性+0%";
        }
        UILabel boostbuffInfo = m_WorldBossAdd.transform.FindChild("BuffBuyInfo").GetComponent<UILabel>();
        // At 10 purchases or more there is no next level to offer, so the prompt is cleared and
        // the buy button is greyed and made unclickable. Below that, entry buffbuycount + 1
        // supplies the price and bonus for the offer.
        if (buffbuycount >= 10)
        {
            boostbuffInfo.text = string.Empty;
            m_WorldBossAdd.transform.FindChild("BuffUp").GetComponentInChildren<UISprite>().spriteName = "btns_02";
            m_WorldBossAdd.transform.FindChild("BuffUp").GetComponent<BoxCollider>().enabled = false;
        }
        else
        {
            BaseBossBuffTemplate bossBbuff = MainScript.GetDataBase.bossBuff[buffbuycount + 1];
            boostbuffInfo.text = "花费" + bossBbuff.m_nPrice + "元宝" + "全属性+" + bossBbuff.m_nNote + "%" + ",是否购买？";
        }
    }
    /// <summary>
    /// Only sends the purchase request. The panel changes when the bonuses response arrives in
    /// ReceiveData.
    /// </summary>
    public void WorldBossNatureUpYes()
    {
        MainScript.GetAnchor.GetComponent<WorldBossHandle>().SendWorldBossBonuses();
    }

    /// <summary>
    /// Disables the buy button for one second, then enables it again.
    /// </summary>
    private IEnumerator BuffUpButtonHandle()
    {
        BoxCollider buttonCollider = m_WorldBossAdd.transform.FindChild("BuffUp").GetComponent<BoxCollider>();
        buttonCollider.enabled = false;
        yield return new WaitForSeconds(1f);
        buttonCollider.enabled = true;
    }

    /// <summary>
    /// Hides the buff panel by moving it off-screen. The panel is kept for the next purchase.
    /// </summary>
    public void WorldBossNatureUpNo()
    {
        m_WorldBossAdd.transform.localPosition = new Vector3(0, 1000f, -1f);
    }

    /// <summary>
    /// Slides the rank panel between two x positions and flips nIsTask on each call.
    /// </summary>
    private void WorldBoss_TaskHandler()
    {
        if (!nIsTask)
        {
            WorldBossRank.transform.localPosition = new Vector3(-966f, -80f, 0f);
            nIsTask = true;
        }
        else
        {
            WorldBossRank.transform.localPosition = new Vector3(-1213f, -80f, 0f);
            nIsTask = false;
        }
    }

    public void WorldBosssReadyWait()
    {
        StartCoroutine(WorldBossReadyTime());
    }

    /// <summary>
    /// The timer starts only once the window exists. If the window is still missing, the
    /// coroutine restarts itself every half second until it can set the label; closing the window
    /// stops it.
    /// </summary>
    private IEnumerator WorldBossReadyTime()
    {
        yield return new WaitForSeconds(.5f);
        WorldBossType worldBossInfo = m_GameSocket.m_WorldBossMessage.worldBossInfo;
        // nResidue is reloaded before the window check, so every retry starts from the latest
        // server time left.
        nResidue = worldBossInfo.nLeftTime;
        if (WorldBossCurrentUpRight == null)
        {
            StartCoroutine(WorldBossReadyTime());
            yield break;
        }
        // Starts the Update countdown only after the window's top-right part exists, which keeps
        // Update from writing to a missing label.
        timeFlag = true;
        WorldBossCurrentUpRight.FindChild("worldBossStage").GetComponent<UILabel>().text = "准备阶段:";
    }

    public bool IfInWorldBossMap(int sceneId)
    {
        // Only scene 19 counts as the world boss map.
        if (sceneId == 19)
        {
            return true;
        }
        return false;
    }
    public void ClickWorldBossHead_Event()
    {
        // Path finding runs only when the player's current scene is 19, the same scene passed to
        // FunFindingPath.
        if (m_GameSocket != null &&
            m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == 19)
        {
            //玩家位置设为BOSS出现位置
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_target = worldBossPos;
            MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().FunFindingPath(19, worldBossPos, false, 0f, 0f, 0f);
        }
    }
    public void ReceiveData(CmdNode cmdNode)
    {
        // Routes each world boss sub-command to a handler. Sub-commands not listed fall to the
        // default branch, which logs the main command value.
        switch (cmdNode.subCmd)
        {
            // Add-attribute and fight responses share one branch, since both only need the main
            // boss window redrawn from the latest data.
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_ADDATTRIBUTE_RESPONSE:
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_FIGHT_RESPONSE:
                this.WorldBossCurrentData();//刷新世界BOSS主界面
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_SETTLE_RESPONSE:
                this.WorldBossRankData();//世界BOSS结算界面
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_READY_RESPONSE:
                this.WorldBosssReadyWait();
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_BONUSES_RESPONSE:
                // The node is cast to the bonuses type. A result of 0 redraws the buff panel, 2 or
                // 3 shows the daily handler's tips, and any other result is ignored.
                WorldBossBonusesNode worldBossBonusesNode = cmdNode as WorldBossBonusesNode;
                if (worldBossBonusesNode.bResult == 0)
                {
                    updateBossBuffInfo();
                }
                else if (worldBossBonusesNode.bResult == 2 || worldBossBonusesNode.bResult == 3)
                {
                    MainScript.GetAnchor.GetComponent<UIGameDailyHandle>().TipsHandle();
                }
                break;
            // The holiday boss and weapon sub-commands are handed to other handlers on the anchor
            // object. This class only dispatches them.
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_CHRISTMASBOSSINFO_RESPONSE:
                MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().UpdateBossInfo();
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_HIDECHRISTMAS_RESPONSE:
                MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().HideChristmasBossView();
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_DELIVERYWEAPON_RESPONSE:
                MainScript.GetAnchor.GetComponent<NianShouHandle>().UpdateNianshouAttack(cmdNode);
                break;
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_NIANGWRATH_RESPONSE:
                MainScript.GetAnchor.GetComponent<NianShouHandle>().ShowNianshouWrath();
                break;


            // A failed gather search shows a floating tip just in front of the screen centre.
            case (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_SEARCH_FAIL_RESPONSE:
                MainScript.GetAnchor.GetComponent<UIGamePromptHandle>().ShowFloatingTipWindow("采集失败", new Vector3(0f, 0f, -0.1f));
                break;
            default:
                log.Error("error world boss cmd:" + cmdNode.cmd);
                break;
        }
    }
}
