/// <summary>
/// Mutable static settings shared program-wide: numeric identifiers, a server name, log level,
/// orientation, UI and feature switches, plus init, retry and login state, all without logic, so
/// any caller may overwrite them.
/// </summary>
public static class UCConfig
{
    public static int cpid = 0;
    public static int gameid = 0;
    public static int serverid = 0;
    public static string servername = string.Empty;
    public static int logLevel = 2;
    public static int orientation = 1;
    public static int loginUISwitch = 1;
    public static bool debugMode = false;
    public static bool enablePayHistory = false;
    public static bool enableLogout = false;
    public static bool inited = false;
    public static int initRetryTimes = 0;
    public static bool logined = false;
}
