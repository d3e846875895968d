/*
 * Opens each daily activity from a session whose reply script can be changed per test. OpenDaily
 * passes its optional script text to InGame, and tests build that text by replacing a line of
 * ShippedReplies or by appending a rule. Actions go through player.Run, and player.Until waits for
 * the reply to reach labels, sprites, colliders and flags read by scene path or by component. Some
 * tests read handle fields or statics directly. One of them feeds a command straight to
 * ReceiveData and records logged exceptions to show that nothing failed inside a frame.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily activities, each opened from the main window's daily button
/// and its entries, against the server stand-in answering from the player's reply script.
/// </summary>
[Collection("Game")]
public class DailyTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>In the game, the daily window opened.</summary>
    static PlayerSession OpenDaily(string replies = null)
    {
        PlayerSession player = PlayerSession.InGame(replies);
        player.Run("send " + Anchor + " Main_DayBt_Event 0");
        return player;
    }

    [Fact]
    public void TheDailyWindowListsTheActivitiesAndPointsTakesAReachedChestAndOnlyPreviewsOneNotReached()
    {
        const string Day = Anchor + "/DayPanel(Clone)/", Move = Day + "DayPanemMove/DayPanelMove/", Rew = Day + "DayRew/";
        using (PlayerSession player = OpenDaily())
        {
            // Waits for the points bar, 45 of 80, before reading the rest of the window.
            Assert.True(player.Until(() => PlayerSession.Label(Rew + "Progress/ProgressNum") == "45/80"));
            // The opened activities in the answer's order, then the locked ones by rank.
            Assert.Equal("黄金屋  [ffe600]1/3", PlayerSession.Label(Move + "DayPanelTemplate(Clone)0/DayInfo0"));
            Assert.Equal("江湖挑战  [ffe600]3/3", PlayerSession.Label(Move + "DayPanelTemplate(Clone)2/DayInfo2"));
            // A locked activity shows its opening level in place of its count.
            Assert.Equal("LV.41[FFFFFF] 自动开启", PlayerSession.Label(Move + "DayPanelTemplate(Clone)3/WaitOpen3/Label3"));
            Assert.Equal("45", PlayerSession.Part<UILabel>("activePin").text);
            // With 45 points, chest 1 is already taken (box_03) and chest 2 can be taken (box_02).
            // Chest 3 needs 60, so it shows box_01.
            Assert.Equal("box_03", PlayerSession.Part<UISprite>(Rew + "Reward1/RewIcon").spriteName);
            Assert.Equal("box_02", PlayerSession.Part<UISprite>(Rew + "Reward2/RewIcon").spriteName);

            player.Run("send " + Anchor + " GetRew 2");
            Assert.True(player.Until(() => PlayerSession.Part<UISprite>(Rew + "Reward2/RewIcon").spriteName == "box_03"));
            // A taken chest turns box_03, and its collider is switched off so it cannot be taken
            // twice.
            Assert.False(PlayerSession.Part<BoxCollider>(Rew + "Reward2/RewIcon").enabled);

            // Chest 3 needs 60 points: its rewards are shown, from the dailyBox table.
            player.Run("send " + Anchor + " GetRew 3");
            // No request is made for an unreached chest: its tips list the rewards and its sprite
            // stays box_01.
            Assert.Equal("银两 x [ffe600]1500", PlayerSession.Label(Day + "DayRewTips/rewValue/rewValueLabel0"));
            Assert.Equal("box_01", PlayerSession.Part<UISprite>(Rew + "Reward3/RewIcon").spriteName);
        }
    }

    [Fact]
    public void TheGoldHouseShowsTodaysExchangeAUseChangesThePurseAndNoUsesLeftIsTold()
    {
        const string Change = Anchor + "/HuangjinwuPanel(Clone)/HuangjinwuPanelChange/";
        using (PlayerSession player = OpenDaily())
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 2");
            Assert.True(player.Until(() => PlayerSession.Active(Change + "writecantNum") && PlayerSession.Label(Change + "writecantNum") == "1"));
            Assert.Equal("5000", PlayerSession.Label(Change + "writeaccessNum"));
            Assert.Equal("20", PlayerSession.Label(Change + "writeconsumptionNum"));
            // One use costs 20 of the 500 gold and gives 5000 silver.
            Assert.Equal("500", PlayerSession.Label(Change + "allGold"));
            // VIP 0: the next level's uses come from the vip table.
            Assert.Equal("VIP1", PlayerSession.Label(Change + "writeVip"));

            player.Run("send " + Anchor + " Huangjinwu_Use_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Change + "writecantNum") == "2"));
            // After one use, the gold is 500 − 20 = 480, and the uses count moves from 1 to 2.
            Assert.Equal("480", PlayerSession.Label(Change + "allGold"));
            Assert.Equal("17000", PlayerSession.Label(Change + "allSilver"));
        }
        // The reply sent as 33/21 now carries 1 in place of 0 in its first short. The client
        // answers it with the limit tip and leaves the count unchanged.
        string replies = PlayerSession.ShippedReplies().Replace("send 33 21\nshort 0", "send 33 21\nshort 1");
        using (PlayerSession player = OpenDaily(replies))
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 2");
            player.Run("send " + Anchor + " Huangjinwu_Use_Event");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("已达到使用次数上限")));
            Assert.Equal("1", PlayerSession.Label(Change + "writecantNum"));
        }
    }

    [Fact]
    public void HuaShanShowsTheOpponentsTopAndRecordTakingTheRewardEmptiesTheBoxAndVipZeroBuysNoAttempt()
    {
        const string View = Anchor + "/HuaShanPanel(Clone)/";
        using (PlayerSession player = OpenDaily())
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 9");
            // The player's own rank, 150, is waited for before the lists are read.
            Assert.True(player.Until(() => PlayerSession.Label(View + "HuaShanBg/HuaSHanMyRank") == "当前排名[eff000] 150"));
            // The opponents come in reverse order of the answer.
            Assert.Equal("青萍[eff600]LV.13", PlayerSession.Label(View + "HuaSHanRank/Rank1/RankName"));
            Assert.Equal("[eff600]140[-]名", PlayerSession.Label(View + "HuaSHanRank/Rank2/RankLabel"));
            Assert.Equal("刀王\n[eff600]LV.58", PlayerSession.Label(View + "HuaShanTop/topInfo1"));
            // Each record line ends in a newline, the last one included.
            Assert.Equal("[ffffff]你挑战[eff600]白衣客 ，[32b432]你战胜了! [ffffff]排名升至 150\n"
                + "[ffffff][eff600]黑刀[ffffff]挑战你，[ff3232]你战败了! [ffffff]排名降至 160\n", PlayerSession.Label(View + "HuaShanPanel_Label_record"));
            Assert.Equal("剩余挑战次数:[ffe000] 5", PlayerSession.Label(View + "HuaShanPanel_Label_Surplus"));
            // box_02 shows a reward ready to take; after the take, it turns box_03 with its
            // collider off.
            Assert.Equal("box_02", PlayerSession.Part<UISprite>(View + "RewLogo/rewBox").spriteName);

            player.Run("send " + Anchor + " HuaShanPanel_GetRewardHandler");
            Assert.True(player.Until(() => PlayerSession.Part<UISprite>(View + "RewLogo/rewBox").spriteName == "box_03"));
            Assert.False(PlayerSession.Part<BoxCollider>(View + "RewLogo/rewBox").enabled);

            player.Run("send " + Anchor + " HuaShanPanel_AddTImeHandler");
            // Checked at once: at VIP 0, the prompt asks for a higher VIP.
            Assert.Equal("提升VIP等级获得\n更多次数", PlayerSession.Prompt());
        }
    }

    [Fact]
    public void IdlingAddsUpTheRewardTicksKeepsTheDailyWindowShutAndStopsOnConfirm()
    {
        const string Play = Anchor + "/MainPanel(Clone)/OnlinePanel(Clone)/OnlinePlay";
        // The role at level 30: the first tier (30-45) is open.
        using (PlayerSession player = PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("short 12                # level", "short 30                # level")))
        {
            // The Replace above must match the script's level line exactly, spacing and marker
            // included. Text that does not match leaves the script unchanged and the role at level
            // 12.
            player.Run("send " + Anchor + " OpenOnlineWindow");
            // At level 30, the first case's go button takes its btns_01 sprite.
            Assert.Equal("btns_01", Player.Find(Anchor + "/MainPanel(Clone)/OnlinePanel(Clone)/OnLineList/OnlineCase0/RewItem/OnlineGoToButton")
                .GetComponentInChildren<UISprite>().spriteName);
            player.Run("send " + Anchor + " OpenOnlinePlayWindow 1");
            // The ticks come one at a time, each added: 300 exp, then 400 more.
            Assert.True(player.Until(() => PlayerSession.Label(Play + "/OnlinePlayRew/OnlinePlayRewExp") == "300"));
            Assert.True(player.Until(() => PlayerSession.Label(Play + "/OnlinePlayRew/OnlinePlayRewExp") == "700"));
            Assert.Equal("110", PlayerSession.Label(Play + "/OnlinePlayRew/OnlinePlayRewCul"));
            Assert.Equal("2", PlayerSession.Label(Play + "/OnlinePlayTitlePanel/OnlinePlayTitleCount"));
            Assert.Equal("普通惩奸", PlayerSession.Label(Play + "/OnlinePlayBg/OnlinePlayName"));
            Assert.Equal("小还丹", PlayerSession.Label(Play + "/OnlinePlayRew/OnlineDrag/OnlineMove/OnlinePlayRewItem(Clone)"));

            player.Run("send " + Anchor + " Main_DayBt_Event 0");
            // While idling, the daily button opens a choice asking to stop first, and the daily
            // window does not open.
            Assert.StartsWith("停止挂机才可进行", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));
            Assert.False(PlayerSession.Active(Anchor + "/DayPanel(Clone)"));

            player.Run("send " + Anchor + " OnlinePlayButtonHandle");
            Assert.Equal("是否停止惩奸", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));
            // The Yes confirms the stop: the play window closes and UIOnline's ifrun flag is
            // cleared.
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => !PlayerSession.Active(Play)));
            Assert.False(PlayerSession.Part<UIOnline>(Anchor).ifrun);
        }
    }

    [Fact]
    public void BlackAndWhiteMovesTheRoleToItsMapShowsTheContestRefusesOtherWindowsAndLeavesBackToTown()
    {
        const string Info = Anchor + "/MainPanel(Clone)/BlackAndWhitePanel(Clone)/BlackAndWhiteInfoPanel/";
        const string Map = Anchor + "/MainPanel(Clone)/M_TopRight/Map_Label";
        using (PlayerSession player = OpenDaily())
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 11");
            // Entry 11 moves the role to the black side's map, as the map label shows.
            Assert.True(player.Until(() => PlayerSession.Label(Map) == "黑白道·黑"));
            Assert.True(player.Until(() => PlayerSession.Label(Info + "BlackAndWhiteInfo/BlackJifen") == "120"));
            Assert.Equal("90", PlayerSession.Label(Info + "BlackAndWhiteInfo/WhiteJifen"));
            Assert.Equal("12", PlayerSession.Label(Info + "BlackAndWhiteInfo/BlackPlayerNum"));
            Assert.Equal("3", PlayerSession.Label(Info + "BlackAndWhitemyInfo/myWin"));
            Assert.Equal("黑方宣战高手", PlayerSession.Label(Anchor + "/MainPanel(Clone)/BlackAndWhitePanel(Clone)/BlackAndWhiteXuanZhanPanel/BlackAndWhiteXuanZhanTitle"));

            // Placed in the arena's zone, the role asks to be matched (23/3): the white side's players on a run
            // can be challenged; 白衣客's row challenges him (23/5), the battle won, its end (23/12) adds a win.
            const string Rows = Anchor + "/MainPanel(Clone)/BlackAndWhitePanel(Clone)/BlackAndWhiteXuanZhanPanel/BlackAndWhiteXuanZhanMove/BlackAndWhiteXuanZhanDrag";
            // Waits until the mapping label stands and the row list holds two challenge buttons,
            // one per white player on a run.
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/MainPanel(Clone)/BlackAndWhitePanel(Clone)/mappingLabel") && Player.Find(Rows) != null
                && Player.Find(Rows).GetComponentsInChildren<UIGameButtonMessage>().Length == 2));
            Assert.Equal(new[] { "白衣客 LV.14", "白无常 LV.15" }, Player.Find(Rows).GetComponentsInChildren<UILabel>().Where(l => l.name == "PlayerName")
                .Select(l => l.text + " " + l.transform.parent.Find("PlayerLv").GetComponent<UILabel>().text).ToArray());
            // The first button's index, 31, is the argument the challenge event is sent with.
            Assert.Equal(31, Player.Find(Rows).GetComponentsInChildren<UIGameButtonMessage>()[0].index);
            player.Run("send " + Anchor + " SendBlackAndWhiteXuanzhan 31");
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/BattlePanel(Clone)")));
            // A battle can outlast one Until, so up to four more waits are given while the battle
            // panel stays.
            for (int i = 0; i < 4 && PlayerSession.Active(Anchor + "/BattlePanel(Clone)"); i++) player.Until(() => !PlayerSession.Active(Anchor + "/BattlePanel(Clone)"));
            Assert.False(PlayerSession.Active(Anchor + "/BattlePanel(Clone)"));
            Assert.True(player.Until(() => PlayerSession.Label(Info + "BlackAndWhitemyInfo/myWin") == "4"));
            // The win lifts the wins from 3 to 4 and the black side's score from 120 to 130.
            Assert.True(player.Until(() => PlayerSession.Label(Info + "BlackAndWhiteInfo/BlackJifen") == "130"));

            player.Run("send " + Anchor + " Main_DayBt_Event 0");
            // Inside the contest, the daily button is refused with a floating tip.
            Assert.Contains("您目前处于跨服状态，暂不能进行该操作", PlayerSession.FloatingTips());

            player.Run("send " + Anchor + " ExitBlackAndWhite");
            Assert.True(player.Until(() => PlayerSession.Label(Map) == "新手村"));
            // Leaving clears the handle's panel reference as well as moving the role back to town.
            Assert.Null(PlayerSession.Part<UIBlackAndWhite>(Anchor).m_blackAndWhitePanel);
        }
    }

    [Fact]
    public void TheWorldBossMapCountsDownShowsTheRankingAfterAFightSellsTheBuffAndRefusesDailies()
    {
        const string Up = Anchor + "/MainPanel(Clone)/M_MiddleRight/WorldBossCurrent(Clone)/UpRight/";
        const string Adds = Anchor + "/MainPanel(Clone)/M_TopLeft/WorldBossAdds(Clone)/";
        // A second buff bought brings the count to 9 (26/7 after 26/7).
        using (PlayerSession player = OpenDaily(PlayerSession.ShippedReplies() + "\non game 26 7 after 26 7\nsend 26 7\nbyte 0\nbyte 9\n"))
        {
            // The rule appended to the script above begins with a newline, so it starts on its own
            // line after the shipped script.
            player.Run("send " + Anchor + " Day_EnterBt_Event 12");
            Assert.True(player.Until(() => PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_TopRight/Map_Label") == "世界BOSS"));
            Assert.True(player.Until(() => PlayerSession.Label(Up + "worldBossStage") == "准备阶段:"));
            // The boss placed (12/7) shows its head.
            Assert.True(player.Until(() => PlayerSession.Label(Up + "BOSSName") == "西门吹血"));
            Assert.Equal("60", PlayerSession.Label(Up + "LvLabel"));
            // The boss's head walks the role across the map to the boss (some 5200 units, 18 s).
            GameObject role = PlayerSession.Part<GameRoleInfoHandle>(Anchor).PlayerMine;
            // Close enough counts as arrived: within 6 units of the boss's spot at (1867, 5308).
            System.Func<bool> atBoss = () => Vector2.Distance(new Vector2(1867, 5308), role.transform.localPosition) <= 6;
            player.Run("send " + Anchor + " ClickWorldBossHead_Event");
            // 1800 lengthens the wait for the walk.
            Assert.True(player.Until(atBoss, 1800));

            // The boss fought; the battle skipped, its end (26/6) brings the ranking and the role's share.
            const string Battle = Anchor + "/BattlePanel(Clone)";
            // 1054001 is the boss's monster id; the battle panel shows its level and head sprite.
            player.Run("send " + Anchor + " ClickMapMonster 1054001");
            Assert.True(player.Until(() => PlayerSession.Active(Battle) && PlayerSession.Label(Battle + "/B_TopLift/BattlePanel_0_lv") == "Lv.60"));
            Assert.Equal("bhead0015", PlayerSession.Sprite(Battle + "/B_TopLift/BattlePanelHead_0"));
            // Skipped once its button is enabled, ten seconds in, while the round loop polls for the rounds.
            Assert.True(player.Until(() => PlayerSession.Label(Battle + "/B_ButtomRight/EndBattle/Label") == "跳过战斗", 900));
            player.Run("send " + Anchor + " BattleClick_EndBattle_Event");
            // The result is in before the next frame, by when the loop's 0.1 s poll is due: the poll
            // starts the battle's end, and the forced end that stops it ends the battle all the same.
            Assert.True(SpinWait.SpinUntil(() => BattleHandle.m_bEndBattle, 5000));
            // 200 ms is twice the 0.1 s poll, so the poll is due on the next frame.
            Thread.Sleep(200);
            Assert.True(player.Until(() => PlayerSession.Label(Up + "WorldBossHpLabel") == "85.00%", 900));
            // The ranking lists rank and name on each line, every line ending in a newline, with
            // the shares in a parallel label.
            Assert.Equal("1  剑圣\n2  刀王\n", PlayerSession.Label(Adds + "Rank/Playinfo/pelyerInfo"));
            Assert.Equal("12.00%\n3.00%\n", PlayerSession.Label(Adds + "Rank/Playinfo/percent"));
            Assert.True(player.Until(() => PlayerSession.Label(Adds + "Rank/RankMy/MyValue") == "[-]0.60%[-]"));
            Assert.Equal("[-]60000/100000[-]", PlayerSession.Label(Adds + "Rank/DownRight/HurtLabel"));

            player.Run("send " + Anchor + " WorldBossNatureUp 0");
            player.Run("send " + Anchor + " WorldBossNatureUpYes");
            // Each offer is for one more percent than the total held: +1% offers +2%, and +9%
            // offers +10%.
            Assert.True(player.Until(() => PlayerSession.Label(Adds + "WorldBossAdd/WorldBossAdd_Label") == "全属性+1%"));
            Assert.Equal("花费20元宝全属性+2%,是否购买？", PlayerSession.Label(Adds + "WorldBossAdd/BuffBuyInfo"));
            player.Run("send " + Anchor + " WorldBossNatureUpYes");
            // The second Yes gets the appended rule's answer, which lifts the total to 9%.
            Assert.True(player.Until(() => PlayerSession.Label(Adds + "WorldBossAdd/WorldBossAdd_Label") == "全属性+9%"));
            Assert.Equal("花费100元宝全属性+10%,是否购买？", PlayerSession.Label(Adds + "WorldBossAdd/BuffBuyInfo"));

            player.Run("send " + Anchor + " Main_DayBt_Event 0");
            player.Run("send " + Anchor + " Day_EnterBt_Event 13");
            // Inside the event map, opening a daily entry is refused with a prompt.
            Assert.Equal("活动地图中无法进行日常玩法", PlayerSession.Prompt());
        }
        // The second boss's entry places 独孤求败, whom the client names 孤独求败, and he is fought.
        using (PlayerSession player = OpenDaily())
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 13");
            Assert.True(player.Until(() => PlayerSession.Label(Up + "BOSSName") == "孤独求败"));
            const string Battle = Anchor + "/BattlePanel(Clone)";
            player.Run("send " + Anchor + " ClickMapMonster 1054002");
            Assert.True(player.Until(() => PlayerSession.Active(Battle) && PlayerSession.Label(Battle + "/B_TopLift/BattlePanel_0_lv") == "Lv.60"));
            // This boss's head sprite differs from the first boss's bhead0015.
            Assert.Equal("bhead0012", PlayerSession.Sprite(Battle + "/B_TopLift/BattlePanelHead_0"));
        }
    }

    [Fact]
    public void TheWorldBossCountdownRunsOnlyWhileItsWindowStands()
    {
        const string Up = Anchor + "/MainPanel(Clone)/M_MiddleRight/WorldBossCurrent(Clone)/UpRight/";
        // The ready reply is built by hand and given to ReceiveData without any server message.
        CmdNode ready = new CmdNode(26, (int)SUB_S_WorldBoss.SUB_S_WORLDBOSS_READY_RESPONSE);
        List<string> exceptions = new List<string>();
        using (PlayerSession player = OpenDaily())
        {
            UIGameWorldBossHandle boss = PlayerSession.Part<UIGameWorldBossHandle>(Anchor);
            // Unity logs exceptions thrown during a frame rather than passing them to the test, so
            // this callback collects them. The finally unregisters it so later tests are not
            // recorded.
            Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); });
            try
            {
                // The ready reply before the boss window is built: no countdown yet, and nothing fails.
                boss.ReceiveData(ready);
                // A hundred frames give any delayed step of the reply time to run.
                player.Frames(100);
                Assert.False(boss.timeFlag);
                Assert.Empty(exceptions);

                player.Run("send " + Anchor + " Day_EnterBt_Event 12");
                Assert.True(player.Until(() => PlayerSession.Label(Up + "worldBossStage") == "准备阶段:"));
                // Once the window stands, the countdown flag is on.
                Assert.True(boss.timeFlag);

                // The window closed while a ready reply's wait is pending: the countdown stays off.
                boss.ReceiveData(ready);
                player.Run("send " + Anchor + " WorldBoss_Close_Event");
                player.Frames(100);
                Assert.False(boss.timeFlag);
                Assert.Empty(exceptions);
            }
            finally { Application.RegisterLogCallback(null); }
        }
    }

    [Fact]
    public void JiangHuShowsTheFloorAndItsFirstKillSweepsOnceFreeThenNeedsVipAndAFightClosesTheWindow()
    {
        const string Panel = Anchor + "/JiangHuChallengePanel(Clone)/JiangHuChallengPanel/";
        using (PlayerSession player = OpenDaily())
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 6");
            // Waits for the current floor, 3, before the rest of the window is read.
            Assert.True(player.Until(() => PlayerSession.Label(Panel + "CurrentPos") == "3"));
            Assert.Equal("白衣客", PlayerSession.Label(Panel + "FirstKill"));
            Assert.Equal("江湖第2层守关者", PlayerSession.Label(Panel + "Role2Name"));
            Assert.Equal("[-]推荐战斗力：[ffe600]300", PlayerSession.Label(Anchor + "/JiangHuChallengePanel(Clone)/Varible/fightValue"));
            Assert.Equal("本次扫荡免费", PlayerSession.Label(Panel + "ResetGold"));

            // The free sweep; the next needs VIP 2, which the role (VIP 0) lacks.
            player.Run("send " + Anchor + " JiangHuChallenge_Reset_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Panel + "ResetGold") == "VIP等级越高,扫荡次数越多"));
            // After the free sweep, the reset button's collider is off, so the button takes no
            // more presses.
            Assert.False(PlayerSession.Part<BoxCollider>(Panel + "ReSetButton").enabled);

            player.Run("send " + Anchor + " JiangHuChallenge_ChallengeSweep_Event 0");
            // Part returns null once the handle is gone. The fight closes the window, and the
            // battle records where it came from.
            Assert.True(player.Until(() => PlayerSession.Part<JiangHuChallengeHandle>(Anchor) == null));
            Assert.Equal(BattleComeFormType.JIANGHUTIAOZHAN, PlayerSession.Part<BattleHandle>(Anchor).m_BattleComeFormType);
        }
    }
}
