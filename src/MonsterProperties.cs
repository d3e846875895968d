/// <summary>
/// 飞刀小游戏的怪物属性
/// </summary>
public class MonsterProperties
{
	/// <summary>
	/// Plain data holder with public unchecked fields and no behaviour.
	/// </summary>
	public int nHP;
	public int nCurHp;
	public string sIconName;
	public int nElapsedTime;
	public int nLayer;
	public int nRewardsNum;
}
