/// <summary>
/// Holds one battle action read from a Cache: round, battle type, attacker ID and a one-byte flag,
/// then a short count of BattleInfo entries. Each entry carries two IDs, four short values and
/// three int values, then two int arrays read through ReadIntGroud. Read assigns fields in wire
/// order, so reordering its lines changes which bytes land in which field. Set builds a new entry
/// array and copies each struct, but the two buff arrays stay shared references. The copy
/// constructor shares the whole entry array with the source node.
/// </summary>
public class BattleInfoNode : CmdNode
{
	public BattleInfoNode() : base(20, 4)
	{
		this.m_sRound = 0;
		this.m_sBattleType = 0;
		this.m_nAttackID = 0;
		this.m_ifFly = 0;
	}

	public BattleInfoNode(BattleInfoNode node) : base(20, 4)
	{
		this.m_sRound = node.m_sRound;
		this.m_sBattleType = node.m_sBattleType;
		this.m_nAttackID = node.m_nAttackID;
		this.m_BattleInfo = node.m_BattleInfo;
		this.m_ifFly = node.m_ifFly;
	}

	public void Read(Cache cache)
	{
		this.m_sRound = cache.ReadShort();
		this.m_sBattleType = cache.ReadShort();
		this.m_nAttackID = cache.ReadInt();
		this.m_ifFly = cache.ReadByte();
		this.m_sLen = cache.ReadShort();
		this.m_BattleInfo = new BattleInfoNode.BattleInfo[(int)this.m_sLen];
		for (int i = 0; i < (int)this.m_sLen; i++)
		{
			this.m_BattleInfo[i] = default(BattleInfoNode.BattleInfo);
			this.m_BattleInfo[i].m_nParentID = cache.ReadInt();
			this.m_BattleInfo[i].m_nUserSkill = cache.ReadInt();
			this.m_BattleInfo[i].m_sHit = cache.ReadShort();
			this.m_BattleInfo[i].m_sBlock = cache.ReadShort();
			this.m_BattleInfo[i].m_sCrit = cache.ReadShort();
			this.m_BattleInfo[i].m_sSpecial = cache.ReadShort();
			this.m_BattleInfo[i].m_nHamage = cache.ReadInt();
			this.m_BattleInfo[i].m_nAtkHp = cache.ReadInt();
			this.m_BattleInfo[i].m_nAtkMp = cache.ReadInt();
			this.m_BattleInfo[i].m_nAtkHaveBuff = cache.ReadIntGroud();
			this.m_BattleInfo[i].m_nDefHaveBuff = cache.ReadIntGroud();
		}
	}

	public void Set(BattleInfoNode info)
	{
		this.m_sRound = info.m_sRound;
		this.m_sBattleType = info.m_sBattleType;
		this.m_nAttackID = info.m_nAttackID;
		this.m_ifFly = info.m_ifFly;
		this.m_sLen = info.m_sLen;
		this.m_BattleInfo = new BattleInfoNode.BattleInfo[(int)this.m_sLen];
		for (int i = 0; i < (int)this.m_sLen; i++)
		{
			this.m_BattleInfo[i] = default(BattleInfoNode.BattleInfo);
			this.m_BattleInfo[i].m_nParentID = info.m_BattleInfo[i].m_nParentID;
			this.m_BattleInfo[i].m_nUserSkill = info.m_BattleInfo[i].m_nUserSkill;
			this.m_BattleInfo[i].m_sHit = info.m_BattleInfo[i].m_sHit;
			this.m_BattleInfo[i].m_sBlock = info.m_BattleInfo[i].m_sBlock;
			this.m_BattleInfo[i].m_sCrit = info.m_BattleInfo[i].m_sCrit;
			this.m_BattleInfo[i].m_sSpecial = info.m_BattleInfo[i].m_sSpecial;
			this.m_BattleInfo[i].m_nHamage = info.m_BattleInfo[i].m_nHamage;
			this.m_BattleInfo[i].m_nAtkHp = info.m_BattleInfo[i].m_nAtkHp;
			this.m_BattleInfo[i].m_nAtkMp = info.m_BattleInfo[i].m_nAtkMp;
			this.m_BattleInfo[i].m_nAtkHaveBuff = info.m_BattleInfo[i].m_nAtkHaveBuff;
			this.m_BattleInfo[i].m_nDefHaveBuff = info.m_BattleInfo[i].m_nDefHaveBuff;
		}
	}

	public short m_sRound;

	public short m_sBattleType;

	public int m_nAttackID;

	public byte m_ifFly;

	public short m_sLen;

	public BattleInfoNode.BattleInfo[] m_BattleInfo;

	public struct BattleInfo
	{
		public int m_nParentID;

		public int m_nUserSkill;

		public short m_sHit;

		public short m_sBlock;

		public short m_sCrit;

		public short m_sSpecial;

		public int m_nHamage;

		public int m_nAtkHp;

		public int m_nAtkMp;

		public int[] m_nAtkHaveBuff;

		public int[] m_nDefHaveBuff;
	}
}
