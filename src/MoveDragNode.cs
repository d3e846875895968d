/// <summary>
/// Decodes a record from a Cache stream in a fixed order: a state short, a short count followed by
/// that many (short index, int id) pairs, then a short count followed by that many int ids. The
/// arrays stay null until Read runs.
/// </summary>
public class MoveDragNode : CmdNode
{
	public short sState;
	public short sBarLen;

	public MoveDragNode.BarDragList[] dragList;
	public short sDisLen;
	public MoveDragNode.BarDisList[] disList;

	public MoveDragNode() : base(21, 7)
	{
		this.sState = -1;
		this.sBarLen = 0;
		this.sDisLen = 0;
	}

	public void Read(Cache cache)
	{
		this.sState = cache.ReadShort();
		this.sBarLen = cache.ReadShort();
		// A count of zero yields an empty array and skips the loop; a negative count makes the
		// allocation throw.
		this.dragList = new MoveDragNode.BarDragList[(int)this.sBarLen];
		for (int i = 0; i < (int)this.sBarLen; i++)
		{
			this.dragList[i] = default(MoveDragNode.BarDragList);
			this.dragList[i].sIndex = cache.ReadShort();
			this.dragList[i].nId = cache.ReadInt();
		}
		// The second count is read directly after the last pair, so the read order must match the
		// stream exactly.
		this.sDisLen = cache.ReadShort();
		this.disList = new MoveDragNode.BarDisList[(int)this.sDisLen];
		for (int j = 0; j < (int)this.sDisLen; j++)
		{
			this.disList[j] = default(MoveDragNode.BarDisList);
			this.disList[j].nDisId = cache.ReadInt();
		}
	}

	public struct BarDisList
	{
		public int nDisId;
	}

	public struct BarDragList
	{
		public short sIndex;
		public int nId;
	}
}
