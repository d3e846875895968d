/// <summary>
/// Holds a round-start message read from a Cache in this order: round, an int array of buffs
/// through ReadIntGroud, HP, MP, attack type and attack ID. Clear resets only the buff list, HP and
/// MP, since Read and Set overwrite the other fields anyway. The copy constructor shares the
/// source's buff array. Set copies that array into a new one and turns a null source list into an
/// empty array.
/// </summary>
public class BattleRoundStartNode : CmdNode
{
	public BattleRoundStartNode() : base(20, 3)
	{
		this.m_sRound = 0;
		this.m_nHp = 0;
		this.m_nMp = 0;
		this.m_atkType = 0;
		this.m_atkId = 0;
	}

	public BattleRoundStartNode(BattleRoundStartNode node) : base(20, 3)
	{
		this.m_sRound = node.m_sRound;
		this.m_sBuffList = node.m_sBuffList;
		this.m_nHp = node.m_nHp;
		this.m_nMp = node.m_nMp;
		this.m_atkType = node.m_atkType;
		this.m_atkId = node.m_atkId;
	}

	private void Clear()
	{
		this.m_sBuffList = null;
		this.m_nHp = 0;
		this.m_nMp = 0;
	}

	public void Read(Cache cache)
	{
		this.Clear();
		this.m_sRound = cache.ReadShort();
		this.m_sBuffList = cache.ReadIntGroud();
		this.m_nHp = cache.ReadInt();
		this.m_nMp = cache.ReadInt();
		this.m_atkType = cache.ReadShort();
		this.m_atkId = cache.ReadInt();
	}

	public void Set(BattleRoundStartNode node)
	{
		this.Clear();
		this.m_sRound = node.m_sRound;
		if (node.m_sBuffList == null)
		{
			this.m_sBuffList = new int[0];
		}
		else
		{
			this.m_sBuffList = new int[node.m_sBuffList.Length];
			for (int i = 0; i < this.m_sBuffList.Length; i++)
			{
				this.m_sBuffList[i] = node.m_sBuffList[i];
			}
		}
		this.m_nHp = node.m_nHp;
		this.m_nMp = node.m_nMp;
		this.m_atkType = node.m_atkType;
		this.m_atkId = node.m_atkId;
	}

	public short m_sRound;

	public int[] m_sBuffList;

	public int m_nHp;

	public int m_nMp;

	public short m_atkType;

	public int m_atkId;
}
