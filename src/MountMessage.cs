/*
 * Parses mount-related server replies from the socket's receive cache into node objects that are
 * kept between messages. OnMessage picks one private handler per sub-message code. Each handler
 * reads its fields from m_GameSocket.m_RecvCache in a fixed order into its node, then calls
 * ReceiveTest.LockMsgMethod with the matching ReceiveState. m_GameSocket must be assigned before
 * any message is handled, because every handler reads through it. Nodes that hold lists are
 * cleared before reading because their Read methods append; single-value nodes are overwritten in
 * place or replaced by a new instance.
 */
using UnityEngine;
using System.Collections.Generic;


public class MountMessage
{
    /// <summary>
    /// Left null by the constructor, so the owner must set it; otherwise the first handled message
    /// throws when it reaches m_RecvCache.
    /// </summary>
    public GameSocket m_GameSocket = null;
    public GetTrainNode m_GetTrainNode = null; //接收骑术练习的信息
    public GetSomaNode m_GetSomaNode = null; //接收驯马
    public GetHorseNode m_GetHorseNode = null; //接收获取的坐骑列表
    public UpgradeTrainNode m_UpgradeTrainNode = null; //接收骑术升级的信息
    public UpgradeSomaNode m_UpgradeSomaNode = null; //驯马升级
    public UseHorseNode m_UseHorseNode = null; //选择坐骑
    public MountGetRewardNode m_MountGetRewardNode = null;//更新是否领取了奖励
    public MountTrainNode m_MountTrainNode = null;  //骑术信息
    public MountSomaNode m_MountSomaNode = null; //驯马信息
    public MountHorseNode m_MountHorseNode = null; //坐骑信息
    public HorseExpireNode m_HorseExpireNode = null; //接收坐骑过期
    /// <summary>
    /// Creates every node up front so these public fields hold empty nodes before the first reply
    /// arrives.
    /// </summary>
    public MountMessage()
    {
        m_GetTrainNode = new GetTrainNode();
        m_GetSomaNode = new GetSomaNode();
        m_GetHorseNode = new GetHorseNode();
        m_UpgradeTrainNode = new UpgradeTrainNode();
        m_UpgradeSomaNode = new UpgradeSomaNode();
        m_UseHorseNode = new UseHorseNode();
        m_MountGetRewardNode = new MountGetRewardNode();
        m_MountTrainNode = new MountTrainNode();
        m_MountSomaNode = new MountSomaNode();
        m_MountHorseNode = new MountHorseNode();
        m_HorseExpireNode = new HorseExpireNode();
    }

    public void OnMessage(int nSub)
    {
        Debug.Log("MountMessage 坐骑 :" + nSub);
        // Sub codes without a case here are logged above and otherwise ignored.
        switch (nSub)
        {
            case (int)enMountMessage.GetTrain:
                GetTrainEvent();
                break;
            case (int)enMountMessage.driveHorse_SendLsit:
                GetSomaEvent();
                break;
            case (int)enMountMessage.GetHorse:
                GetHorseEvent();
                break;
            case (int)enMountMessage.UpGradeTrain:
                UpgradeTrainEvent();
                break;
            case (int)enMountMessage.Drive_Horse_upgrade:
                UpgradeSomaEvent();
                break;
            case (int)enMountMessage.Select_Horse:
                UseHorseEvent();
                break;
            case (int)enMountMessage.Mount_GetReward:
                MountGetRewardEvent();
                break;
            case (int)enMountMessage.Mount_Expire:
                MountExpireEvent();
                break;
        }
    }

    //收到普通骑术练坐骑
    private void GetTrainEvent()
    {
        Debug.Log("GetTrainEvent");
        // Read appends to trianList, so clearing first keeps the previous reply's entries out of
        // the new list; currentHorse and sLen need no reset because Read overwrites them.
        m_GetTrainNode.Clear();
        m_GetTrainNode.Read(m_GameSocket.m_RecvCache);

        // Called only after the node has been fully read, so the state is signalled with the new
        // values already stored.
        ReceiveTest.LockMsgMethod(ReceiveState.GetTrain);
    }

    //收到驯马师的坐骑
    private void GetSomaEvent()
    {
        Debug.Log("GetSomaEvent");
        m_GetSomaNode.Clear();
        m_GetSomaNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.GetSoma);
    }

    //收到获取已有的坐骑列表
    private void GetHorseEvent()
    {
        Debug.Log("GetHorseEvent");
        m_GetHorseNode.Clear();
        m_GetHorseNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.GetHorse);
    }

    //收到骑术练习升级坐骑
    private void UpgradeTrainEvent()
    {
        Debug.Log("UpgradeTrainEvent");
        // A new instance replaces the stored node instead of overwriting its fields, so code still
        // holding the old object keeps the older values.
        m_UpgradeTrainNode = new UpgradeTrainNode();
        m_UpgradeTrainNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.UpgradeTrain);

    }

    // 驯马师升级坐骑
    private void UpgradeSomaEvent()
    {
        Debug.Log("UpgradeSomaEvent");
        // The reply is read as an int id followed by a short level into a freshly created node
        // that replaces the stored reference.
        m_MountSomaNode = new MountSomaNode();
        m_MountSomaNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.UpgradeSoma);

    }

    //选择坐骑
    private void UseHorseEvent()
    {
        Debug.Log("UseHorseEvent");
        // No Clear is needed here because Read overwrites the single id field.
        m_UseHorseNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.UseHorse);

    }

    //获取奖励
    private void MountGetRewardEvent()
    {
        Debug.Log("MountGetRewardEvent");
        m_MountGetRewardNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.MountGetReward);

    }

    // 坐骑过期
    private void MountExpireEvent()
    {
        Debug.Log("MountExpireEvent");
        m_HorseExpireNode.Read(m_GameSocket.m_RecvCache);

        ReceiveTest.LockMsgMethod(ReceiveState.Expire);
    }
}

/// <summary>
/// Reads an int current mount id (0 means none), then a short record count, then that many training
/// records from the same cache.
/// </summary>
public class GetTrainNode
{
    public int currentHorse = 0;//当前坐骑   返回值为0表示一个都没有
    public short sLen = 0;//类表长度
    public List<MountTrainNode> trianList = null;//接收骑术练习的信息列表
    public GetTrainNode() { trianList = new List<MountTrainNode>(); }
    public void Read(Cache cache)
    {
        currentHorse = cache.ReadInt();
        sLen = cache.ReadShort();
        // sLen is a signed short, so a zero or negative count reads no records. For example, a
        // count of 2 reads two records, each an int id, int type, short level and int value.
        for (int i = 0; i < sLen; i++)
        {
            MountTrainNode tempTrain = new MountTrainNode();
            tempTrain.Read(cache);
            trianList.Add(tempTrain);
        }
    }
    public void Clear()
    {
        trianList.Clear();
    }
}

public class MountTrainNode
{
    public int nId = 0; //坐骑Id
    public int type = 0; //坐骑培训类型
    public short level = 0; //培训等级
    public int trainValue = 0; //培训度
    public MountTrainNode() { }
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
        type = cache.ReadInt();
        level = cache.ReadShort();
        trainValue = cache.ReadInt();
    }
}

public class GetSomaNode
{
    public int currentHorse = 0;//当前坐骑   返回值为0表示一个都没有
    public byte bReward = 0;  //是否领取过奖励
    public short sLen = 0;//类表长度
    public List<MountSomaNode> somaList = null; //接收驯马师的坐骑
    public GetSomaNode() { somaList = new List<MountSomaNode>(); }
    /// <summary>
    /// Same shape as GetTrainNode but with one reward byte between the current mount and the count,
    /// so the read order must match the sender exactly.
    /// </summary>
    public void Read(Cache cache)
    {
        currentHorse = cache.ReadInt();
        bReward = cache.ReadByte();
        sLen = cache.ReadShort();
        for (int i = 0; i < sLen; i++)
        {
            MountSomaNode tempSoma = new MountSomaNode();
            tempSoma.Read(cache);
            somaList.Add(tempSoma);
        }
    }
    public void Clear()
    {
        somaList.Clear();
    }
}

public class MountSomaNode
{
    public int nId = 0;//坐骑Id
    public short level = 0; //驯马等级
    public MountSomaNode() { }
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
        level = cache.ReadShort();
    }
}

public class GetHorseNode
{
    public int currentHorse = 0;//当前坐骑   返回值为0表示一个都没有
    public short sLen = 0;//类表长度
    public List<MountHorseNode> horseList = null; //接收坐骑的信息
    public GetHorseNode() { horseList = new List<MountHorseNode>(); }
    public void Read(Cache cache)
    {
        currentHorse = cache.ReadInt();
        sLen = cache.ReadShort();
        for (int i = 0; i < sLen; i++)
        {
            MountHorseNode tempHorse = new MountHorseNode();
            tempHorse.Read(cache);
            horseList.Add(tempHorse);
        }
    }
    public void Clear()
    {
        horseList.Clear();
    }
}

//坐骑
public class MountHorseNode
{
    public int nId = 0; //坐骑Id
    public byte bTimeLimit = 0; //是否是时间限制坐骑, 0不是, 1是
    public int nTimeLast;    //坐骑剩余时间
    public MountHorseNode() { }
    /// <summary>
    /// The remaining time is read whether or not bTimeLimit is set, so every record in a list has
    /// the same size.
    /// </summary>
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
        bTimeLimit = cache.ReadByte();
        nTimeLast = cache.ReadInt();
    }
}

public class UpgradeTrainNode
{
    public int nId = 0;//坐骑Id
    public int type = 0;//培训类型
    public short level = 0; //培训等级
    public int trainValue = 0;//培训度
    public byte bReward = 0;  //是否能领取奖励
    public UpgradeTrainNode() { }
    /// <summary>
    /// Same field order as MountTrainNode, plus one trailing reward byte.
    /// </summary>
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
        type = cache.ReadInt();
        level = cache.ReadShort();
        trainValue = cache.ReadInt();
        bReward = cache.ReadByte();
    }
}

public class UpgradeSomaNode
{

    public int nId = 0;//坐骑Id
    public short sLevel = 0;//等级
    public UpgradeSomaNode() { }
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();
        sLevel = cache.ReadShort();

    }

}

//选择坐骑
public class UseHorseNode
{
    public int nId = 0;//坐骑Id
    public UseHorseNode() { }
    public void Read(Cache cache)
    {
        nId = cache.ReadInt();

    }
}

//是否领取了奖励
public class MountGetRewardNode
{
    public byte bReward = 0; //状态的0代表没领取奖励, 1代表领取了奖励
    public MountGetRewardNode() { }
    public void Read(Cache cache)
    {
        bReward = cache.ReadByte();
    }
}

// 坐骑过期
public class HorseExpireNode
{
    public int horseId = 0;     // 坐骑过期后的id
    public HorseExpireNode() { }
    public void Read(Cache cache)
    {
        horseId = cache.ReadInt();
    }
}
