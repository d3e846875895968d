/*
 * Reads a byte count, then that many entries of three bytes each into m_SecretList; a count of 0
 * gives an empty array.
 */
using UnityEngine;

/// <summary>
/// Secret node.
/// </summary>
#region SecretNode
public class SecretNode : CmdNode
{
	public byte bLen;
	public struct SecretList
	{
		public byte bId;
		public byte bCount;
		public byte bState;
	}
	public SecretList[] m_SecretList;
	public SecretNode()
		: base((short)en_Command_Code.ICON_CMD_SUBSCIBE,(short)em_Subscibe_type.em_Subscibe_Open)
	{
		
	}
	
	public void Read(Cache cache)
	{
		
		bLen=cache.ReadByte();	
		m_SecretList=new SecretList[bLen];
		
		for (int i=0; i<bLen; i++)
		{
			m_SecretList[i]=new SecretList();
			// The entries are structs, so indexing the array writes into the element itself rather
			// than into a copy.
			m_SecretList[i].bId=cache.ReadByte();
			m_SecretList[i].bCount=cache.ReadByte();
			m_SecretList[i].bState=cache.ReadByte();	
		}
	}
}
#endregion
