/*
 * Drives the battle screen UI: Start looks up child widgets by path, then fills skill icons,
 * heads, levels, HP bars and partner slots from the shared battle request node, and starts a
 * 10-second countdown on the skip button. During battle, MpHpChange animates HP and MP bars one
 * update at a time. HpMpChangeFlag and a queue hold back later updates, and each of the four bars
 * reports to MpHpCount; the fourth report releases the next queued update. Round effects slide
 * each side's five skill icons, rotate the array and load the next move icon. Partner clicks go
 * through PartnerStateControl and send a socket request, UpdatePartnerCD counts cooldowns down
 * each round, and buff icons, skill names, combo and skill splash are shown by timed coroutines.
 */
using System;
using UnityEngine;
using System.Collections;
using Assets.Script.Lib.Log;
using System.Collections.Generic;

/// <summary>
/// 战斗ui控制
/// </summary>
public class UIBattleHandle : MonoBehaviour
{
    /// <summary>
    /// One static logger shared by every instance of this component.
    /// </summary>
    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(UIBattleHandle));

    public ActType actType;

    private Transform m_Transform;//战斗ui的tf

    public BattleRequestNode m_BattleRequestNode;

    /// <summary>
    /// Five move icons per side, read from the B_TopLift group (rival, left) and the B_TopRight
    /// group (player, right). StartUIEFFECT rotates these arrays after each round, so index 0 is
    /// always the icon that slides out next.
    /// </summary>
    private Transform[] m_BattleLeftSkill;//战斗左边招式
    private Transform[] m_BattleRightSkill;//战斗右边招式

    /// <summary>
    /// Four buff icon slots per side. The player's slots sit under B_TopRight and the rival's under
    /// B_TopLift.
    /// </summary>
    private Transform[] m_PlayBuff;//战斗玩家的BUFF效果图
    private Transform[] m_OtherBuff;//战斗玩家的BUFF效果图

    /// <summary>
    /// Round number digits: index 0 shows the ones digit and index 1 the tens digit (see SetRound).
    /// </summary>
    private Transform[] m_BattleRound;//战斗回合

    /// <summary>
    /// Skill name labels: index 0 is used for the left side and index 1 for the right side.
    /// </summary>
    private Transform[] m_BattleSkillName;//战斗显示招式名字
    private Transform m_BattleRecruitName;//战斗对方上阵人

    private Transform ComboTran;//战斗combo显示

    /// <summary>
    /// Counts the icons loaded by SetSkillTexture for each side. They choose the next move to show,
    /// and InitUIInfo resets them.
    /// </summary>
    private int m_nBattleleftRoundCount;//战斗左边回合计数
    private int m_nBattlerightRoundCount;//战斗右边回合计数

    /// <summary>
    /// Cooldown overlay sprite for each partner slot. It is hidden at Start and shown by
    /// PartnerInit.
    /// </summary>
    private Transform[] m_BattlePartnerCD;//战斗中伙伴CD
    /// <summary>
    /// Rival HP bar layers, one per HP tier, built by SetBattlePanelBlood. m_bloodValue holds the
    /// fill target of each layer when HP rises, and m_curBloodCount is the layer index that
    /// SetTextureEffet_Sub reads.
    /// </summary>
    private GameObject[] m_BattlePanelBlood;//战斗血条;
    private float[] m_bloodValue;
    private int m_curBloodCount;

    /// <summary>
    /// Combo counter. ComboShowInitData adds one before showing it.
    /// </summary>
    private int count;//combo数

    /// <summary>
    /// True while the four bar animations of one MpHpChange call are running. Calls made while it
    /// is set are queued instead of run.
    /// </summary>
    public bool HpMpChangeFlag;//血条掉血中
    private Queue hpMpChangeQueue;//血条掉血队列
    /// <summary>
    /// Number of completion reports received for the current MpHpChange. Four are needed to release
    /// the flag.
    /// </summary>
    private int mpHpCount;

    /// <summary>
    /// Stores the arguments of a deferred MpHpChange call. Delay and fast mode are not stored, so a
    /// queued update replays with delay 0 and is animated.
    /// </summary>
    struct HpMpChange//血条掉血队列
    {
        public float nPlayCurHpValue;
        public float nCurPlayMpValue;
        public float nCurOtherHpValue;
        public float nCurOtherMpValue;
        public int round;
    }

    /// <summary>
    /// Cooldown state of one partner slot. curCD equal to roundcd means the partner is ready; after
    /// use it counts down once per UpdatePartnerCD call.
    /// </summary>
    public class CPartnerCDInfo
    {
        public int count;//在队伍中的第几位
        public int id;
        public int roundcd;
        public int curCD;
    };

    /// <summary>
    /// Built by SetPanentTexture with one entry per partner id in the battle node, indexed by slot.
    /// </summary>
    public CPartnerCDInfo[] m_CPartnerCDInfo;

    /// <summary>
    /// Static slot index of the last partner chosen while ready. It is -1 until a choice is made
    /// and is shared by all instances.
    /// </summary>
    public static int m_nChoosePartnerCount = -1;

    private Transform skipButton;
    private Transform skipLabel;
    /// <summary>
    /// Last whole number of seconds written to the skip label. The label is only rewritten when
    /// this changes.
    /// </summary>
    private int oldTime;

    /// <summary>
    /// Six anchor points for a side's move icons. An icon in slot k rests at pos[k+1], pos[0] is
    /// where the outgoing icon slides to, and pos[5] is where it is parked as the new last icon.
    /// m_RightPos is used for the right side and m_LeftPos for the left side.
    /// </summary>
    private Vector3[] m_RightPos = new Vector3[] { new Vector3(-512f, -55f, 1f), new Vector3(-440f, -55f, 1f), new Vector3(-350f, -55f, 1f), new Vector3(-270f, -55f, 1f), new Vector3(-180f, -55f, 1f), new Vector3(-180f, 100f, 1f) };
    private Vector3[] m_LeftPos = new Vector3[] { new Vector3(512f, -55f, 1f), new Vector3(441f, -55f, 1f), new Vector3(356f, -55f, 1f), new Vector3(278f, -55f, 1f), new Vector3(204f, -55f, 1f), new Vector3(180f, 100f, 1f) };
    /// <summary>
    /// Start and end scale of the outgoing icon. The negative x component mirrors the sprite
    /// horizontally. InitTransformAlpha resets the icon to m_Scale[0].
    /// </summary>
    private Vector3[] m_Scale = new Vector3[] { new Vector3(-48f, 48f, 1f), new Vector3(-100f, 100f, 1f) };
    private Vector3[] m_vSkillPos = new Vector3[] { new Vector3(-180f, 145f, 0f), new Vector3(-180f, 145f, 0f), new Vector3(158f, 145f, 0f), new Vector3(158f, 145f, 0f) };
    /// <summary>
    /// Three label positions chosen by SetSkillName from the pair of move positions it receives.
    /// </summary>
    private Vector3[] m_vSkillPos2 = new Vector3[] { new Vector3(-180f, 110f, 0f), new Vector3(30f, 110f, 0f), new Vector3(217f, 110f, 0f) };
    /// <summary>
    /// Total time budget for a multi-layer HP change. MpHpChange divides it by the number of
    /// layers.
    /// </summary>
    public float m_articleTime = 0.3f;
    private Dictionary<int, int> m_HaveParentList = new Dictionary<int, int>();
    /// <summary>
    /// Last rival HP fraction shown on the layered bar. It starts full (1), and comparing against
    /// it decides whether the layers drain or refill.
    /// </summary>
    private float m_preBlood = 1f;

    /// <summary>
    /// The skip button and its label are looked up on the first timer callback only.
    /// </summary>
    private bool isFistOpen = true;

    private void Start()
    {

        // Must be set first: every lookup below and InitUI go through m_Transform.
        m_Transform = transform;

        // Starts the skip countdown at once. Its callbacks run on later frames, after the rest of
        // Start has run.
        SkipButtonControl();

        m_BattleLeftSkill = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            // Slot transforms are stored before InitUI, which writes sprite names into them.
            m_BattleLeftSkill[i] = m_Transform.FindChild("B_TopLift/BattlePanelSkill_0_" + i);
        }

        m_BattleRightSkill = new Transform[5];
        for (int i = 0; i < 5; i++)
        {
            m_BattleRightSkill[i] = m_Transform.FindChild("B_TopRight/BattlePanelSkill_1_" + i);
        }

        //战斗buff
        m_PlayBuff = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            m_PlayBuff[i] = m_Transform.FindChild("B_TopRight/playBUff" + i);
        }

        m_OtherBuff = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            m_OtherBuff[i] = m_Transform.FindChild("B_TopLift/otherBUff" + i);
        }

        m_BattleRound = new Transform[2];
        m_BattleRound[0] = m_Transform.FindChild("B_Middle/BattlePanelNoround_00");
        m_BattleRound[1] = m_Transform.FindChild("B_Middle/BattlePanelNoround_10");

        //真正的招式名
        m_BattleSkillName = new Transform[2];
        m_BattleSkillName[0] = m_Transform.FindChild("Label1");
        m_BattleSkillName[1] = m_Transform.FindChild("Label2");

        m_BattlePartnerCD = new Transform[5];
        Transform PartnerPanel = m_Transform.FindChild("B_MiddleRight/Parnter");
        for (int i = 0; i < 5; i++)
        {
            m_BattlePartnerCD[i] = PartnerPanel.FindChild("PartnerItem" + i + "/ParnterCD" + i);
            // Cooldown overlays stay hidden until PartnerInit marks a partner as used.
            m_BattlePartnerCD[i].GetComponent<UISprite>().enabled = false;
        }

        // Keeps the partner column 90 units in from the left edge of the UI width.
        m_Transform.FindChild("B_MiddleRight").transform.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth / 2 + 90, -10.0f, 0.0f);

        //设置边角对齐
        m_Transform.FindChild("B_TopRight").transform.localPosition = new Vector3(-UIGameMainInterfaceHandle.m_uiWidth / 2, UIGameMainInterfaceHandle.m_uiHeight / 2, 0.0f);
        m_Transform.FindChild("B_TopLift").transform.localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth / 2, UIGameMainInterfaceHandle.m_uiHeight / 2, 0.0f);
        m_Transform.FindChild("B_ButtomRight").transform.localPosition = new Vector3(UIGameMainInterfaceHandle.m_uiWidth / 2, -UIGameMainInterfaceHandle.m_uiHeight / 2, 0.0f);

        // Fills icons and heads and builds the rival HP layers. SetPanentTexture then builds
        // m_CPartnerCDInfo, which Click_Partner and UpdatePartnerCD read.
        InitUI();
        //设置血条初始化材质
        SetPanentTexture();

        // MpHpChange enqueues into this queue, so it must not be called before Start has run.
        hpMpChangeQueue = new Queue();
        HpMpChangeFlag = false;
        mpHpCount = 0;


        //伙伴显示
        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        // With no partners, the auto-partner toggle is hidden. If partners exist and auto mode is
        // already on, the heads start collapsed.
        if (node.m_nPartnerID.Length <= 0)
        {
            HidePartnerAutoLabel();
        }
        else
        {
            if (MainScript.GetAnchor.GetComponent<BattleHandle>().partnerAutoFlag)
            {
                HidePartnerHead();
            }
        }

    }

    void OnDestroy()
    {
        // Clears partner state kept by PartnerStateControl when this UI is destroyed.
        PartnerStateControl.Clean();
    }


    /// <summary>
    /// 初始化
    /// </summary>
    private void InitUI()
    {
        log.Debug("初始化战斗ui");
        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        RoleInfoNode RoleInfo = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;

        //初始化招式
        log.Debug("对手招式数量:" + node.m_nRivalMoveID.Length);
        // All five slots are always filled. With no moves every slot shows icon_catt. With fewer
        // than five moves they wrap by modulo: three moves A, B, C show A, B, C, A, B. A move with
        // no skill template leaves that slot's sprite unchanged.
        for (int i = 0; i < 5; i++)
        {
            if (node.m_nRivalMoveID.Length == 0)
            {
                m_BattleLeftSkill[i].GetComponent<UISprite>().spriteName = "icon_catt";
                continue;
            }

            if (i <= node.m_nRivalMoveID.Length - 1)
            {
                log.Debug("招式" + i + ":" + node.m_nRivalMoveID[i]);
                if (MainScript.GetDataBase.GetSkill(node.m_nRivalMoveID[i]) != null)
                {
                    m_BattleLeftSkill[i].GetComponent<UISprite>().spriteName = MainScript.GetDataBase.GetSkill(node.m_nRivalMoveID[i]).m_strIcon;
                }
            }
            else
            {
                int j = i % node.m_nRivalMoveID.Length;
                if (MainScript.GetDataBase.GetSkill(node.m_nRivalMoveID[j]) == null)
                {
                    log.Error("找不到该技能" + j);
                    continue;
                }
                m_BattleLeftSkill[i].GetComponent<UISprite>().spriteName = MainScript.GetDataBase.GetSkill(node.m_nRivalMoveID[j]).m_strIcon;
            }

        }

        //设置对手的头像
        string rivalIcon = String.Empty;
        // Players always get one HP layer; a monster rival uses its template's tier count.
        int hpTier = 1;
        if (node.m_sRivalType == 1)
        {
            log.Debug("对手为怪物,ID是   :   " + node.m_nRivalID);
            BaseMonsterTemplate monster = MainScript.GetDataBase.monster[node.m_nRivalID];
            rivalIcon = monster.m_strHead;
            hpTier = monster.m_nHptier;

        }
        else
        {
            log.Debug("对手是玩家,职业为:" + node.m_sRivalJob);
            // The rival job is 1-based, so it is shifted by one to index m_RoleInfo.
            GameRoleInfoHandle.Player rival = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_RoleInfo[node.m_sRivalJob - 1];
            rivalIcon = rival.m_Icon;
        }

        // Builds m_BattlePanelBlood, which every later MpHpChange reads. hpTier must be at least
        // 1.
        SetBattlePanelBlood(hpTier);

        m_Transform.FindChild("B_TopLift/BattlePanelHead_0").GetComponent<UISprite>().spriteName = rivalIcon;
        // When the atlas has the sprite, the head is resized to the sprite's inner rectangle.
        if (m_Transform.FindChild("B_TopLift/BattlePanelHead_0").GetComponent<UISprite>().GetAtlasSprite() != null)
        {
            Rect rect = m_Transform.FindChild("B_TopLift/BattlePanelHead_0").GetComponent<UISprite>().GetAtlasSprite().inner;
            m_Transform.FindChild("B_TopLift/BattlePanelHead_0").localScale = new Vector3(rect.width, rect.height, 1);
        }
        //设置对手的等级
        m_Transform.FindChild("B_TopLift/BattlePanel_0_lv").GetComponent<UILabel>().text = "Lv." + node.m_sRivalLevel;

        //初始化招式
        log.Debug("自己的招式数量:" + node.m_nMoveID.Length);
        // Same fill-and-wrap rule as the rival row, applied to the player's own moves.
        for (int i = 0; i < 5; i++)
        {
            if (node.m_nMoveID.Length == 0)
            {
                m_BattleRightSkill[i].GetComponent<UISprite>().spriteName = "icon_catt";
                continue;
            }

            if (i <= node.m_nMoveID.Length - 1)
            {
                Debug.Log("node.m_nMoveID[i]:" + node.m_nMoveID[i]);
                if (MainScript.GetDataBase.GetSkill(node.m_nMoveID[i]) == null) continue;
                m_BattleRightSkill[i].GetComponent<UISprite>().spriteName = MainScript.GetDataBase.GetSkill(node.m_nMoveID[i]).m_strIcon;
            }
            else
            {
                int j = i % node.m_nMoveID.Length;
                if (MainScript.GetDataBase.GetSkill(node.m_nMoveID[j]) == null)
                {
                    log.Error("找不到该技能");
                    continue;
                }
                m_BattleRightSkill[i].GetComponent<UISprite>().spriteName = MainScript.GetDataBase.GetSkill(node.m_nMoveID[j]).m_strIcon;
            }
        }

        //设置自己的头像,及等级
        int job = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.sProfession;
        GameRoleInfoHandle.Player role;
        // In Tianti battles the player's head comes from the job in the battle node instead of the
        // role's profession.
        if (Tianti_UITiantiHandle.instance.isTianti || Tianti_UITiantiHandle.instance.isTiantiBattle)
        {
            role = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_RoleInfo[node.m_sJob - 1];
        }
        else
        {
            role = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().m_RoleInfo[job - 1];
        }


        Debug.Log("role1.m_Icon:" + role.m_Icon);
        m_Transform.FindChild("B_TopRight/BattlePanelHead_1").GetComponent<UISprite>().spriteName = role.m_Icon;
        m_Transform.FindChild("B_TopRight/BattlePanelHead_1").GetComponent<UISprite>().MakePixelPerfect();
        m_Transform.FindChild("B_TopRight/BattlePanel_1_lv").GetComponent<UILabel>().text = "Lv." + node.m_sLevel;


        //0初始化的,1第一回合,2第二回合,3第三回合,4战斗结束
        BattleComeFormType type = MainScript.GetAnchor.GetComponent<BattleHandle>().m_BattleComeFormType;

        // The bottom-right button group is shown only when the node's m_bShowBtn is nonzero.
        if (m_Transform.FindChild("B_ButtomRight"))
        {
            //九重天目前不能使用vip战斗
            m_Transform.FindChild("B_ButtomRight").gameObject.SetActive(node.m_bShowBtn == 0 ? false : true);
        }


        // The EndBattle collider starts disabled. SetSkipButtonEnable turns it back on when the
        // 10-second countdown ends.
        EnableFastBattleBtn(false);

    }

    /// <summary>
    /// 控制战斗界面中的一键战斗按钮的点击开关。
    /// </summary>
    public void EnableFastBattleBtn(bool bEnable)
    {
        // Does nothing before Start has set m_Transform.
        if (m_Transform != null)
        {
            m_Transform.transform.FindChild("B_ButtomRight/EndBattle").GetComponent<BoxCollider>().enabled = bEnable;
        }
    }

    /// <summary>
    /// buff相关  清除buff的icon
    /// </summary>
    public void CreanBuffLogo()
    {
        // Hides all eight buff slots on both sides.
        foreach (Transform t in m_PlayBuff)
        {
            t.gameObject.SetActive(false);
        }
        foreach (Transform t in m_OtherBuff)
        {
            t.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// buff相关 更新buff的icon
    /// </summary>
    /// <param name="playBuff"></param>
    /// <param name="otherBuff"></param>
    public void UpdateBuffLogo(int[] playBuff, int[] otherBuff, float time = 0)
    {

        // The update runs after the given delay, on a coroutine.
        StartCoroutine(UpdateBuffLogoCoroutine(playBuff, otherBuff, time));

    }

    IEnumerator UpdateBuffLogoCoroutine(int[] playBuff, int[] otherBuff, float time)
    {

        yield return new WaitForSeconds(time);

        // Slots fill in order, skipping ids missing from the buff table and buffs whose icon is
        // "0". Only the first four entries are examined. For example, entries {a, b(icon "0"), c,
        // d, e} show a, c and d; e is never reached and slot 3 is hidden.
        int playBufflen = playBuff.Length;
        // This local count hides the combo field of the same name.
        int count = 0;
        for (int i = 0; i < playBufflen; i++)
        {
            if (i >= 4)
            {
                break;
            }
            int buffId = playBuff[i];
            if (!MainScript.GetDataBase.buff.ContainsKey(buffId))
            {
                log.Error("找不到BUFF配置信息" + buffId);
                continue;
            }
            BaseBuffTemplate Buff = MainScript.GetDataBase.buff[buffId];
            if (Buff.m_strIcon.Equals("0")) continue;
            m_PlayBuff[count].active = true;
            m_PlayBuff[count].GetComponent<UISprite>().spriteName = Buff.m_strIcon;
            count++;
        }
        // Hides every slot after the last one filled, so no icon from the previous update remains.
        if (count < 4)
        {
            for (int i = count; i < 4; i++)
            {
                m_PlayBuff[i].active = false;
            }
        }


        // Same rules as above, applied to the rival's buffs.
        int otherBufflen = otherBuff.Length;
        count = 0;
        for (int i = 0; i < otherBufflen; i++)
        {
            if (i >= 4)
            {
                break;
            }
            int buffId = otherBuff[i];
            if (!MainScript.GetDataBase.buff.ContainsKey(buffId))
            {
                log.Error("找不到BUFF配置信息" + buffId);
                continue;
            }
            BaseBuffTemplate Buff = MainScript.GetDataBase.buff[buffId];
            if (Buff.m_strIcon.Equals("0")) continue;
            m_OtherBuff[count].active = true;
            m_OtherBuff[count].GetComponent<UISprite>().spriteName = Buff.m_strIcon;
            count++;
        }
        if (count < 4)
        {
            for (int i = count; i < 4; i++)
            {
                m_OtherBuff[i].active = false;
            }
        }

    }

    //血条
    private void SetBattlePanelBlood(int layer)
    {
        // Builds `layer` bars. The existing scene bar becomes the last index and clones fill the
        // lower indices. With layer 3: clone 0 gets z +30, sprite egy_03 and depth 5; clone 1 gets
        // z +20, sprite egy_02 and depth 6; index 2 keeps the scene bar's own settings.
        m_bloodValue = null;
        m_bloodValue = new float[layer];
        m_BattlePanelBlood = null;
        m_BattlePanelBlood = new GameObject[layer];

        // Renames the scene bar so that each layer has a name ending in its index.
        m_BattlePanelBlood[layer - 1] = m_Transform.transform.FindChild("B_TopLift/B_L_BattlePanelBlood").gameObject;
        m_BattlePanelBlood[layer - 1].name = "B_L_BattlePanelBlood" + (layer - 1);

        for (int i = 0; i < layer - 1; i++)
        {
            if (i == layer - 1) continue;
            m_BattlePanelBlood[i] = UnityEngine.Object.Instantiate(m_BattlePanelBlood[layer - 1]) as GameObject;
            // Clones are parented beside the scene bar and copy its scale, so only z, sprite and
            // depth differ.
            m_BattlePanelBlood[i].transform.parent = m_BattlePanelBlood[layer - 1].transform.parent;
            m_BattlePanelBlood[i].transform.localScale = m_BattlePanelBlood[layer - 1].transform.localScale;
            m_BattlePanelBlood[i].transform.localPosition = m_BattlePanelBlood[layer - 1].transform.localPosition + new Vector3(0, 0, 10 * (layer - i));

            m_BattlePanelBlood[i].GetComponent<UIFilledSprite>().spriteName = "egy_0" + (layer - i);
            m_BattlePanelBlood[i].GetComponent<UIFilledSprite>().depth = (9 - layer - 1 + i);
            m_BattlePanelBlood[i].name = "B_L_BattlePanelBlood" + i;
        }

    }

    /// <summary>
    /// Each of the four bars in an MpHpChange call reports here exactly once, either directly or
    /// when its animation ends. The fourth report clears the busy flag and replays the oldest
    /// queued update.
    /// </summary>
    public void MpHpCount()
    {
        mpHpCount++;
        if (mpHpCount >= 4)
        {
            mpHpCount = 0;
            HpMpChangeFlag = false;
            if (hpMpChangeQueue.Count > 0)
            {
                HpMpChange hpMpChange = (HpMpChange)hpMpChangeQueue.Dequeue();
                MpHpChange(hpMpChange.nPlayCurHpValue, hpMpChange.nCurPlayMpValue, hpMpChange.nCurOtherHpValue, hpMpChange.nCurOtherMpValue, hpMpChange.round, 0);
            }
        }
    }

    /// <summary>
    /// 血量改变 与魔法值改变   -1表示不改变
    /// </summary>
    /// <param name="nPlayCurHpValue"></param>
    /// <param name="nCurPlayMpValue"></param>
    /// <param name="nCurOtherHpValue"></param>
    /// <param name="nCurOtherMpValue"></param>
    public void MpHpChange(float nPlayCurHpValue, float nCurPlayMpValue, float nCurOtherHpValue, float nCurOtherMpValue, int round, float time, bool bFast = false)
    {

        // While a previous update is still animating, the values are stored and the call returns.
        // The time and bFast arguments of this call are not kept.
        if (HpMpChangeFlag)
        {
            HpMpChange hpMpChange = new HpMpChange();

            hpMpChange.nPlayCurHpValue = nPlayCurHpValue;
            hpMpChange.nCurPlayMpValue = nCurPlayMpValue;
            hpMpChange.nCurOtherHpValue = nCurOtherHpValue;
            hpMpChange.nCurOtherMpValue = nCurOtherMpValue;
            hpMpChange.round = round;

            hpMpChangeQueue.Enqueue(hpMpChange);
            log.Error("+++++++++++++++++++++++++++++++++++++++++正在掉血");
            return;
        }
        // From here, each of the four branches below must lead to one MpHpCount call. If any
        // branch did not, the flag would stay set and queued updates would never run. A value of
        // -1 means "leave this bar alone" and is counted at once.
        HpMpChangeFlag = true;

        if (!nCurOtherHpValue.Equals(-1f))
        {
            // The rival HP goes through the layered path when the rival has more than one HP tier.
            int layer = m_BattlePanelBlood.Length;

            if (layer == 1)
            {
                StartCoroutine(SetTextureEffet_Article(m_BattlePanelBlood[0].GetComponent<UIFilledSprite>(), nCurOtherHpValue, time, bFast));
            }
            else if (layer > 1)
            {
                // Splits the HP fraction into one chunk per layer; GetFloatPercent shows a worked
                // split.
                float[] value = GetFloatPercent(nCurOtherHpValue, layer);
                float percent = 1.0f / layer;
                bool bAdd = false;

                float eachTime = m_articleTime / value.Length;
                // Direction is chosen against the last shown value: a rise refills layers
                // bottom-up, a drop drains them top-down. An unchanged value skips the animation
                // but still reports to MpHpCount.
                if (!m_preBlood.Equals(nCurOtherHpValue))
                {
                    bAdd = nCurOtherHpValue > m_preBlood ? true : false;
                    m_preBlood = nCurOtherHpValue;
                    StartCoroutine(SetTextureEffect_Loop(value, percent, m_BattlePanelBlood, time, eachTime, bAdd));
                }
                else
                {
                    MpHpCount();
                }
            }
        }
        else
        {
            MpHpCount();
        }

        // Each remaining bar is animated on its own coroutine, and each coroutine ends with one
        // MpHpCount call.
        if (!nCurOtherMpValue.Equals(-1f))
        {
            StartCoroutine(SetTextureEffet_Article(m_Transform.FindChild("B_TopLift/B_L_BattlePanelmagic").GetComponent<UIFilledSprite>(), nCurOtherMpValue, time, bFast));
        }
        else
        {
            MpHpCount();
        }

        if (!nPlayCurHpValue.Equals(-1f))
        {
            StartCoroutine(SetTextureEffet_Article(m_Transform.FindChild("B_TopRight/B_R_BattlePanelBlood").GetComponent<UIFilledSprite>(), nPlayCurHpValue, time, bFast));
        }
        else
        {
            MpHpCount();
        }

        if (!nCurPlayMpValue.Equals(-1f))
        {
            StartCoroutine(SetTextureEffet_Article(m_Transform.FindChild("B_TopRight/B_R_BattlePanelmagic").GetComponent<UIFilledSprite>(), nCurPlayMpValue, time, bFast));
        }
        else
        {
            MpHpCount();
        }
    }

    /// <summary>
    /// 快速胜利，动态血条
    /// </summary>
    /// <param name="isWin"></param>
    public void ClearHpEnd(bool isWin)
    {
        log.Error("确保血量扣完");
        // Sets the fill to empty at once, without animation, and leaves the busy flag and queue
        // alone. A win empties every rival layer; a loss empties the player's HP bar.
        UIFilledSprite playerHpBlood = m_Transform.transform.FindChild("B_TopRight/B_R_BattlePanelBlood").GetComponent<UIFilledSprite>();
        if (isWin)
        {
            for (int i = 0; i < m_BattlePanelBlood.Length; i++)
            {
                UIFilledSprite tempSprite = m_BattlePanelBlood[i].GetComponent<UIFilledSprite>();
                tempSprite.fillAmount = 0;
            }
        }
        else
        {
            playerHpBlood.fillAmount = 0;
        }
    }

    /// <summary>
    /// Clears the busy flag after a fixed wait, without counting reports, then replays the oldest
    /// queued update.
    /// </summary>
    IEnumerator waitHpMpChange(float time)
    {
        yield return new WaitForSeconds(time);
        HpMpChangeFlag = false;
        if (hpMpChangeQueue.Count > 0)
        {
            HpMpChange hpMpChange = (HpMpChange)hpMpChangeQueue.Dequeue();
            MpHpChange(hpMpChange.nPlayCurHpValue, hpMpChange.nCurPlayMpValue, hpMpChange.nCurOtherHpValue, hpMpChange.nCurOtherMpValue, hpMpChange.round, 0);
        }
    }

    /// <summary>
    /// 比分算法
    /// </summary>
    /// <param name="value"></param>
    /// <param name="num"></param>
    /// <param name="all"></param>
    /// <returns></returns>
    private float[] GetFloatPercent(float value, int num, float all = 1.0f)
    {
        // Splits value (0..all) into num equal chunks, the highest index holding the lowest chunk.
        // Example: value 0.5 and num 3 give percent 0.333. i=0 gives 0.5-0.667 < 0, so 0; i=1
        // gives 0.167; i=2 gives 0.5, capped to 0.333. The result is {0, 0.167, 0.333}. num 0
        // returns an empty array.
        float[] nPercentArrays = new float[num];
        if (num == 0)
            return nPercentArrays;
        float percent = all / num;

        for (int i = 0; i < num; i++)
        {

            float newValue = value - (num - i - 1) * percent;
            if (newValue <= 0)
            {
                nPercentArrays[i] = 0;
            }
            else if (newValue > 0 && newValue < percent)
            {
                nPercentArrays[i] = newValue;
            }
            else if (newValue >= percent)
            {
                nPercentArrays[i] = percent;
            }

        }

        return nPercentArrays;
    }


    /// <summary>
    /// 当前回合
    /// </summary>
    /// <param name="nRound"></param>
    public void SetRound(int nRound)
    {
        Debug.Log("nRound:" + nRound);
        // Round 12 gives noround_01 for the tens digit and noround_02 for the ones. From round 100
        // on, the tens name gets two digits (123 gives noround_012).
        m_BattleRound[1].GetComponent<UISprite>().spriteName = "noround_0" + nRound / 10;
        m_BattleRound[0].GetComponent<UISprite>().spriteName = "noround_0" + nRound % 10;
    }


    IEnumerator SetTextureEffet_Article(UIFilledSprite sprite, float endValue, float nTime = 0.0f, bool bFast = false)
    {
        // A change under 0.001 counts as already done. Every exit below calls MpHpCount once,
        // which MpHpChange relies on.
        float pin = sprite.fillAmount - endValue;
        if (Mathf.Abs(pin) < 0.001f)
        {
            MpHpCount();
            yield break;
        }

        // Fast mode sets the value at once and skips the delay.
        if (bFast)
        {
            sprite.fillAmount = endValue;
            MpHpCount();
            yield break;
        }
        yield return new WaitForSeconds(nTime);

        // Moves in 20 equal steps, one per frame. From 1.0 to 0.4 each step is 0.03. The last step
        // snaps to endValue so that float drift cannot leave a gap.
        float amount = (sprite.fillAmount - endValue) / 20;

        for (int i = 0; i < 20; i++)
        {
            sprite.fillAmount -= amount;
            if (i == 19)
            {
                sprite.fillAmount = endValue;
            }
            yield return null;
        }
        MpHpCount();
    }

    /// <summary>
    /// Used for one layer of a draining multi-layer bar. It makes no MpHpCount call;
    /// SetTextureEffect_Loop reports once for all layers. An empty layer is left untouched.
    /// </summary>
    IEnumerator SetTextureEffet_Article2(UIFilledSprite sprite, float endValue, float nTime = 0.0f, bool bFast = false)
    {

        if (sprite.fillAmount == 0)
        {
            log.Error("血条已经为空");
            yield break;
        }

        if (bFast)
        {
            sprite.fillAmount = endValue;
            yield break;
        }

        yield return new WaitForSeconds(nTime);

        // The gap is measured after the delay, so changes made during the wait are taken into
        // account.
        float pin = sprite.fillAmount - endValue;
        if (Mathf.Abs(pin) < 0.001f)
        {
            yield break;
        }

        float amount = (sprite.fillAmount - endValue) / 20;

        for (int i = 0; i < 20; i++)
        {
            sprite.fillAmount -= amount;
            if (i == 19)
            {
                sprite.fillAmount = endValue;
            }
            yield return null;
        }
    }


    /// <summary>
    /// Refills one layer toward m_bloodValue[m_curBloodCount] in 20 frames without a final snap.
    /// That index is read once, when the coroutine starts.
    /// </summary>
    IEnumerator SetTextureEffet_Sub(UIFilledSprite sprite)//total
    {
        float endValue = m_bloodValue[m_curBloodCount];

        float amount = (sprite.fillAmount - endValue) / 20;

        for (int i = 0; i < 20; i++)
        {
            sprite.fillAmount -= amount;
            yield return null;
        }
    }

    IEnumerator SetTextureEffect_Loop(float[] value, float percent, GameObject[] bloodPanel, float time, float eachTime, bool bAdd)
    {
        // value comes from GetFloatPercent, and value[i] / percent turns a chunk into a 0..1 fill.
        // value[i] belongs to bloodPanel[len-i-1]. Continuing the 0.5-of-3 example: bloodPanel[2]
        // gets 0, bloodPanel[1] gets 0.5, and bloodPanel[0] gets 1.
        yield return new WaitForSeconds(time);

        int len = value.Length;
        int count = 0;
        if (!bAdd)
        {
            // Stops any running refill, which was started by name below, so it does not fight the
            // drain.
            StopCoroutine("SetTextureEffet_Sub");
            for (int i = 0; i < len; i++)
            {
                float part = value[i] / percent;
                // Drains layers one after another from the top index down, skipping layers already
                // within 0.005 of their target.
                if (Mathf.Abs(bloodPanel[len - i - 1].GetComponent<UIFilledSprite>().fillAmount - part) >= 0.005f)
                {
                    count++;
                    yield return StartCoroutine(SetTextureEffet_Article2(bloodPanel[len - i - 1].GetComponent<UIFilledSprite>(), part));
                }

            }
        }
        else
        {
            for (int i = 0; i < len; i++)
            {
                // Refills from index 0 upward and stops at the first layer whose target is 0.
                // m_curBloodCount must be set before SetTextureEffet_Sub starts, because that is
                // when it reads the index.
                m_bloodValue[i] = value[len - i - 1] / percent;
                m_curBloodCount = i;
                if (m_bloodValue[i].Equals(0f)) break;
                Debug.LogWarning("m_curBloodCount:" + m_curBloodCount + " m_bloodValue[i]:" + m_bloodValue[i]);
                // Started by name so that the drain branch can cancel it with StopCoroutine.
                yield return StartCoroutine("SetTextureEffet_Sub", bloodPanel[i].GetComponent<UIFilledSprite>());

            }
        }
        // The single completion report for the layered rival HP bar, made after all its layers
        // finish.
        MpHpCount();
    }

    /// <summary>
    /// 第一张位移动画
    /// </summary>
    /// <param name="t"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Transform Set_Skill_1_Effect(Transform t, Vector3[] pos)
    {

        // Tween components are added on first use and reused afterwards.
        TweenPosition tp = t.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = t.gameObject.AddComponent<TweenPosition>();
        }
        // The outgoing icon slides from its rest point pos[1] to pos[0] over 0.5s, fades from 1 to
        // 0 over 1s and grows from m_Scale[0] to m_Scale[1].
        SetTweenPosition(true, tp, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.5f, pos[1], pos[0]);

        TweenAlpha ta = t.GetComponent<TweenAlpha>();
        if (ta == null)
        {
            ta = t.gameObject.AddComponent<TweenAlpha>();
        }
        SetTweenAlpha(true, ta, UITweener.Method.Linear, UITweener.Style.Once, 0, 1f, 1, 0);

        TweenScale ts = t.GetComponent<TweenScale>();
        if (ts == null)
        {
            ts = t.gameObject.AddComponent<TweenScale>();
        }
        SetTweenScale(true, ts, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.5f, m_Scale[0], m_Scale[1]);

        // After the fade, the icon is reset and parked at pos[5] so it can serve as the new last
        // slot.
        StartCoroutine(InitTransformAlpha(tp, ta, ts, pos));
        return t;
    }

    /// <summary>
    /// 第二，三，四，五张位置动画
    /// </summary>
    /// <param name="t"></param>
    /// <param name="curPos"></param>
    /// <param name="pos"></param>
    /// <returns></returns>
    private Transform Set_Skill_2_Effect(Transform t, int curPos, Vector3[] pos)
    {

        TweenPosition tp = t.GetComponent<TweenPosition>();
        if (tp == null)
        {
            tp = t.gameObject.AddComponent<TweenPosition>();
        }
        // The icon in slot curPos-1 rests at pos[curPos] and slides one step toward the exit, to
        // pos[curPos-1].
        SetTweenPosition(true, tp, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.5f, pos[curPos], pos[curPos - 1]);
        return t;
    }


    private void SetTweenPosition(bool enable, TweenPosition tp, UITweener.Method method, UITweener.Style style, float delay, float duration, Vector3 from, Vector3 to)
    {
        // Reset is called before the new settings, so each call replays the tween from its start.
        tp.enabled = enable;
        tp.Reset();
        tp.method = method;
        tp.style = style;
        tp.delay = delay;
        tp.duration = duration;
        tp.from = from;
        tp.to = to;
    }

    private void SetTweenAlpha(bool enable, TweenAlpha ta, UITweener.Method method, UITweener.Style style, float delay, float duration, float from, float to)
    {
        // Unlike SetTweenPosition, the alpha and scale helpers turn the tween on whatever enable
        // is passed.
        ta.enabled = true;
        ta.Reset();
        ta.method = method;
        ta.style = style;
        ta.delay = delay;
        ta.duration = duration;
        ta.from = from;
        ta.to = to;
    }

    private void SetTweenScale(bool enable, TweenScale scale, UITweener.Method method, UITweener.Style style, float delay, float duration, Vector3 from, Vector3 to)
    {
        scale.enabled = true;
        scale.Reset();
        scale.method = method;
        scale.style = style;
        scale.delay = delay;
        scale.duration = duration;
        scale.from = from;
        scale.to = to;
    }

    private Transform[] ConversionSequence(Transform[] nTransfrom)
    {
        // Rotates left by one: {a,b,c,d,e} becomes {b,c,d,e,a}, so the icon that just left becomes
        // the last slot. Returns a new array and expects at least one element.
        Transform[] r = new Transform[nTransfrom.Length];
        r[nTransfrom.Length - 1] = nTransfrom[0];
        for (int i = 0; i < nTransfrom.Length - 1; i++)
        {
            r[i] = nTransfrom[i + 1];
        }
        return r;
    }


    //招式初始化话
    IEnumerator InitTransformAlpha(TweenPosition tp, TweenAlpha ta, TweenScale ts, Vector3[] pos)
    {
        // Waits out the 1s fade, then in 0.1s moves the icon to pos[5] with full alpha and base
        // scale.
        yield return new WaitForSeconds(1);
        SetTweenPosition(true, tp, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.1f, pos[5], pos[5]);
        SetTweenAlpha(true, ta, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.1f, 1, 1);
        SetTweenScale(true, ts, UITweener.Method.Linear, UITweener.Style.Once, 0, 0.1f, m_Scale[0], m_Scale[0]);

    }
    /// <summary>
    /// tempSkill refers to the field array itself, so the icons are animated in place before the
    /// array is replaced below.
    /// </summary>
    IEnumerator StartUIEFFECT(RightandLeft type, Vector3[] pos, int nRound, int m_nUserSkill)
    {
        Transform[] tempSkill = m_BattleLeftSkill;
        switch (type)
        {
            case RightandLeft.left:
                tempSkill = m_BattleLeftSkill;
                break;
            case RightandLeft.right:
                tempSkill = m_BattleRightSkill;
                break;
        }

        // Icons start 0.1s apart from front to back, then 1s is allowed for all tweens to finish.
        tempSkill[0] = Set_Skill_1_Effect(tempSkill[0], pos);
        yield return new WaitForSeconds(0.1f);
        tempSkill[1] = Set_Skill_2_Effect(tempSkill[1], 2, pos);
        yield return new WaitForSeconds(0.1f);
        tempSkill[2] = Set_Skill_2_Effect(tempSkill[2], 3, pos);
        yield return new WaitForSeconds(0.1f);
        tempSkill[3] = Set_Skill_2_Effect(tempSkill[3], 4, pos);
        yield return new WaitForSeconds(0.1f);
        tempSkill[4] = Set_Skill_2_Effect(tempSkill[4], 5, pos);
        yield return new WaitForSeconds(1);

        switch (type)
        {
            case RightandLeft.right:
                // Only after the rotation is index 4 the parked icon, which SetSkillTexture fills
                // with the next move.
                m_BattleRightSkill = ConversionSequence(tempSkill);
                SetSkillTexture(m_BattleRightSkill, type, nRound, m_nUserSkill);
                break;
            case RightandLeft.left:
                m_BattleLeftSkill = ConversionSequence(tempSkill);
                SetSkillTexture(m_BattleLeftSkill, type, nRound, m_nUserSkill);
                break;
        }

    }

    /// <summary>
    /// 回合ui效果
    /// </summary>
    /// <param name="type"></param>
    /// <param name="nRound"></param>
    public void RoundUIEffect(int id, RightandLeft type, int nRound)
    {
        switch (type)
        {
            case RightandLeft.left:
                // The left side uses m_LeftPos and the right side m_RightPos.
                StartCoroutine(StartUIEFFECT(type, m_LeftPos, nRound, id));
                break;
            case RightandLeft.right:
                StartCoroutine(StartUIEFFECT(type, m_RightPos, nRound, id));
                break;
        }

    }

    //战斗中的ui响应
    #region 战斗ui的视图响应
    /// <summary>
    /// Partner CD初始化
    /// </summary>
    /// <param name="partnerID"></param>
    public void PartnerInit(int partnerID = 0)
    {
        // Id 0 is ignored. Otherwise the slot whose partner id matches is shown with a full
        // cooldown overlay and added to m_partnerCD once.
        if (partnerID == 0) return;

        int id = 0;
        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        for (int i = 0; i < node.m_nPartnerID.Length; i++)
        {
            if (node.m_nPartnerID[i] == partnerID)
            {
                id = i;
                UISprite cd = m_BattlePartnerCD[id].GetComponent<UISprite>();
                cd.enabled = true;
                cd.fillAmount = 1;
                if (!m_partnerCD.Contains(id))
                {
                    m_partnerCD.Add(id);
                }

                break;
            }
        }

        // The selection frame is moved away whether or not the id was found.
        HideChoosePartnerIcon();
    }



    /// <summary>
    /// 隐藏选择伙伴图标
    /// </summary>
    public void HideChoosePartnerIcon()
    {
        if (transform.FindChild("B_MiddleRight/ChooseParnter") != null)
        {
            // Parks the selection frame off screen.
            transform.FindChild("B_MiddleRight/ChooseParnter").localPosition = new Vector3(-1000, 0, -200);
        }
    }

    /// <summary>
    /// Slots whose cooldown is running, each at most once. UpdatePartnerCD removes a slot when its
    /// cooldown ends.
    /// </summary>
    public List<int> m_partnerCD = new List<int>();
    /// <summary>
    /// 刷新Partner CD控制
    /// </summary>
    public void UpdatePartnerCD()
    {
        for (int i = 0; i < m_partnerCD.Count; i++)
        {
            // Counts down once per call; the overlay shows curCD / roundcd. With roundcd 3 the
            // fill goes 0.667, then 0.333, then the overlay hides and the partner is ready again.
            m_CPartnerCDInfo[m_partnerCD[i]].curCD--;
            UISprite cd = m_BattlePartnerCD[m_partnerCD[i]].GetComponent<UISprite>();
            cd.fillAmount = (m_CPartnerCDInfo[m_partnerCD[i]].curCD) * 1.0f / m_CPartnerCDInfo[m_partnerCD[i]].roundcd;
            if (m_CPartnerCDInfo[m_partnerCD[i]].curCD <= 0)
            {
                cd.enabled = false;
                // Resetting to roundcd marks the partner ready again; Click_Partner checks for
                // exactly this.
                m_CPartnerCDInfo[m_partnerCD[i]].curCD = m_CPartnerCDInfo[m_partnerCD[i]].roundcd;
                PartnerStateControl.SetState(m_partnerCD[i], PartnerStateControl.PartnerState.IDLE);//伙伴设置为IDLE
                m_partnerCD.Remove(m_partnerCD[i]);
                // Steps back after the removal, so the element that moved into slot i is not
                // skipped.
                i--;
            }
            else
            {
                cd.enabled = true;
            }


        }
    }

    /// <summary>
    /// 选择伙伴
    /// </summary>
    /// <param name="count">第几位</param>
    public void Click_Partner(int count)
    {
        // In either tutorial battle a guide step runs instead of choosing a partner.
        if (BattleTrain.bTrainBattle1 && MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() != null)
        {//新手引导不可选择伙伴
            MainScript.GetAnchor.GetComponent<BattleTrain>().PartnerGuideYang();
            return;
        }

        if (BattleTrain.bTrainBattle2 && MainScript.GetAnchor.GetComponent<UIGameNoviceGuide>() != null)
        {//新手引导不可选择伙伴
            MainScript.GetAnchor.GetComponent<BattleTrain>().PartnerGuideHuang();
            return;
        }
        Debug.LogWarning(m_nChoosePartnerCount + "count:" + count);
        if (m_CPartnerCDInfo == null)
        {
            log.Error("m_CParnterCDInfo== null");
            return;
        }
        if (m_CPartnerCDInfo.Length <= 0)
        {
            log.Error("m_CParnterCDInfo.Length <= 0");
            return;
        }
        // PartnerStateControl decides whether this slot can be clicked now.
        if (!PartnerStateControl.IsClickValid(count))
        {
            return;
        }
        // The wait and progress bar start before the cooldown check below, so they also start for
        // a partner that is still cooling down.
        PartnerStateControl.SetState(count, PartnerStateControl.PartnerState.WAIT2FIGHT);//伙伴点击后是wait to fight 状态
        //注意 wait2fight状态不会自动归IDLE  不论是是在本回合出战还是不出战 因为cd不会重置，自己的最后状态不会被覆盖
        StartCoroutine(PartnerStateControl.Wait2FightProgress(count));//进度条



        // Only a ready partner is recorded, framed and sent to the server.
        if (m_CPartnerCDInfo[count].curCD >= m_CPartnerCDInfo[count].roundcd)
        {
            m_nChoosePartnerCount = count;
            // The slot's world position is turned into B_MiddleRight local space, and z -200
            // places the frame in front.
            transform.FindChild("B_MiddleRight/ChooseParnter").localPosition = transform.FindChild("B_MiddleRight").InverseTransformPoint(m_BattlePartnerCD[count].position) + new Vector3(0, 0, -200);

            Battle_Partner_Event(m_nChoosePartnerCount);

        }
        else
        {
            Debug.LogWarning("===========CD中:" + m_CPartnerCDInfo[count].curCD + "总CD：" + m_CPartnerCDInfo[count].roundcd);

        }
    }

    /// <summary>
    /// 伙伴自动设置
    /// </summary>
    public void partnerAutoContorl()
    {
        // Toggles auto-partner mode. True means auto on, partner heads collapsed and
        // PartnerAuto(0); false means heads shown and PartnerAuto(1).
        bool isShow = MainScript.GetAnchor.GetComponent<BattleHandle>().partnerAutoFlag;
        isShow = !isShow;
        MainScript.GetAnchor.GetComponent<BattleHandle>().partnerAutoFlag = isShow;


        // State labels are hidden before the heads collapse; when the heads come back, the labels
        // are shown only after the flex starts.
        if (isShow)
        {
            //状态提示层翻转前先hide
            PartnerStateControl.HideStateUI(!isShow);

        }
        PartnerFlex(isShow);



        if (!isShow)
        {
            PartnerStateControl.HideStateUI(!isShow);
        }

        int partnerOpen = 0;
        partnerOpen = isShow ? 0 : 1;
        MainScript.GetAnchor.GetComponent<BattleHandle>().PartnerAuto(partnerOpen);
        //自动回合时把选中框放到900
        HideChoosePartnerIcon();
    }
    /// <param name="ifHide">是否要隐藏</param>
    public void PartnerFlex(bool ifHide)
    {
        // ifHide plays the partner tweens forward, collapsing the heads; false plays them in
        // reverse.
        string isShowBtnTxt = ifHide ? "txt_03" : "txt_02";
        transform.FindChild("B_TopRight/autoTipe").GetComponent<UISprite>().spriteName = isShowBtnTxt;
        TweenPosition[] tps = transform.FindChild("B_MiddleRight/Parnter").GetComponentsInChildren<TweenPosition>();
        for (int i = 0; i < tps.Length; i++)
        {
            tps[i].method = UITweener.Method.EaseIn;
            tps[i].duration = 0.3f;
            tps[i].Play(ifHide);
        }
        TweenRotation tpsR = transform.FindChild("B_TopRight/partnerAuto").GetComponent<TweenRotation>();
        tpsR.Play(ifHide);
    }

    ///get伙伴
    public void HidePartnerHead()
    {
        // Sets the collapsed layout directly, without tweens: all five heads go to y 278.5, the
        // toggle is turned to 90 degrees and the label set to txt_03, and auto mode is reported as
        // on.
        Transform t = transform.FindChild("B_MiddleRight/Parnter");
        for (int i = 0; i < 5; i++)
        {
            t.FindChild("PartnerItem" + i).localPosition = new Vector3(0f, 278.5f, 0f);
        }
        transform.FindChild("B_TopRight/partnerAuto").localRotation = Quaternion.Euler(new Vector3(0, 0, 90));
        MainScript.GetAnchor.GetComponent<BattleHandle>().PartnerAuto(0);
        transform.FindChild("B_TopRight/autoTipe").GetComponent<UISprite>().spriteName = "txt_03";
    }

    /// <summary>
    /// 隐藏伙伴自动开关
    /// </summary>
    public void HidePartnerAutoLabel()
    {
        // Hides the auto-partner label and toggle; Start uses this when the battle has no
        // partners.
        Transform B_TopRight = transform.FindChild("B_TopRight");
        B_TopRight.FindChild("autoTipe").gameObject.SetActive(false);
        B_TopRight.FindChild("partnerAuto").gameObject.SetActive(false);
    }
    //战斗中的ui响应
    #endregion

    #region 主界面与伙伴ui响应

    /// <summary>
    /// 战斗界面 点击伙伴
    /// </summary>
    private void Battle_Partner_Event(int count)
    {
        // The message carries one int, the partner id in the chosen slot, written between
        // BeginWrite and EndWrite before sending.
        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        MainScript.m_GameSocket.m_SendCache.BeginWrite
                (MainScript.m_GameSocket.GetByteLenght(1), 20,
                6);

        MainScript.m_GameSocket.m_SendCache.WriteInt(node.m_nPartnerID[count]);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();

    }




    #endregion



    /// <summary>
    /// 设置血条特效
    /// </summary>
    public void SetPanentTexture()
    {
        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        int[] num = node.m_nPartnerID;
        log.Debug("伙伴数量:" + num.Length);
        Transform PartnerPanel = m_Transform.FindChild("B_MiddleRight/Parnter");
        // Always handles five slots. Slots with a partner get sprite, collider and background
        // turned on; empty slots have them off. The state label is hidden in both cases.
        for (int i = 0; i < 5; i++)
        {
            Transform partner = PartnerPanel.FindChild("PartnerItem" + i);
            if (i < num.Length)
            {
                // Partner templates are looked up by the ids from the battle node.
                BasePartnerTemplate partnerTemplate = MainScript.GetDataBase.partner[num[i]];
                partner.FindChild("PartnerPartner" + i).GetComponent<UISprite>().enabled = true;

                partner.FindChild("PartnerPartner" + i).GetComponent<UISprite>().spriteName = partnerTemplate.m_strNormalID;
                partner.FindChild("PartnerPartner" + i).GetComponent<BoxCollider>().enabled = true;
                partner.FindChild("BGPartnerPartner" + i).GetComponent<UISprite>().enabled = true;
                partner.FindChild("PartnerPartner" + i).GetComponent<UISprite>().MakePixelPerfect();
                partner.FindChild("StateLabel").gameObject.SetActive(false);
            }
            else
            {
                partner.FindChild("PartnerPartner" + i).GetComponent<UISprite>().enabled = false;
                partner.FindChild("PartnerPartner" + i).GetComponent<BoxCollider>().enabled = false;
                partner.FindChild("BGPartnerPartner" + i).GetComponent<UISprite>().enabled = false;
                partner.FindChild("StateLabel").gameObject.SetActive(false);
            }

        }

        // Cooldown info is built for every partner id, even past five. Each starts at roundcd,
        // meaning ready.
        m_CPartnerCDInfo = new CPartnerCDInfo[num.Length];
        for (int i = 0; i < num.Length; i++)
        {
            m_CPartnerCDInfo[i] = new CPartnerCDInfo();
            m_CPartnerCDInfo[i].count = i;
            m_CPartnerCDInfo[i].id = num[i];
            BasePartnerTemplate template = MainScript.GetDataBase.partner[num[i]];
            m_CPartnerCDInfo[i].roundcd = template.m_nCD;
            m_CPartnerCDInfo[i].curCD = template.m_nCD;
        }


    }

    /// <summary>
    /// 设置技能效果 图片
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="type"></param>
    private void SetSkillTexture(Transform[] tran, RightandLeft type, int round, int m_nUserSkill)
    {
        int skillId = 0;//获取后台传来招式id

        BattleRequestNode node = MainScript.m_GameSocket.m_battleMessage.m_BattleRequestNode;
        switch (type)
        {
            case RightandLeft.left:
                if (node.m_nRivalMoveID.Length > 0)
                {
                    // The next move index is (counter + 5) % count, since five icons are already
                    // shown. With three moves the first call picks 5 % 3 = 2, which follows A, B,
                    // C, A, B with C.
                    skillId = node.m_nRivalMoveID[(m_nBattleleftRoundCount + 5) % node.m_nRivalMoveID.Length];
                    m_nBattleleftRoundCount++;
                }
                break;
            case RightandLeft.right:
                if (node.m_nMoveID.Length > 0)
                {
                    skillId = node.m_nMoveID[(m_nBattlerightRoundCount + 5) % node.m_nMoveID.Length];
                    m_nBattlerightRoundCount++;
                }
                break;
        }
        // A move with no skill template shows icon_catt. With no moves, skillId stays 0 and the
        // same lookup decides the icon.
        if (MainScript.GetDataBase.GetSkill(skillId) != null)
        {
            BaseSkillTemplate template = MainScript.GetDataBase.GetSkill(skillId);
            tran[4].GetComponent<UISprite>().spriteName = template.m_strIcon;
        }
        else
        {
            tran[4].GetComponent<UISprite>().spriteName = "icon_catt";
        }


    }

    #region 战斗特效相关



    /// <summary>
    /// 设置战斗技能名
    /// </summary>
    /// <param name="type">攻击发起角色</param>
    /// <param name="skillid">技能ID</param>
    /// <param name="NumPos1">技能在几个技能数据列表中的位置1</param>
    /// <param name="NumPos2">技能在几个技能数据列表中的位置2</param>
    public void SetSkillName(RightandLeft type, int skillid, int NumPos1, int NumPos2 = 0, bool isPartner = false)
    {
        if (MainScript.GetDataBase.GetSkill(skillid) == null)
        {
            log.Error("技能id:" + skillid);
            return;
        }

        // The left side uses label 0 and the right side label 1.
        Transform tran = m_BattleSkillName[0];
        switch (type)
        {
            case RightandLeft.left:
                tran = m_BattleSkillName[0];
                break;
            case RightandLeft.right:
                tran = m_BattleSkillName[1];
                break;
        }

        if (tran == null)
        {
            log.Error("tf is null");
            return;
        }
        if (isPartner)
        {
            // Partner skill names are centred.
            tran.localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            // The position follows the unordered pair of move positions: {0,1} gives 0, {1,2}
            // gives 1, {2,3} gives 2, and any other pair falls back to 0.
            int cur = 0;
            if ((NumPos1 == 0 && NumPos2 == 1) || (NumPos1 == 1 && NumPos2 == 0))
            {
                cur = 0;
            }
            else if ((NumPos1 == 1 && NumPos2 == 2) || (NumPos1 == 2 && NumPos2 == 1))
            {
                cur = 1;
            }
            else if ((NumPos1 == 2 && NumPos2 == 3) || (NumPos1 == 3 && NumPos2 == 2))
            {
                cur = 2;
            }

            tran.localPosition = m_vSkillPos2[cur];
        }


        UILabel tLabel = tran.GetComponent<UILabel>();
        tLabel.enabled = true;
        tLabel.text = MainScript.GetDataBase.GetSkill(skillid).m_strName;


        // The label pops in over 0.2s and both labels are hidden 0.7s after the call.
        StartCoroutine(SetSkillNameEffect_Scale(tran.GetComponent<TweenScale>(), 0.2f, 0.5f));

    }

    private void ComSkillName()
    {
        // Hides both labels, so an earlier name's timer also hides a name shown later on the other
        // side.
        m_BattleSkillName[0].GetComponent<UILabel>().enabled = false;
        m_BattleSkillName[1].GetComponent<UILabel>().enabled = false;

    }

    /// <summary>
    /// 伤害显示
    /// </summary>
    /// <param name="tw"></param>
    /// <param name="nTime"></param>
    /// <param name="nCuTime"></param>
    /// <returns></returns>
    IEnumerator SetSkillNameEffect_Scale(TweenScale tw, float nTime, float nCuTime)
    {
        // Reset replays the scale tween from its start on each call.
        tw.enabled = true;
        tw.Reset();
        tw.duration = nTime;

        yield return new WaitForSeconds(nTime + nCuTime);


        ComSkillName();

    }
    #endregion

    public void HideCombo()
    {
        if (ComboTran != null)
        {
            // Parks the combo widget off screen instead of destroying it.
            ComboTran.localPosition = new Vector3(-3000, 0, 0);
        }
    }

    /// <summary>
    /// combo显示
    /// </summary>
    /// <param name="nowCount"></param>
    public void ComboShow(int nowCount)
    {
        // ComboShowInitData adds one before display, so nowCount 2 shows noy_03.
        count = nowCount;
        if (ComboTran == null)
        {
            // The combo prefab is loaded under this transform on the first call and reused
            // afterwards.
            ComboTran = (LoadResources.GetResourceObject("Battle/Combo", this.transform)).transform;
            StartCoroutine(ComboShowInitData());
        }
        else
        {
            StartCoroutine(ComboShowInitData());
        }
    }

    IEnumerator ComboShowInitData()
    {
        count = count + 1;
        ComboTran.FindChild("ComboLabel/num").GetComponent<UISprite>().spriteName = "noy_0" + count;
        ComboTran.localPosition = Vector3.zero;
        // The effect runs for 1.2s per combo shown.
        ComboTran.FindChild("effect_15001").GetComponent<EffectHandler>().enabled = true;

        yield return new WaitForSeconds(1.2f);

        ComboTran.FindChild("effect_15001").GetComponent<EffectHandler>().enabled = false;
    }

    /// <summary>
    /// Returns an iterator, so the caller has to start it as a coroutine. The splash prefab is
    /// loaded once and reused.
    /// </summary>
    public IEnumerator SetSkillShow1(RightandLeft type, int skillid, int NumPos)
    {
        Debug.Log("SkillTexture/" + skillid.ToString());

        if (m_BattleRecruitName == null)
        {
            m_BattleRecruitName = (LoadResources.GetResourceObject("SkillTexture/SkillTexture", m_Transform)).transform;
        }

        // The splash texture is loaded by skill id from the SkillTexture resource folder.
        m_BattleRecruitName.FindChild("Panel/SkillTexture").GetComponent<UITexture>().mainTexture =
           LoadResources.GetResourceTexture2D("SkillTexture/" + skillid.ToString());
        m_BattleRecruitName.localPosition = Vector3.zero;
        m_BattleRecruitName.FindChild("Effect_15001").GetComponent<EffectHandler>().enabled = true;

        yield return new WaitForSeconds(0.5f);
        //上下移动 
        StartCoroutine(SetCenter(m_BattleRecruitName.FindChild("Panel").GetComponent<UIPanel>(), Vector2.zero));
        yield return new WaitForSeconds(0.8f);

        m_BattleRecruitName.FindChild("Effect_15001").GetComponent<EffectHandler>().enabled = false;
    }

    /// <summary>
    /// Acts as a step timer: each call adds 20 to its own copy of center and waits 0.02s. The call
    /// that reaches 200, the tenth, parks the splash at x -1000, about 0.2s after the first call.
    /// </summary>
    private IEnumerator SetCenter(UIPanel up, Vector2 center)
    {
        center.x = center.x + 20;
        yield return new WaitForSeconds(0.02f);

        if (center.x >= 200)
        {
            m_BattleRecruitName.localPosition = new Vector3(-1000, 0, 0);
            yield break;
        }
        StartCoroutine(SetCenter(up, center));
    }



    /// <summary>
    /// 回合切换数据初始化
    /// </summary>
    public void InitUIInfo()
    {
        // Resets both move counters, so the next SetSkillTexture starts again at index 5 % count.
        m_nBattleleftRoundCount = 0;
        m_nBattlerightRoundCount = 0;

    }

    /// <summary>
    /// 回合切换数据初始化
    /// </summary>
    public void ClearUIInfo()
    {

    }


    #region Timer

    private delegate void Timer_CallBack();
    private delegate void TimerDuring_CallBack(float _time);
    private void Timer(float _lastsTime, Timer_CallBack _callBack)
    {
        // Real time since startup is used, so the countdown does not depend on Time.timeScale.
        float curTime = Time.realtimeSinceStartup;
        StartCoroutine(_Timer(curTime, _lastsTime, _callBack));
    }
    private void Timer(float _lastsTime, TimerDuring_CallBack _duringCallBack, Timer_CallBack _callBack)
    {
        float curTime = Time.realtimeSinceStartup;
        StartCoroutine(_Timer(curTime, _lastsTime, _duringCallBack, _callBack));
    }

    private IEnumerator _Timer(float _startTime, float _lastsTime, Timer_CallBack _callBack)
    {
        // Waits frame by frame until the deadline, then calls the callback once.
        while (Time.realtimeSinceStartup < _startTime + _lastsTime)
        {
            yield return null;
        }
        _callBack();
    }
    private IEnumerator _Timer(float _startTime, float _lastsTime, TimerDuring_CallBack _duringCallBack, Timer_CallBack _callBack)
    {
        while (Time.realtimeSinceStartup < _startTime + _lastsTime)
        {
            // Passes the remaining seconds to the per-frame callback on each frame before the
            // deadline.
            _duringCallBack(_startTime + _lastsTime - Time.realtimeSinceStartup);
            yield return null;
        }
        _callBack();
    }

    private void SetSkipButtonEnable()
    {
        // The button and label are looked up on the first callback only. Later calls reuse them or
        // return if either is missing.
        if (isFistOpen)
        {
            skipButton = m_Transform.FindChild("B_ButtomRight/EndBattle");
            skipLabel = skipButton.FindChild("Label");
            isFistOpen = false;
        }

        if (skipButton == null || skipLabel == null) return;

        // Runs when the countdown ends and makes the skip button clickable.
        skipButton.GetComponent<BoxCollider>().enabled = true;
        skipLabel.GetComponent<UILabel>().text = "跳过战斗";
    }
    private void SetSkipButtonTime(float _time)
    {
        if (isFistOpen)
        {
            skipButton = m_Transform.FindChild("B_ButtomRight/EndBattle");
            skipLabel = skipButton.FindChild("Label");
            isFistOpen = false;
        }

        if (skipButton == null || skipLabel == null) return;

        // The label shows whole seconds rounded up: 9.3s left shows 10 and 0.2s shows 1. Text and
        // collider are only touched when that number changes.
        int newtime = Mathf.CeilToInt(_time);
        if (newtime == oldTime) return;
        oldTime = newtime;

        // The collider stays disabled while the countdown runs.
        skipButton.GetComponent<BoxCollider>().enabled = false;
        skipLabel.GetComponent<UILabel>().text = newtime + "秒启用";
    }
    private void SkipButtonControl()
    {
        // The skip button stays locked for 10 seconds, with a per-frame countdown, and is then
        // enabled.
        Timer_CallBack timer_callback = SetSkipButtonEnable;
        TimerDuring_CallBack timerDuring_callBack = SetSkipButtonTime;
        Timer(10f, timerDuring_callBack, timer_callback);
    }
    #endregion
}
