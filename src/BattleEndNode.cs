/*
 * Holds a battle-end message read from a Cache: a win type, a win ID and a show value, then a list
 * of item ID/count pairs, then a list of resource type/count pairs, each list preceded by its own
 * short count. Read and Set both begin with Clear, so nothing from an earlier message survives.
 * Set rebuilds both arrays element by element from another node.
 */
using UnityEngine;

public class BattleEndNode : CmdNode
{
	public BattleEndNode() : base(20, 5)
	{
		this.Clear();
	}

	public void Clear()
	{
		// Minus one marks the scalar fields as not yet filled, while the zero lengths go with null
		// arrays.
		this.m_sWinType = -1;
		this.m_nWinID = -1;
		this.m_nShow = -1;
		this.m_sItemLen = 0;
		this.m_Item = null;
		this.m_sResLen = 0;
		this.m_Resource = null;
	}

	public void Read(Cache cache)
	{
		this.Clear();
		this.m_sWinType = cache.ReadShort();
		this.m_nWinID = cache.ReadInt();
		this.m_nShow = cache.ReadInt();
		// The short count is widened to int. A count of zero gives an empty array rather than
		// null.
		this.m_sItemLen = (int)cache.ReadShort();
		this.m_Item = new BattleEndNode.GetItem[this.m_sItemLen];
		for (int i = 0; i < this.m_sItemLen; i++)
		{
			this.m_Item[i] = default(BattleEndNode.GetItem);
			this.m_Item[i].m_nItemID = cache.ReadInt();
			this.m_Item[i].m_sCount = cache.ReadShort();
		}
		// The resource count is read only after every item pair, so on the wire the items come
		// before the resources.
		this.m_sResLen = (int)cache.ReadShort();
		Debug.LogError("m_nWinID" + this.m_nWinID + "m_sWinType" + this.m_sWinType);
		this.m_Resource = new BattleEndNode.GetResource[this.m_sResLen];
		for (int i = 0; i < this.m_sResLen; i++)
		{
			this.m_Resource[i] = default(BattleEndNode.GetResource);
			this.m_Resource[i].m_bType = cache.ReadByte();
			this.m_Resource[i].m_nCount = cache.ReadInt();
		}
	}

	public void Set(BattleEndNode node)
	{
		this.Clear();
		this.m_sWinType = node.m_sWinType;
		this.m_nWinID = node.m_nWinID;
		this.m_nShow = node.m_nShow;
		this.m_sItemLen = node.m_sItemLen;
		// Set needs node's arrays to hold at least the stated lengths. It builds fresh arrays of
		// copied structs, so later changes to node's arrays do not reach this one.
		this.m_Item = new BattleEndNode.GetItem[this.m_sItemLen];
		for (int i = 0; i < this.m_sItemLen; i++)
		{
			this.m_Item[i] = default(BattleEndNode.GetItem);
			this.m_Item[i].m_nItemID = node.m_Item[i].m_nItemID;
			this.m_Item[i].m_sCount = node.m_Item[i].m_sCount;
		}
		this.m_sResLen = node.m_sResLen;
		Debug.LogError("set m_nWinID" + this.m_nWinID + "m_sWinType" + this.m_sWinType);
		this.m_Resource = new BattleEndNode.GetResource[this.m_sResLen];
		for (int i = 0; i < this.m_sResLen; i++)
		{
			this.m_Resource[i] = default(BattleEndNode.GetResource);
			this.m_Resource[i].m_bType = node.m_Resource[i].m_bType;
			this.m_Resource[i].m_nCount = node.m_Resource[i].m_nCount;
		}
	}

	public short m_sWinType;

	public int m_nWinID;

	public int m_nShow;

	public int m_sItemLen;

	public BattleEndNode.GetItem[] m_Item;

	public int m_sResLen;

	public BattleEndNode.GetResource[] m_Resource;

	public struct GetItem
	{
		public int m_nItemID;

		public short m_sCount;
	}

	public struct GetResource
	{
		public byte m_bType;

		public int m_nCount;
	}
}
