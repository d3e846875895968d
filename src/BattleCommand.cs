/// <summary>
/// 战斗主命令（ReceiveTest 的 20）
/// </summary>
public static class SocketCommand
{
	/// <summary>
	/// GameSocket.Dispose routes main command 20 to BattleMessage.
	/// </summary>
	public const int REQUEST = 20;
}

/// <summary>
/// 战斗请求的子命令
/// </summary>
public static class Operate_Type
{
	public const int BATTLE_REQUEST = 1;				//回复为 BattleRequestNode(20,1)
	public const int BATTLE_INITIATION_AGAIN = 9;		//再次请求战斗数据
	public const int BATTLE_PARTNER_AUTO = 10;			//回复为 PartnerAutoNode(20,10)
	public const int RAID_BATTLE_REQUEST = 11;
	public const int GUILD_BOSS_BATTLE_REQUEST = 12;
}

/// <summary>
/// 新手战斗自己驱动的 BattleMessage.OnMessage 子命令
/// </summary>
public enum ACTION_TYPE
{
	/// <summary>
	/// Same numbers as MessageType.BATTLESTART and BATTLESINGLEROUNDSTART.
	/// </summary>
	SHOWBATTLE = 3,			//出手方战斗数据
	BATTLE_ROUND_END = 4,	//被击方战斗数据
}

public static class MessageType
{
	public const int BATTLESTART = 3;				//出手方战斗数据
	public const int BATTLESINGLEROUNDSTART = 4;	//被击方战斗数据
	public const int BATTLEROUNDEND = 5;			//战斗结算
	/// <summary>
	/// Both queries share main command 16, which GameSocket.Dispose routes to StrengthenMessage.
	/// </summary>
	public const int ET_STRENGTHEN_QUERY = 16;		//强化主命令
	public const int ET_MYEQUIP_QUERY = 16;			//装备镶嵌同在强化模块
}
