using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The welfare window (growth fund, activities and their consumption totals, the daily share) from
/// the player's start against the server stand-in's shipped reply script.
/// </summary>
[Collection("Game")]
public class WelfareTests
{
    const string Anchor = PlayerSession.Anchor;
    const string Welfare = Anchor + "/WelfarePanel(Clone)";

    /// <summary>Into the game with the shipped script, the welfare window opened by the main window's
    /// welfare button.</summary>
    static PlayerSession WelfareOpen()
    {
        PlayerSession player = PlayerSession.InGame();
        player.Run("send " + Anchor + " OpenStartServerReq");
        Assert.True(player.Until(() => Activity("RightPanel") != null));
        return player;
    }

    static T Script<T>() where T : Component
    {
        return PlayerSession.Part<T>(Anchor);
    }

    /// <summary>The activity's left button or page, found without the look-up that grows a placeholder of
    /// a missing child.</summary>
    static Transform Activity(string side)
    {
        Transform found = null;
        foreach (Transform t in Player.Find(Welfare + "/" + side).transform)
            if (t.name == "PanelStyle411") found = t;
        return found;
    }

    /// <summary>The label's text under the activity's page.</summary>
    static string PageLabel(string path)
    {
        Transform t = Activity("RightPanel").Find(path);
        return t == null ? null : t.GetComponent<UILabel>().text;
    }

    [Fact]
    public void TheGrowthFundAndASpendingActivityShowTheirLevelsAndTotalsAndAClaimMarksTheRowTaken()
    {
        using (PlayerSession player = WelfareOpen())
        {
            // The fund's two levels: 10 to take, 20 not reached.
            const string Fund = Welfare + "/RightPanel/HeroRoad/InfoPanel";
            Assert.Equal("10级成长基金", PlayerSession.Label(Fund + "/HeroRoadItem0/InfoPanel/Label"));
            Assert.Equal("达到[ffe600]20[-]即可领取[ffe600]200元宝[-]", PlayerSession.Label(Fund + "/HeroRoadItem1/LabelDetail"));
            Assert.True(player.Until(() => PlayerSession.Shows(Fund + "/HeroRoadItem0/Btn/Label", "领取奖励")));
            Assert.Equal("未领取", PlayerSession.Label(Fund + "/HeroRoadItem1/Btn/Label"));

            // The spending activity: its button, its tiers and 300 spent of the next tier's 500.
            Assert.Equal("消费有礼", Activity("LeftPanel").Find("Panel/Label").GetComponent<UILabel>().text);
            Assert.Equal("累计消费100元宝", PageLabel("InfoPanel/CostItem0/LabelName"));
            Assert.Equal("累计消费500元宝", PageLabel("InfoPanel/CostItem1/LabelName"));
            Assert.Equal("300/500", PageLabel("GoldInfo/LabelGold"));
            Assert.Equal("领取奖励", PageLabel("InfoPanel/CostItem0/Reward/Label"));

            // Level 10's fund is taken; level 20's is refused.
            player.Run("send " + Anchor + " HeroRoadGetReward_Event 10");
            Assert.True(player.Until(() => PlayerSession.Shows(Fund + "/HeroRoadItem0/Btn/Label", "已领取")));
            player.Run("send " + Anchor + " HeroRoadGetReward_Event 20");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "领取失败"));
            Assert.Equal("未领取", PlayerSession.Label(Fund + "/HeroRoadItem1/Btn/Label"));

            // Buying the fund is asked first; the server (48/2) answers the role short of VIP 3.
            player.Run("send " + Anchor + " HeroRoadBuy_Event 0");
            Assert.Equal("购买需要1000元宝，是否购买？", PlayerSession.Label(Anchor + "/ChooseTipPanel2(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Shows(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label", "需要达到VIP3，是否跳转至VIP界面?")));
            player.Run("send " + Anchor + " ChooseTipWindow_No");

            // The activity's first tier is taken from its page.
            Script<UIGameWelfareHandle>().Welfare_LeftBtn_Event(Activity("LeftPanel").gameObject);
            player.Run("send " + Anchor + " SendGetActiveReward 1");
            Assert.True(player.Until(() => PageLabel("InfoPanel/CostItem0/Reward/Label") == "已领取"));
            Assert.Equal("未领取", PageLabel("InfoPanel/CostItem1/Reward/Label"));

            // The consumption total's reward 1 (32/5) brings its 小还丹.
            player.Run("send " + Anchor + " SendTotalCostReward 1");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("小还丹  x  1")));
        }
    }

    [Fact]
    public void TheDailySharesRewardShowsAndAShareTheSdkAnswersFailedIsToldSo()
    {
        using (PlayerSession player = WelfareOpen())
        {
            // The share page holds the daily share's reward from the share table: 5 item 1001.
            const string Share = Welfare + "/RightPanel/Share/ItemPanel/Item1";
            Assert.Equal("item_1001", PlayerSession.Part<UISprite>(Share + "/Icon").spriteName);
            Assert.Equal("5", PlayerSession.Label(Share + "/Num"));

            // The share goes to the SDK, which answers it failed: no reward is asked for.
            player.Run("send " + Anchor + " Begin_ShareButton_Event");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "分享失败！"));
        }
    }

    [Fact]
    public void AMisformedActivationCodeIsRefusedAndAGatheredSteleBringsItsReward()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The reward window's activation code page: a code of other than letters and digits.
            player.Run("send " + Anchor + " SendGetRewardInfo");
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/RewardPanel(Clone)")));
            player.Run("send " + Anchor + " Reward_LeftBtn_Event " + Anchor + "/RewardPanel(Clone)/LeftPanel/ActivitionCode");
            // Typed into the page's input, whose label the prefab carries.
            GameObject.Find(Anchor + "/RewardPanel(Clone)/ActivationCodePanelLabel").GetComponent<UILabel>().text = "VIP-666";
            player.Run("send " + Anchor + " ActivationCode_Ok_Event 0");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "激活码格式错误！"));
            GameObject.Find(Anchor + "/RewardPanel(Clone)/ActivationCodePanelLabel").GetComponent<UILabel>().text = "VIP666";
            player.Run("send " + Anchor + " ActivationCode_Ok_Event 0");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "礼包已发放，请客官查看背包"));

            // A stele (monster 100001) is gathered: the bar's placeholder starts full (NGUI's
            // default), so the gather ends at once and its reward (29/10) is two 一级武力宝石.
            const string Collect = Anchor + "/CollectItemPanel(Clone)";
            player.Run("send " + Anchor + " ClickMapMonster 100001");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("一级武力宝石  x  2")));
            Assert.False(PlayerSession.Active(Collect));

            // Gathered again, the bar starts empty and fills a hundredth a tick.
            player.Run("send " + Anchor + " ClickMapMonster 100001");
            Assert.True(player.Until(() => PlayerSession.Active(Collect) && Fill(Collect) >= 0.05f));
            Assert.True(Fill(Collect) < 1f);
        }
    }

    static float Fill(string collect)
    {
        return PlayerSession.Part<UIFilledSprite>(collect + "/CollectItemPanel_Bar").fillAmount;
    }
}