/*
 * Builds scripted training battles entirely on the client from constants plus the current role's
 * info: a request node describing both sides, queues of per-round action nodes and round-start
 * states, and an end node naming the player as winner. Callers take GetBattleReq1 or GetBattleReq2
 * for the setup, then fill m_roundQuene and m_startQuene with the matching GetBattleRound and
 * GetBattleStart methods; both queues exist only after Start has run. The hard-coded damage and HP
 * values are kept consistent between the two queues, so each later round's start HP equals the
 * earlier HP minus the damage dealt. Requesting a training battle also records it as finished in
 * PlayerPrefs under a per-role key, which IsFinishBattleTrain1 and IsFinishBattleTrain2 read back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//client guide
public class BattleTrain : MonoBehaviour
{
    //trainin1 name
    private const int ENEMY_ID1 = 1050107;       //train enemy1
    private const int PARTNER_YANG = 1070021;    //train partner yang
    //train2 name
    private const int ENEMY_ID2 = 1050175;       //train enemy2
    private const int PARTNER_HUANG = 1070019;   //train partner huang
    

    /// <summary>
    /// These are prefixes for PlayerPrefs keys, with the role ID appended: "BattleTrain1" and role
    /// 12345 give the key BattleTrain112345.
    /// </summary>
    private const string BATTLE_TRAIN1 = "BattleTrain1";
    private const string BATTLE_TRAIN2 = "BattleTrain2";
    /// <summary>
    /// BATTLE_TRAIN_FINISH is the stored marker of a completed training, and BATTLE_TRAIN_NONE is
    /// what GetStr returns for an unset key.
    /// </summary>
    private const string BATTLE_TRAIN_FINISH = "END";
    private const string BATTLE_TRAIN_NONE = "NONE";

    /// <summary>
    /// Rebuilt from scratch on each GetBattleReq call, so only the latest request is kept.
    /// </summary>
    private BattleRequestNode m_battleReq;
    /// <summary>
    /// Holds the per-round action nodes for the scripted battle, filled by GetBattleRound1 or
    /// GetBattleRound2. It is created in Start, so it is null before Start runs.
    /// </summary>
    public Queue<BattleInfoNode> m_roundQuene;
    /// <summary>
    /// Holds one round-start state per round, rebuilt by GetBattleStart1 or GetBattleStart2; the
    /// partner guide methods check its count.
    /// </summary>
    public Queue<BattleRoundStartNode> m_startQuene;
    /// <summary>
    /// Static, so shared by every BattleTrain instance. The partner guide methods act only while
    /// the matching flag is true, and Clear resets both.
    /// </summary>
    public static bool bTrainBattle1 = false;   //show battle train1
    public static bool bTrainBattle2 = false;   //show battle train2
    public bool m_bShowGuide=false;         
    /// <summary>
    /// One-shot guards, so each partner guide fires at most once per instance; Clear does not reset
    /// them.
    /// </summary>
    private bool m_bClicked1 = false;
    private bool m_bClicked2 = false;
    public GameSocket m_GameSocket;

    /// <summary>
    /// Init this instance.
    /// </summary>
    void Start()
    {
        // Caches the socket whose role info supplies every player-side value below.
        m_GameSocket = MainScript.m_GameSocket;
        m_roundQuene = new Queue<BattleInfoNode>();
        m_startQuene = new Queue<BattleRoundStartNode>();
    }

    void Update()
    {
        
    }

    #region train battle1

    /// <summary>
    /// Gets the battle req1.
    /// </summary>
    /// <returns>The battle req1.</returns>
    public BattleRequestNode GetBattleReq1()
    {
        // Fetches the socket here as well, so the method works even when called before Start has
        // run.
        if(m_GameSocket==null){
            m_GameSocket= MainScript.m_GameSocket;
        }

        int id = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        // Requesting the battle marks training 1 as finished for this role. RestoreStr writes only
        // while the key is still empty, so repeated calls leave it unchanged.
        RestoreStr(BATTLE_TRAIN1+id,BATTLE_TRAIN_FINISH);
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;;
        m_battleReq = null;
        m_battleReq = new BattleRequestNode();
        // The rival is fixed with 420 HP; the round-start queue later shows it at 397 after the
        // player's 23-damage opening hit.
        m_battleReq.m_sRivalType = 1;
        m_battleReq.m_nRivalID = ENEMY_ID1;//battle train enemy
        m_battleReq.m_sRivalJob = 0;
        m_battleReq.m_sRivalLevel = 3;//battle train
        m_battleReq.m_nRivalShow = 0;
        m_battleReq.m_nRivalPartnerID = new int[0];
        m_battleReq.m_nRivalHp = 420;
        m_battleReq.m_nRivalMaxHp = 420;
        m_battleReq.m_nRivalMp = 100;
        m_battleReq.m_nRivalWeapon = 0;
        m_battleReq.m_RivalName = "老顽童";//battle train name
        m_battleReq.m_nRivalTitle = 0;
        m_battleReq.m_nRivalMoveID = new int[0];
        m_battleReq.m_nShow = roleInfo.nStartShow;
        m_battleReq.m_nPartnerID = new int[1];
        m_battleReq.m_nPartnerID[0] = PARTNER_YANG;
        // Both current and max HP take the role's current nBlood.
        m_battleReq.m_nHp = roleInfo.nBlood;
        m_battleReq.m_nMaxHp = roleInfo.nBlood;
        m_battleReq.m_nMp = roleInfo.nRates;
        m_battleReq.m_nMoveID = new int[3];
        m_battleReq.m_nMoveID[0] = roleInfo.sProfession;
        // Move IDs are derived from the profession: with sProfession 2 this gives 2 × 10000000 +
        // 100101 = 20100101, and the following move gives 20100201.
        m_battleReq.m_nMoveID[1] =roleInfo.sProfession*10000000+100101;//train
        m_battleReq.m_nMoveID[2] = roleInfo.sProfession*10000000+100201;//train
        m_battleReq.m_sOrder = 1;
        m_battleReq.m_nRivalClothId = 0;
        return m_battleReq;
    }

    /// <summary>
    /// Appends three scripted rounds to m_roundQuene without clearing it first, alternating player,
    /// rival, player. It needs Start to have created the queue and the socket's role info to be
    /// set.
    /// </summary>
    public void GetBattleRound1()
    {
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        BattleInfoNode battleInfoNode;


        //round0
        battleInfoNode = new BattleInfoNode();
        // Round 0: the player opens with one hit for 23 damage, using the profession value as the
        // skill.
        battleInfoNode.m_sRound = 0;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = roleInfo.nRoleID;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        // The loop runs once because m_sLen is 1; each BattleInfo is one attack within the round.
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        for (int i = 0; i < battleInfoNode.m_sLen; i++)
        {
            battleInfoNode.m_BattleInfo[i] = new BattleInfoNode.BattleInfo();
            battleInfoNode.m_BattleInfo[i].m_nParentID = 0;
            battleInfoNode.m_BattleInfo[i].m_nUserSkill = roleInfo.sProfession;
            battleInfoNode.m_BattleInfo[i].m_sHit = 1;
            battleInfoNode.m_BattleInfo[i].m_sBlock = 0;
            battleInfoNode.m_BattleInfo[i].m_sCrit = 0;
            battleInfoNode.m_BattleInfo[i].m_sSpecial = 0;
            battleInfoNode.m_BattleInfo[i].m_nHamage = 23;
            battleInfoNode.m_BattleInfo[i].m_nAtkHp = roleInfo.nMaxBlood;
            battleInfoNode.m_BattleInfo[i].m_nAtkMp = roleInfo.nMaxRates;
            battleInfoNode.m_BattleInfo[i].m_nAtkHaveBuff = new int[0] ;
            battleInfoNode.m_BattleInfo[i].m_nDefHaveBuff = new int[0] ;
        }

        m_roundQuene.Enqueue(battleInfoNode);

        //round1
        battleInfoNode = new BattleInfoNode();
        // Round 1: the rival hits the player for 50 with the crit flag set; 397 is its HP after
        // losing 23 in round 0.
        battleInfoNode.m_sRound = 1;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = ENEMY_ID1;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[ battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = 0;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 1;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 50;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = 397;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];

        m_roundQuene.Enqueue(battleInfoNode);

        //round2
        battleInfoNode = new BattleInfoNode();
        // Round 2 holds three attacks: the partner's skill for 220, then the player's two
        // profession moves for 60 and 120. Each records the player's HP as nBlood − 50, reflecting
        // the rival's round 1 hit.
        battleInfoNode.m_sRound = 2;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = roleInfo.nRoleID;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 3;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = PARTNER_YANG;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = 5023001;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 1;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 220;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = roleInfo.nBlood-50;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = roleInfo.nRates;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[1] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[1].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[1].m_nUserSkill = roleInfo.sProfession * 10000000 + 100101;
        battleInfoNode.m_BattleInfo[1].m_sHit = 1;
        battleInfoNode.m_BattleInfo[1].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[1].m_sCrit = 1;
        battleInfoNode.m_BattleInfo[1].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[1].m_nHamage = 60;
        battleInfoNode.m_BattleInfo[1].m_nAtkHp = roleInfo.nBlood-50;
        battleInfoNode.m_BattleInfo[1].m_nAtkMp = roleInfo.nRates;
        battleInfoNode.m_BattleInfo[1].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[1].m_nDefHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[2] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[2].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[2].m_nUserSkill = roleInfo.sProfession * 10000000 + 100201;
        battleInfoNode.m_BattleInfo[2].m_sHit = 1;
        battleInfoNode.m_BattleInfo[2].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[2].m_sCrit = 1;
        battleInfoNode.m_BattleInfo[2].m_sSpecial = 1;
        battleInfoNode.m_BattleInfo[2].m_nHamage = 120;
        battleInfoNode.m_BattleInfo[2].m_nAtkHp = roleInfo.nBlood-50;
        battleInfoNode.m_BattleInfo[2].m_nAtkMp = roleInfo.nRates;
        battleInfoNode.m_BattleInfo[2].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[2].m_nDefHaveBuff = new int[0];

        m_roundQuene.Enqueue(battleInfoNode);


    }

    /// <summary>
    /// Clears m_startQuene and refills it with the three round-start states that mirror
    /// GetBattleRound1. Each entry's HP is the acting side's HP at that moment.
    /// </summary>
    public void GetBattleStart1()
    {
        m_startQuene.Clear();
        
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        BattleRoundStartNode battleRoundStartNode;

        //round0
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 0;
        battleRoundStartNode.m_sBuffList= new int[0];
        battleRoundStartNode.m_nHp = roleInfo.nMaxBlood;
        battleRoundStartNode.m_nMp = roleInfo.nMaxRates;
        // m_atkType is 2 whenever m_atkId is the player's role ID and 1 when it is the rival's.
        battleRoundStartNode.m_atkType = 2;
        battleRoundStartNode.m_atkId = roleInfo.nRoleID;

        m_startQuene.Enqueue(battleRoundStartNode);

        //round1
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 1;
        battleRoundStartNode.m_sBuffList = new int[0];
        battleRoundStartNode.m_nHp = 397;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 1;
        battleRoundStartNode.m_atkId = ENEMY_ID1;

        m_startQuene.Enqueue(battleRoundStartNode);

        //round2
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 2;
        battleRoundStartNode.m_sBuffList = new int[0];
        // nMaxBlood − 50 is the player's full HP minus the rival's 50-damage hit in round 1.
        battleRoundStartNode.m_nHp = roleInfo.nMaxBlood - 50;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 2;
        battleRoundStartNode.m_atkId = roleInfo.nRoleID;

        m_startQuene.Enqueue(battleRoundStartNode);
    }

    /// <summary>
    /// Gets the net battle end node.
    /// </summary>
    /// <returns>The net battle end node.</returns>
    public BattleEndNode GetBattleEndNode()
    {
        // Reports a win of type 1 for the player's role ID, with nWinShow as the display value.
        return new BattleEndNode()
        {
            m_sWinType = 1,
            m_nWinID = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID,
            m_nShow = m_GameSocket.m_roleMessage.m_roleInfoNode.nWinShow
        };
    }

    /// <summary>
    /// Runs only during training 1 and only on the first call. It sends messages 3, 4 and 5 to the
    /// battle message handler only when exactly one round-start node remains in the queue.
    /// Otherwise the single allowed call is used up with no message sent.
    /// </summary>
    public void PartnerGuideYang()
    {
        if (bTrainBattle1)
        {
            if (m_bClicked1)
                return;
            m_bClicked1 = true;
            if (m_startQuene.Count == 1)
            {
                m_GameSocket.m_battleMessage.OnMessage(3);
                m_GameSocket.m_battleMessage.OnMessage(4);
                m_GameSocket.m_battleMessage.OnMessage(5);
            }

        }
    }
    #endregion

    #region train battle2


    /// <summary>
    /// Gets the battle req2.
    /// </summary>
    /// <returns>The battle req2.</returns>
    public BattleRequestNode GetBattleReq2()
    {
        // The socket is fetched here too, as in GetBattleReq1.
        if (m_GameSocket == null)
        {
            m_GameSocket = MainScript.m_GameSocket;
        }

        int id = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        // Marks training 2 as finished for this role on the first request, as in GetBattleReq1.
        RestoreStr(BATTLE_TRAIN2 + id, BATTLE_TRAIN_FINISH);

        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode; ;
        m_battleReq = null;
        m_battleReq = new BattleRequestNode();
        m_battleReq.m_sRivalType = 1;
        m_battleReq.m_nRivalID = ENEMY_ID2;
        m_battleReq.m_sRivalJob = 0;
        m_battleReq.m_sRivalLevel = 10;
        m_battleReq.m_nRivalShow = 0;
        m_battleReq.m_nRivalPartnerID = new int[0];
        // The rival has 640 HP, and round 0 brings it to 571 (640 − 69).
        m_battleReq.m_nRivalHp = 640;
        m_battleReq.m_nRivalMaxHp = 640;
        m_battleReq.m_nRivalMp = 100;
        m_battleReq.m_nRivalWeapon = 0;
        m_battleReq.m_RivalName = "狂妄山贼";
        m_battleReq.m_nRivalTitle = 0;
        m_battleReq.m_nRivalMoveID = new int[0];
        m_battleReq.m_nShow = roleInfo.nStartShow;
        m_battleReq.m_nPartnerID = new int[1];
        m_battleReq.m_nPartnerID[0] = PARTNER_HUANG;
        m_battleReq.m_nHp = roleInfo.nBlood;
        m_battleReq.m_nMaxHp = roleInfo.nBlood;
        m_battleReq.m_nMp = roleInfo.nRates;
        m_battleReq.m_nMoveID = new int[4];
        // The moves alternate the two profession-derived IDs; with sProfession 3 these are
        // 30100101 and 30100201.
        m_battleReq.m_nMoveID[0] = roleInfo.sProfession * 10000000 + 100101;
        m_battleReq.m_nMoveID[1] = roleInfo.sProfession * 10000000 + 100201;
        m_battleReq.m_nMoveID[2] = roleInfo.sProfession * 10000000 + 100101;
        m_battleReq.m_sOrder = 1;
        m_battleReq.m_nRivalClothId = 0;
        return m_battleReq;
    }

    /// <summary>
    /// Gets the battle round2.
    /// </summary>
    public void GetBattleRound2()
    {
        // Appends five scripted rounds to m_roundQuene, again without clearing it, in the order
        // player, rival, player, rival, player.
        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        BattleInfoNode battleInfoNode;

        //round0
        battleInfoNode = new BattleInfoNode();
        // Round 0: the player opens with the first profession move for 69 damage.
        battleInfoNode.m_sRound = 0;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = roleInfo.nRoleID;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = roleInfo.sProfession*10000000+100101;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 69;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = roleInfo.nMaxBlood;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = roleInfo.nMaxRates;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];
        m_roundQuene.Enqueue(battleInfoNode);

        //round1
        battleInfoNode = new BattleInfoNode();
        // Round 1: the rival hits for 170 and carries buff 100501 on its own side; 571 is its HP
        // after round 0.
        battleInfoNode.m_sRound = 1;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = ENEMY_ID2;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[ battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = 0;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 170;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = 571;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[1];
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff[0] = 100501;
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];
        m_roundQuene.Enqueue(battleInfoNode);


        //round2
        battleInfoNode = new BattleInfoNode();
        // Round 2: the partner skill deals 156 and the second profession move 133. Then a skill
        // built as sProfession × 100 + 1 (profession 2 gives 201) deals 125 with the block flag
        // set. Together they remove 414, taking the rival from 571 to 157.
        battleInfoNode.m_sRound = 2;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = roleInfo.nRoleID;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 3;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = PARTNER_HUANG;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = 5021001;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 156;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = roleInfo.nBlood - 170;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[1] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[1].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[1].m_nUserSkill = roleInfo.sProfession * 10000000 + 100201;
        battleInfoNode.m_BattleInfo[1].m_sHit = 1;
        battleInfoNode.m_BattleInfo[1].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[1].m_sCrit = 1;
        battleInfoNode.m_BattleInfo[1].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[1].m_nHamage = 133;
        battleInfoNode.m_BattleInfo[1].m_nAtkHp = roleInfo.nBlood - 170;
        battleInfoNode.m_BattleInfo[1].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[1].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[1].m_nDefHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[2] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[2].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[2].m_nUserSkill = roleInfo.sProfession*100+1;
        battleInfoNode.m_BattleInfo[2].m_sHit = 1;
        battleInfoNode.m_BattleInfo[2].m_sBlock = 1;
        battleInfoNode.m_BattleInfo[2].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[2].m_sSpecial = 2;
        battleInfoNode.m_BattleInfo[2].m_nHamage = 125;
        battleInfoNode.m_BattleInfo[2].m_nAtkHp = roleInfo.nBlood - 170;
        battleInfoNode.m_BattleInfo[2].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[2].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[2].m_nDefHaveBuff = new int[0];

        m_roundQuene.Enqueue(battleInfoNode);

        //round3
        battleInfoNode = new BattleInfoNode();
        // Round 3: the rival, at 157 HP, hits for 10 with the block flag set.
        battleInfoNode.m_sRound = 3;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = ENEMY_ID2;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = 0;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 1;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 10;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = 157;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];

        m_roundQuene.Enqueue(battleInfoNode);

        //round4
        battleInfoNode = new BattleInfoNode();
        // Round 4: the player, now at nBlood − 180 after both rival hits, deals a final 156.
        battleInfoNode.m_sRound = 4;
        battleInfoNode.m_sBattleType = 1;
        battleInfoNode.m_nAttackID = roleInfo.nRoleID;
        battleInfoNode.m_ifFly = 0;
        battleInfoNode.m_sLen = 1;
        battleInfoNode.m_BattleInfo = new BattleInfoNode.BattleInfo[battleInfoNode.m_sLen];
        battleInfoNode.m_BattleInfo[0] = new BattleInfoNode.BattleInfo();
        battleInfoNode.m_BattleInfo[0].m_nParentID = 0;
        battleInfoNode.m_BattleInfo[0].m_nUserSkill = roleInfo.sProfession*10000000+100101;
        battleInfoNode.m_BattleInfo[0].m_sHit = 1;
        battleInfoNode.m_BattleInfo[0].m_sBlock = 0;
        battleInfoNode.m_BattleInfo[0].m_sCrit = 0;
        battleInfoNode.m_BattleInfo[0].m_sSpecial = 0;
        battleInfoNode.m_BattleInfo[0].m_nHamage = 156;
        battleInfoNode.m_BattleInfo[0].m_nAtkHp = roleInfo.nBlood - 170-10;
        battleInfoNode.m_BattleInfo[0].m_nAtkMp = 100;
        battleInfoNode.m_BattleInfo[0].m_nAtkHaveBuff = new int[0];
        battleInfoNode.m_BattleInfo[0].m_nDefHaveBuff = new int[0];

        m_roundQuene.Enqueue(battleInfoNode);

    }

    /// <summary>
    /// Gets the battle start2.
    /// </summary>
    public void GetBattleStart2()
    {
        // Rebuilds the five round-start states for training 2 after clearing the old ones; the HP
        // values follow the damage in GetBattleRound2.
        m_startQuene.Clear();

        RoleInfoNode roleInfo = m_GameSocket.m_roleMessage.m_roleInfoNode;
        BattleRoundStartNode battleRoundStartNode;

        //round0
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 0;
        battleRoundStartNode.m_sBuffList = new int[0];
        battleRoundStartNode.m_nHp = roleInfo.nMaxBlood;
        battleRoundStartNode.m_nMp = roleInfo.nMaxRates;
        battleRoundStartNode.m_atkType = 2;
        battleRoundStartNode.m_atkId = roleInfo.nRoleID;

        m_startQuene.Enqueue(battleRoundStartNode);

        //round1
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 1;
        battleRoundStartNode.m_sBuffList = new int[0];
        battleRoundStartNode.m_nHp = 571;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 1;
        battleRoundStartNode.m_atkId = ENEMY_ID2;
        m_startQuene.Enqueue(battleRoundStartNode);

        //round2
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 2;
        battleRoundStartNode.m_sBuffList = new int[0];
        battleRoundStartNode.m_nHp = roleInfo.nMaxBlood - 170;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 2;
        battleRoundStartNode.m_atkId = roleInfo.nRoleID;
        m_startQuene.Enqueue(battleRoundStartNode);

        //round3
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 3;
        battleRoundStartNode.m_sBuffList = new int[0];
        // 157 = 571 − (156 + 133 + 125), the rival's HP after round 2.
        battleRoundStartNode.m_nHp = 157;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 1;
        battleRoundStartNode.m_atkId = ENEMY_ID2;
        m_startQuene.Enqueue(battleRoundStartNode);

        //round4
        battleRoundStartNode = new BattleRoundStartNode();
        battleRoundStartNode.m_sRound = 4;
        battleRoundStartNode.m_sBuffList = new int[0];
        // The player is at full HP minus the 170 and 10 from the rival's two hits.
        battleRoundStartNode.m_nHp = roleInfo.nMaxBlood - 170-10;
        battleRoundStartNode.m_nMp = 100;
        battleRoundStartNode.m_atkType = 2;
        battleRoundStartNode.m_atkId = roleInfo.nRoleID;
        m_startQuene.Enqueue(battleRoundStartNode);
    }

    public void PartnerGuideHuang()
    {
        // Runs only during training 2 and only once per instance. It rebuilds the start queue
        // itself, so right after GetBattleStart2 the queue holds five nodes and messages 3 and 4
        // are sent.
        if (bTrainBattle2)
        {

            if (m_bClicked2)
                return;
            m_bClicked2 = true;
            GetBattleStart2();
            Debug.Log("start count2:" + m_startQuene.Count);
            if (m_startQuene.Count == 5)
            {
                m_GameSocket.m_battleMessage.OnMessage(3);
                m_GameSocket.m_battleMessage.OnMessage(4);
            }
         
        }
    }
    #endregion

    #region training finish marks

    /// <summary>
    /// Turns off both static training flags; the per-instance click guards and the stored
    /// PlayerPrefs marks stay as they are.
    /// </summary>
    public void Clear()
    {
        bTrainBattle1 = false;
        bTrainBattle2 = false;
    }

    /// <summary>
    /// Stores the value under the specified name if none is stored yet.
    /// </summary>
    /// <param name="sName">Name.</param>
    /// <param name="vale">Value.</param>
    private void RestoreStr(string sName,string vale)
    {        
        // PlayerPrefs.GetString returns an empty string for a missing key, so any value already
        // stored is kept whatever it is.
        if (PlayerPrefs.GetString(sName) != string.Empty)
            return;
        PlayerPrefs.SetString(sName,vale);
    }

    /// <summary>
    /// Gets the stored string.
    /// </summary>
    /// <returns>The stored string, or NONE if nothing is stored.</returns>
    /// <param name="sName">Name.</param>
    private string GetStr(string sName)
    {
        // A missing key maps to NONE, so callers always compare against a non-empty marker.
        string result = PlayerPrefs.GetString(sName);
        if (result == string.Empty)
            return BATTLE_TRAIN_NONE;
        return result;
    }

    /// <summary>
    /// True once GetBattleReq1 has run for the current role on this device, since that call writes
    /// the END marker. It needs m_GameSocket to be set.
    /// </summary>
    public bool IsFinishBattleTrain1()
    {
        int id = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        if (GetStr(BATTLE_TRAIN1+id).Equals(BATTLE_TRAIN_FINISH))
            return true;
        return false;
    }

    /// <summary>
    /// Performs the same check for training 2, keyed by the role ID appended to BattleTrain2.
    /// </summary>
    public bool IsFinishBattleTrain2()
    {
        int id = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        if (GetStr(BATTLE_TRAIN2+id).Equals(BATTLE_TRAIN_FINISH))
            return true;
        return false;
    }
    #endregion
}
