/// <summary>
/// 战场展示状态信息节点
/// </summary>
public class BattleShowInfoNode : CmdNode
{
    public short sNum;
    public short[] sShowID;
    public short[] sState;

    /// <summary>
    /// Command 13, subcommand 3. The arrays start with room for 6 entries.
    /// </summary>
    public BattleShowInfoNode()
        : base(13, 3)
    {
        sNum = 0;
        sShowID = new short[6];
        sState = new short[6];
    }

    public void Read(Cache cache)
    {
        sNum = cache.ReadShort();
        // The arrays are enlarged only when sNum exceeds their size. Entries beyond sNum may keep
        // values from an earlier packet.
        if (sNum > sShowID.Length || sNum > sState.Length)
        {
            sShowID = new short[sNum];
            sState = new short[sNum];
        }
        // The ids and states are interleaved on the wire, one pair per entry.
        for (int i = 0; i < sNum; i++)
        {
            sShowID[i] = cache.ReadShort();
            sState[i] = cache.ReadShort();
            UnityEngine.Debug.Log("id:" + sShowID[i] + " state:" + sState[i]);
        }
    }
}
