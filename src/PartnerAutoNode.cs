/*
 * Reads a result byte and then an auto byte from a Cache, logging each. Both start at 255 until
 * they are read.
 */
using UnityEngine;

public class PartnerAutoNode : CmdNode
{
	public PartnerAutoNode() : base(20, 10)
	{
		this.m_bResult = byte.MaxValue;
		this.m_Auto = byte.MaxValue;
	}

	public void Read(Cache cache)
	{
		this.m_bResult = cache.ReadByte();
		Debug.LogWarning("this.m_bResult :" + this.m_bResult);
		this.m_Auto = cache.ReadByte();
		Debug.LogWarning("this.m_Auto :" + this.m_Auto);
	}

	public byte m_bResult;

	public byte m_Auto;
}
