/*
 * Sends magic-system requests over the game socket, which Start copies from MainScript, so a
 * request needs Start to have run first. Each send writes a header with the magic main command and
 * a sub-command, then any short arguments, then calls EndWrite and Send. Replies are handled
 * elsewhere by sub-command.
 */
using UnityEngine;

public class MagicHandle : MonoBehaviour
{
    
    public GameSocket m_GameSocket;


    void Start()
    {
        m_GameSocket = MainScript.m_GameSocket;
    }

    /// <summary>
    /// 申请内功的数据
    /// </summary>
    public void SendOpenMagic()
    {
        Debug.Log("加载内功数据请求");
        // A request with no arguments passes 0 to GetByteLenght; in these methods the first
        // argument matches the count of shorts written.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(0), (int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_GETINFO);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 内功心法操作信息
    /// </summary>
    /// <param name="nOperate">操作类型0是领取入定,1是加速入定</param>
    public void SendXinfaHandle(short nOperate)
    {
        Debug.Log("nOperate:" + nOperate);
        Debug.Log("心法操作请求");
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), (int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_XINFAOPERATE);
        m_GameSocket.m_SendCache.WriteShort(nOperate);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 慧根操作
    /// </summary>
    /// <param name="nIndex">第几项</param>
    /// <param name="nItemCount">道具个数</param>
    /// <param name="nWisdomOption">是否直接修炼10000元宝0无，1有</param>
    public void SendHuigenHandle(short nIndex, short nItemCount, short nWisdomOption,short ifBuy)
    {
        Debug.Log("慧根操作请求");
        // Four shorts follow, in the order index, item count, option and purchase flag, so
        // GetByteLenght gets 4.
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(4, 0), (int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_HUIGENOPERATE);
        m_GameSocket.m_SendCache.WriteShort(nIndex);
        m_GameSocket.m_SendCache.WriteShort(nItemCount);
        m_GameSocket.m_SendCache.WriteShort(nWisdomOption);
        m_GameSocket.m_SendCache.WriteShort(ifBuy);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }

    /// <summary>
    /// 练体
    /// </summary>
    /// <param name="nIndex"></param>
    public void SendLiantiHandle(short nIndex)
    {
        Debug.Log("练体操作请求");
        // The single short argument, the index, matches GetByteLenght(1, 0).
        m_GameSocket.m_SendCache.BeginWrite(m_GameSocket.GetByteLenght(1, 0), (int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_PHYSIQUE);
        m_GameSocket.m_SendCache.WriteShort(nIndex);
        m_GameSocket.m_SendCache.EndWrite();
        m_GameSocket.Send();
    }
}
