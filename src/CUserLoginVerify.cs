/*
 * Holds the login verification reply: Read takes an unsigned result and, only when it is 0, a user
 * name string, which it logs.
 */
using UnityEngine;
using Assets.Script.Lib.Log;
public class CUserLoginVerify : CmdNode
{
    public uint m_nVerifyResults;
    public string userName;
    public CUserLoginVerify() : base((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_VERIFY)
    {
        m_nVerifyResults = 100000000;
        userName = string.Empty;
    }

    public static Logger log = LoggerFactory.GetInstance().GetLogger(typeof(CUserLoginVerify));

    public void Read(Cache cache)
    {
        m_nVerifyResults = cache.ReadUInt();
        // On a nonzero result no name is read, so userName keeps its earlier value.
        if (m_nVerifyResults == 0)
        {
            userName = cache.ReadString();
            log.Debug("10001协议返回的平台用户名：" + userName);
        }
    }
}
