/// <summary>
/// 伤害数字的类型（BattleHandle.Hamage 按它选标签）
/// </summary>
public enum HamageType
{
	ORDINAY,	//普通
	DODGE,		//闪避
	BLOCK,		//格挡
	CRIT,		//暴击
	POISON,		//中毒
	REPLY,		//回复
	Small,		//掉血
	Cure,		//加血
}

/// <summary>
/// 加血/减血（调用方按 0/1 强转）
/// </summary>
public enum HamgeHitType
{
	Add = 0,
	Minus = 1,
}

/// <summary>
/// 被击方的动作
/// </summary>
public enum TargetAction
{
	m_Batk,		//受击
	m_Dodge,	//闪避
	m_Stun,		//眩晕
}

/// <summary>
/// 当前出手方在左还是右
/// </summary>
public enum RightandLeft
{
	left,
	right,
}

/// <summary>
/// 运动曲线的对象
/// </summary>
public enum MotionCurveActionType
{
	Role,
	Monster,
	Parent,
}

/// <summary>
/// 战斗从哪里发起
/// </summary>
public enum BattleComeFormType
{
	NONE,
	TASK,				//任务
	THUGGERYTASK,		//除暴任务
	RAID,				//副本
	GUILDBOSS,			//门派boss
	WORLDBOSS,			//世界boss
	SCHOOL_FIGHT,		//门派战
	BLACKANDWHITE,		//黑白
	HUNTING,			//狩猎
	JIANGHUTIAOZHAN,	//江湖挑战
	HUASHANLUNJIAN,		//华山论剑
	GUDONGQIYU,			//古洞奇遇
}

public enum ActType
{
}
