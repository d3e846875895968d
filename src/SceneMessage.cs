/*
 * Parses scene-related server messages into node objects and hands each one on. OnMessage receives
 * a sub-command code and picks the matching handler. That handler fills a CmdNode subclass by
 * calling its Read on the receive cache of m_GameSocket, then passes the node to
 * ReceiveTest.LockDataMethod. Every Read consumes fields strictly in stream order, so each class's
 * read sequence defines the message layout; LoadSceneNode and LoadingOtherPlayNode read
 * count-prefixed arrays of player, monster and box records. m_GameSocket must be assigned before
 * OnMessage runs, and the cache's read position must be at the first body field when a handler
 * starts.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 对应服务器 场景消息处理
/// </summary>
public class SceneMessage
{
    public MonsterInfoNode m_monsterInfoNode;
    /// <summary>
    /// Created once and reused by SwitchScene_Event for every scene switch, so each new message
    /// overwrites the fields of the same object already passed to LockDataMethod; the other
    /// handlers build a fresh node for each message.
    /// </summary>
    public SwitchSceneNode m_switchSceneNode;
    /// <summary>
    /// Assigned from outside this class. OnMessage checks it first, every handler reads from its
    /// m_RecvCache, and TitleChange_Event also writes into its m_roleMessage.
    /// </summary>
    public GameSocket m_GameSocket;
    public List<Role> sceneMosterList = new List<Role>();
    public SceneMessage ()
    {
        m_monsterInfoNode = new MonsterInfoNode ();
        m_switchSceneNode = new SwitchSceneNode ();
    }

    /// <summary>
    /// Dispatches on the scene sub-command. With no socket it logs and returns before reading
    /// anything, so the message body stays unread in the cache. An nSub that matches no case is
    /// ignored silently after the first log line. A new message needs a case here, plus a handler
    /// and a node whose base sub code equals the case value.
    /// </summary>
    public void OnMessage (int nSub)
    {
        UnityEngine.Debug.Log ("场景消息");
        if (m_GameSocket == null) {
            UnityEngine.Debug.LogError ("Scene Message Error:" + nSub + " m_GameSocket is NULL");
            return;
        }
        switch (nSub) {
        case (int)NetworkDefine.SCENESUB.L2CGC_LoadScene:
            UnityEngine.Debug.Log ("服务器请求加载场景");
            LoadScene_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_PlayerMove:
            UnityEngine.Debug.Log ("服务器请求主角移动");
            PlayerMove_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_PlayerEnter:
            UnityEngine.Debug.Log ("服务器请求有玩家进入");
            PlayerEnter_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_PlayerLeave:
            UnityEngine.Debug.Log ("服务器请求有玩家离开");
            PlayerLeave_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_SwitchScene:
            UnityEngine.Debug.Log ("服务器请求切换场景");
            SwitchScene_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_MonsterInfo:
            UnityEngine.Debug.Log ("服务器发来怪物信息");
            MonsterInfo_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_MonsterRemove:
            UnityEngine.Debug.Log ("服务器请求移除怪物");
            MonsterRemove_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_LoadingOtherPlay:
            UnityEngine.Debug.Log ("服务器发来离开场景玩家列表");
            LoadingOtherPlay_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_HuntingAddBox:
            UnityEngine.Debug.Log ("服务器请求添加箱子 大逃杀专用");
            HuntingAddBox_Event ();//大逃杀添加箱子响应事件
            break;
        case (int)NetworkDefine.SCENESUB.SC_HuntingDeleteBox:
            HuntingDeleteBox_Event ();//大逃杀删除箱子响应事件
            break;
        case (int)NetworkDefine.SCENESUB.N2C_MonsterStateChangeNotfiy:
            ChangeMonsterState_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_PlayerLocateNotify:
            PlayerLocate_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_ChangeClothNotify:
            PlayerChangeCloth_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.UpdatePlayer_School:
            PlayerChangeSchool_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.SC_TitleChangeNotify:
            TitleChange_Event ();
            break;
        case (int)NetworkDefine.SCENESUB.S2C_Horse_Change_Notify:
            HorseChange_Event ();
            break;
        }

    }





    /// <summary>
    /// 加载场景
    /// </summary>
    public void LoadScene_Event ()
    {
        // The static rate is set to 0.3 before the scene payload is parsed, so it has already
        // changed if Read then throws.
        GameLoginHandle.rate = 0.3f;
        LoadSceneNode temp = new LoadSceneNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    /// <summary>
    /// 主角移动
    /// </summary>
    public void PlayerMove_Event ()
    {
        // Each handler follows the same three steps: build the node, read its body from the shared
        // receive cache, then forward it. Read must come before forwarding, because until then the
        // node holds only constructor defaults.
        PlayerMoveNode temp = new PlayerMoveNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    /// <summary>
    /// 有玩家进入
    /// </summary>
    public void PlayerEnter_Event ()
    {
        PlayerInfoNode playerInfoNode = new PlayerInfoNode ();
        playerInfoNode.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (playerInfoNode);
    }

    /// <summary>
    /// 有玩家离开
    /// </summary>
    public void PlayerLeave_Event ()
    {
        PlayerLeaveNode playerLeaveNode = new PlayerLeaveNode ();
        playerLeaveNode.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (playerLeaveNode);
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    public void SwitchScene_Event ()
    {
        UnityEngine.Debug.Log ("切换场景成功");
        // Reads into the shared m_switchSceneNode rather than a new instance, so earlier receivers
        // of this object see the new values.
        m_switchSceneNode.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (m_switchSceneNode);
    }

    /// <summary>
    /// 怪物信息
    /// </summary>
    public void MonsterInfo_Event ()
    {
        MonsterInfoNode temp = new MonsterInfoNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    /// <summary>
    /// 怪物消失
    /// </summary>
    public void MonsterRemove_Event ()
    {
        MonsterLeaveNode temp = new MonsterLeaveNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    /// <summary>
    /// 进入场景接受离开场景玩家数据
    /// </summary>
    public void LoadingOtherPlay_Event ()
    {
        LoadingOtherPlayNode temp = new LoadingOtherPlayNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    /// <summary>
    /// 大逃杀新增箱子
    /// </summary>
    public void HuntingAddBox_Event ()
    {
        UnityEngine.Debug.Log ("大逃杀添加箱子");
        HuntingAddBox temp = new HuntingAddBox ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    public void HuntingDeleteBox_Event ()
    {
        UnityEngine.Debug.Log ("大逃杀删除箱子");
        HuntingDeleteBox temp = new HuntingDeleteBox ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    public void ChangeMonsterState_Event ()
    {
        UnityEngine.Debug.Log ("副本战斗   怪物状态改变");
        MonsterStateNode temp = new MonsterStateNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    public void PlayerLocate_Event ()
    {
        PlayerLocateNode temp = new PlayerLocateNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    public void PlayerChangeCloth_Event ()
    {
        PlayerChangeClothNode temp = new PlayerChangeClothNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }

    public void PlayerChangeSchool_Event ()
    {
        PlayerSchoolChange temp = new PlayerSchoolChange ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }
    public void TitleChange_Event ()
    {
        TitleChangeNode temp = new TitleChangeNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        // The title ID is copied into the role info before the node is forwarded, so that role
        // data already holds the new title when LockDataMethod receives the node. The message
        // carries no player ID, so the value always goes to this single role info node.
        m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID = temp.m_nTitleID;
        ReceiveTest.LockDataMethod (temp);
    }

    public void HorseChange_Event ()
    {
        PlayerHorseNode temp = new PlayerHorseNode ();
        temp.Read (m_GameSocket.m_RecvCache);
        ReceiveTest.LockDataMethod (temp);
    }
}



/// <summary>
/// 玩家移动
/// </summary>
public class PlayerMoveNode : CmdNode
{
    public short sPosX;
    public short sPosY;
    public int nUserID;

    /// <summary>
    /// Like every node here, the base call passes CMD_CG_SCENE plus the sub code of the OnMessage
    /// case that creates this node.
    /// </summary>
    public PlayerMoveNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_PlayerMove)
    {
        sPosX = 0;
        sPosY = 0;
        nUserID = 0;
    }

    /// <summary>
    /// Stream order is the X and Y shorts first and the user ID int last; swapping reads would
    /// misassign every field.
    /// </summary>
    public void Read (Cache cache)
    {
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        nUserID = cache.ReadInt ();
    }

    /// <summary>
    /// Formats the three fields for logs; for example, a move by user 5 to (10, 20) gives "PosX =
    /// 10,PosY = 20, UserID = 5".
    /// </summary>
    public override string ToString ()
    {
        return string.Format ("PosX = {0},PosY = {1}, UserID = {2}", sPosX, sPosY, nUserID);
    }
}

/// <summary>
/// 加载场景
/// </summary>
public class LoadSceneNode : CmdNode
{
    /// <summary>
    /// Count prefix for szPlayerArr, read as a short; after Read the array has exactly this many
    /// entries.
    /// </summary>
    public short sPlayerLen;
    public PlayerInfoNode[] szPlayerArr;
    public short sMonsterLen;
    public MonsterInfoNode[] szMonsterArr;

    public LoadSceneNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.L2CGC_LoadScene)
    {
        sPlayerLen = 0;
        sMonsterLen = 0;
    }

    public void Read (Cache cache)
    {
        // A zero count gives an empty array and skips the loop, but the count itself is still
        // consumed. A negative short makes the array allocation throw OverflowException, which
        // leaves the rest of the body unread.
        sPlayerLen = cache.ReadShort ();
        szPlayerArr = new PlayerInfoNode[sPlayerLen];
        for (int i = 0; i < sPlayerLen; ++i) {
            // Player records are read inline rather than through PlayerInfoNode.Read, because this
            // layout stops at positionName. nClothID, HorseId, HorseSpeed and nSchoolID are not
            // read here and keep their value of 0.
            szPlayerArr[i] = new PlayerInfoNode ();
            szPlayerArr[i].sPosX = cache.ReadShort ();
            szPlayerArr[i].sPosY = cache.ReadShort ();
            szPlayerArr[i].nPlayerID = cache.ReadInt ();
            szPlayerArr[i].sServerNo = cache.ReadShort ();
            szPlayerArr[i].sLevel = cache.ReadShort ();
            szPlayerArr[i].sJob = cache.ReadShort ();
            // The argument is evaluated first, so the short read here is the name's length and
            // comes before the name in the stream. schoolName and positionName below use the
            // parameterless overload instead.
            string s = cache.ReadString(cache.ReadShort());
            szPlayerArr[i].strName = s;
            szPlayerArr[i].nWeaponID = cache.ReadInt ();
            szPlayerArr[i].sState = cache.ReadShort ();
            szPlayerArr[i].nTitleID = cache.ReadInt ();
            szPlayerArr[i].nSceneID = cache.ReadInt ();
            szPlayerArr[i].schoolName = cache.ReadString ();
            szPlayerArr[i].position = cache.ReadShort ();
            szPlayerArr[i].positionName = cache.ReadString ();
        }

        // The monster count follows directly after the last player record. Example: with
        // sPlayerLen 2 and sMonsterLen 1, the stream holds a short 2, two player records, a short
        // 1, then one nine-field monster record.
        sMonsterLen = cache.ReadShort ();
        szMonsterArr = new MonsterInfoNode[sMonsterLen];
        for (int i = 0; i < sMonsterLen; ++i) {
            // Uses the same nine fields in the same order as MonsterInfoNode.Read, but reads them
            // inline, so that method's debug log is not emitted for these entries. A layout change
            // must be made here, in MonsterInfoNode.Read and in LoadingOtherPlayNode.
            szMonsterArr[i] = new MonsterInfoNode ();
            szMonsterArr[i].sPosX = cache.ReadShort ();
            szMonsterArr[i].sPosY = cache.ReadShort ();
            szMonsterArr[i].nUniqueID = cache.ReadInt ();
            szMonsterArr[i].nMonsterID = cache.ReadInt ();
            szMonsterArr[i].nHp = cache.ReadInt ();
            szMonsterArr[i].nMp = cache.ReadInt ();
            szMonsterArr[i].nHpLim = cache.ReadInt ();
            szMonsterArr[i].nMpLim = cache.ReadInt ();
            szMonsterArr[i].sLevel = cache.ReadShort ();
        }
    }
}

/// <summary>
/// 怪物信息
/// </summary>
public class MonsterInfoNode : CmdNode
{
    public short sPosX;
    public short sPosY;
    public int nUniqueID;
    public int nMonsterID;
    public int nHp;
    public int nMp;
    public int nHpLim;
    public int nMpLim;
    public short sLevel;

    public MonsterInfoNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_MonsterInfo)
    {
        sPosX = 0;
        sPosY = 0;
        nUniqueID = 0;
        nMonsterID = 0;
        nHp = 0;
        nMp = 0;
        nHpLim = 0;
        nMpLim = 0;
        sLevel = 0;
    }

    /// <summary>
    /// Consumes nine fields: two short coordinates, six ints from nUniqueID through nMpLim, and a
    /// closing short for sLevel.
    /// </summary>
    public void Read (Cache cache)
    {
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        nUniqueID = cache.ReadInt ();
        nMonsterID = cache.ReadInt ();
        nHp = cache.ReadInt ();
        nMp = cache.ReadInt ();
        nHpLim = cache.ReadInt ();
        nMpLim = cache.ReadInt ();
        sLevel = cache.ReadShort ();
        UnityEngine.Debug.Log ("nMonsterID" + nMonsterID + "nHp" + nHp );
    }
}

/// <summary>
/// 玩家信息
/// </summary>
public class PlayerInfoNode : CmdNode
{
    public short sPosX;
    public short sPosY;
    public int nPlayerID;
    public short sServerNo;
    public short sLevel;
    public short sJob;
    public string strName;
    public int nWeaponID;
    public short sState;
    public int nTitleID;
    public int nSceneID;
    public int nClothID;
    public string schoolName;
    public short position;
    public string positionName;

    public int HorseId;
    public int HorseSpeed;
    public int nSchoolID;

    /// <summary>
    /// nClothID, position, HorseId and HorseSpeed stay 0 and positionName stays null until Read,
    /// while strName and schoolName start as empty strings.
    /// </summary>
    public PlayerInfoNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_PlayerEnter)
    {
        sPosX = 0;
        sPosY = 0;
        nPlayerID = 0;
        sServerNo = 0;
        sLevel = 0;
        sJob = 0;
        strName = string.Empty;
        nWeaponID = 0;
        sState = 0;
        nTitleID = 0;
        nSceneID = 0;
        schoolName = string.Empty;
        nSchoolID = 0;
    }

    /// <summary>
    /// Reads the full player record of 18 fields. It extends the per-player layout in LoadSceneNode
    /// by adding nClothID after nSceneID and three ints at the end. LoadingOtherPlayNode reads its
    /// player entries through this method, so a change here alters that message too.
    /// </summary>
    public void Read (Cache cache)
    {
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        nPlayerID = cache.ReadInt ();
        sServerNo = cache.ReadShort ();
        sLevel = cache.ReadShort ();
        sJob = cache.ReadShort ();
        // The inner ReadShort runs first, so the length comes before the name, matching the inline
        // read in LoadSceneNode.
        strName = cache.ReadString(cache.ReadShort());
        nWeaponID = cache.ReadInt ();
        sState = cache.ReadShort ();
        nTitleID = cache.ReadInt ();
        nSceneID = cache.ReadInt ();
        nClothID = cache.ReadInt ();
        schoolName = cache.ReadString ();
        position = cache.ReadShort ();
        positionName = cache.ReadString ();
        HorseId = cache.ReadInt ();
        HorseSpeed = cache.ReadInt ();
        nSchoolID = cache.ReadInt ();
    }
}

/// <summary>
/// 玩家离开
/// </summary>
public class PlayerLeaveNode : CmdNode
{
    public int nUserID;
    public int nSceneID;
    public PlayerLeaveNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_PlayerLeave)
    {
        nUserID = 0;
        nSceneID = 0;
    }

    /// <summary>
    /// Reads two ints, user ID then scene ID, the same pair layout as each RemoveUser entry in
    /// LoadingOtherPlayNode.
    /// </summary>
    public void Read (Cache cache)
    {
        nUserID = cache.ReadInt ();
        nSceneID = cache.ReadInt ();
        UnityEngine.Debug.Log ( "玩家离开 id:" + nUserID + " 场景:" + nSceneID );
    }
}

/// <summary>
/// 切换场景
/// </summary>
public class SwitchSceneNode : CmdNode
{
    public short sResult;
    public short sPosX;
    public short sPosY;
    public int nSceneID;

    public SwitchSceneNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_SwitchScene)
    {
        sResult = 0;
        sPosX = 0;
        sPosY = 0;
        nSceneID = 0;
    }

    /// <summary>
    /// sResult is read first. The code shown only logs it and does not act on it, so receivers must
    /// check it themselves.
    /// </summary>
    public void Read (Cache cache)
    {
        sResult = cache.ReadShort ();
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        nSceneID = cache.ReadInt ();
        UnityEngine.Debug.Log ( "切换到场景:" + nSceneID + " result:" + sResult );
    }
}

/// <summary>
/// 进去场景接受离开场景的玩家数据
/// </summary>
public class LoadingOtherPlayNode : CmdNode
{
    public PlayerInfoNode[] m_szPlayerArr;
    public RemoveUser[] m_RemoveList;
    public MonsterInfoNode[] m_szMonsterArr;
    public int[] m_MonsterRemoveList;
    /// <summary>
    /// 宝箱集合
    /// </summary>
    public HuntingAddBox[] m_szBoxArr;
    /// <summary>
    /// 要移出的宝箱
    /// </summary>
    public int[] m_BoxRemoveList;
    /// <summary>
    /// An array element access yields the stored struct itself, so the field assignments in Read
    /// write straight into m_RemoveList; the same assignments through a List&lt;RemoveUser&gt;
    /// indexer would not compile.
    /// </summary>
    public struct RemoveUser
    {
        public int m_nUserID;
        public int m_nScencID;
    }
    /// <summary>
    /// All six arrays stay null until Read runs, since the constructor assigns nothing.
    /// </summary>
    public LoadingOtherPlayNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_LoadingOtherPlay)
    {

    }

    /// <summary>
    /// Reads six count-prefixed sections in fixed order: players, removed users, monsters, removed
    /// monster IDs, boxes, and removed box IDs. Each count is a short widened to int. A zero count
    /// still consumes its prefix and leaves an empty array, so every section's prefix must be
    /// present even when the section is empty.
    /// </summary>
    public void Read (Cache cache)
    {
        int nPlayerLen = cache.ReadShort ();
        m_szPlayerArr = new PlayerInfoNode[nPlayerLen];
        for ( int i = 0; i < nPlayerLen; ++i ) {
            m_szPlayerArr[i] = new PlayerInfoNode ();
            // Unlike LoadSceneNode, entries here use the full PlayerInfoNode layout, including the
            // cloth, horse and school ID fields.
            m_szPlayerArr[i].Read (cache);
        }

        int nRemovePlayerLen = cache.ReadShort ();
        m_RemoveList = new RemoveUser[nRemovePlayerLen];
        for ( int i = 0; i < nRemovePlayerLen; ++i ) {
            m_RemoveList[i] = new RemoveUser ();
            m_RemoveList[i].m_nUserID = cache.ReadInt ();
            m_RemoveList[i].m_nScencID = cache.ReadInt ();
        }

        int nMonsterLen = cache.ReadShort ();
        Debug.LogWarning ( "nMonsterLen怪物数量:" + nMonsterLen );
        m_szMonsterArr = new MonsterInfoNode[nMonsterLen];
        // Uses the same inline monster layout as LoadSceneNode, with no per-entry log.
        for ( int i = 0; i < nMonsterLen; ++i ) {
            m_szMonsterArr[i] = new MonsterInfoNode ();
            m_szMonsterArr[i].sPosX = cache.ReadShort ();
            m_szMonsterArr[i].sPosY = cache.ReadShort ();
            m_szMonsterArr[i].nUniqueID = cache.ReadInt ();
            m_szMonsterArr[i].nMonsterID = cache.ReadInt ();
            m_szMonsterArr[i].nHp = cache.ReadInt ();
            m_szMonsterArr[i].nMp = cache.ReadInt ();
            m_szMonsterArr[i].nHpLim = cache.ReadInt ();
            m_szMonsterArr[i].nMpLim = cache.ReadInt ();
            m_szMonsterArr[i].sLevel = cache.ReadShort ();
        }

        int nMonsterRemoveLen = cache.ReadShort ();
        m_MonsterRemoveList = new int[nMonsterRemoveLen];
        Debug.Log ( "移处的怪物数量" + nMonsterRemoveLen );
        for ( int i = 0; i < nMonsterRemoveLen; ++i ) {
            // Removed monsters are sent as bare IDs, one int each, with no coordinates or stats.
            m_MonsterRemoveList[i] = cache.ReadInt ();
            Debug.Log ( "移除的怪物流水ID" + m_MonsterRemoveList[i] );
        }

        int nBoxNum = cache.ReadShort ();
        UnityEngine.Debug.Log ( "nBoxNum:" + nBoxNum );
        m_szBoxArr = new HuntingAddBox[nBoxNum];
        for ( int i = 0; i < nBoxNum; ++i ) {
            m_szBoxArr[i] = new HuntingAddBox ();
            // Boxes reuse HuntingAddBox.Read, so each entry is a full HuntingAddBox node tagged
            // SC_HuntingAddBox, and each logs as it is read.
            m_szBoxArr[i].Read (cache);
        }

        int nRemoveBoxLen = cache.ReadShort ();
        m_BoxRemoveList = new int[nRemoveBoxLen];
        Debug.Log ( "移处的箱子数量" + nRemoveBoxLen );
        for ( int i = 0; i < nRemoveBoxLen; ++i ) {
            m_BoxRemoveList[i] = cache.ReadInt ();
            Debug.Log ( "移除的箱子流水ID" + m_BoxRemoveList[i] );
        }
    }
}


public class MonsterLeaveNode : CmdNode
{
    public int nUniqueID;
    public MonsterLeaveNode () : base ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_MonsterRemove)
    {
        nUniqueID = 0;
    }

    /// <summary>
    /// Reads one int and logs it.
    /// </summary>
    public void Read (Cache cache)
    {
        nUniqueID = cache.ReadInt ();
        UnityEngine.Debug.Log ( "怪物移除 id:" + nUniqueID );
    }
}

/// <summary>
/// 大逃杀添加箱子
/// </summary>
public class HuntingAddBox : CmdNode
{
    public int nBoxID;//开始箱子ID
    public int nTemplateID;//类别ID
    public string strName;//箱子名
    public short sPosX;//箱子坐标
    public short sPosY;  //箱子坐标

    public HuntingAddBox () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_HuntingAddBox)
    {
        nBoxID = 0;
        nTemplateID = 0;
        strName = string.Empty;
        sPosX = 0;
        sPosY = 0;
    }

    /// <summary>
    /// Reads the box ID and template ID as ints, then the name through the parameterless
    /// ReadString, then the two short coordinates. This order also governs each box entry in
    /// LoadingOtherPlayNode.
    /// </summary>
    public void Read (Cache cache)
    {
        nBoxID = cache.ReadInt ();
        nTemplateID = cache.ReadInt ();
        strName = cache.ReadString ();
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        UnityEngine.Debug.Log ("添加宝箱 id:" + nBoxID + " itemid:" + nTemplateID +" x:" +sPosX  +" y:" +sPosY + " name : " + strName );
    }
}

/// <summary>
/// 大逃杀删除箱子
/// </summary>
public class HuntingDeleteBox : CmdNode
{
    public int nBoxID;

    public HuntingDeleteBox () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_HuntingDeleteBox)
    {
        nBoxID = 0;
    }

    /// <summary>
    /// Reads a single int, the same type as each entry of m_BoxRemoveList.
    /// </summary>
    public void Read (Cache cache)
    {
        nBoxID = cache.ReadInt ();
        UnityEngine.Debug.Log ("删除宝箱id:" + nBoxID);
    }
}

/// <summary>
/// 副本战斗   怪物状态改变
/// </summary>
public class MonsterStateNode : CmdNode
{
    public int nMonsterId;
    public byte bState; //0：隐身   1：现身

    public MonsterStateNode () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.N2C_MonsterStateChangeNotfiy)
    {
        nMonsterId = 0;
        // 255 lies outside the 0 and 1 listed for bState, so an unread node cannot be mistaken for
        // either state.
        bState = 255;
    }

    public void Read (Cache cache)
    {
        nMonsterId = cache.ReadInt ();
        // The state is a single byte read after the int ID, so the body is five values wide in
        // ReadInt and ReadByte calls combined.
        bState = cache.ReadByte ();
    }
}

public class PlayerLocateNode : CmdNode
{
    public int nUserID;
    public short sPosX;
    public short sPosY;
    public int nSceneId;

    public PlayerLocateNode () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_PlayerLocateNotify)
    {
        nUserID = 0;
        sPosX = 0;
        sPosY = 0;
        nSceneId = 0;
    }

    /// <summary>
    /// The user ID comes first here, then the coordinates and scene ID, unlike PlayerMoveNode,
    /// where the ID comes last.
    /// </summary>
    public void Read (Cache cache)
    {
        nUserID = cache.ReadInt ();
        sPosX = cache.ReadShort ();
        sPosY = cache.ReadShort ();
        nSceneId = cache.ReadInt ();
        Debug.LogWarning ( "nUserID" + nUserID + "sPosX" + sPosX + "sPosY" + sPosY + "nSceneId" + nSceneId );
    }
}

public class PlayerChangeClothNode : CmdNode
{
    public int PlayerId;
    public int ClothId;
    public byte nJob;//职业

    public PlayerChangeClothNode () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_ChangeClothNotify)
    {
        PlayerId = 0;
        ClothId = 0;
        nJob = 0;
    }

    public void Read (Cache cache)
    {
        PlayerId = cache.ReadInt ();
        ClothId = cache.ReadInt ();
        // The job is read as a single byte here, while LoadSceneNode and PlayerInfoNode read it as
        // a short.
        nJob = cache.ReadByte ();
        Debug.LogWarning ( "PlayerId" + PlayerId + "ClothId" + ClothId + "nJob" + nJob );
    }
}


public class PlayerSchoolChange : CmdNode
{
    public int PlayerId;
    public string schoolName;
    public short positon;
    public string positionName;
    public PlayerSchoolChange () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.UpdatePlayer_School)
    {
        PlayerId = 0;
        schoolName = string.Empty;
        positon = 0;
        positionName = string.Empty;
    }
    /// <summary>
    /// After the player ID, this is the same three-field sequence as schoolName, position and
    /// positionName in PlayerInfoNode.
    /// </summary>
    public void Read (Cache cache)
    {
        PlayerId = cache.ReadInt ();
        schoolName = cache.ReadString ();
        positon = cache.ReadShort ();
        positionName = cache.ReadString ();
    }
}


public class TitleChangeNode : CmdNode
{
    public int m_nTitleID;
    public TitleChangeNode () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.SC_TitleChangeNotify)
    {
        m_nTitleID = 0;
    }
    /// <summary>
    /// Reads one int; SceneMessage.TitleChange_Event copies it into the role info after this
    /// returns.
    /// </summary>
    public void Read (Cache cache)
    {
        m_nTitleID = cache.ReadInt ();
        UnityEngine.Debug.Log ("titleChange:" + m_nTitleID);

    }
}


public class PlayerHorseNode : CmdNode
{
    public int playerId;

    public int HorseId;
    public int Speed;
    public PlayerHorseNode () : base
          ((int)NetworkDefine.CMD_GC.CMD_CG_SCENE, (int)NetworkDefine.SCENESUB.S2C_Horse_Change_Notify)
    {
        playerId = 0;
        HorseId = 0;
        Speed = 0;
    }
    /// <summary>
    /// Reads three ints in order: player ID, horse ID, then speed.
    /// </summary>
    public void Read (Cache cache)
    {
        playerId = cache.ReadInt ();
        HorseId = cache.ReadInt ();
        Speed = cache.ReadInt ();
    }
}
