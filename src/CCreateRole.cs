/*
 * Holds the role-creation reply: Read takes a short result and then an int role id, in that order,
 * and both stay -1 until read.
 */
using UnityEngine;
public class CCreateRole : CmdNode
{
    public short m_sCreateRoleReturn;
    public int m_nRoleId;


    /// <summary>
    /// 构造函数
    /// </summary>
    public CCreateRole() : base((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_CREATEROLE)
    {
        this.m_sCreateRoleReturn = -1;
        this.m_nRoleId = -1;
    }
    public void Read(Cache cache)
    {
        this.m_sCreateRoleReturn = cache.ReadShort();
        this.m_nRoleId = cache.ReadInt();
    }
}
