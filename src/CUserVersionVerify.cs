/// <summary>
/// Holds the version check reply: Read takes an int result and then a string, and both keep their
/// defaults until read.
/// </summary>
public class CUserVersionVerify : CmdNode
{
    public int m_nVerifyResults;
    public string m_VersionURL;

    public CUserVersionVerify() : base((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_VERIFYVERSION)
    {
        m_nVerifyResults = -1;
        m_VersionURL = string.Empty;
    }

    public void Read(Cache cache)
    {
        m_nVerifyResults = cache.ReadInt();
        m_VersionURL = cache.ReadString();
    }
}
