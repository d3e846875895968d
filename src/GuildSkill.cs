/*
 * Parses two guild skill replies built on CmdNode with codes (21, 8) and (21, 9): a byte count
 * followed by that many int skill IDs, and a single result byte.
 */
using UnityEngine;

public class GuildSkillNode : CmdNode
{
    public byte bLen;
    public GuildSkillList[] guildSkillList;
    public GuildSkillNode()
        : base(21, 8)
    {
        this.bLen = 0;
    }
    public void Read(Cache cache)
    {
        this.bLen = cache.ReadByte();
        // A count of 0 gives an empty array; the byte count caps the list at 255.
        this.guildSkillList = new GuildSkillList[this.bLen];
        for (int i = 0; i < this.bLen; ++i)
        {
            this.guildSkillList[i] = new GuildSkillList();
            this.guildSkillList[i].nId = cache.ReadInt();
        }
    }

    public struct GuildSkillList
    {
        public int nId;
    }

}

public class GuildSkillUpNode : CmdNode
{
    public byte bResult;

    public GuildSkillUpNode()
        : base(21, 9)
    {
        this.bResult = 0xff;
    }
    public void Read(Cache cache)
    {
        this.bResult = cache.ReadByte();
    }
}
