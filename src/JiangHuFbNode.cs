/*
 * Reads a first-kill notice: a short floor number, then a string, in that order.
 */
using UnityEngine;

/// <summary>
/// JiangHuFb node.
/// </summary>
#region JiangHuFbNode
public class JiangHuFbNode
{
	public short sCurrentFloor;		//首杀劫数
	public string FbName;			//首杀名字
	
	public JiangHuFbNode()
	{

	}
	
	public void Read(Cache cache)
	{
		sCurrentFloor = cache.ReadShort();
		FbName = cache.ReadString();
	}
}
#endregion
