/*
 * Routes server replies for a group of activity messages to the matching reader object and keeps a
 * shared activity status list current. OnMessage picks a handler by subcode. Each handler parses
 * the payload from the socket's receive cache into its own data object. The claim-result handlers
 * then patch the status list that BeginAllInfo filled, and every handler finishes by signalling
 * ReceiveTest with the matching ReceiveState. BeginAllInfo must have been read before any result
 * for subcodes 1 to 5 arrives, and FirstChargePopup also builds and sends one outgoing request.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BeginMessage
{
    /// <summary>
    /// Captured once in the constructor, so MainScript.m_GameSocket must already be set when a
    /// BeginMessage is created; replacing the static socket later does not update this field.
    /// </summary>
    public GameSocket m_GameSocket;

    /// <summary>
    /// Holds the status list that the result handlers index by fixed positions 0 to 4, so those
    /// handlers depend on it having been read first.
    /// </summary>
    public  BeginAllInfo m_beginAllInfo;
    public BeginFirstCharge m_beginFirstCharge;
    public BeginLevelup m_beginLevelUp;
    public BeginSkill m_beginSkill;
    public BeginTotalCharge m_beginTotalCharge;
    public BeginTotalLogin m_beginTotalLogin;
    public ExchangeActivationCode m_activationCode;
    public FixChargeReward m_fixChargeReward;
    public BeginInfoChange m_beginInfoChange;
    public FirstChargePopup m_firstChargePopup;

    public  BeginMessage()
    {
        m_beginAllInfo = new BeginAllInfo();
        m_beginFirstCharge = new BeginFirstCharge();
        m_beginLevelUp = new BeginLevelup();
        m_beginSkill = new BeginSkill();
        m_beginTotalCharge = new BeginTotalCharge();
        m_beginTotalLogin = new BeginTotalLogin();
        m_activationCode = new ExchangeActivationCode();
        m_fixChargeReward = new FixChargeReward();
        m_beginInfoChange = new BeginInfoChange();
        m_firstChargePopup = new FirstChargePopup();

        m_GameSocket = MainScript.m_GameSocket;
    }

    /// <summary>
    /// Subcodes 8, 9, negative values and anything above 11 fall to default and are dropped without
    /// touching the receive cache or signalling ReceiveTest.
    /// </summary>
    public void OnMessage(int nSub)
    {
        switch (nSub)
        {
            case  0:
                BeginAllInfo_Event();
                break;
            case  1:
                BeginFirstCharge_Event();
                break;
            case  2:
                BeginLevelup_Event();
                break;
            case  3:
                BeginSkill_Event();
                break;
            case  4:
                BeginTotalCharge_Event();
                break;
            case  5:
                BeginTotalLogin_Event();
                break;
            case  6:
                BeginInfoChange_Event();
                break;
            case  7:
                ExchangeActivationCode_Event();
                break;
            case  10:
                FixChargeReward_Event();
                break;
            case  11:
                FirstChargePopup_Event();
                break;
            default:
                break;
        }
    }

    private void BeginAllInfo_Event()
    {
        m_beginAllInfo.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.BeginAllInfo);
    }

    private void BeginFirstCharge_Event()
    {
        m_beginFirstCharge.Read(m_GameSocket.m_RecvCache);
        // Result 0 sets list entry 0 to state 2, result 1 sets it to 0, and any other value leaves
        // the entry unchanged; the list indexer throws ArgumentOutOfRangeException if BeginAllInfo
        // has not yet supplied that entry.
        if (m_beginFirstCharge.sResult == 0)
        {
            m_beginAllInfo.beginInfoList[0].sState = 2;
        }
        else if(m_beginFirstCharge.sResult == 1)
        {
            m_beginAllInfo.beginInfoList[0].sState = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.BeginFirstCharge);
    }

    private void BeginLevelup_Event()
    {
        m_beginLevelUp.Read(m_GameSocket.m_RecvCache);
        // Same mapping as the first-charge handler, applied to list entry 1.
        if (m_beginLevelUp.sResult == 0)
        {
            m_beginAllInfo.beginInfoList[1].sState = 2;
        }
        else if (m_beginLevelUp.sResult == 1)
        {
            m_beginAllInfo.beginInfoList[1].sState = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.BeginLevelup);
    }

    private void BeginSkill_Event()
    {
        m_beginSkill.Read(m_GameSocket.m_RecvCache);
        // Same mapping, applied to list entry 2.
        if (m_beginSkill.sResult == 0)
        {
            m_beginAllInfo.beginInfoList[2].sState = 2;
        }
        else if (m_beginSkill.sResult == 1)
        {
            m_beginAllInfo.beginInfoList[2].sState = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.BeginSkill);
    }

    private void BeginTotalCharge_Event()
    {
        m_beginTotalCharge.Read(m_GameSocket.m_RecvCache);
        // Same mapping, applied to list entry 3.
        if (m_beginTotalCharge.sResult == 0)
        {
            m_beginAllInfo.beginInfoList[3].sState = 2;
        }
        else if (m_beginTotalCharge.sResult == 1)
        {
            m_beginAllInfo.beginInfoList[3].sState = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.BeginTotalCharge);
    }

    private void BeginTotalLogin_Event()
    {
        m_beginTotalLogin.Read(m_GameSocket.m_RecvCache);
        // Unlike the other result handlers, success advances entry 4's sID by one and resets its
        // state to 0, and no other result changes the entry; e.g. sID 3 becomes 4.
        if (m_beginTotalLogin.sResult == 0)
        {
            m_beginAllInfo.beginInfoList[4].sID++;
            m_beginAllInfo.beginInfoList[4].sState = 0;
        }
        ReceiveTest.LockMsgMethod(ReceiveState.BeginTotalLogin);
    }

    private void BeginShowEffect_Event()
    {
        Debug.Log("收到新的开服活动tips");

        ReceiveTest.LockMsgMethod(ReceiveState.NewBegin);
    }

    private void BeginInfoChange_Event()
    {
        Debug.Log("收到活动推送的玩家可以获得奖励的协议");

        m_beginInfoChange.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.BeginInfoChange);
    }

    private void ExchangeActivationCode_Event()
    {
        m_activationCode.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.ExchangeActivationCode);
    }

    private void FixChargeReward_Event()
    {
        m_fixChargeReward.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.FixChargeReward);
    }
    
    private void FirstChargePopup_Event()
    {
        m_firstChargePopup.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.FirstChargePopup);
    }
}


/// <summary>
/// One activity slot with an id and a state code, filled by BeginAllInfo.Read and later patched by
/// BeginMessage's result handlers.
/// </summary>
public class BeginInfo
{
    public short sID;
    public short sState;
    public BeginInfo()
    {
        sID = 0;
        sState = 0;
    }
}

public class BeginAllInfo
{
    public short sLen;
    public List<BeginInfo> beginInfoList;
    public int nStartTime;
    public int nTotalCharge;
    public short sChargeIndex;
    public short sFixedChargeState;  //该天是否达到本地累计充值额度, 1 为可领取,  0 为已领取, 2 为未达到
    public short sFixedChargeNum;  //累计充值的档次是哪一档
    public int sFixedChargeGold;
    public short sFixedChargePower;

    public BeginAllInfo()
    {
        sLen = 0;
        beginInfoList = new List<BeginInfo>();
        nStartTime = 0;
        nTotalCharge = 0;
        sChargeIndex = 0;
        // Starts at 2, the value the field comment gives for not yet reached, until the first Read
        // replaces it.
        sFixedChargeState = 2;
        sFixedChargeNum = 0;
        sFixedChargeGold = 0;
        sFixedChargePower = 0;
    }

    /// <summary>
    /// The layout is column-wise: a short count, then all ids, then all states, then the fixed
    /// fields in order; e.g. a count of 2 reads id0, id1, state0, state1. Reading in any other
    /// order misaligns every later field. A count of zero or less leaves the list empty while the
    /// trailing fields are still read.
    /// </summary>
    public void Read(Cache cache)
    {
        sLen = cache.ReadShort();
        // Clearing creates fresh entries on each read, so BeginInfo references taken earlier no
        // longer belong to the list.
        beginInfoList.Clear();
        // Entries are created before any id is read because ids and states arrive in separate
        // passes.
        for (int i = 0; i < sLen; ++i)
        {
            BeginInfo info = new BeginInfo();
            beginInfoList.Add(info);
        }
        for (int i = 0; i < sLen; ++i)
        {
            beginInfoList[i].sID = cache.ReadShort();
        }
        for (int i = 0; i < sLen; ++i)
        {
            beginInfoList[i].sState = cache.ReadShort();
        }

        nStartTime = cache.ReadInt();
        nTotalCharge = cache.ReadInt();
        sChargeIndex = cache.ReadShort();
        sFixedChargeState = cache.ReadShort();
        sFixedChargeNum = cache.ReadShort();
        sFixedChargeGold = cache.ReadInt();
        sFixedChargePower = cache.ReadShort();
        Debug.Log("sChargeIndex:" + sChargeIndex + " fixed state:" +
            sFixedChargeState + " num:" + sFixedChargeNum + " base_gold:" + 
            sFixedChargeGold + " power:" + sFixedChargePower);
    }
}

public class BeginFirstCharge
{
    public short sResult;

    public BeginFirstCharge()
    {
        // -1 marks that no reply has been read yet, distinct from the 0 and 1 values the handlers
        // act on.
        sResult = -1;
    }

    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        Debug.Log("首次充值:" + sResult);
    }
}

public class BeginLevelup
{
    public short sResult;

    public BeginLevelup()
    {
        sResult = -1;
    }
    
    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        Debug.Log("冲级有礼:" + sResult);
    }
}

public class BeginSkill
{
    public short sResult;

    public BeginSkill()
    {
        sResult = -1;
    }

    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        Debug.Log("招式收集:" + sResult);
    }
}

public class BeginTotalCharge
{
    public short sResult;

    public BeginTotalCharge()
    {
        sResult = -1;
    }

    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        Debug.Log("累计充值:" + sResult);
    }
}

public class BeginTotalLogin
{
    public short sResult;

    public BeginTotalLogin()
    {
        sResult = -1;
    }
    
    public void Read(Cache cache)
    {
        this.sResult = cache.ReadShort();
        Debug.Log("累计登录:" + sResult);
    }
}

public class BeginInfoChange
{
    /// <summary>
    /// Read appends rather than replaces, so the list grows by one per pushed message and Read
    /// itself never clears it.
    /// </summary>
    public List<short> sResult;
    public enum ContentType
    {
        SKILL = 1,
        FIRST_RECHARGE = 2,
        TOTAL_RECHARGE = 3,
        CONT_LOGIN = 4,
        HERO_ROAD = 5,
        LEV = 6,
        FIX_CHARGE = 7,
        FESTIVAL_TOTAL_RECHARGE = 8,
        FESTIVAL_TOTAL_CONSUME = 9
    }

    public BeginInfoChange()
    {
        sResult = new List<short>();
    }

    public void Read(Cache cache)
    {
        short s = cache.ReadShort();
        sResult.Add(s);
        // The enum cast only formats the log; a value outside 1 to 9 prints as its number.
        Debug.LogWarning("!!!!!!!!!!!!!!!!!收到活动推送的消息，sResult = " + (BeginInfoChange.ContentType)s);
    }
}

public class ExchangeActivationCode
{
    public byte resultCode;

    public ExchangeActivationCode()
    { }

    public void Read(Cache cache)
    {
        resultCode = cache.ReadByte();
    }
}

public class FixChargeReward
{
    public short result;

    public FixChargeReward()
    {
        result = 1;
    }

    public void Read(Cache cache)
    {
        result = cache.ReadShort();
        Debug.Log("领取固额充值奖励，result = " + result);
    }
}

public class FirstChargePopup
{
    public Byte popup;

    public FirstChargePopup()
    {
        popup = 2;
    }

    public void Read(Cache cache)
    {
        popup = cache.ReadByte();
    }

    /// <summary>
    /// Sends a request with no body: BeginWrite gets the length from GetByteLenght(0) and the
    /// header values 40 and 11, and EndWrite closes the packet before Send. The 11 equals the
    /// subcode that OnMessage routes to FirstChargePopup_Event.
    /// </summary>
    public void Write()
    {
        MainScript.m_GameSocket.m_SendCache.BeginWrite(MainScript.m_GameSocket.GetByteLenght(0), 40, 11);
        MainScript.m_GameSocket.m_SendCache.EndWrite();
        MainScript.m_GameSocket.Send();
    }
}
