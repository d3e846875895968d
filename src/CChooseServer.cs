/*
 * Holds the reply to a server choice: Read takes one short from the cache, and -1 means nothing
 * has been read yet.
 */
using UnityEngine;

public class CChooseServer : CmdNode  
{
    public short m_sChooseReturn;

    /// <summary>
    /// 构造函数
    /// </summary>
    public CChooseServer(): base((int)Command.MAIN_COMMAND_LOGIN,(int)Command.LOGIN_COMMAND_CHOOSESERVER) 
    {
        this.m_sChooseReturn = -1;
    }
    public void Read(Cache cache) 
    {
        this.m_sChooseReturn = cache.ReadShort();
    }
}
