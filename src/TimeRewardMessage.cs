/*
 * Decodes online-reward packets from the game socket's receive cache into public fields, then
 * signals the UI through ReceiveTest.LockMsgMethod with a matching ReceiveState. Sub-message 1
 * fills a reused TimeRewardInfo, sub-message 2 stores a claim result and sub-message 3 stores a
 * reward state and cooldown. TimeRewardInfo reads a count byte, silver and gold ints, a PropList
 * and a cooldown int in that fixed order. PropList reads a length byte and then one itemId/num
 * pair per Prop. In each case the fields are written before the state is signalled.
 */
using UnityEngine;

/// <summary>
/// 在线奖励消息类
/// </summary>
public class TimeRewardMessage
{
    /// <summary>
    /// Must be assigned before OnMessage runs, because cases 1 to 3 read from its m_RecvCache.
    /// </summary>
    public GameSocket m_gameSocket;

    /// <summary>
    /// 收到的在线奖励信息
    /// </summary>
    public TimeRewardInfo timeRewardInfo;

    /// <summary>
    /// 在线奖励状态：0，可领，1，全部领取
    /// </summary>
    public int timeRewardState;

    public int cdTime;

    /// <summary>
    /// 领取状态，1成功，0失败
    /// </summary>
    public int isSucccess;

    public TimeRewardMessage()
    {

    }

    public void OnMessage(int nSub)
    {
        switch (nSub)
        {
            case 1:
                // The TimeRewardInfo is created on the first sub-message 1 and reused afterwards,
                // so each later packet overwrites the same object's fields.
                if (timeRewardInfo == null)
                {
                    timeRewardInfo = new TimeRewardInfo();
                }
                timeRewardInfo.Read(m_gameSocket.m_RecvCache);
				ReceiveTest.LockMsgMethod( ReceiveState.ShowTimeReward);
                break;
            case 2:
                // The claim result is one byte: 1 means success and 0 means failure.
                isSucccess = m_gameSocket.m_RecvCache.ReadByte();
				ReceiveTest.LockMsgMethod( ReceiveState.GetTimeReward);
                break;
            case 3:
                // The state byte comes before the cooldown int, and the reads must keep the
                // packet's order.
                timeRewardState = m_gameSocket.m_RecvCache.ReadByte();
                cdTime = m_gameSocket.m_RecvCache.ReadInt();
                
                Debug.Log("TimeRewardState:" + timeRewardState + " " + cdTime);
				ReceiveTest.LockMsgMethod( ReceiveState.TimeRewardState);
                break;
            default:
                Debug.LogError("unknow message");
                break;
        }
    }
}

/// <summary>
/// 在线奖励信息
/// </summary>
public class TimeRewardInfo
{
    /// <summary>
    /// 已领取为0到20之间
    /// </summary>
    public int getNums;

    public int sliver;

    public int gold;

    public int cdTime; 

    public PropList propList = new PropList();


    public TimeRewardInfo()
    {

    }

    /// <summary>
    /// The read order is the wire layout: received count byte, silver int, gold int, the prop list
    /// (count byte, then an itemId/num int pair per prop), then the cooldown int. For example, with
    /// 2 props, two int pairs are consumed before cdTime is read.
    /// </summary>
    public void Read(Cache cache)
    {
        getNums = cache.ReadByte();
        sliver = cache.ReadInt();
        gold = cache.ReadInt();
        propList.Read(cache);
        cdTime = cache.ReadInt();

        Debug.Log("sliver=" + sliver + ",  gold=" + gold + ",  道具数量" + propList.propListLength);
    }

    /// <summary>
    /// 获得总数量
    /// </summary>
    /// <returns></returns>
    public int getRewardNum()
    {
        // Counts reward kinds, not amounts. Silver and gold each add one when non-zero, and each
        // prop entry adds one. For example, sliver 500, gold 0 and 3 props give 4.
        int num = 0;
        if (sliver != 0)
            num++;
        if (gold != 0)
            num++;

        if (propList != null)
            num += propList.propListLength;
        return num;
    }
}


public class Prop
{
    public int itemId;
    public int num;

    public Prop()
    {

    }

    public void Read(Cache cache)
    {
        itemId = cache.ReadInt();
        num = cache.ReadInt();
    }
}


public class PropList
{
    public int propListLength;
    public Prop[] props;

    public PropList()
    {

    }
    public void Read(Cache cache)
    {
       
        // The length is a single byte. A count of 0 leaves an empty props array, and the loop then
        // reads nothing further.
        propListLength = cache.ReadByte();
        props = new Prop[propListLength];
        for (int i = 0; i < propListLength; i++)
        {
            props[i] = new Prop();
            props[i].Read(cache);
        }
    }
}
