/// <summary>
/// Carries one short result from a Cache, reset to -1 before each read.
/// </summary>
public class BattlePartnerNode : CmdNode
{
	public BattlePartnerNode() : base(20, 6)
	{
		this.m_sOk = -1;
	}

	private void Clear()
	{
		this.m_sOk = -1;
	}

	public void Read(Cache cache)
	{
		this.Clear();
		this.m_sOk = cache.ReadShort();
	}

	public short m_sOk;
}
