public enum RoleType
{
	NONE,
	PLAY,		//自己
	OTHERPLAY,	//其他玩家
	NPC,
	MONSTER,
}

public enum RoleState
{
	LIVE,			//场景中
	BATTLE,			//战斗中
	/// <summary>
	/// SCENCE has LIVE's value, so comparisons cannot tell the two apart, and a switch cannot list
	/// both.
	/// </summary>
	SCENCE = LIVE,	//战斗结束回到场景
}
