/// <summary>
/// Holds one skill row deriving from BaseTp, with no ColumnMapping attributes. It carries name,
/// level, description, buff, show, motion, hit timing, effect, sound and icon data plus practice,
/// probability, experience and change id ints.
/// </summary>
public class BaseSkillTemplate : BaseTp
{
	public int m_nId;

	public string m_strName;

	public int m_nLevel;

	public string m_strDesc;

	public string m_strBuffAdd;

	public int m_nSkillem;

    public int m_nForms;

	/// <summary>
	/// m_nBeShow and m_nAfShow are strings despite their m_n prefix.
	/// </summary>
	public string m_nBeShow;

	public string m_nAfShow;

	public string m_strUsemo;

	public int m_nBlood;

	public int m_nHittime;

	public string m_sHitmo;

	public int m_nUsemoTime;

	public int m_nEfft;

    public string m_strFlyEff;

    public string m_strHitEff;

	public string m_strUseSound;

	public string m_strIcon;

	public int m_nPractice;

    public int m_nProbability;

	public int m_nExperience;

	public int m_nChangeID;
}
