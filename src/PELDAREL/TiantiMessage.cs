/*
 * Parses the server's Tianti replies and builds the matching Tianti requests. TiantiMessage keeps
 * one reader object per reply sub-id. OnMessage picks a reader by sub-id, and its Read consumes
 * fields from m_GameSocket.m_RecvCache in a fixed order. ReceiveTest.LockMsgMethod is then called
 * with the matching ReceiveState. Outgoing requests are the Write methods on the same classes:
 * each begins a frame on MainScript.m_GameSocket's send cache with 49 and its sub-id, writes any
 * body fields, ends the frame and sends it. Reply payloads carry no field names, so every Read
 * must consume exactly the fields the server sent, in the same order and widths.
 */
using UnityEngine;

// 组合数据
  public class TiantiMessage {
    /// <summary>
    /// Each reader is created once and overwritten in place by every later reply with its sub-id,
    /// so anyone holding one of these references always sees the most recent reply rather than a
    /// snapshot.
    /// </summary>
    public Tianti_TypeStart                 m_Start;
    public Tianti_TypeEnter                 m_Enter;
    public Tianti_TypeStep                  m_Step;
    public Tianti_TypeQuit                  m_Quit;
    public Tianti_Battle                    m_Battle;
    public Tianti_TypeRoleSelect            m_SelectRole;
    public Tianti_TypeSkillSelect           m_SelectSkill;
    public Tianti_TypeSkillConfirm          m_ConfirmSkill;
    public Tianti_TypeAdjustSkillOrder      m_AdjustSkillOrder;
    public Tianti_TypeSkillList             m_SkillList;
    public Tianti_TypePartnerSelect         m_SelectPartner;
    public Tianti_TypeConfirmPartner        m_ConfirmPartner;
    public Tianti_TypePartnerList           m_PartnerList;
    public Tianti_TypeInlayGem              m_InlayGem;
    public Tianti_TypeDischargeGem          m_DischargeGem;
    public Tianti_TypeDefaultSettingGem     m_DefaultSettingGem;
    public Tianti_TypeGemList               m_GemList;
    public Tianti_TypeMatchingInfo          m_MatchingInfo;
    public Tianti_TypeMatching              m_Matching;
    public Tianti_TypeBattleResult          m_BattleResult;
    public Tianti_TypeOverResult            m_OverResult;
    public Tianti_ScoreReward               m_ScoreReward;
    public Tianti_GetScoreReward            m_GetScoreReward;

    /// <summary>
    /// Supplies the receive cache that every Read consumes. OnMessage dereferences it directly, so
    /// it must be assigned before the first message arrives. The Write methods send through
    /// MainScript.m_GameSocket instead, not through this field.
    /// </summary>
    public GameSocket       m_GameSocket;
    /// <summary>
    /// Allocates every reader up front so OnMessage never meets a null field for the sub-ids it
    /// handles.
    /// </summary>
    public TiantiMessage()
    {
        m_Start                 = new Tianti_TypeStart();
        m_Enter                 = new Tianti_TypeEnter();
        m_Step                  = new Tianti_TypeStep();
        m_Quit                  = new Tianti_TypeQuit();
        m_Battle                = new Tianti_Battle();
        m_SelectRole            = new Tianti_TypeRoleSelect();
        m_SelectSkill           = new Tianti_TypeSkillSelect();
        m_ConfirmSkill          = new Tianti_TypeSkillConfirm();
        m_AdjustSkillOrder      = new Tianti_TypeAdjustSkillOrder();
        m_SkillList             = new Tianti_TypeSkillList();
        m_SelectPartner         = new Tianti_TypePartnerSelect();
        m_ConfirmPartner        = new Tianti_TypeConfirmPartner();
        m_PartnerList           = new Tianti_TypePartnerList();
        m_InlayGem              = new Tianti_TypeInlayGem();
        m_DischargeGem          = new Tianti_TypeDischargeGem();
        m_GemList               = new Tianti_TypeGemList();
        m_DefaultSettingGem     = new Tianti_TypeDefaultSettingGem();
        m_MatchingInfo          = new Tianti_TypeMatchingInfo();
        m_Matching              = new Tianti_TypeMatching();
        m_BattleResult          = new Tianti_TypeBattleResult();
        m_OverResult            = new Tianti_TypeOverResult();
        m_ScoreReward           = new Tianti_ScoreReward();
        m_GetScoreReward        = new Tianti_GetScoreReward();
    }


     /// <summary>
     /// Routes a reply by sub-id. For example, nSub 12 runs m_ConfirmSkill.Read on the receive
     /// cache and then signals TiantiConfirmSkill. Ids 5–9, 22–29 and anything above 35 fall into
     /// default: nothing is read and no listener is notified.
     /// </summary>
     public void OnMessage(int nSub)
     {
		switch (nSub)
		{
		case 0:  TiantiEvent(m_Start, ReceiveState.TiantiStart); break;
		case 1:  TiantiEvent(m_Enter, ReceiveState.TiantiEnter); break;
		case 2:  TiantiEvent(m_Step, ReceiveState.TiantiStep); break;
		case 3:  TiantiEvent(m_Quit, ReceiveState.TiantiQuit); break;
		case 4:  TiantiEvent(m_Battle, ReceiveState.TiantiBattle); break;
		case 10: TiantiEvent(m_SelectRole, ReceiveState.TiantiSelectRole); break;
		case 11: TiantiEvent(m_SelectSkill, ReceiveState.TiantiSelectSkill); break;
		case 12: TiantiEvent(m_ConfirmSkill, ReceiveState.TiantiConfirmSkill); break;
		case 13: TiantiEvent(m_AdjustSkillOrder, ReceiveState.TiantiAdjustSkillOrder); break;
		case 14: TiantiEvent(m_SkillList, ReceiveState.TiantiSkillList); break;
		case 15: TiantiEvent(m_SelectPartner, ReceiveState.TiantiSelectPartner); break;
		case 16: TiantiEvent(m_ConfirmPartner, ReceiveState.TiantiCofirmPartner); break;
		case 17: TiantiEvent(m_PartnerList, ReceiveState.TiantiPartnerList); break;
		// Inlay replies get a fresh object each time, unlike every other case. Consecutive inlay
		// results therefore sit as separate entries in the UI handler's queue instead of
		// overwriting one another. The object is queued before Read fills it, but it is the same
		// reference, so the queued entry holds the parsed data once this case finishes.
		// Tianti_UITiantiHandle.instance must exist at this point.
		case 18:
			Tianti_TypeInlayGem newInlayGem = new Tianti_TypeInlayGem();
			Tianti_UITiantiHandle.instance.inlayGemQueue.Enqueue(newInlayGem);
			TiantiEvent(newInlayGem, ReceiveState.TiantiInlayGem);
			break;
		case 19: TiantiEvent(m_DischargeGem, ReceiveState.TiantiDisChargeGem); break;
		case 20: TiantiEvent(m_GemList, ReceiveState.TiantiGemList); break;
		case 21: TiantiEvent(m_DefaultSettingGem, ReceiveState.TiantiDefaultSettingGem); break;
		case 30: TiantiEvent(m_MatchingInfo, ReceiveState.TiantiMatchingInfo); break;
		case 31: TiantiEvent(m_Matching, ReceiveState.TiantiMatching); break;
		case 32: TiantiEvent(m_BattleResult, ReceiveState.TiantiBattleResult); break;
		case 33: TiantiEvent(m_OverResult, ReceiveState.TiantiOverResult); break;
		case 34: TiantiEvent(m_ScoreReward, ReceiveState.TiantiScoreReward); break;
		case 35: TiantiEvent(m_GetScoreReward, ReceiveState.TiantiGetScoreReward); break;
		default:
			break;
		}
    }

    /// <summary>
    /// Reads first and notifies second. If the order were swapped, a listener reacting to myMsg
    /// would see the previous reply's values.
    /// </summary>
    void TiantiEvent(TiantiType type, ReceiveState myMsg)
    {
        type.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(myMsg);
    }
}

/// <summary>
/// Common base for every reader. The default Read consumes nothing from the cache, so a subclass
/// that does not override it reads no payload.
/// </summary>
public class TiantiType
{
    public TiantiType() { }
    public virtual void Read(Cache cache) { }
}

// 开始匹配
public class Tianti_TypeStart : TiantiType
{
    /// <summary>
    /// Read as a short, wider than the one-byte status the other readers use. Changing the width
    /// would shift the cache position for whatever is read next.
    /// </summary>
    private short isStart;

    public Tianti_TypeStart()
    {
    }

    public override void Read(Cache cache)
    {
        isStart = cache.ReadShort();
    }

    /// <summary>
    /// Zero means started; every other value, including negatives, yields false.
    /// </summary>
    public bool IsStart
    {
        get
        {
            if (isStart == 0)
                return true;

            return false;
        }
    }
}

// 报名天梯
public class Tianti_TypeEnter : TiantiType
{
    private byte isEnter;

    public Tianti_TypeEnter()
    {

    }

    public override void Read(Cache cache)
    {
        isEnter = cache.ReadByte();
    }

    /// <summary>
    /// Inverted compared with the other flags: only the byte value 1 yields false, and 0, 2 or any
    /// other value yields true.
    /// </summary>
    public bool IsEnter
    {
        get
        {
            if (isEnter == 1)
                return false;

            return true;
        }
    }

    /// <summary>
    /// Sends a request with no body fields. The order BeginWrite, EndWrite, Send is the same in
    /// every Write in this file.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 1);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();    
    }
}

// 去下一步
public class Tianti_TypeStep : TiantiType
{
    /// <summary>
    /// Public and starts at 0 until the first step reply overwrites it with the server's byte.
    /// </summary>
    public byte step;
    public Tianti_TypeStep()
    {
        step = 0;
    }

    public override void Read(Cache cache)
    {
        step = cache.ReadByte();
    }

    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 2);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 退出
public class Tianti_TypeQuit : TiantiType
{
    private byte isSuccess;

    public Tianti_TypeQuit()
    {
    }

    public override void Read(Cache cache)
    {
        // One status byte; IsSuccess reports true only for 0.
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 3);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 战斗
public class Tianti_Battle : TiantiType
{
    private byte isBattle;

    public Tianti_Battle()
    {
    }

    public override void Read(Cache cache)
    {
		isBattle = cache.ReadByte();
    }

    /// <summary>
    /// Only exactly 1 counts as true here, the opposite convention to the IsSuccess flags, where 0
    /// means success.
    /// </summary>
    public bool IsBattle
    {
        get
        {
			if (isBattle == 1)
				return true;

			return false;
        }
    }
}

// 选择角色
public class Tianti_TypeRoleSelect : TiantiType
{
    private byte isSuccess;

    public Tianti_TypeRoleSelect()
    {
    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The body is a short id followed by an int model id. The length passed to BeginWrite comes
    /// from GetByteLenght and has to agree with the fields actually written, so adding or removing
    /// a field means changing those arguments too.
    /// </summary>
    public void Write(short id, int modelID)
    {
		MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(1, 1), 49, 10);
        MainScript.m_GameSocket.m_SendCache.WriteShort(id);
        MainScript.m_GameSocket.m_SendCache.WriteInt(modelID);
		MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 请求技能随机列表
public class Tianti_TypeSkillSelect : TiantiType
{
    public byte length;         // 数量
    public int[] skillIDs;      // 技能ID列表

    public Tianti_TypeSkillSelect()
    {
    }

    /// <summary>
    /// A count byte followed by that many int ids. A count of 0 gives an empty array rather than
    /// null, and at most 255 ids fit. The byte loop variable ends correctly because it stops once
    /// it reaches length, which is itself a byte.
    /// </summary>
    public override void Read(Cache cache)
    {
        length = cache.ReadByte();
        skillIDs = new int[length];
        for (byte i = 0; i < length; ++i)
        {
            skillIDs[i] = cache.ReadInt();
        }
    }

    /// <summary>
    /// An empty request. The resulting random list arrives later through sub-id 11 and fills
    /// skillIDs.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 11);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 选择技能
public class Tianti_TypeSkillConfirm : TiantiType
{
    private byte isSuccess;

    public Tianti_TypeSkillConfirm()
    {
    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The chosen skill id travels as a single int, and the reply carries only the status byte.
    /// </summary>
    public void Write(int id)
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0, 1), 49, 12);
        MainScript.m_GameSocket.m_SendCache.WriteInt(id);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 调整技能顺序
public class Tianti_TypeAdjustSkillOrder : TiantiType
{
    private byte isSuccess;

    public Tianti_TypeAdjustSkillOrder()
    {
    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Sends a count byte followed by every id in array order, so the array order is the order
    /// submitted. A null array throws while the length argument is being evaluated, before
    /// BeginWrite is reached.
    /// </summary>
    public void Write(int[] skillIDs)
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(1, 0, skillIDs.Length), 49, 13);
        MainScript.m_GameSocket.m_SendCache.WriteByte((byte)skillIDs.Length);
        foreach (int id in skillIDs)
        {
            MainScript.m_GameSocket.m_SendCache.WriteInt(id);
        }
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 返回技能列表
public class Tianti_TypeSkillList : TiantiType
{
    public int magic;           // 幻数
    public byte length;         // 数量
    public int[] skillIDs;      // 技能ID列表
    public int[] index;         // 索引位置
    public Tianti_TypeSkillList()
    {
    }

    /// <summary>
    /// An int read first, then a count byte, then entries made of an int skill id directly followed
    /// by a byte index. The fields are interleaved per entry, so skillIDs[i] pairs with index[i].
    /// Each index is read as a byte, so it lies between 0 and 255 even though it is stored in an
    /// int.
    /// </summary>
    public override void Read(Cache cache)
    {
        magic = cache.ReadInt();
        length = cache.ReadByte();
        skillIDs = new int[length];
        index = new int[length];
        for (byte i = 0; i < length; ++i)
        {
            skillIDs[i] = cache.ReadInt();
            index[i] = cache.ReadByte();
        }
    }


    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 14);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 选择女神
public class Tianti_TypePartnerSelect : TiantiType
{
    public byte length;         // 数量
    public PELDAREL.PartnerData[] partnerData;

    public Tianti_TypePartnerSelect()
    {
    }

    /// <summary>
    /// Each reply replaces the whole array with newly allocated entries, so entries from an earlier
    /// reply are never reused or mutated.
    /// </summary>
    public override void Read(Cache cache)
    {
        length = cache.ReadByte();
        partnerData = new PELDAREL.PartnerData[length];
        for (int i = 0; i < length; ++i)
        {
            partnerData[i] = new PELDAREL.PartnerData();
            partnerData[i].Read(cache);
        }
    }

    /// <summary>
    /// An empty request. The offered partners arrive through sub-id 15 and are parsed by Read
    /// above.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 15);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 确认女神
public class Tianti_TypeConfirmPartner : TiantiType
{
    private byte isSuccess;

    public Tianti_TypeConfirmPartner()
    {
    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The chosen partner id is sent as one int; the reply is a single status byte.
    /// </summary>
    public void Write(int partnerID)
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0, 1), 49, 16);
        MainScript.m_GameSocket.m_SendCache.WriteInt(partnerID);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 女神信息
public class Tianti_TypePartnerList : TiantiType
{
    public byte length;         // 数量
    public PELDAREL.PartnerData[] partnerData;

    public Tianti_TypePartnerList()
    {
    }

    /// <summary>
    /// Entries here use ReadWithInstanceId, which reads the instance id first. Swapping Read and ReadWithInstanceId between
    /// the two lists would misalign every following field.
    /// </summary>
    public override void Read(Cache cache)
    {
        length = cache.ReadByte();
        partnerData = new PELDAREL.PartnerData[length];
        for (int i = 0; i < length; ++i)
        {
            partnerData[i] = new PELDAREL.PartnerData();
            partnerData[i].ReadWithInstanceId(cache);
        }
    }

    /// <summary>
    /// An empty request answered through sub-id 17, whose entries carry an instance id in front of
    /// the template data.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 17);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// Tianti_TypePartnerSelect 中使用的结构
namespace PELDAREL
{
    /// <summary>
    /// Holds one partner's stats. Fields that a given read format does not cover stay at their
    /// previous values, or at 0 on a new object.
    /// </summary>
    public class PartnerData
    {
        public int nInstanceID;             // 女神实例ID
        public int nTemplateID;             // 模板ID
        public short sQuality;              // 品质
        public short sTotalVitality;        // 体力
        public short sTotalHealth;          // 健康
        public short sTotalStrong;          // 力量
        public short sTotalStamina;         // 耐力
        public short sTotalDexterity;       // 敏捷
        public short sSkillLevel;           // 技能等级

        public PartnerData()
        {
        }

        /// <summary>
        /// This format starts at the template id. It is one int shorter than ReadWithInstanceId and leaves
        /// nInstanceID unchanged.
        /// </summary>
        public void Read(Cache cache)
        {
            nTemplateID = cache.ReadInt();
            sQuality = cache.ReadShort();
            sTotalVitality = cache.ReadShort();
            sTotalHealth = cache.ReadShort();
            sTotalStrong = cache.ReadShort();
            sTotalStamina = cache.ReadShort();
            sTotalDexterity = cache.ReadShort();
            sSkillLevel = cache.ReadShort();
        }
        /// <summary>
        /// Must keep the same field order as Read after the leading instance id. Any field added to
        /// one reader has to be added to the other at the same position.
        /// </summary>
        public void ReadWithInstanceId(Cache cache)
        {
            nInstanceID = cache.ReadInt();
            nTemplateID = cache.ReadInt();
            sQuality = cache.ReadShort();
            sTotalVitality = cache.ReadShort();
            sTotalHealth = cache.ReadShort();
            sTotalStrong = cache.ReadShort();
            sTotalStamina = cache.ReadShort();
            sTotalDexterity = cache.ReadShort();
            sSkillLevel = cache.ReadShort();
        }
    }
}

// 宝石镶嵌 
public class Tianti_TypeInlayGem : TiantiType
{
    private byte isSuccess;
    public int weaponID;
    public byte position;
    public int gemID;

    public Tianti_TypeInlayGem()
    {
    }

    /// <summary>
    /// The order is status byte, weapon int, position byte, gem int. The two single bytes sit
    /// between ints, so reading either one at the wrong width misplaces the gem id.
    /// </summary>
    public override void Read(Cache cache)
    {
        isSuccess   = cache.ReadByte();
        weaponID    = cache.ReadInt();
        position    = cache.ReadByte();
        gemID       = cache.ReadInt();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }
    
    /// <summary>
    /// The body order weapon int, position byte, gem int matches the order the inlay reply is
    /// parsed in.
    /// </summary>
    public void Write(int weaponID, byte position, int gemID)
    {
		MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(1, 0, 2), 49, 18);
		MainScript.m_GameSocket.m_SendCache.WriteInt(weaponID);
		MainScript.m_GameSocket.m_SendCache.WriteByte(position);
		MainScript.m_GameSocket.m_SendCache.WriteInt(gemID);
		MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 宝石拆除 
public class Tianti_TypeDischargeGem : TiantiType
{
    private byte isSuccess;
    public int weaponID;

    public Tianti_TypeDischargeGem()
    {
    }

    /// <summary>
    /// A status byte followed by the weapon int it applies to.
    /// </summary>
    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
        weaponID = cache.ReadInt();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// Only the weapon id is sent; no slot or gem is named in this request.
    /// </summary>
    public void Write(int weaponID)
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0, 1), 49, 19);
        MainScript.m_GameSocket.m_SendCache.WriteInt(weaponID);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 宝石列表
public class Tianti_TypeGemList : TiantiType
{
    /// <summary>
    /// Private and exposed only through IsComplete, where only the value 1 counts as complete.
    /// </summary>
    byte isComplete;                // 宝石数据是否完整
    public byte length;             // 数量
    public GemData[] gemData;

    public Tianti_TypeGemList()
    {
    }
    
    /// <summary>
    /// A fixed shape of a weapon id plus four gem ints per entry. Because this is a struct, the
    /// Read loop assigns fields directly on the array elements, which are variables, not copies, so
    /// the writes persist.
    /// </summary>
    public struct GemData
    {
        public int weaponID;
        public int gem1;
        public int gem2;
        public int gem3;
        public int gem4;
    }

    /// <summary>
    /// The completeness byte comes first, then the count, then five ints per entry. With a count of
    /// 2 the loop reads ten ints, and a count of 0 leaves an empty array.
    /// </summary>
    public override void Read(Cache cache)
    {
        isComplete = cache.ReadByte();
        length = cache.ReadByte();
        gemData = new GemData[length];
        for (int i = 0; i < length; ++i )
        {
            gemData[i] = new GemData();
            gemData[i].weaponID = cache.ReadInt();
            gemData[i].gem1 = cache.ReadInt();
            gemData[i].gem2 = cache.ReadInt();
            gemData[i].gem3 = cache.ReadInt();
            gemData[i].gem4 = cache.ReadInt();
        }
    }
    
    public bool IsComplete
    {
        get
        {
            if (isComplete == 1)
                return true;

            return false;
        }
    }

    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 20);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 默认设置
public class Tianti_TypeDefaultSettingGem : TiantiType
{
    byte isSuccess;

    public Tianti_TypeDefaultSettingGem()
    {

    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }
    /// <summary>
    /// A status byte where 0 is success; the request body is empty.
    /// </summary>
    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 21);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 请求对方天梯信息
public class Tianti_TypeMatchingInfo : TiantiType
{
    public int playerID;                // 玩家ID
    public string name;                 // 玩家昵称
    public int profession;              // 玩家职业
    public int integral;                // 玩家天梯积分
    public byte currentSuccessCount;    // 最近连胜次数
    public byte currentFailCount;       // 最近连败次数
    public int successCount;            // 总获胜次数
    public int battleCount;             // 总战斗次数

    public Tianti_TypeMatchingInfo()
    {
    }

    /// <summary>
    /// The name is read by Cache.ReadString between two ints. How long it is on the wire depends on
    /// Cache, so everything after it relies on that read consuming exactly the string.
    /// </summary>
    public override void Read(Cache cache)
    {
        playerID = cache.ReadInt();
        name = cache.ReadString();
        profession = cache.ReadInt();
        integral = cache.ReadInt();
        currentSuccessCount = cache.ReadByte();
        currentFailCount = cache.ReadByte();
        successCount = cache.ReadInt();
        battleCount = cache.ReadInt();
    }

    /// <summary>
    /// Sends the opponent's player id as one int; the reply fills the fields above in the order
    /// Read consumes them.
    /// </summary>
    public void Write(int playID)
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0, 1), 49, 30);
        MainScript.m_GameSocket.m_SendCache.WriteInt(playID);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 请求对战
public class Tianti_TypeMatching : TiantiType
{
    byte isSuccess;

    public Tianti_TypeMatching()
    {

    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The body is the single byte passed in. The reply to it is just a status byte where 0 is
    /// success.
    /// </summary>
    public void Write(byte isStart)
    {
		MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(1, 0, 0), 49, 31);
        MainScript.m_GameSocket.m_SendCache.WriteByte(isStart);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 天梯战斗结果
public class Tianti_TypeBattleResult : TiantiType
{
    byte isWin;                             // 是否胜利
    public int result;                          // 成绩
    public int integral;                        // 天梯积分

    public Tianti_TypeBattleResult()
    {

    }

    public override void Read(Cache cache)
    {
        isWin = cache.ReadByte();
        result = cache.ReadInt();
        integral = cache.ReadInt();
    }

    /// <summary>
    /// Any nonzero byte counts as a win, a looser test than IsBattle, which requires exactly 1.
    /// </summary>
    public bool IsWin
    {
        get
        {
			if (isWin == 0)
            	return false;

			return true;
        }
    }

    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 32);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 天梯战斗总结果
public class Tianti_TypeOverResult : TiantiType
{
    public int successCount;                     // 总胜场数量
    public int failCount;                        // 总负场数量
    public int money;                            // 奖励银币
    public int exp;                              // 奖励经验
    public int itemID;                           // 奖励物品id

    public Tianti_TypeOverResult()
    {

    }

    /// <summary>
    /// Five ints in fixed order. This class has no Write, so its data only ever arrives from the
    /// server.
    /// </summary>
    public override void Read(Cache cache)
    {
        successCount = cache.ReadInt();
        failCount = cache.ReadInt();
        money = cache.ReadInt();
        exp = cache.ReadInt();
        itemID = cache.ReadInt();
    }
}

// 天梯积分奖励
public class Tianti_ScoreReward : TiantiType
{
    public byte getRewardState;     // 领取奖励状态 
                                    // 1、未得到或未领取、2、已领取
    public int needScore;           // 需要积分
    public int rewardID;            // 奖励ID
    public Tianti_ScoreReward()
    {
    }

    /// <summary>
    /// Each reply fills a single reward entry: the state byte, then the required score, then the
    /// reward id, overwriting the previous entry.
    /// </summary>
    public override void Read(Cache cache)
    {
        getRewardState = cache.ReadByte();
        needScore = cache.ReadInt();
        rewardID = cache.ReadInt();
    }

    public void Write()
    {
		MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 34);
		MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}

// 领取积分奖励
public class Tianti_GetScoreReward : TiantiType
{
    private byte isSuccess;
    public Tianti_GetScoreReward()
    {
    }

    public override void Read(Cache cache)
    {
        isSuccess = cache.ReadByte();
    }

    public bool IsSuccess
    {
        get
        {
            if (isSuccess == 0)
                return true;

            return false;
        }
    }

    /// <summary>
    /// The body carries no reward id, so the request names no particular reward; the outcome comes
    /// back through sub-id 35.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 49, 35);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}
