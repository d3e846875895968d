/*
 * Handles magic-system replies read from the game socket's receive cache, keeps the player's state
 * in magicInfo, and passes results to UIMagic through static fields. After decoding, each handler
 * posts an empty CmdNode with the same main and sub command to ReceiveTest.LockDataMethod as a
 * signal, while the data itself stays in magicInfo and UIMagic. The skill-root handler posts only
 * on results 0 or 2. m_GameSocket must be assigned before any reply arrives.
 */
using Assets.Script.Lib.Log;
using UnityEngine;
public class MagicMessage
{
    public GameSocket m_GameSocket;


    public MagicType magicInfo;

    public MagicMessage()
    {
        magicInfo = new MagicType();
    }
    public void OnMessage(int nSub)
    {
        Debug.Log("MagicMessage:" + nSub);

        // Sub-commands other than the four listed are ignored.
        switch (nSub)
        {
            case (int)Command.MAGIC_COMMAND_GETINFO:
                {
                    MagicInfo_Event();
                    break;
                }
            case (int)Command.MAGIC_COMMAND_XINFAOPERATE:
                {
                    XinfaHandle_Event();
                    break;
                }

            case (int)Command.MAGIC_COMMAND_HUIGENOPERATE:
                {
                    HuigenHandle_Event();
                    break;
                }

            case (int)Command.MAGIC_COMMAND_PHYSIQUE:
                {
                    LiantiHandle_Event();
                    break;
                }
        }
    }

    /// <summary>
    /// 获取内功信息
    /// </summary>
    void MagicInfo_Event()
    {
        Debug.Log("MagicInfo_Event  获取内功信息");
        if (m_GameSocket == null) { Debug.LogError("m_GameSocket is null"); }
        // A full info reply overwrites the citta values and any listed level slots in magicInfo.
        magicInfo.Read(m_GameSocket.m_RecvCache);

        CmdNode cmdNode = new CmdNode((int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_GETINFO);
        ReceiveTest.LockDataMethod(cmdNode);
    }

    /// <summary>
    /// 心法操作信息
    /// </summary>
    void XinfaHandle_Event()
    {
        Debug.Log("XinfaHandle_Event  心法操作信息");
        if (m_GameSocket == null) { Debug.LogError("m_GameSocket is null"); }
        // Fields are read in wire order: a result byte, a short level, then an int time.
        byte result = m_GameSocket.m_RecvCache.ReadByte();
        short nCittaLevel = m_GameSocket.m_RecvCache.ReadShort();
        int nCittaTime = m_GameSocket.m_RecvCache.ReadInt();
        Debug.Log("result:" + result + "m_nCittaLevel:" + nCittaLevel + "m_nCittaTime:" + nCittaTime);

        /* 0 成功 1 未到领取时间 2 元宝不够 3 未知错误 */
        if (result == 0)
        {
            // A positive time marks the speed-up path (flag 2), and zero or less marks the claim
            // path (flag 3); for example, time 3600 sets flag 2 and stores 3600.
            if (nCittaTime > 0)   //加速入定
            {
                UIMagic.XINFAHANDLE_flag = 2;
            }
            else     //领取入定
            {
                UIMagic.XINFAHANDLE_flag = 3;
            }
            UIMagic.XINFAHANDLE_success = true;
            UIMagic.XINFAHANDLE_xinFaTime = nCittaTime;
            magicInfo.m_nCittaLevel = nCittaLevel;
            magicInfo.m_nCittaTime = nCittaTime;
        }
        // The signal is posted even when the result is nonzero, in which case magicInfo and
        // UIMagic are left untouched.
        CmdNode cmdNode = new CmdNode((int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_XINFAOPERATE);
        ReceiveTest.LockDataMethod(cmdNode);
    }

    /// <summary>
    /// 慧根操作信息
    /// </summary>
    void HuigenHandle_Event()
    {
        Debug.Log("HuigenHandle_Event  慧根操作信息");
        if (m_GameSocket == null) { Debug.LogError("m_GameSocket is null"); }
        byte result = m_GameSocket.m_RecvCache.ReadByte();
        short nIndex = m_GameSocket.m_RecvCache.ReadShort();   //位置
        short huigenLevel = m_GameSocket.m_RecvCache.ReadShort();     //当前位置等级
        Debug.Log("result:" + result + "nIndex:" + nIndex + "huigenLevel:" + huigenLevel);

        // Results 0 and 2 both update the level and store the result in UIMagic.HUIGENHANDLE_flag;
        // any other result posts no signal.
        if (result == 0 || result == 2)
        {
            // nIndex is used directly as an array slot, so it must lie in 0..13.
            magicInfo.m_nSpiritLevel[nIndex] = huigenLevel;
            UIMagic.HUIGENHANDLE_flag = result;
            CmdNode cmdNode = new CmdNode((int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_HUIGENOPERATE);
            ReceiveTest.LockDataMethod(cmdNode);
        }

    }

    /// <summary>
    /// 练体操作信息
    /// </summary>
    void LiantiHandle_Event()
    {
        Debug.Log("LiantiHandle_Event  练体操作信息");

        if (m_GameSocket == null) { Debug.LogError("m_GameSocket is null"); }
        byte result = m_GameSocket.m_RecvCache.ReadByte();
        short index = m_GameSocket.m_RecvCache.ReadShort();  //属性index
        short liantiLevel = m_GameSocket.m_RecvCache.ReadShort();    //属性等级
        Debug.Log("result:"+result+"index:"+index+"liantiLevel:"+liantiLevel);

        /*0 成功  其他 失败*/
        if (result == 0)
        {
          UIMagic.LIANTIHANDLE_success = true;
            // index must lie in 0..6, the size of m_nPhysiqueLevel.
            magicInfo.m_nPhysiqueLevel[index] = liantiLevel;
        }
        CmdNode cmdNode = new CmdNode((int)Command.MAIN_COMMAND_MAGICHANDLE, (int)Command.MAGIC_COMMAND_PHYSIQUE);
        ReceiveTest.LockDataMethod(cmdNode);
    }
}
