/// <summary>
/// Parses a list of players: a short count, then for each player an int ID, string name, short
/// level, job byte and short VIP level, read in that order. Each Read replaces the whole array, so
/// earlier results are dropped, and a count of 0 leaves it empty.
/// </summary>
public class FriendRandomContainer
{
    public short m_sLen;
    public RandomFriend[] m_RandomFriendList;
    public FriendRandomContainer()
    {
        m_sLen = 0;
        m_RandomFriendList = new RandomFriend[0];
    }
    public void Read(Cache cache)
    {
        m_sLen = cache.ReadShort();
        m_RandomFriendList = new RandomFriend[m_sLen];
        for (int i = 0; i < m_sLen; i++)
        {
            m_RandomFriendList[i] = new RandomFriend();
            m_RandomFriendList[i].m_nPlayID = cache.ReadInt();
            m_RandomFriendList[i].m_PlayName = cache.ReadString();
            m_RandomFriendList[i].m_sPlayLevel = cache.ReadShort();
            m_RandomFriendList[i].m_bPlayJob = cache.ReadByte();
            m_RandomFriendList[i].m_sVipLevel = cache.ReadShort();
        }
    }

    public class RandomFriend
    {
        public int m_nPlayID;
        public string m_PlayName;
        public short m_sPlayLevel;
        public byte m_bPlayJob;
        public short m_sVipLevel;
    }
}
