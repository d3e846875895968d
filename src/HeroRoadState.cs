/// <summary>
/// 大侠之路每一级的状态, as the welfare window reads bState: 0 not reached, 1 claimable, 2 claimed
/// </summary>
public enum HeroRoadState
{
    UnFinish = 0,   //未完成
    RFinish = 1,    //已完成,可领取
    Rewarded = 2,   //已领取
}
