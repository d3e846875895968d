/// <summary>
/// 年兽的请求子命令, the same numbers as GAMEMESSAGE.WORLDBOSS
/// </summary>
public enum WorldBossState
{
    NianShouAttack = 12,    //年兽攻击
    NianShouBigBox = 13,    //年兽大宝箱
    NianShouGetBox = 15,    //年兽领取宝箱
}
