using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rebate, first charge and opening events windows, from the player's start against the server
/// stand-in's shipped reply script (all three open on the opening events' answer, 40/0).
/// </summary>
[Collection("Game")]
public class RebateTests
{
    const string Anchor = PlayerSession.Anchor;

    [Fact]
    public void TheRebateFirstChargeAndOpeningWindowsShowTheAnswerAndTheLevelRewardIsTaken()
    {
        // The role made the first and the fixed charge before (the test's own copy of the script;
        // billing stays unpaid).
        string charged = PlayerSession.ShippedReplies().Replace("short 0                 # first charge", "short 1                 # first charge")
            .Replace("short 0                 # fixed charge state", "short 1                 # fixed charge state");
        using (PlayerSession player = PlayerSession.InGame(charged))
        {
            // The fixed charge, made before: step 6, power 3 gives 3 x 6 x 10 = 180, less the 60 gold.
            const string Rebate = Anchor + "/RebatePanel(Clone)/RightPanel/RebateFirstCharge";
            player.Run("send " + Anchor + " SendGetRebateInfo");
            Assert.True(player.Until(() => PlayerSession.Shows(Rebate + "/InfoPanel/TotalGet/Item1/Num", "180")));
            Assert.Equal("6元", PlayerSession.Label(Rebate + "/InfoPanel/ItemPanel/Item1/Num"));
            Assert.Equal("120", PlayerSession.Label(Rebate + "/InfoPanel/ItemPanel/Item3/Num"));
            Assert.True(PlayerSession.Active(Rebate + "/BtnGetReward"));
            Assert.False(PlayerSession.Active(Rebate + "/BtnCharge"));
            Assert.False(PlayerSession.Active(Anchor + "/RebatePanel(Clone)/LeftPanel/FirstCharge"));

            // Its reward taken (40/10): the page shows it taken.
            player.Run("send " + Anchor + " GetFixChargeReward 0");
            Assert.True(player.Until(() => PlayerSession.Active(Rebate + "/HasGotReward")));
            Assert.False(PlayerSession.Active(Rebate + "/BtnGetReward"));

            // The first charge's reward is there to take.
            const string First = Anchor + "/FirstRechargePanel(Clone)/RightPanel/FirstCharge";
            player.Run("send " + Anchor + " SendFirstCharge");
            Assert.True(player.Until(() => PlayerSession.Active(First + "/BtnReward") && PlayerSession.Sprite(First + "/BtnReward") == "new_btn_rec1"));
            Assert.False(PlayerSession.Active(First + "/BtnCharge"));
            player.Run("send " + Anchor + " FirstCharge_Reward_Event 0");
            Assert.True(player.Until(() => PlayerSession.Sprite(First + "/BtnReward") == "new_btn_rec2"));

            // The opening events open on the level reward (the first to take): 100 gold, 20000 silver, 3 x 1001.
            const string Level = Anchor + "/BeginPanel(Clone)/RightPanel/LevelupPanel";
            player.Run("send " + Anchor + " BeginServe_Event");
            Assert.True(player.Until(() => PlayerSession.Shows(Level + "/ItemPanel/Item2", "2W")));
            Assert.Equal("100", PlayerSession.Label(Level + "/ItemPanel/Item1"));
            Assert.Equal("3", PlayerSession.Label(Level + "/ItemPanel/Item3"));
            Assert.False(PlayerSession.Active(Anchor + "/BeginPanel(Clone)/LeftPanel/6SkillBtn"));
            Assert.Equal("new_btn_rec1", PlayerSession.Sprite(Level + "/Btn"));

            // Taken: the button greys and stops taking clicks.
            player.Run("send " + Anchor + " Begin_RewardLevelup_Event 1");
            Assert.True(player.Until(() => PlayerSession.Sprite(Level + "/Btn") == "new_btn_rec2"));
            Assert.False(PlayerSession.Part<BoxCollider>(Level + "/Btn").enabled);

            // The ranking days (32/23): day 1 ended with its top three and a reward to take, day 2
            // runs and can't be taken yet, day 3 is previewed.
            const string Begin = Anchor + "/BeginPanel(Clone)/";
            Assert.True(PlayerSession.Active(Begin + "LeftPanel/9RankingThreeBtn"));
            Assert.False(PlayerSession.Active(Begin + "LeftPanel/10RankingFourBtn"));
            player.Run("send " + Anchor + " Begin_LeftBtn_Event 8");
            Assert.Equal("未满足", PlayerSession.Label(Begin + "RightPanel/RankingTwoPanel/LeadListPanel/Btn/LLBtnLabel"));
            const string Day1 = Begin + "RightPanel/RankingOnePanel/LeadListPanel/";
            player.Run("send " + Anchor + " Begin_LeftBtn_Event 7");
            Assert.Equal("[ffe600]1、独孤求败 9800", PlayerSession.Label(Day1 + "LLLabel2"));
            Assert.Equal("[ffe600]目前：500", PlayerSession.Label(Day1 + "LLLabel5"));
            Assert.Equal("领取奖励", PlayerSession.Label(Day1 + "Btn/LLBtnLabel"));
            player.Run("send " + Anchor + " SendGetRankingReword 7");
            Assert.True(player.Until(() => PlayerSession.Label(Day1 + "Btn/LLBtnLabel") == "已领取"));
        }

        // The fixed charge not made: its page offers the charge, which is closed (billing stays unpaid).
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " SendGetRebateInfo");
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/RebatePanel(Clone)/RightPanel/RebateFirstCharge/BtnCharge")));
            player.Run("send " + Anchor + " Rebate_Charge_Event 0");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("封测期间暂不开放充值，敬请期待")));
        }
    }
}
