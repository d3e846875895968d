/*
 * Holds a logoff notice: Read takes a short result and then an int command, logging each, and both
 * are -1 until read.
 */
using UnityEngine;

public class CLogoffNotification : CmdNode
{
    public short m_sLoginNotReturn;
    public int m_nCmd;

    public CLogoffNotification() : base((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_LOGOFFNOTIFICATION)
    {
        m_sLoginNotReturn = -1;
        m_nCmd = -1;
    }
    /// <summary>
    /// The short must be read before the int to match the payload order.
    /// </summary>
    public void Read(Cache cache)
    {
        this.m_sLoginNotReturn = cache.ReadShort();
        Debug.Log("this.m_sLoginNotReturn:" + this.m_sLoginNotReturn);

        this.m_nCmd = cache.ReadInt();
        Debug.Log("this.m_nCmd:" + this.m_nCmd);
    }

}
