/// <summary>
/// Holds one lake row, pairing column-bound ids and reward strings with two reward fields that no
/// column is named for.
/// </summary>
public class BaseLakeName
{
    [ColumnMapping("id")]
    public int m_nId;

    [ColumnMapping("topo")]
    public int top;

    [ColumnMapping("encourageone")]
    public string m_strGetG;

    /// <summary>
    /// firstReward and allReward have no ColumnMapping and no initializer, so they stay null until
    /// other code assigns them.
    /// </summary>
    public ShareItemInit.Reward firstReward;

    [ColumnMapping("topt")]
    public int conditions;

    [ColumnMapping("encouragetwo")]
    public string all_strGetG;

    public ShareItemInit.Reward[] allReward;
}
