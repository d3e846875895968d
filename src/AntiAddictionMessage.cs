/*
 * Parses anti-addiction sub-messages from m_GameSocket's receive cache into three holders. Each
 * one is handed on through ReceiveTest.LockMsgMethod with a ReceiveState whose name matches an
 * AntiAddictionHandle method, and those methods read the holders through
 * MainScript.m_GameSocket.m_AntiAddictionMessage. m_GameSocket must be assigned before codes 0, 1
 * or 2 arrive, because those paths read from it. Each Read consumes one short.
 */
using UnityEngine;

public class AntiAddictionMessage
{
    public AntiAddictionIsWrite m_AntiAddictionIsWrite;
    public AntiAddictionWrite m_AntiAddictionWrite;
    public AntiAddictionForceType m_AntiAddictionForceType;

    public GameSocket m_GameSocket;


    public AntiAddictionMessage()
    {
        m_AntiAddictionIsWrite = new AntiAddictionIsWrite();
        m_AntiAddictionWrite = new AntiAddictionWrite();
        m_AntiAddictionForceType = new AntiAddictionForceType();
    }

    public void OnMessage(int sSub)
    {
        Debug.Log("AntiAddictionMessage:"+sSub);
        // Sub-codes outside 0 to 3 are ignored, and code 3 reads no body.
        switch (sSub)
        {
            case 0:
                ANTIADDICTION_IsWrite_Event();
                break;
            case 1:
                ANTIADDICTION_ForcedOffline_Event();
                break;
            case 3:
                ANTIADDICTION_Notification_Event();
                break;
            case 2:
                ANTIADDICTION_Write_Event();
                break;
        }
    }



    private void ANTIADDICTION_IsWrite_Event()
    {
        m_AntiAddictionIsWrite.Read(m_GameSocket.m_RecvCache);
        ReceiveTest.LockMsgMethod(ReceiveState.AntiAddictionIsWrite);
    }

    private void ANTIADDICTION_ForcedOffline_Event()
    {
        m_AntiAddictionForceType.Read(m_GameSocket.m_RecvCache);
        Debug.Log("处于防沉迷强迫下线状态");
        ReceiveTest.LockMsgMethod(ReceiveState.AntiAddictionOffLineType);
    }

    private void ANTIADDICTION_Notification_Event()
    {
        Debug.Log("强制下线通知");
        ReceiveTest.LockMsgMethod(ReceiveState.AntiAddictionOffLine);
    }

    private void ANTIADDICTION_Write_Event()
    {
        m_AntiAddictionWrite.Read(m_GameSocket.m_RecvCache);
        Debug.Log("填写防沉迷信息");
        ReceiveTest.LockMsgMethod(ReceiveState.AntiAddictionReturn);
    }
}


public class AntiAddictionIsWrite
{
    public short m_sIsWrite;

    public AntiAddictionIsWrite()
    {
    }

    void Clear()
    {
        // Read overwrites this -1 on the very next line with the value it reads.
        this.m_sIsWrite = -1;
    }

    public void Read(Cache cache)
    {       
        Clear();
        this.m_sIsWrite = cache.ReadShort();
    }
}

public class AntiAddictionForceType
{
    public short m_sType;

    public AntiAddictionForceType()
    {
    }

    void Clear()
    {
        this.m_sType = -1;
    }

    public void Read(Cache cache)
    {
        Clear();
        this.m_sType = cache.ReadShort();
    }
}

public class AntiAddictionWrite
{
    public short m_sResult;

    public AntiAddictionWrite()
    {
    }

    /// <summary>
    /// Unlike the other two holders there is no reset step, so the field keeps the last value read
    /// and starts at 0.
    /// </summary>
    public void Read(Cache cache)
    {
        this.m_sResult = cache.ReadShort();
    }
}
