/*
 * Parses ranking replies by sub-id. For sub-ids 1, 2 and 3, a handler reads the socket's receive
 * cache into one of three long-lived model objects and then signals ReceiveTest with the matching
 * ReceiveState. The models are created once in the constructor and refilled by every reply, so
 * each read overwrites the earlier data. m_GameSocket is not set here and must be assigned before
 * OnMessage runs.
 */
using UnityEngine;
//排行榜
public class PaiHangMessage
{
    public PaiHangNode m_PaiHang;					//等级排行
    public SchoolRank m_SchoolRank;				    //门派排行
    public TiantiRank m_TiantiRank;                 //天梯
    public short curLookType;
    public GameSocket m_GameSocket;					//socket
    public PaiHangMessage()
    {
        m_PaiHang = new PaiHangNode();
        m_SchoolRank = new SchoolRank();
        m_TiantiRank = new TiantiRank();
    }
    //事件处理--------------------------------------------
    public void OnMessage(int nSub)
    {
        // A sub-id other than 1, 2 or 3 matches no case, so nothing is read from the cache and
        // ReceiveTest is not signalled.
        switch (nSub)
        {
            case 1:			//返回等级排行榜         
                GradeRank_Init_Event();
                break;
            case 2:           //返回门派排行榜  
                SchoolRank_Init_Event();
                break;
            case 3:           //返回天梯排行
                TiantiRank_Init_Event();
                break;
        }
        return;
    }
    //等级排行-----------------------------------------------
    public void GradeRank_Init_Event()
    {
        m_PaiHang.ReadList(m_GameSocket.m_RecvCache);
        // ReceiveTest is signalled only after ReadList returns, so the state it gets refers to
        // fully parsed data.
        ReceiveTest.LockMsgMethod(ReceiveState.GradeRank);
    }
    //门派排行--------------------------------------------------
    public void SchoolRank_Init_Event()
    {
        m_SchoolRank.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.SchoolRank);
    }
    //天梯排行--------------------------------------------------
    public void TiantiRank_Init_Event()
    {
        m_TiantiRank.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.TiantiRank);
    }
}
