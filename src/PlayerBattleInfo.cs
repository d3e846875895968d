/// <summary>
/// Holds one role's battle figures: a layer, a position number, and maximum and current HP and MP.
/// Each figure is a private int with a public property that reads or writes it directly. There are
/// no range checks, so nothing keeps a current value at or below its maximum or above zero.
/// ScenceObject gives each instance its own copy.
/// </summary>
public class PlayerBattleInfo
{
    private int m_nLayer;
    private int m_nPosNum;
    private int m_nMaxHp;
    private int m_nCurHp;
    private int m_nMaxMp;
    private int m_nCurMp;
    public int m_CurMp
    {
        get
        {
            return this.m_nCurMp;
        }
        set
        {
            this.m_nCurMp = value;
        }
    }
    public int m_MaxMp
    {
        get
        {
            return this.m_nMaxMp;
        }
        set
        {
            this.m_nMaxMp = value;
        }
    }
    public int m_MaxHp
    {
        get
        {
            return this.m_nMaxHp;
        }
        set
        {
            this.m_nMaxHp = value;
        }
    }
    public int m_CurHp
    {
        get
        {
            return this.m_nCurHp;
        }
        set
        {
            this.m_nCurHp = value;
        }
    }
    public int m_Layer
    {
        get
        {
            return this.m_nLayer;
        }
        set
        {
            this.m_nLayer = value;
        }
    }
    public int m_PosNum
    {
        get
        {
            return this.m_nPosNum;
        }
        set
        {
            this.m_nPosNum = value;
        }
    }
}
