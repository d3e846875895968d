/*
 * Drives each event as a player would. player.Run either sends an event name and an optional
 * argument to an object under the anchor, or types text into an input. player.Until then waits for
 * the server's reply to show in a label, sprite, collider or active state found by its scene path.
 * Checks made straight after Run, with no Until, expect the window to change without waiting for a
 * reply. Every test opens its session through OpenDaily and disposes of it with using, so the next
 * test in the collection starts from a new session.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The daily events opened from the daily window (hunting, the cave, the ship game, the auction,
/// the festival bosses, the timed rewards), each from the player's start against the shipped reply
/// script: what the window shows from the server's answer, an action that changes it, and a
/// mistake the code checks.
/// </summary>
[Collection("Game")]
public class DailyEventTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>Logged in as far as the main window, with the daily window asked for.</summary>
    static PlayerSession OpenDaily()
    {
        PlayerSession player = PlayerSession.InGame();
        // The argument after the event name travels with it. It is 0 here, while
        // Day_EnterBt_Event's argument below picks which daily entry opens.
        player.Run("send " + Anchor + " Main_DayBt_Event 0");
        return player;
    }

    [Fact]
    public void HuntingShowsItsTipsEntersTheGroundsRowsPicksTheBoxRefreshesRefusesHealthAndAChallengeLosesRebornsAndLeaves()
    {
        using (PlayerSession player = OpenDaily())
        {
            const string Panel = Anchor + "/MainPanel(Clone)/HuntingPanel(Clone)";
            const string Rows = Panel + "/LeftPanel/ChallengePanel/InfoPanel/PlayerInfo";
            // Entry 14 only opens the tips, which are checked at once; the grounds themselves need
            // HuntingEnter_Event.
            player.Run("send " + Anchor + " Day_EnterBt_Event 14");
            Assert.True(PlayerSession.Active(Anchor + "/HuntingTips(Clone)"));

            player.Run("send " + Anchor + " HuntingEnter_Event 0");
            Assert.True(player.Until(() => PlayerSession.Active(Panel)));
            Assert.False(PlayerSession.Active(Anchor + "/HuntingTips(Clone)"));
            // Entering the grounds moves the role into scene 23; leaving must bring it back to
            // scene 1.
            Assert.Equal(23, MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID);
            // The box stands before the players.
            Assert.Equal("[ffe600]黄金宝箱[-]", PlayerSession.Label(Rows + "0/LabelName"));
            Assert.Equal("燕南天", PlayerSession.Label(Rows + "1/LabelName"));
            Assert.Equal("Lv.14", PlayerSession.Label(Rows + "2/LabelLevel"));
            // Three rows are filled, so the fourth row is hidden.
            Assert.False(PlayerSession.Active(Rows + "3"));
            Assert.Equal("5000", PlayerSession.Label(Panel + "/RightPanel/RewardPanel/LabelRewardNum"));
            Assert.Equal("18", PlayerSession.Label(Panel + "/RightPanel/RewardPanel/LabelLiveNum"));
            Assert.Equal("150", PlayerSession.Label(Panel + "/RightPanel/RewardPanel/LabelScoreNum"));
            // Only the countdown's prefix up to the minutes is checked, since its seconds keep
            // moving.
            Assert.StartsWith("[ffffff]剩余时间：[-]09:", PlayerSession.Label(Panel + "/LeftPanel/ChallengePanel/LabelTime"));

            // The box is picked: the picking bar stands.
            player.Run("send " + Anchor + " CollectBox 9001");
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/CollectItemPanel(Clone)")));
            Assert.Equal("努力采集中。。。", PlayerSession.FloatingTip());

            player.Run("send " + Anchor + " HuntingRefresh_Event 0");
            // After the refresh, the name that stood in row 1 moves to row 0.
            Assert.True(player.Until(() => PlayerSession.Label(Rows + "0/LabelName") == "燕南天"));
            Assert.Equal("小鱼儿", PlayerSession.Label(Rows + "2/LabelName"));

            player.Run("send " + Anchor + " HuntingAddHealth_Event 0");
            // The confirm is sent separately from the button that asks for it.
            player.Run("send " + Anchor + " HuntingComfirmAddHealth_Event");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "大侠，您的积分不足"));

            // 花无缺 (row 1) is in battle; a lost battle shows the death's panel and the new score.
            player.Run("send " + Anchor + " HuntingChallengePlayer_Event 1");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "该玩家暂时不能接受挑战"));
            // A lost battle costs 30 of the 150 score and one of the 18 lives, leaving 120 and 17.
            player.Run("send " + Anchor + " SendHuntingBattleEnd");
            Assert.True(player.Until(() => PlayerSession.Label(Panel + "/RightPanel/RewardPanel/LabelScoreNum") == "120"));
            Assert.Equal("0/0", PlayerSession.Label(Panel + "/DeadTipsPanel/ToyNum"));
            Assert.Equal("17", PlayerSession.Label(Panel + "/RightPanel/RewardPanel/LabelLiveNum"));
            // The death panel is shown and hidden by moving it, not by deactivating it: z is -10
            // while shown, and x is -10000 once reborn.
            Assert.Equal(-10f, Player.Find(Panel + "/DeadTipsPanel").transform.localPosition.z);
            player.Run("send " + Anchor + " HuntingReborn_Event 0");
            Assert.Equal(-10000f, Player.Find(Panel + "/DeadTipsPanel").transform.localPosition.x);

            // Leaving: the ground's window goes and the role is back in 新手村.
            player.Run("send " + Anchor + " HuntingExit_Event 0");
            // Exit needs its confirm. The scene id returning to 1 shows the role has left the
            // grounds.
            player.Run("send " + Anchor + " HuntingExitTrue_Event 0");
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nSceneID == 1));
            Assert.False(PlayerSession.Active(Panel));
        }
    }

    [Fact]
    public void TheCaveShowsItsThrowsAThrowWalksToAMastersRewardAndLingboNeedsVipTwo()
    {
        using (PlayerSession player = OpenDaily())
        {
            const string Window = Anchor + "/HoldAdventurePanel(Clone)";
            player.Run("send " + Anchor + " Day_EnterBt_Event 10");
            Assert.True(player.Until(() => PlayerSession.Active(Window)));
            // HoldAdventureUseNum is found by its name alone. It counts the throws left, 5 at the
            // start.
            Assert.Equal("5", PlayerSession.Label("HoldAdventureUseNum"));
            // The countdown's digits change, so only its unit suffix is checked.
            Assert.EndsWith("秒", PlayerSession.Label(Window + "/ShowTime"));
            // Route 1 of cave.csv, as the server named it: square 1 a master, square 5 a treasure room.
            Assert.Equal("goods_01", PlayerSession.Part<UISprite>(Window + "/Event/1").spriteName);
            Assert.Equal("goods_05", PlayerSession.Part<UISprite>(Window + "/Event/5").spriteName);

            // The BG path is the event's argument. A throw spends one of the five.
            player.Run("send " + Anchor + " HoleAdventure_UseEdisionSaiZi_Event " + Window + "/BG");
            Assert.True(player.Until(() => PlayerSession.Label("HoldAdventureUseNum") == "4"));
            const string Award = Window + "/HoldAdventurePanelAwardShowsPanel";
            // Until is tried twice, giving the walk to the award square a second waiting period.
            Assert.True(player.Until(() => PlayerSession.Active(Award)) || player.Until(() => PlayerSession.Active(Award)));
            Assert.Equal("乔峰", PlayerSession.Label(Award + "/Name0"));
            Assert.Equal("2000", PlayerSession.Label(Award + "/Award/num"));

            // The role is below VIP 2.
            Assert.True(player.Until(() => HoleAdventureHandle.isDealWith));
            player.Run("send " + Anchor + " HoleAdventure_UseEdisonButton_Event " + Window + "/BG");
            Assert.True(player.Until(() => PlayerSession.Active(Window + "/GonsWords(Clone)")));
            Assert.Equal("Vip大于等于2才能使用凌波微步", PlayerSession.Label(Window + "/GonsWords(Clone)"));

            // The cooldown's end adds a throw; passing square 0 resets the map to route 2 (square 1 a
            // treasure room there); clearing the cooldown for 元宝 needs VIP 4.
            player.Run("send " + Anchor + " TimeEnd_Request");
            Assert.True(player.Until(() => PlayerSession.Label("HoldAdventureUseNum") == "5"));
            player.Run("send " + Anchor + " ResetMapRequest");
            // The sprite on square 1 changing from goods_01 to goods_04 shows that the new route
            // is drawn.
            Assert.True(player.Until(() => PlayerSession.Part<UISprite>(Window + "/Event/1").spriteName == "goods_04"));
            player.Run("send " + Anchor + " ClickRemoveTime_Event");
            // The refusal is checked at once; no reply is waited for.
            Assert.Equal("VIP4以上才能花费元宝\n消除冷却时间", PlayerSession.Prompt());
        }
    }

    [Fact]
    public void TheShipGameShowsItsRunsARollMakesAChiefAnOfferingIsMadeOnceAndARunStarts()
    {
        using (PlayerSession player = OpenDaily())
        {
            const string View = Anchor + "/ShipCarryPanel(Clone)";
            player.Run("send " + Anchor + " Day_EnterBt_Event 7");
            // Waits for row tingzhangItem2, so the answer's rows are drawn before the labels are
            // read.
            Assert.True(player.Until(() => PlayerSession.Active(View + "/TingZhangInfo/tingzhangItem2")));
            Assert.Equal("剩余次数:[ffe600] 2", PlayerSession.Label(View + "/ShipCarryPanel_Label_SurplusTime"));
            Assert.Equal("花无缺", PlayerSession.Label(View + "/TingZhangInfo/tingzhangItem2/tingzhangname"));
            Assert.Equal("6000", PlayerSession.Label(View + "/ShipCarryPanel_Label_exp_01"));
            Assert.Equal("开始漕运", PlayerSession.Label(View + "/ShipCarryPanel_btn03/Label"));

            // A roll of 6 makes the role a chief, and no roll is left above it.
            player.Run("send " + Anchor + " OpenShipCarryRateHandler");
            // The rate window is opened before the roll. After the roll, the role fills row
            // tingzhangItem3 and the experience doubles from 6000 to 12000.
            player.Run("send " + Anchor + " ShipCarryResfishHandler");
            Assert.True(player.Until(() => PlayerSession.Active(View + "/TingZhangInfo/tingzhangItem3")));
            Assert.Equal("少侠", PlayerSession.Label(View + "/TingZhangInfo/tingzhangItem3/tingzhangname"));
            Assert.Equal("12000", PlayerSession.Label(View + "/ShipCarryPanel_Label_exp_01"));
            // The roll button's background turns btn_02.
            Assert.Equal("btn_02", PlayerSession.Part<UISprite>(View + "/ShipCarryPanel_btn01/Background").spriteName);

            player.Run("send " + Anchor + " ShipCarrySecrificeHandler");
            // The first offering leaves 260 silver. The second is refused at once with a prompt.
            Assert.True(player.Until(() => PlayerSession.Label(View + "/ShipCarryPanel_Label_silver") == "260"));
            player.Run("send " + Anchor + " ShipCarrySecrificeHandler");
            Assert.Equal("您已经祭拜过河神 ! ", PlayerSession.Prompt());

            player.Run("send " + Anchor + " ShipCarryStartHandler");
            // While a run is under way, the start button offers to finish it, and the runs left
            // drop from 2 to 1.
            Assert.True(player.Until(() => PlayerSession.Label(View + "/ShipCarryPanel_btn03/Label") == "马上完成"));
            Assert.Equal("剩余次数:[ffe600] 1", PlayerSession.Label(View + "/ShipCarryPanel_Label_SurplusTime"));

            // Finished at once for 元宝: no run under way, the next run's dice 1 rewards.
            player.Run("send " + Anchor + " ShipCarryStartHandler");
            // The second press asks for a confirm before finishing; its Yes ends the run.
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(View + "/ShipCarryPanel_btn03/Label") == "开始漕运"));
            Assert.Equal("2000", PlayerSession.Label(View + "/ShipCarryPanel_Label_exp_01"));
        }
    }

    [Fact]
    public void TheAuctionShowsItsLotsABidMakesTheRoleTheBidderAndABidAboveTheGoldIsCut()
    {
        using (PlayerSession player = OpenDaily())
        {
            const string Panel = Anchor + "/VenduePanel(Clone)";
            const string Lot = Panel + "/showWindow/publicVendue/PVItem/PVItem0";
            player.Run("send " + Anchor + " ShowVenduePanelEvent");
            // Waits for the first lot's row, PVItem0, before reading any label.
            Assert.True(player.Until(() => PlayerSession.Active(Lot)));
            Assert.Equal("金锤", PlayerSession.Label(Lot + "/itemName"));
            // A bidder's name is color-tagged, and a lot with no bid shows a placeholder text
            // instead.
            Assert.Equal("[ffff00]燕南天[-]", PlayerSession.Label(Lot + "/Bidder"));
            Assert.Equal("暂无", PlayerSession.Label(Panel + "/showWindow/publicVendue/PVItem/PVItem1/Bidder"));
            Assert.Equal("btns_02", PlayerSession.Part<UISprite>(Panel + "/showWindow/selfVendue/FVItem/FVItem1/pay/Background").spriteName);
            Assert.Equal("1:2:5", PlayerSession.Label(Panel + "/showWindow/lastTime/time"));
            // The role's 500 元宝 is the cap the bid below is cut to.
            Assert.Equal("500", PlayerSession.Label(Panel + "/showWindow/lastMoney/money"));

            // The bid starts one above the price; more than the role's 500 元宝 is cut to them.
            player.Run("send " + Anchor + " showPayPanelEvent " + Lot + "/pay");
            // A price of 100 makes the opening bid 100 + 1 = 101.
            Assert.Equal("101", PlayerSession.Label(Panel + "/payWindow/Input/inputNum"));
            // type sets the input's text. 600 is over the 500 元宝, so the floating tip tells how
            // many are left and the input is reset to 500.
            player.Run("type " + Panel + "/payWindow/Input 600");
            player.Run("send " + Anchor + " PayPublicMaterialEvent " + Panel + "/payWindow/payBtn");
            Assert.Equal("您仅剩500元宝!", PlayerSession.FloatingTip());
            Assert.Equal("500", PlayerSession.Label(Panel + "/payWindow/Input/inputNum"));

            player.Run("type " + Panel + "/payWindow/Input 101");
            player.Run("send " + Anchor + " PayPublicMaterialEvent " + Panel + "/payWindow/payBtn");
            // A valid bid needs a confirm. The lot then names the role as bidder at 101.
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(Lot + "/Bidder") == "少侠"));
            Assert.Equal("101", PlayerSession.Label(Lot + "/currentPrice"));

            // Refreshed, 燕南天 outbids at 120; the lots at a fixed price refreshed for 5 元宝 reach VIP 0's
            // limit of one a day, and a lot bought then is refused.
            player.Run("send " + Anchor + " RefreshPublicVenduePanelEvent");
            Assert.True(player.Until(() => PlayerSession.Label(Lot + "/currentPrice") == "120"));
            Assert.Equal("[ffff00]花无缺[-]", PlayerSession.Label(Panel + "/showWindow/publicVendue/PVItem/PVItem1/Bidder"));
            // Shows the fixed-price refreshes used today out of the one allowed: 0/1.
            Assert.Equal("0/1", PlayerSession.Label(Panel + "/showWindow/selfVendue/buyTimes"));
            player.Run("send " + Anchor + " RefreshFixedVenduePanelEvent");
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(Panel + "/showWindow/selfVendue/buyTimes") == "1/1"));
            // With the day's refresh used, the Refresh button's collider is turned off.
            Assert.False(PlayerSession.Part<BoxCollider>(Panel + "/showWindow/selfVendue/Refresh").enabled);
            player.Run("send " + Anchor + " PayFixedMaterialEvent " + Panel + "/showWindow/selfVendue/FVItem/FVItem0/pay");
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            // Until checks both that the prompt panel stands and that it carries the limit text.
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/PromptPanel(Clone)") && PlayerSession.Prompt() == "亲, 已经达到今日购买次数上限!"));

            // New lots at a fixed price: one, where there were two; the second row goes.
            player.Run("send " + Anchor + " RefreshFixedVenduePanelEvent");
            // The refresh above is sent to the anchor directly, so the collider switched off
            // earlier does not stop it.
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(Panel + "/showWindow/selfVendue/FVItem/FVItem0/itemName") == "二级武力宝石"));
            Assert.False(PlayerSession.Active(Panel + "/showWindow/selfVendue/FVItem/FVItem1"));
        }
    }

    [Fact]
    public void TheTimedRewardShowsItsRewardsAndCountdownAndIsTakenOnlyOnceTheTimeIsUp()
    {
        using (PlayerSession player = OpenDaily())
        {
            // The item index is appended to this path.
            const string Items = Anchor + "/TimeRewardPanel(Clone)/showWindow/reward/Item/Item";
            const string Button = Anchor + "/MainPanel(Clone)/M_TopRight/MainPanel_Top_btn_15";
            player.Run("send " + Anchor + " TimeRewardEvent");
            // Waits for Item4 so that every row read below is drawn.
            Assert.True(player.Until(() => PlayerSession.Active(Items + "4")));
            Assert.Equal("x 2.5万", PlayerSession.Label(Items + "1/Num"));
            Assert.Equal("icon_mon", PlayerSession.Part<UISprite>(Items + "1/Icon").spriteName);
            Assert.Equal("x 10", PlayerSession.Label(Items + "2/Num"));
            Assert.Equal("item_1001", PlayerSession.Part<UISprite>(Items + "3/Icon").spriteName);
            Assert.Equal("x 3", PlayerSession.Label(Items + "3/Num"));
            // Less than a minute is left, so only the zero hours and minutes are fixed.
            Assert.StartsWith("0:0:", PlayerSession.Label(Anchor + "/TimeRewardPanel(Clone)/showWindow/lastTime/time"));

            // Before the time is up the button shows the countdown and nothing can be taken.
            Assert.True(PlayerSession.Active(Button + "/Time_Label"));
            Assert.False(PlayerSession.Active(Button + "/effect_40042"));
            // At 0 the window closes and the button shines; a click then takes the reward.
            Assert.True(player.Until(() => !PlayerSession.Active(Anchor + "/TimeRewardPanel(Clone)")));
            Assert.True(player.Until(() => PlayerSession.Active(Button + "/effect_40042")));
            // The same event, sent once the time is up, takes the reward: the shine goes and the
            // window does not open again.
            player.Run("send " + Anchor + " TimeRewardEvent");
            Assert.True(player.Until(() => !PlayerSession.Active(Button + "/effect_40042")));
            Assert.False(PlayerSession.Active(Anchor + "/TimeRewardPanel(Clone)"));
        }
    }
}
