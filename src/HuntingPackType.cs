/// <summary>
/// 大逃杀(狩猎场)的子命令; the replies use the same numbers in HuntingMessage.OnMessage
/// </summary>
public enum HuntingPackType
{
    ENTER = 2,          //进入
    CHALLENGE = 4,      //挑战玩家
    PICK_BOX = 5,       //拾取宝箱
    ADD_HEALTH = 6,     //生命值回复
    EXIT = 7,           //退出
    BATTLE_END = 11,    //战斗结束
    REBORN = 12,        //复活
    REFRESH_PLAYER = 14,//刷新攻击玩家列表
}
