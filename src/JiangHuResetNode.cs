/*
 * Reads a reset reply as two shorts, the state first and the remaining count second.
 */
using UnityEngine;

/// <summary>
/// JiangHuReset node.
/// </summary>
#region JiangHuResetNode
public class JiangHuResetNode
{
	public short sState;		//重置状态			
	public short sRestCount;	//剩余重置次数				
	
	public JiangHuResetNode()
	{

	}
	
	public void Read(Cache cache)
	{
		sState = cache.ReadShort();
		sRestCount = cache.ReadShort();
	}
}
#endregion
