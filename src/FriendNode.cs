/*
 * Parses a received list of either friends or blocked players, chosen by a leading type byte, into
 * records keyed by player ID. Read clears the dictionary for that type, reads a short count, then
 * reads that many records, adding each to the friend dictionary when the type is 1 and to the
 * blacklist dictionary for any other type.
 */
using System.Collections.Generic;

public class FriendNode
{
    public short m_sLen;
    /// <summary>
    /// 1.friend ,2.blackList
    /// </summary>
    public byte list_type;

    public CRequestFriend[] m_CRequestFriend;


    /// <summary>
    /// Filled only by type-1 reads and left untouched by reads of other types.
    /// </summary>
    public Dictionary<int, CRequestFriend> m_CRequestFriend_Friend = new Dictionary<int, CRequestFriend>();


    /// <summary>
    /// Cleared only when the type is 2, yet filled for every type other than 1.
    /// </summary>
    public Dictionary<int, CRequestFriend> m_CRequestFriend_Black = new Dictionary<int, CRequestFriend>();


    public FriendNode()
    {
        m_sLen = 0;
        list_type = 0;
        m_CRequestFriend = new CRequestFriend[0];
    }
    public void Read(Cache cache)
    {
        list_type = cache.ReadByte();

        if (list_type == 1)
        {
            m_CRequestFriend_Friend.Clear();
        }
        else if (list_type == 2)
        {
            m_CRequestFriend_Black.Clear();
        }

        m_sLen = cache.ReadShort();

        m_CRequestFriend = new CRequestFriend[m_sLen];
        CRequestFriend itemNode = null;

        // Wire order: int ID, string name, job byte, type byte, online byte, short level, short
        // VIP level, int faction ID, string faction name; changing one read shifts all later
        // fields.
        for (int i = 0; i < m_sLen; i++)
        {
            itemNode = new CRequestFriend();

            itemNode.m_nFriendID = cache.ReadInt();
            itemNode.m_FriendName = cache.ReadString();
            itemNode.m_bJob = cache.ReadByte();
            itemNode.m_bType = cache.ReadByte();
            /*
             * 是否在线  0离线 1在线 
             * 不再好友列表里面为-1
             */
            itemNode.m_bOnLine = cache.ReadByte();
            itemNode.m_sFriendLevel = cache.ReadShort();
            itemNode.m_sFriendVipLevel = cache.ReadShort(); 
            itemNode.m_nFactionId = cache.ReadInt();  //门派id
            itemNode.m_Faction = cache.ReadString();
            


            // A repeated ID within one message makes Dictionary.Add throw, leaving the remaining
            // records unread.
            if (list_type == 1)
            {
                m_CRequestFriend_Friend.Add(itemNode.m_nFriendID, itemNode);
            }
            else
            {
                m_CRequestFriend_Black.Add(itemNode.m_nFriendID, itemNode);
            }
        }
    }

    public class CRequestFriend
    {
        public int m_nFriendID;
        public string m_FriendName;
        public byte m_bJob;
        /*
         *1.好友 2好友亲密度满值 3.好友在爬塔中，
         *0,表示非好友，可以添加
         */
        public byte m_bType;

        public byte m_bOnLine;
        public short m_sFriendLevel;
        public short m_sFriendVipLevel;
        public int m_nFactionId;
        public string m_Faction;

    }
}
