/*
 * Decodes role-protocol replies from the server and turns them into client state and
 * notifications. Each node class reads its fields from a Cache in a fixed order, which must match
 * the order the server writes them. RoleMessage owns one instance of most nodes, and OnMessage
 * routes each sub-command ID to a handler. The handler reads from m_GameSocket.m_RecvCache,
 * updates the shared role state in m_roleInfoNode or sibling nodes, and passes a node to
 * ReceiveTest.LockDataMethod. m_GameSocket is not assigned in the constructor, so it must be set
 * before the first OnMessage call.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Collections;
using UnityEngine;

/// <summary>
/// 子命令ID=4
/// <para>玩家(设置开场秀)</para>
/// </summary>
public class SetBattleShowNode : CmdNode
{
    public short sShowID;           //开场秀ID
    public short sState;            //1: VIP开放 2: 使用是否开放

    public SetBattleShowNode()
        : base(ProtoDef.roleprotocol, RoleProtoCmd.C_GetShowStateRequest)
    {
        sShowID = 0;
        sState = 0;
    }

    /// <summary>
    /// Reads the show ID and then the state as two shorts. RoleMessage calls this from
    /// SetShowState_Event, which acts only when sState is 1.
    /// </summary>
    public void Read(Cache cache)
    {
        sShowID = cache.ReadShort();
        sState = cache.ReadShort();
    }
}

/// <summary>
/// 子命令ID=2
/// <para>玩家(修为升级)</para>
/// <para>服务器在玩家修为增加后，发送一次</para>
/// </summary>
public class UpdateExpNode : CmdNode
{
    public int nExp;           //当前经验值

    public UpdateExpNode()
        : base(ProtoDef.roleprotocol, RoleProtoCmd.S_UpGradeRep)
    {
        nExp = 0;
    }

    /// <summary>
    /// Reads a single int of experience, but RoleMessage's UpdateExp_Event reads that int straight
    /// from the cache instead of calling this.
    /// </summary>
    public void Read(Cache cache)
    {
        nExp = cache.ReadInt();
    }


}

/// <summary>
/// Holds offline-hook values filled by HookInfo_Event (experience and culture) and
/// HookRefresh_Event (the multiplier). It is not a CmdNode, so those handlers dispatch a bare
/// CmdNode and receivers read this object directly.
/// </summary>
public class HookInfo
{
    public int m_nExp;
    public int m_nCultrue;
    public int m_nAddDouble;
}
/// <summary>
/// VIP信息
/// </summary>
public class VipInfo : CmdNode
{
    public int nPlayerID;//玩家ID(-1:获取我的vip信息-先获取其他玩家信息;)
    public short sVipLevel;//等级
    public int nTotalGold;//充值钻石

    public VipInfo() : base(ProtoDef.roleprotocol, RoleProtoCmd.GetVipInfoResponse)
    {
        nPlayerID = 0;
        sVipLevel = 0;
        nTotalGold = 0;

    }

    /// <summary>
    /// Copies all three fields; GetPlayerInfo_Event uses it to copy a reply about the current
    /// player into m_myVipInfo.
    /// </summary>
    public void Set(VipInfo info)
    {
        this.nPlayerID = info.nPlayerID;
        this.sVipLevel = info.sVipLevel;
        this.nTotalGold = info.nTotalGold;
    }

    /// <summary>
    /// The wire order is int player ID, short VIP level, then int total gold.
    /// </summary>
    public void Read(Cache cache)
    {
        this.nPlayerID = cache.ReadInt();
        this.sVipLevel = cache.ReadShort();
        this.nTotalGold = cache.ReadInt();
        UnityEngine.Debug.Log("nPlayerID:"+nPlayerID+ " vipLevel:" + sVipLevel + " totalGold:" + nTotalGold);
        
    }
}
public class PayMoneyInfo : CmdNode
{
    /// <summary>
    /// 订单Id
    /// </summary>
    public int payNOId;
    /// <summary>
    /// 服务器ID
    /// </summary>
    public int serverId;
    /// <summary>
    /// 总价
    /// </summary>
    public double price;
    /// <summary>
    /// 物品名称
    /// </summary>
    public string goodName;
    /// <summary>
    /// 角色id
    /// </summary>
    public string roleId;

    public PayMoneyInfo() : base(ProtoDef.roleprotocol, RoleProtoCmd.C_PayMoneyNO)
    {
        payNOId = 0;
        serverId = 0;
        price = 0;
        goodName = string.Empty;
        roleId = string.Empty;

    }

    /// <summary>
    /// Copies only the order ID and server ID; price, goodName and roleId on this instance keep
    /// their current values.
    /// </summary>
    public void Set(PayMoneyInfo info)
    {
        this.payNOId = info.payNOId;
        this.serverId = info.serverId;
    }

    /// <summary>
    /// Reads only the order ID and server ID as two ints; price, goodName and roleId are not read
    /// from the cache here.
    /// </summary>
    public void Read(Cache cache)
    {
        this.payNOId = cache.ReadInt();
        this.serverId = cache.ReadInt();
        UnityEngine.Debug.Log("pay NO.ID:" + payNOId + " serverID:" + serverId);

    }
}
/// <summary>
/// 其他玩家信息
/// </summary>
public class OtherPlayerInfo : CmdNode
{
    public RoleInfoNode otherPlayer;
    public List<EquipInfoNode> equipList;
    public short sSoulLevel;       //武魂等级
    public int nSoulExp;           //当前武魂经验值

    public OtherPlayerInfo() : base(ProtoDef.roleprotocol, RoleProtoCmd.PlayerInfo)
    {
        sSoulLevel = 1;
        nSoulExp = 0;
        otherPlayer = new RoleInfoNode();
        // The 8 is only the starting capacity; Read adds as many entries as the reply's count.
        equipList = new List<EquipInfoNode>(8);
    }

    /// <summary>
    /// Parses another player's profile: the role ID, the role fields, weapon and cloth IDs, a
    /// counted equipment list, and then the soul level and experience. A role ID of 0 means the
    /// player does not exist, and the method returns at once. In that case the name, stats,
    /// equipment and soul fields keep whatever an earlier reply left in this reused instance.
    /// </summary>
    public void Read(Cache cache)
    {
        otherPlayer.nRoleID = cache.ReadInt();
        if (otherPlayer.nRoleID == 0)
        {//玩家不存在
            return;
        }
        // The name is length-prefixed, with a short giving the length before the string bytes.
        otherPlayer.sRoleName = cache.ReadString(cache.ReadShort());    //角色名
        otherPlayer.sProfession = cache.ReadShort();        //职业ID
        otherPlayer.sLevel = cache.ReadShort();     			//角色等级
        otherPlayer.nFighting = cache.ReadInt();    			//战斗力
        otherPlayer.nExp = cache.ReadInt(); 					//当前经验
        otherPlayer.nMaxExp = cache.ReadInt();  				//经验上限
        otherPlayer.sVipLevel = cache.ReadShort();              //VIP等级
        otherPlayer.nStartShow = cache.ReadInt();   			//起手技(开场秀)
        otherPlayer.nWinShow = cache.ReadInt(); 				//获胜技(收工秀)
        otherPlayer.nBlood = cache.ReadInt();
        otherPlayer.nRates = cache.ReadInt();
        otherPlayer.nBone = cache.ReadInt();
        otherPlayer.nPhysique = cache.ReadInt();
        otherPlayer.nForce = cache.ReadInt();
        otherPlayer.nEndurance = cache.ReadInt();
        otherPlayer.nComprehension = cache.ReadInt();
        otherPlayer.nAttack = cache.ReadInt();                       //攻击力
        otherPlayer.nDefense = cache.ReadInt();                      //护盾值   
        otherPlayer.nScore = cache.ReadInt();                        //意念
        otherPlayer.nEvade = cache.ReadInt();                        //闪避  
        otherPlayer.nCritical = cache.ReadInt();                     //暴击
        otherPlayer.nParry = cache.ReadInt();                        //招架  
        otherPlayer.nPierce = cache.ReadInt();                       //破击
        otherPlayer.nTenacity = cache.ReadInt();                     //韧性

                otherPlayer.nWeaponID = cache.ReadInt();//武器ID
                otherPlayer.nClothID = cache.ReadInt();//服装ID
                Debug.LogWarning("nClothID" + otherPlayer.nClothID);
        // The equipment count is a short. Zero or a negative value skips the loop and leaves the
        // list empty.
        short len = cache.ReadShort();              // 装备个数
        EquipInfoNode equipNode = null;
        // Cleared before filling because the same instance is reused for every reply, so old
        // equipment would otherwise pile up.
        equipList.Clear();
        // Each record is an int ID, four shorts (slot, rank, recast level, gem count) and four gem
        // ints. All four gem IDs are read whatever sGemNum says, so two records consume 2 × 9
        // values.
        for (int i = 0; i < len; ++i)
        {
            equipNode = new EquipInfoNode();
            equipNode.sEquipId = cache.ReadInt();               //装备ID
            equipNode.sEquipIndex = cache.ReadShort();      		//装备栏位
            equipNode.sRank = cache.ReadShort();                //品阶
            equipNode.sRelv = cache.ReadShort();                //重铸等级
            equipNode.sGemNum = cache.ReadShort();              //附加宝石数量    
            equipNode.sGemOneId = cache.ReadInt();                 //宝石1
            equipNode.sGemTwoId = cache.ReadInt();                 //宝石2
            equipNode.sGemThreeId = cache.ReadInt();               //宝石3
            equipNode.sGemFourId = cache.ReadInt();                //宝石4
            equipList.Add(equipNode);
        }

        {
            //武魂
            sSoulLevel = cache.ReadShort();
            nSoulExp = cache.ReadInt();
        }
        
    }
    /// <summary>
    /// Returns the first equipment entry whose slot equals idx, or null if the list is null or no
    /// entry matches.
    /// </summary>
    public EquipInfoNode getEquipByIdx(short idx)
    {
        EquipInfoNode noteInfo = null;
        if (null != equipList)
        {
            noteInfo = equipList.Find(delegate(EquipInfoNode item) { return item.sEquipIndex == idx; });
        }
        return noteInfo;
    }
}
/// <summary>
/// 获取服装信息
/// </summary>
public class ClothesInfo : CmdNode
{
    public int wearId;  //当前穿的服装id
    public short clothLen;//拥有的服装
    /// <summary>
    /// Null until Read or ReadTest runs, because the constructor does not create it.
    /// </summary>
    public List<int> clothesList;   // 服装列表

    public ClothesInfo() : base(ProtoDef.roleprotocol, RoleProtoCmd.GetClothesRecponse)
    {
        wearId = 0;
        clothLen = 0;
    }

    /// <summary>
    /// Reads the worn cloth ID and a short count, then count pairs of an int ID and a byte
    /// ownership flag. The flag is read only to advance past it, so every ID is added whether or
    /// not it is owned. For example, a count of 2 consumes two int-plus-byte pairs and yields two
    /// IDs.
    /// </summary>
    public void Read(Cache cache)
    {
        wearId = cache.ReadInt();//当前穿的服装ID
        Debug.LogWarning("wearId" + wearId);
                clothLen = cache.ReadShort();//服装个数
                Debug.LogWarning("clothLen" + clothLen);
        // A new list is made on each read, so a list held by an earlier receiver is not changed by
        // later replies.
        clothesList = new List<int>();
        for (int i = 0; i < clothLen; ++i)
        {
            int ClothesId = cache.ReadInt();//服装ID
            byte HasClothes = cache.ReadByte();//是否拥有服装
            Debug.LogWarning("clothesId" + ClothesId);
            clothesList.Add(ClothesId);
        }
        
    }
    /// <summary>
    /// Fills the list with four entries of ID 5 without touching the cache; wearId is left as it
    /// was.
    /// </summary>
    public void ReadTest()
    {
        clothLen = 4;
        Debug.LogWarning("clothLen" + clothLen);
        clothesList = new List<int>();
        for (int i = 0; i < clothLen; ++i)
        {
            int ClothesId = 5;//服装ID
            clothesList.Add(ClothesId);
        }
    }
}
public class BuyClothes : CmdNode
{//购买服装
    public byte result;
    public int clothesId;

    public BuyClothes() : base(ProtoDef.roleprotocol, RoleProtoCmd.BuyClothesRecponse)
    {
        // 0xff marks "not yet read". Clothes_Buy treats 0 as success and any other value as
        // failure.
        result = 0xff;
        clothesId = 0;
    }

    public void Read(Cache cache)
    {
        result = cache.ReadByte();
        clothesId = cache.ReadInt();//服装ID
        UnityEngine.Debug.Log("BuyClothesresult:" + result + "clothesId:" + clothesId);
    }
}
public class WearClothes : CmdNode
{//穿着服装
    public byte result;
    public int clothesId;

    public WearClothes() : base(ProtoDef.roleprotocol, RoleProtoCmd.WearClothesRecponse)
    {
        // Clothes_Wear treats 0 as success; the 0xff start value only shows that no reply has been
        // read yet.
        result = 0xff;//占位符
        clothesId = 0;
    }

    public void Read(Cache cache)
    {
        result = cache.ReadByte();
        clothesId = cache.ReadInt();//服装ID
        Debug.LogWarning("WearClothesresult:" + result + "clothesId:" + clothesId);
    }
}
/// <summary>
/// 改名信息
/// </summary>
public class RoleRenameNode : CmdNode
{
    public short sResult;           //1成功，0 失败, -1初始化

    public RoleRenameNode()
        : base(ProtoDef.roleprotocol, RoleProtoCmd.S_NewNameReq)
    {
        // -1 stands for "no reply read yet"; the server sends 1 or 0.
        sResult = -1;
    }

    public void Read(Cache cache)
    {
        sResult = cache.ReadShort();
    }
}

/// <summary>
/// 子命令ID=35
/// <para>武魂(武魂信息)</para>
/// </summary>
public class SoulInfo : CmdNode
{
    public short sLevel;        //等级
    public int nExp;            //经验值

    public SoulInfo()
        : base(ProtoDef.roleprotocol, RoleProtoCmd.S_SoulQueryRep)
    {
        sLevel = 0;
        nExp = 0;
    }

    public void Read(Cache cache)
    {
        sLevel = cache.ReadShort();
        nExp = cache.ReadInt();
        UnityEngine.Debug.Log("sLevel:" + sLevel + " nExp:" + nExp);
    }
}

/// <summary>
/// 子命令ID=36
/// <para>武魂(武魂升级)</para>
/// </summary>
public class SoulUpgrade : CmdNode
{
    public byte bResult;        //1:成功 0:失败
    public short sLevel;
    public int nExp;

    public SoulUpgrade()
        : base(ProtoDef.roleprotocol, RoleProtoCmd.S_SoulUpgradeRep)
    {
        // SoulUpgrade_Event copies level and experience only when this byte is 1, so 0xff and 0
        // both leave the soul info as it was.
        bResult = 0xff;          //占位符
        sLevel = 0;
        nExp = 0;
    }

    public void Read(Cache cache)
    {
        bResult = cache.ReadByte();
        sLevel = cache.ReadShort();
        nExp = cache.ReadInt();
        UnityEngine.Debug.Log("bResult:" + bResult + " sLevel:" + sLevel + " nExp:" + nExp);
    }
}

/// <summary>
/// 命令ID=13
/// <para>角色协议</para>
/// </summary>
public class RoleMessage
{
    /// <summary>
    /// The current player's role state. Several handlers overwrite parts of it (weapon, shows,
    /// experience, VIP level) before it is dispatched.
    /// </summary>
    public RoleInfoNode m_roleInfoNode;
    public SetBattleShowNode m_setBattleShowNode;
    public UpdateExpNode m_updateExpNode;
    /// <summary>
    /// Must be assigned from outside before OnMessage; every reading handler dereferences it for
    /// m_RecvCache.
    /// </summary>
    public GameSocket m_GameSocket;
    public HookInfo m_hookInfo;
    public VipInfo m_myVipInfo;
    public VipInfo m_playerVipInfo;
    public OtherPlayerInfo otherPlayerInfo;
    public PayMoneyInfo payInfo;
    public Queue ClothesQueue;
    public ClothesInfo clothesInfo;
    public BuyClothes buyClothes;
    public WearClothes wearClothes;
    public Queue<WearClothes> wearClothesQueue;
    public RoleRenameNode m_RoleRenameNode;
    public SoulInfo m_soulInfoNode;
    public SoulUpgrade m_soulUpgradeNode;
    /// <summary>
    /// Static, so it is shared by all RoleMessage instances; RoleInfo_Event sets it on every
    /// role-info reply.
    /// </summary>
    public static bool s_bWeaponChange = false;

    public RoleMessage()
    {
        m_roleInfoNode = new RoleInfoNode();
        m_setBattleShowNode = new SetBattleShowNode();
        m_updateExpNode = new UpdateExpNode();
        m_myVipInfo = new VipInfo();
        m_hookInfo = new HookInfo();
        m_playerVipInfo = new VipInfo();
        otherPlayerInfo = new OtherPlayerInfo();
        payInfo = new PayMoneyInfo();
        clothesInfo = new ClothesInfo();
        buyClothes = new BuyClothes();
        wearClothes = new WearClothes();
        wearClothesQueue = new Queue<WearClothes>();
        m_RoleRenameNode = new RoleRenameNode();
        m_soulInfoNode = new SoulInfo();
        m_soulUpgradeNode = new SoulUpgrade();
    }

    /// <summary>
    /// Routes a role-protocol sub-command ID to its handler; IDs not listed are ignored without
    /// reading the cache. Each handler assumes m_RecvCache is positioned at the start of that
    /// reply's payload.
    /// </summary>
    public void OnMessage(int nSub)
    {

        switch (nSub)
        {
            case RoleProtoCmd.S_RoleInfoEcho:
                RoleInfo_Event();
                break;
            case RoleProtoCmd.C_GetShowStateRequest:
                GetShowState_Event();
                break;
            case RoleProtoCmd.C_SetShowStateRequest:
                SetShowState_Event();
                break;
            case RoleProtoCmd.S_UpGradeRep:
                UpdateExp_Event();
                break;
            case RoleProtoCmd.getHookInfoResult:
                HookInfo_Event();
                break;
            case RoleProtoCmd.resetHookSpeedResult:
                HookRefresh_Event();
                break;

            case RoleProtoCmd.receiveHookRewardResult:
                HookRew_Event();
                break;
            case RoleProtoCmd.GetPlayerInfoRecponse:
                GetPlayerInfo_Event();
                break;
            case RoleProtoCmd.GetVipInfoResponse:
                GetVipInfo_Event();
                break;
            case RoleProtoCmd.PlayerInfo:
                GetOtherPlayerInfo_Event();
                break;
            case RoleProtoCmd.C_PayMoneyNO:
                Pay_Menoy_Event();
                break;
            case RoleProtoCmd.GetClothesRecponse:
                Clothes_Open();
                break;
            case RoleProtoCmd.BuyClothesRecponse:
                Clothes_Buy();
                break;
            case RoleProtoCmd.WearClothesRecponse:
                Clothes_Wear();
                break;
            case RoleProtoCmd.S_NewNameReq:
                RoleRename_Event();
                break;
            case RoleProtoCmd.S_SoulQueryRep:
                SoulInfo_Event();
                break;
            case RoleProtoCmd.S_SoulUpgradeRep:
                SoulUpgrade_Event();
                break;
        }
    }

    private void RoleInfo_Event()
    {
        //角色信息响应
        Debug.Log("玩家角色信息");
        // The old weapon ID is captured before Read overwrites the node so a change can be
        // detected. For example, 1001 before and 1002 after sets s_bWeaponChange to true, while
        // equal IDs set it to false.
        int weaponID = m_roleInfoNode.nWeaponID;
        m_roleInfoNode.Read(m_GameSocket.m_RecvCache);
        s_bWeaponChange = (weaponID != m_roleInfoNode.nWeaponID) ? true : false;	//武器是否更换
        ReceiveTest.LockDataMethod(m_roleInfoNode);
    }

    /// <summary>
    /// Only logs; nothing is read from the cache for this sub-command.
    /// </summary>
    private void GetShowState_Event()
    {
        //获取开场秀状态
        Debug.Log("获取开场秀信息");
    }

    private void SetShowState_Event()
    {
        //设置开场秀状态
        m_setBattleShowNode.Read(m_GameSocket.m_RecvCache);
        // Only state 1 updates the role. IDs 18–20 set the start show and 21–23 set the win show.
        // For example, state 1 with ID 19 sets nStartShow to 19, ID 22 sets nWinShow to 22, and ID
        // 25 changes nothing and is only logged.
        if (m_setBattleShowNode.sState == 1)
        {
            short showID = m_setBattleShowNode.sShowID;
            if (showID >= 18 && showID <= 20)
            {//起手
                m_roleInfoNode.nStartShow = m_setBattleShowNode.sShowID;
            }
            else if (showID >= 21 && showID <= 23)
            {//收工
                m_roleInfoNode.nWinShow = m_setBattleShowNode.sShowID;
            }
        }
        Debug.Log("设置开场秀id:" + m_setBattleShowNode.sShowID + ((m_setBattleShowNode.sState == 1) ? " 成功" : " 失败"));
    }

    private void UpdateExp_Event()
    {
        //玩家(修为升级)
        int nExp = m_GameSocket.m_RecvCache.ReadInt();
        // The experience int is taken directly from the cache and written to the role, and the
        // role node is dispatched; m_updateExpNode is not filled here.
        m_roleInfoNode.nExp = nExp;
        ReceiveTest.LockDataMethod(m_roleInfoNode);
    }

    private void HookInfo_Event()
    {
        // Two ints are read in order, experience then culture; m_nAddDouble is left to
        // HookRefresh_Event.
        int rewExp = m_GameSocket.m_RecvCache.ReadInt();
        int rewCultrue = m_GameSocket.m_RecvCache.ReadInt();
        Debug.Log("rewExp:" + rewExp + "rewCultrue:" + rewCultrue);
        m_hookInfo.m_nExp = rewExp;
        m_hookInfo.m_nCultrue = rewCultrue;
        // A fresh CmdNode carrying only this sub-command ID is dispatched, so receivers must read
        // m_hookInfo for the values.
        ReceiveTest.LockDataMethod(new CmdNode(ProtoDef.roleprotocol, RoleProtoCmd.getHookInfoResult));
    }
    private void HookRefresh_Event()
    {
        Debug.Log("HookRefresh_Event  离线刷新倍数");
        if (m_GameSocket == null)
        {
            Debug.LogError("m_GameSocket is null");
        }
        // The multiplier arrives as one byte and is widened to int before being stored in
        // m_nAddDouble.
        int countRead = m_GameSocket.m_RecvCache.ReadByte();
        Debug.Log("countRead:" + countRead);
        m_hookInfo.m_nAddDouble = countRead;
        ReceiveTest.LockDataMethod(new CmdNode(ProtoDef.roleprotocol, RoleProtoCmd.resetHookSpeedResult));
    }
    private void HookRew_Event()
    {
        Debug.Log("HookRew_Event  离线领取奖励");
        if (m_GameSocket == null)
        {
            Debug.LogError("m_GameSocket is null");
        }
        // The result byte is only logged; it is neither stored nor checked before the notice is
        // sent.
        int result = m_GameSocket.m_RecvCache.ReadByte();
        Debug.Log("result" + result);
        ReceiveTest.LockDataMethod(new CmdNode(ProtoDef.roleprotocol, RoleProtoCmd.receiveHookRewardResult));
    }
    private void GetVipInfo_Event()
    {
        m_myVipInfo.Read(m_GameSocket.m_RecvCache);
        // The VIP level is also written into the role node reached through
        // m_GameSocket.m_roleMessage, so views of the role see the new level.
        m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel = m_myVipInfo.sVipLevel;
        ReceiveTest.LockDataMethod(m_myVipInfo);

    }
    private void GetPlayerInfo_Event()
    {
        // The reply is parsed into m_playerVipInfo. Only when its player ID equals the current
        // role ID are the role's VIP level and m_myVipInfo updated and a notice sent. For any
        // other player the data stays in m_playerVipInfo and no notice is sent.
        m_playerVipInfo.Read(m_GameSocket.m_RecvCache);
        int roleID = m_GameSocket.m_roleMessage.m_roleInfoNode.nRoleID;
        if (m_playerVipInfo.nPlayerID == roleID)
        {
            m_GameSocket.m_roleMessage.m_roleInfoNode.sVipLevel = m_playerVipInfo.sVipLevel;
            m_myVipInfo.Set(m_playerVipInfo);
            ReceiveTest.LockDataMethod(new CmdNode(ProtoDef.roleprotocol, RoleProtoCmd.GetPlayerInfoRecponse));
        }
    }
    private void GetOtherPlayerInfo_Event()
    {
        // One shared instance is reused, so a receiver holding it sees the next reply overwrite
        // its fields.
        otherPlayerInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(otherPlayerInfo);
    }
    private void Pay_Menoy_Event()
    {
        payInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(payInfo);
    }

    private void Clothes_Open()
    {
        clothesInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(clothesInfo);
    }
    private void Clothes_Buy()
    {
        buyClothes.Read(m_GameSocket.m_RecvCache);
        Debug.LogWarning("buyClothes.result" + buyClothes.result);
        // Only result 0 is dispatched. On any other value receivers are not notified, and only an
        // error is logged.
        if (buyClothes.result == 0)
        {
            //发送购买成功命令 弹出穿着确认框
            ReceiveTest.LockDataMethod(buyClothes);
        }
        else
        {
            Debug.LogError("购买失败");
        }
    }
    private void Clothes_Wear()
    {
        // A new node is made for each reply, unlike buyClothes, so each dispatched object keeps
        // its own result and cloth ID.
        WearClothes clothes = new WearClothes();
        clothes.Read(m_GameSocket.m_RecvCache);
        if (clothes.result == 0)
        {
            //发送穿着成功命令 
            ReceiveTest.LockDataMethod(clothes);
        }
        else
        {
            Debug.LogError("穿着失败");
        }
    }

    private void RoleRename_Event()
    {
        Debug.Log("RoleRename_Event");
        // A fresh node per reply means each dispatched result stays independent of later renames.
        RoleRenameNode node = new RoleRenameNode();
        node.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(node);
    }

    private void SoulInfo_Event()
    {
        Debug.Log("武魂信息");
        m_soulInfoNode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod(m_soulInfoNode);
    }

    private void SoulUpgrade_Event()
    {
        Debug.Log("SoulUpgrade_Event");
        m_soulUpgradeNode.Read(m_GameSocket.m_RecvCache);
        // Only a result of 1 copies the new level and experience into m_soulInfoNode. The upgrade
        // node is dispatched in every case, so receivers must check bResult themselves.
        if (m_soulUpgradeNode.bResult == 1)
        {
            m_soulInfoNode.nExp = m_soulUpgradeNode.nExp;
            m_soulInfoNode.sLevel = m_soulUpgradeNode.sLevel;
        }
        ReceiveTest.LockDataMethod(m_soulUpgradeNode);
    }
}
