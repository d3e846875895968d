/*
 * Parses the JiangHu opening packet: three shorts, then sFloorNum entries, each made of a short
 * and a string.
 */
using UnityEngine;

/// <summary>
/// JiangHu init node.
/// </summary>
#region JiangHuInitNode
public class JiangHuInitNode
{
	public short m_nMaxIndex;				//当前挑战至第几劫
	public short m_nResetCount;				//剩余重置次数
	public short sFloorNum;					//存储首杀名字的劫数
	public struct NameList{
		public short sIndex;
		public string m_strJiangHuChallengeName;
	}
	public NameList[] nameList;
	public JiangHuInitNode()
	{

	}
	
	public void Read(Cache cache)
	{
		m_nMaxIndex = cache.ReadShort();
		Debug.Log("当前劫数 ： "+m_nMaxIndex);
		m_nResetCount = cache.ReadShort();
		sFloorNum = cache.ReadShort();
		Debug.Log("首杀劫数  ：  "+sFloorNum);
		// A negative sFloorNum makes this allocation throw OverflowException; zero gives an empty
		// array and no entries are read.
		nameList = new NameList[sFloorNum];
		for( int i = 0; i <sFloorNum; i++)
		{
			// Indexing the struct array writes into the element itself, not into a copy.
			nameList[i].sIndex = cache.ReadShort();
			nameList[i].m_strJiangHuChallengeName = cache.ReadString();
		}
	}
}
#endregion
