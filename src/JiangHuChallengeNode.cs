/*
 * Holds the single short status read from a JiangHu challenge reply packet.
 */
using UnityEngine;

/// <summary>
/// JiangHuChallenge node.
/// </summary>
#region JiangHuChallengeNode
public class JiangHuChallengeNode
{
	public short sState;		//挑战状态
	
	public JiangHuChallengeNode()
	{

	}
	
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
	}
}
#endregion
