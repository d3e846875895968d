/*
 * Reads a one-byte result from a Cache and logs it. The constructor and Clear reset it to zero.
 */
using UnityEngine;

public class ImmediatelyBattleEndNode : CmdNode
{
	public ImmediatelyBattleEndNode() : base(20, 7)
	{
		this.m_bResult = 0;
	}

	public void Clear()
	{
		this.m_bResult = 0;
	}

	public void Read(Cache cache)
	{
		this.m_bResult = cache.ReadByte();
		Debug.LogWarning("this.m_bResult :" + this.m_bResult);
	}

	public byte m_bResult;
}
