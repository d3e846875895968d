/*
 * Parses auction reply packets by sub-id and raises the ReceiveState that
 * UIVendueHandler.ReceiveData switches on. Sub-id 1 reads a full VendueInfo (public list, fixed
 * list, remaining seconds) into a reused instance. Sub-ids 5 and 6 replace only the public or
 * fixed list on that instance. Sub-ids 2 and 4 store a bid id and result code, sub-id 3 only
 * signals, and sub-id 7 stores the on/off state. Sub-ids 5 and 6 write into vendueInfo, so they
 * depend on an earlier sub-id 1 packet having created it.
 */
using System;
using UnityEngine;
using Assets.Script.Lib.Log;

public class VendueMessage
{
    /// <summary>
    /// 保存最近一次拍卖信息
    /// </summary>
    public VendueInfo vendueInfo;

    /// <summary>
    /// 固定拍卖区付款返回，0成功，1无此拍卖品，2已购买，3元宝不足
    /// </summary>
    public int payFixedMaterialReturn;

    /// <summary>
    /// 用来存储拍卖品唯一ID
    /// </summary>
    public int fixedId;

    /// <summary>
    /// 存储本次已购买次数
    /// </summary>
    public int buyTimes;

    /// <summary>
    /// 公共拍卖区付款返回，0成功，1无拍卖品，2不是最高价，3元宝不足
    /// </summary>
    public int payPublicMaterialReturn;

    /// <summary>
    /// 用来存储拍卖品唯一ID
    /// </summary>
    public int publicId;

    /// <summary>
    /// 拍卖状态
    /// </summary>
    public int vendueState = 1;
    
    /// <summary>
    /// Must be set before OnMessage runs, because every reading case uses its m_RecvCache.
    /// </summary>
    public GameSocket m_gameSocket;

	Logger log = LoggerFactory.GetInstance().GetLogger(typeof(VendueMessage));
    public VendueMessage()
    {

    }

    public void OnMessage(int nSub)
    {
        switch (nSub)
        {
            case 1:
                {
                    // Reusing the instance keeps the vendueInfo reference that UIVendueHandler
                    // took pointing at current data.
                    if (vendueInfo == null)
                    {
                        vendueInfo = new VendueInfo();
                    }
                    vendueInfo.Read(m_gameSocket.m_RecvCache);
					log.Debug("收到拍卖面板信息");
					log.Debug("剩余时间:"+vendueInfo.LastTime);
					ReceiveTest.LockMsgMethod( ReceiveState.getVendueList);//此处进行异宝中消息弹出提示
                    break;
                }
            case 4:
                {
                    // The layout is int id, byte result, short purchase count. UIVendueHandler
                    // receives fixedId and buyTimes as arguments to PayFixedMaterialReturn.
                    fixedId = m_gameSocket.m_RecvCache.ReadInt();
                    payFixedMaterialReturn = m_gameSocket.m_RecvCache.ReadByte();
                    buyTimes = m_gameSocket.m_RecvCache.ReadShort();

                    log.Debug("固价拍卖返回信息");
					log.Debug("拍卖id"+fixedId+"拍卖结果:"+payFixedMaterialReturn+" 已购买次数:"+buyTimes);
                    ReceiveTest.LockMsgMethod(ReceiveState.PayFixedMaterial);
                    break;
                }
            case 2:
                {
                    // The layout is int id then byte result. publicId is only logged here, and the
                    // handler reads just payPublicMaterialReturn.
                    publicId = m_gameSocket.m_RecvCache.ReadInt();
                    payPublicMaterialReturn = m_gameSocket.m_RecvCache.ReadByte();

					log.Debug( "公共竞拍返回信息");
					log.Debug("拍卖id:"+publicId+" 拍卖结果:"+payPublicMaterialReturn);
                    ReceiveTest.LockMsgMethod(ReceiveState.PayPublicMaterial);
                    break;
                }
            case 6:
                {
                    // A fresh list is parsed and then swapped in as fvl. The public list and
                    // LastTime are left as they were.
                    FixedVendueList fixedList = new FixedVendueList();
                    fixedList.Read(m_gameSocket.m_RecvCache);
                    vendueInfo.fvl = fixedList;
					log.Debug("刷新固价竞拍列表信息");
					log.Debug("购买次数:"+fixedList.buyTimes);
                    ReceiveTest.LockMsgMethod(ReceiveState.RefreshFVL);
                    break;
                }
            case 5:
                {
                    // Replaces only pvl, and the handler's RefreshPVL case then redraws only the
                    // public rows.
                    publicVendueList pstList = new publicVendueList();
                    pstList.Read(m_gameSocket.m_RecvCache);
                    vendueInfo.pvl = pstList;
					log.Debug("刷新公共竞拍列表信息");
                    ReceiveTest.LockMsgMethod(ReceiveState.RefreshPVL);
                    break;
                }
            case 3:
                {
					log.Debug("服务器倒计时结束信息");
                    ReceiveTest.LockMsgMethod(ReceiveState.isTimeToRefresh);
                    break;
                }
            case 7:
                {
                    // In OpenVendueState, 0 shows the auction button and any other value hides it.
                    // The field starts at 1, so it reads as hidden until a sub-id 7 arrives.
                    vendueState = m_gameSocket.m_RecvCache.ReadByte();
					log.Debug("请求开关异宝信息:"+vendueState);
                    ReceiveTest.LockMsgMethod(ReceiveState.VendueState);
                    break;
                }
        }
    }
}

/// <summary>
/// 保存拍卖信息
/// </summary>
public class VendueInfo
{
    /// <summary>
    /// 公共拍卖列表
    /// </summary>
    public publicVendueList pvl;

    /// <summary>
    /// 固定拍卖列表
    /// </summary>
    public FixedVendueList fvl;

    /// <summary>
    /// 拍卖倒计时
    /// </summary>
    public int LastTime;

    public VendueInfo()
    {
        
    }
    /// <summary>
    /// Reads in wire order: public list, fixed list, then LastTime in seconds, which
    /// ShowVenduePanel copies into its countdown.
    /// </summary>
    public void Read(Cache cache)
    {
        pvl = new publicVendueList();
        pvl.Read(cache);

        fvl = new FixedVendueList();
        fvl.Read(cache);

        LastTime = cache.ReadInt();
    }
}

/// <summary>
/// 竞价区道具选项
/// </summary>
public class PublicVendue
{
    /// <summary>
    /// 拍卖品唯一标识
    /// </summary>
    public int vendId;

    /// <summary>
    /// 材料Id
    /// </summary>
    public int materialId;

    /// <summary>
    /// 数量
    /// </summary>
    public int num;

    /// <summary>
    /// 货币类型
    /// </summary>
    public int moneyType;

    /// <summary>
    /// 当前价格
    /// </summary>
    public int currentPrice;

    /// <summary>
    /// 当前竞拍人
    /// </summary>
    public String Bidder;

    /// <summary>
    /// 当前委托价
    /// </summary>
    public int HighestPrice;

    public PublicVendue()
    {
        
    }
    /// <summary>
    /// The field order is the wire layout: ints for ids, count and price, a byte for the money
    /// type, then the bidder string and the entrusted price.
    /// </summary>
    public void Read(Cache cache)
    {
        vendId = cache.ReadInt();
        materialId = cache.ReadInt();
        num = cache.ReadInt();
        moneyType = cache.ReadByte();
        currentPrice = cache.ReadInt();
        Bidder = cache.ReadString();
        HighestPrice = cache.ReadInt();
    }
}

/// <summary>
/// 固定拍卖区道具选项
/// </summary>
public class FixedVendue
{
    /// <summary>
    /// 拍卖品唯一标识
    /// </summary>
    public int vendId;
    
    /// <summary>
    /// 材料Id
    /// </summary>
    public int materialId;

    /// <summary>
    /// 数量
    /// </summary>
    public int num;

    /// <summary>
    /// 货币类型
    /// </summary>
    public int moneyType;
    
    /// <summary>
    /// 价格
    /// </summary>
    public int price;

    /// <summary>
    /// 改商品是否已经被买 0表示没有 1表示已经被买
    /// </summary>
    public int isBuy;
    
    public FixedVendue()
    {
        
    }
    /// <summary>
    /// Same layout as PublicVendue up to the price, followed by a single isBuy byte in place of the
    /// bidder and entrusted price.
    /// </summary>
    public void Read(Cache cache)
    {
        vendId = cache.ReadInt();
        materialId = cache.ReadInt();
        num = cache.ReadInt();
        moneyType = cache.ReadByte();
        price = cache.ReadInt();
        isBuy= cache.ReadByte();
    }
}

/// <summary>
/// 保存竞标区道具列表
/// </summary>
public class publicVendueList
{
    /// <summary>
    /// PublicVendue列表长度
    /// </summary>
    public int publicVenListLength;

    /// <summary>
    /// PublicVendue列表
    /// </summary>
    public PublicVendue[] pvds;

    public publicVendueList()
    {
        
    }

    public void Read(Cache cache)
    {
        // The entry count is a short, and a count of 0 leaves an empty array.
        publicVenListLength = cache.ReadShort();//item种类
        pvds = new PublicVendue[publicVenListLength];
        for (int i = 0; i < publicVenListLength; i++)
        {
            pvds[i] = new PublicVendue();
            pvds[i].Read(cache);
        }
    }
}

/// <summary>
/// 固定拍卖区道具列表
/// </summary>
public class FixedVendueList
{
    /// <summary>
    /// FixedVendue列表
    /// </summary>
    public FixedVendue[] fvds;

    /// <summary>
    /// FixedVendue列表长度
    /// </summary>
    public int FixedPriceLength;

    /// <summary>
    /// 存储玩家已购买次数
    /// </summary>
    public int buyTimes;

    public FixedVendueList()
    {
        
    }

    public void Read(Cache cache)
    {
        // The count short comes first, then the entries, and the purchase count short comes last.
        // For example, a count of 2 reads two FixedVendue records before buyTimes.
        FixedPriceLength = cache.ReadShort();
        fvds = new FixedVendue[FixedPriceLength];
        for (int i = 0; i < FixedPriceLength; i++)
        {
            fvds[i] = new FixedVendue();
            fvds[i].Read(cache);
        }
        buyTimes = cache.ReadShort();
    }
}
