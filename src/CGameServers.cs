/// <summary>
/// Decodes the server-list reply into an array with one entry per server, reading each field in a
/// fixed wire order. While reading, it tracks the entry with the largest m_nUnixTime and then moves
/// that entry to index 0, keeping the other entries in their original order. An instance starts
/// with an empty array, and each Read replaces it.
/// </summary>
public class CGameServers : CmdNode
{
    public class CGameServerList
    {
        public int m_nGameServerNumber;
        public string m_sGameServerName;
        public string m_sGameServerArea;
        public string m_sGameServerIp;
        public int m_nGameServerPort;
        public int m_nGameServerState;
        public byte m_bIsHaveRole;
        public long m_lPlatformAccountID;
        public int m_nRoleID;
        public string m_sRoleName;
        public int m_nRoleJob;
        public int m_nRoleImage;

        /// <summary>
        /// 排序使用的。。。。
        /// </summary>
        public int m_nUnixTime;

    }

    public short m_sServerLenght;
    public CGameServerList[] m_CGameServerList;

    public CGameServers() : base((int)Command.MAIN_COMMAND_LOGIN, (int)Command.LOGIN_COMMAND_GAMESERVERS)
    {
        this.m_sServerLenght = 0;
        this.m_CGameServerList = new CGameServerList[0];
    }

    public void Read(Cache cache)
    {
        this.m_sServerLenght = cache.ReadShort();
        // The count is the short read first; a count of 0 gives an empty array and skips both
        // loops.
        this.m_CGameServerList = new CGameServerList[m_sServerLenght];


        // maxtime starts at 0, so only a positive time can move an entry; if no time is positive,
        // maxindex stays 0 and the order is unchanged.
        int maxtime = 0;
        int maxindex = 0;
        for (int i = 0; i < this.m_sServerLenght; i++)
        {
            this.m_CGameServerList[i] = new CGameServerList();
            // These reads must follow the server's field order exactly, because each value is
            // taken straight from the cache stream.
            this.m_CGameServerList[i].m_nGameServerNumber = cache.ReadInt();
            this.m_CGameServerList[i].m_sGameServerName = cache.ReadString();
            this.m_CGameServerList[i].m_sGameServerArea = cache.ReadString();
            this.m_CGameServerList[i].m_sGameServerIp = cache.ReadString();
            this.m_CGameServerList[i].m_nGameServerPort = cache.ReadInt();
            this.m_CGameServerList[i].m_nGameServerState = cache.ReadInt();
            this.m_CGameServerList[i].m_bIsHaveRole = cache.ReadByte();
            this.m_CGameServerList[i].m_lPlatformAccountID = cache.ReadLong();
            this.m_CGameServerList[i].m_nRoleID = cache.ReadInt();
            this.m_CGameServerList[i].m_sRoleName = cache.ReadString();
            this.m_CGameServerList[i].m_nRoleJob = cache.ReadInt();
            this.m_CGameServerList[i].m_nRoleImage = cache.ReadInt();
            //排序字段
            this.m_CGameServerList[i].m_nUnixTime = cache.ReadInt();

            // The strict comparison keeps the first entry when several entries share the largest
            // time.
            if (this.m_CGameServerList[i].m_nUnixTime > maxtime)
            {
                maxtime = this.m_CGameServerList[i].m_nUnixTime;
                maxindex = i;
            }

        }

        //把时间最大的区放到第一个个位置
        for (int j = maxindex; j > 0; j--)
        {
            // Swapping backwards one step at a time moves the newest entry to the front; for
            // example, times [5, 9, 3] give maxindex 1 and end as [9, 5, 3].
            CGameServerList temp = m_CGameServerList[j];
            m_CGameServerList[j] = m_CGameServerList[j - 1];
            m_CGameServerList[j - 1] = temp;
        }

    }
}
