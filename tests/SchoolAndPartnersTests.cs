/*
 * Each test starts a game session on a reply script, drives it with the commands "send", "click"
 * and "type", then polls the UI and the socket's message objects until the expected labels appear.
 * Level36 and InSchool build their scripts by exact text replacement on the shipped replies, and
 * InSchool layers its change on top of Level36. String.Replace leaves the text unchanged when the
 * pattern is absent, so a change in the script's spacing would silently keep the shipped values.
 * Made and Long are the shared polling helpers. Every session sits in a using block, so it is
 * disposed even when an assertion throws.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The school, the partners, the secret partners and the year beast, from the player's start after
/// the README's login, against the reply script shipped beside the player (or the test's change of it).
/// </summary>
[Collection("Game")]
public class SchoolAndPartnersTests
{
    /// <summary>
    /// Copied from PlayerSession so that every path below is built from the same root that the
    /// session's own helpers use.
    /// </summary>
    const string Anchor = PlayerSession.Anchor;

    /// <summary>The shipped role at level 36, where the school opens.</summary>
    static string Level36()
    {
        // The pattern includes the padding before "# level", so it must match the script's line
        // exactly; otherwise the role stays at level 12.
        return PlayerSession.ShippedReplies().Replace("short 12                # level", "short 36                # level");
    }

    /// <summary>The shipped role at level 36 in 青城派, its 掌门 (position 1).</summary>
    static string InSchool()
    {
        // The three school lines must appear one after another, with this exact padding, in the
        // text that Level36 returns; otherwise the role stays schoolless at level 36.
        return Level36().Replace("string                  # school name\nshort 0                 # school level\nshort 0                 # school position",
            "string 青城派\nshort 3                 # school level\nshort 1                 # school position");
    }

    /// <summary>The child of that name the code made there, or null.</summary>
    static Transform Made(string parent, string name)
    {
        // The null check lets callers poll before the parent exists: Made then returns null, and
        // Until simply tries again.
        GameObject found = Player.Find(parent);
        // Only direct children are searched, not the whole subtree. With duplicate names, the
        // first child in transform order is returned.
        if (found != null)
            foreach (Transform child in found.transform)
                if (child.name == name) return child;
        return null;
    }

    /// <summary>Until done, for at most about fifteen seconds (a scene change, a battle's end).</summary>
    static bool Long(PlayerSession player, System.Func<bool> done)
    {
        // Passes 900 as Until's bound, in place of the default that the other Until calls in these
        // tests rely on.
        return player.Until(done, 900);
    }

    [Fact]
    public void WithoutASchoolTheListShowsTheSchoolsAJoinCountsAndTheSixthApplicationIsRefused()
    {
        // Level 36 is needed here because that is the level at which the school opens.
        using (PlayerSession player = PlayerSession.InGame(Level36()))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            string list = Anchor + "/SchoolMainPanel(Clone)/NoSchoolPanel/";
            // A look-up in the placeholder window would make the row: wait for the list itself.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_OtherSchools != null));
            // Setting m_OtherSchools comes before the rows are built, so a few frames pass before
            // the labels are read.
            player.Frames(5);
            // Rows are named by school id (11 and 12). Their count labels carry a colour prefix,
            // while applyNum has none.
            Assert.Equal("青城派", PlayerSession.Label(list + "OtherSchoolPane/11/schoolName"));
            Assert.Equal("[ffffff]12/30", PlayerSession.Label(list + "OtherSchoolPane/11/num"));
            Assert.Equal("[ffffff]20/25", PlayerSession.Label(list + "OtherSchoolPane/12/num"));
            // 4/5 means four applications are already out, against a limit of five.
            Assert.Equal("4/5", PlayerSession.Label(list + "Labels/applyNum"));

            player.Run("click " + list + "OtherSchoolPane/11/addSchoolButton");
            // One more application brings the count from 4/5 to 5/5, and the same button turns
            // into a cancel button.
            Assert.True(player.Until(() => PlayerSession.Label(list + "Labels/applyNum") == "5/5"));
            Assert.Equal("取消", PlayerSession.Label(list + "OtherSchoolPane/11/addSchoolButton/Label"));

            // With five applications out, a sixth is refused: the tip floats up and the row's
            // button keeps its join caption.
            player.Run("click " + list + "OtherSchoolPane/12/addSchoolButton");
            Assert.Contains("最多可同时向5个门派发出申请。", PlayerSession.FloatingTips());
            Assert.Equal("加入", PlayerSession.Label(list + "OtherSchoolPane/12/addSchoolButton/Label"));
        }
    }

    [Fact]
    public void ASchoolNamedTwoToFourHanCharactersIsCreatedAndItsWindowOpensOnIt()
    {
        // A school costs 100000 银两: the purse holds 120000.
        using (PlayerSession player = PlayerSession.InGame(Level36().Replace("short 2\nint 12000", "short 2\nint 120000")))
        {
            // The school list must have arrived before the create window is opened, as in the test
            // above.
            player.Run("send " + Anchor + " OpenSchoolView 0");
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_OtherSchools != null));
            player.Run("send " + Anchor + " createNewSchoolHandle");
            string input = Anchor + "/CreateSchoolPane(Clone)/Contents/Create_Input";
            // A single character falls outside the accepted length and brings up the name tip. The
            // same input field is reused for the next try.
            player.Run("type " + input + " 天");
            player.Run("send " + Anchor + " OKCreateClickHandle");
            Assert.Contains("您所输入的名字不可使用，请更换其他名字。", PlayerSession.FloatingTips());

            // Three characters are accepted. The create pane closes, and the main window opens on
            // the new school.
            player.Run("type " + input + " 天山派");
            player.Run("send " + Anchor + " OKCreateClickHandle");
            string school = Anchor + "/SchoolMainPanel(Clone)/";
            Assert.True(player.Until(() => PlayerSession.Label(school + "bgSprite/TitleName/schoolName") == "天山派"));
            Assert.False(PlayerSession.Active(Anchor + "/CreateSchoolPane(Clone)"));
            // The fund shown comes from the script's reply: the same 52000 the next test reads. It
            // is not the purse minus the cost, which would be 120000 - 100000 = 20000.
            Assert.True(player.Until(() => PlayerSession.Label(school + "HasSchoolPanel/buildingView/handles/SchoolMoneyValue") == "52000"));
        }
    }

    [Fact]
    public void InASchoolItsFundsPositionsSkillsAndWorshipShowAndEachAnswersItsAction()
    {
        // InSchool makes the role a member with position 1, which the position and upgrade actions
        // below depend on.
        using (PlayerSession player = PlayerSession.InGame(InSchool()))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            string school = Anchor + "/SchoolMainPanel(Clone)/HasSchoolPanel/";
            string funds = school + "buildingView/handles/";
            // Waiting on the school fund guarantees that the info reply has been applied before
            // the personal fund and building 0's level are read.
            Assert.True(player.Until(() => PlayerSession.Label(funds + "SchoolMoneyValue") == "52000"));
            Assert.Equal("800", PlayerSession.Label(funds + "MyMoneyValue"));
            Assert.Equal("Lv.5", PlayerSession.Label(funds + "Buildings/Builiding0/lv"));

            // The amount still shows its placeholder caption, no number: refused and set to 1000.
            player.Run("send " + Anchor + " OpenDonateView");
            // The first donate is refused because no number was typed. The second donate sends the
            // 1000, as the comment above says.
            player.Run("send " + Anchor + " donateMoneyHandle 0");
            Assert.Contains("输入1~999999的金额！", PlayerSession.FloatingTips());
            player.Run("send " + Anchor + " donateMoneyHandle 0");
            // 52000 + 1000 = 53000 for the school, and 800 + 1000 = 1800 for the role.
            Assert.True(player.Until(() => PlayerSession.Label(funds + "SchoolMoneyValue") == "53000"));
            Assert.Equal("1800", PlayerSession.Label(funds + "MyMoneyValue"));
            player.Run("send " + Anchor + " DonateSchool_Close_Event");

            player.Run("send " + Anchor + " showSchoolPositionHandle");
            string positions = school + "PositionView/handles/positions/positions";
            // Position rows are named positions1, positions2 and so on; slot 1 holds the role
            // itself.
            Assert.True(player.Until(() => PlayerSession.Label(positions + "1/name") == "少侠"));
            // Slot 5 shows the vacant caption, so it can take a member.
            Assert.Equal("暂缺", PlayerSession.Label(positions + "5/name"));
            player.Run("send " + Anchor + " changeSchoolPosition 5");
            // The member list is built as children named by member index; the test waits for index
            // 3 before choosing it.
            Assert.True(player.Until(() => Made(Anchor + "/SetPositionPanel(Clone)/positionPanel", "3") != null));
            player.Run("send " + Anchor + " slectPositionMemberHandle 3");
            // The confirmation text names both the member and the position, and nothing changes
            // until the yes button is sent.
            Assert.Equal("是否确定将[阿青]任命为[左护法]?", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.Label(positions + "5/name") == "阿青"));
            player.Run("send " + Anchor + " setPositionPaneClose");

            // The skill rows are named by the level each would learn; 心法堂 at 2 caps them at 2.
            player.Run("send " + Anchor + " enterBuildingHandle 5");
            string skills = Anchor + "/GuildSkillPanel(Clone)/GuildSkillContent";
            // Row names are skill ids that step up one level per upgrade, so 20002 becomes 20003
            // once the upgrade succeeds.
            Assert.True(player.Until(() => Made(skills, "20002") != null));
            // The [969696] grey prefix marks a button that cannot upgrade, because the row would
            // go past the cap of 2.
            Assert.Equal("[969696]升 级", Made(skills, "10003").Find("UpgradeButton").GetComponentInChildren<UILabel>().text);
            player.Run("send " + Anchor + " UpgradeGuildSkill 20002");
            Assert.True(player.Until(() => Made(skills, "20003") != null));
            Assert.Equal("LV.3", Made(skills, "20003").Find("BuffLevel").GetComponent<UILabel>().text);
            // 30001 is refused for lack of contribution, which the test reads from the floating
            // tips.
            player.Run("send " + Anchor + " UpgradeGuildSkill 30001");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("贡献不足")));
            player.Run("send " + Anchor + " CloseGuildSkillWindow");

            player.Run("send " + Anchor + " enterBuildingHandle 1");
            string worship = Anchor + "/GuildWorshipPanel(Clone)/Start/";
            // The worship count rises from 2/5 to 3/5 after one worship.
            Assert.True(player.Until(() => PlayerSession.Label(worship + "value1") == "2/5"));
            Assert.Equal("11", PlayerSession.Label(worship + "value3"));
            player.Run("send " + Anchor + " ClickWorship_Event");
            Assert.True(player.Until(() => PlayerSession.Label(worship + "value1") == "3/5"));
        }
    }

    [Fact]
    public void TheSchoolsActivitiesRunTheLessonTheBossOnceItsHallIsUpgradedAndTheFightsFighters()
    {
        using (PlayerSession player = PlayerSession.InGame(InSchool()))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            // Inside a school, the test waits for m_MySchoolInfo instead of the other-schools
            // list.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_MySchoolInfo != null));
            player.Run("send " + Anchor + " showSchoolActivityHandle");
            string school = Anchor + "/SchoolMainPanel(Clone)/HasSchoolPanel/";
            Assert.Equal("门派闯关", PlayerSession.Label(school + "activityView/btns/activityObject0/Label"));
            Assert.Equal("养心课", PlayerSession.Label(school + "activityView/btns/activityObject1/Label"));

            player.Run("send " + Anchor + " OpenActivity 2");
            // The lesson's cost of 3000 is shown before confirming. Only after "yes" does the
            // timer appear under M_MiddleRight.
            Assert.Equal("开启养心课需要消耗资金：[ffe600]3000", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => Made(Anchor + "/MainPanel(Clone)/M_MiddleRight", "SchoolLessonTime(Clone)") != null));
            // Only the " 倒计时：[ffe600]09:" prefix is checked, so the seconds may tick between
            // polls.
            Assert.True(player.Until(() => PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_MiddleRight/SchoolLessonTime(Clone)/surtime").StartsWith(" 倒计时：[ffe600]09:")));

            // 试剑台 at 3: the boss is refused until the upgrade to 4.
            player.Run("send " + Anchor + " OpenActivity 1");
            // The test reads the tip and does not check that the boss confirmation was withheld.
            Assert.Contains("试炼堂等级不足4级，无法开启boss", PlayerSession.FloatingTips());
            player.Run("send " + Anchor + " UpdateBuildingHandle 5");
            // The test sends building 5 and then waits on index 4 of buildingLvList to reach 4.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_MySchoolInfo.buildingLvList[4] == 4));
            player.Run("send " + Anchor + " OpenActivity 1");
            // After the upgrade, the same activity asks for confirmation of its 1250 cost instead
            // of refusing.
            Assert.Equal("开启门派BOSS需要消耗资金：\n[ffe600]1250", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("开启成功")));

            // The fight's contributions by rank, then who fights: 阿青 is sent too.
            player.Run("send " + Anchor + " ShowSchoolFightHandle");
            Transform develop = null;
            // The assignment inside the lambda keeps the found list for the asserts below. The
            // wait ends only when both rows are built.
            Assert.True(player.Until(() => (develop = Made(school + "FightInfoPanel(Clone)/RightPanel/DevelopPanel", "ListPanel")) != null && develop.childCount == 2));
            Assert.Equal("少侠", develop.GetChild(0).Find("Label2").GetComponent<UILabel>().text);
            // Row 0 names the first-ranked member, and row 1's third column holds 80.
            Assert.Equal("80", develop.GetChild(1).Find("Label3").GetComponent<UILabel>().text);
            player.Run("send " + Anchor + " FightNameList_Event 0");
            // The fighter list starts at one member out of a limit of 15, and member 3 brings it
            // to 2/15.
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/FighterList(Clone)") && PlayerSession.Label(Anchor + "/FighterList(Clone)/LabelNum") == "1/15"));
            player.Run("send " + Anchor + " SetFightMember 3");
            Assert.True(player.Until(() => PlayerSession.Label(Anchor + "/FighterList(Clone)/LabelNum") == "2/15"));
            Assert.Contains("设置成员成功", PlayerSession.FloatingTips());
        }
    }

    [Fact]
    public void ThePartnersListShowsBothAnInvitedOneCannotBeInvitedAgainAndOneGoesToBattle()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_PartnerBt_Event");
            string list = Anchor + "/PartnerPanel_New(Clone)/PartnerInviteBackground/";
            // Two partners in the message must be in place before the rows are read; the five
            // frames let the rows build.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_partnerMessage.m_partnerInfoNode.sPartnerNum == 2));
            player.Frames(5);
            Assert.Equal("阿青", PlayerSession.Label(list + "PartnerPanel/PartnerItem0/InfoButton/LabelName"));
            Assert.Equal("石虎", PlayerSession.Label(list + "PartnerPanel/PartnerItem1/InfoButton/LabelName"));
            // 0/5 means none of the partners has yet been sent to battle.
            Assert.Equal("出战伙伴:[ffe600]0/5[-]", PlayerSession.Label(list + "BG/Label2"));

            // 阿青, chosen first, is invited already.
            player.Run("send " + Anchor + " PartnerInvite_Event 0");
            // Row 0, already invited, is refused with the invite-condition tip.
            Assert.Contains("没达到邀请条件！", PlayerSession.FloatingTips());

            // The remark event on row 0 sends that partner to battle. The counter, the row's
            // battle mark and the checkbox sprite all follow.
            player.Run("send " + Anchor + " Partner_InvitListRemark_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(list + "BG/Label2") == "出战伙伴:[ffe600]1/5[-]"));
            Assert.True(PlayerSession.Active(list + "PartnerPanel/PartnerItem0/InfoButton/SpBattle"));
            Assert.Equal("partner_sl_yes", PlayerSession.Part<UISprite>(Anchor + "/PartnerPanel_New(Clone)/PartnerMain/BattleCheckBox/Background").spriteName);
        }
    }

    [Fact]
    public void TheSecretPartnersTaskShowsItsProgressItsRewardIsClaimedOnceOnly()
    {
        using (PlayerSession player = PlayerSession.InGame())
        {
            string panel = Anchor + "/SecretPartnerPanel(Clone)/Infor/";
            // The task comes at login, of the server's own accord.
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/MainPanel(Clone)")));
            player.Frames(10);
            player.Run("send " + Anchor + " SPH_OpenEvent_BtnEvent 0");
            Assert.Equal("2/10", PlayerSession.Label(panel + "TaskInfor/TaskProgress/ProgressInfo/Progress"));
            Assert.Equal("找到老铁匠交谈", PlayerSession.Label(panel + "TaskInfor/CurrentTask/TaskInfor"));
            Assert.Equal("item_1001", PlayerSession.Part<UISprite>(panel + "TaskInfor/CurrentTask/RewardInfor/RewardIcon").spriteName);
            // The logo over the NPC's shadow in the scene marks the task's target while the task
            // is open.
            const string Mark = "SceneRoot/1060321/shadow(Clone)/logo";
            Assert.True(PlayerSession.Active(Mark));

            // Under way: the button walks to 老铁匠, whose talk completes the task (30/20).
            Assert.Equal("[E0BE61]立即进行[-]", PlayerSession.Label(panel + "FuctionButton/Label"));
            player.Run("click " + panel + "FuctionButton");
            // Walking may outlast one Until, so up to three waits are made. The loop's own result
            // is not asserted; the tip wait below is the check.
            for (int i = 0; i < 3 && PlayerSession.Active(Mark); i++) player.Until(() => !PlayerSession.Active(Mark));
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("寻访老铁匠任务完成成功！")));
            player.Run("send " + Anchor + " SPH_OpenEvent_BtnEvent 0");
            Assert.Equal("[E0BE61]立即领取[-]", PlayerSession.Label(panel + "FuctionButton/Label"));

            player.Run("click " + panel + "FuctionButton");
            // A claimed reward greys the button, and progress rises from 2/10 to 3/10.
            Assert.True(player.Until(() => PlayerSession.Label(panel + "FuctionButton/Label") == "[969696]已经领取[-]"));
            Assert.Equal("3/10", PlayerSession.Label(panel + "TaskInfor/TaskProgress/ProgressInfo/Progress"));
            // Run answers "not clickable" for the greyed button, so a second claim never reaches
            // the server.
            Assert.StartsWith("not clickable", player.Run("click " + panel + "FuctionButton"));

            // Through the portal to 城外山道 the next task, 104, comes: the button walks to its 山贼,
            // whose battle won does the task.
            player.Run("send " + Anchor + " SPH_CloseEvent_BtnEvent 0");
            player.Run("send " + Anchor + " Main_MapBt_Event");
            player.Run("send " + Anchor + " ChooseWorldMapHandler");
            player.Run("send " + Anchor + " ClickMapWorld 3");
            // The scene change to map 3 can take longer than the default bound, hence Long.
            Assert.True(Long(player, () => PlayerSession.Active("SceneRoot/1050017_SecretPartnerTask")));
            player.Run("send " + Anchor + " SPH_OpenEvent_BtnEvent 0");
            Assert.Equal("击败山贼", PlayerSession.Label(panel + "TaskInfor/CurrentTask/TaskInfor"));
            player.Run("click " + panel + "FuctionButton");
            Assert.True(Long(player, () => PlayerSession.FloatingTips().Contains("剿灭山贼任务完成成功！")));
            // The task is done only once the battle state has cleared and the task's scene object
            // is gone, both within Long's bound.
            Assert.True(Long(player, () => !BattleHandle.m_bBattleState && !PlayerSession.Active("SceneRoot/1050017_SecretPartnerTask")));
            player.Run("send " + Anchor + " SPH_OpenEvent_BtnEvent 0");
            Assert.Equal("[E0BE61]立即领取[-]", PlayerSession.Label(panel + "FuctionButton/Label"));
        }
    }

    [Fact]
    public void TheYearBeastNearByShowsItsAttackPanelAHitIsAnsweredAndAMediumAttackNeedsSilver()
    {
        // The role at level 35, with 8000 银两 (a medium attack needs 10000).
        string replies = PlayerSession.ShippedReplies()
            .Replace("short 12                # level", "short 35                # level")
            .Replace("short 2\nint 12000", "short 2\nint 8000");
        // The level and purse changes are made inline here because this test needs level 35, not
        // the 36 of Level36.
        using (PlayerSession player = PlayerSession.InGame(replies))
        {
            // To scene 2, where the server places the beast; the handler checks it once a second.
            player.Run("send " + Anchor + " SendSwitchScene 2");
            // The festival's own head view (26/8) shows and closes (26/10) before the beast's check shows both.
            Assert.True(player.Until(() => PlayerSession.Has(Anchor + "/MainPanel(Clone)/M_TopLeft", "ActiveBossPanel(Clone)")));
            // This checks the handler's own flag as well as the panel found in the UI tree.
            Assert.True(MainScript.GetAnchor.GetComponent<ChristmasBossHeadHandle>().IsBossHeadShow());
            // The boss's head (26/8) names the beast and shows its blood.
            string head = Anchor + "/MainPanel(Clone)/M_MiddleRight/BossHeadPanel(Clone)/";
            Assert.Equal("年兽", PlayerSession.Label(head + "BOSSName"));
            Assert.Equal("40", PlayerSession.Label(head + "BOSSLevel"));
            // The script's beast starts at 9000 out of 10000.
            Assert.Equal("9000/10000", PlayerSession.Label(head + "BossHpLabel"));

            // A medium attack's cooldown counts from the game's start: 3 s.
            Assert.True(player.Until(() => Time.time > 3));
            player.Run("send " + Anchor + " AttackNianshou 2");
            // 8000 is below the medium attack's 10000, so the refusal tip appears.
            Assert.Contains("大侠，您的银两不足", PlayerSession.FloatingTips());

            // The light attack goes out after its 2 s of animation and the hit comes back.
            player.Run("send " + Anchor + " AttackNianshou 1");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("年兽血量 -1")));
            // A hit of 1 takes the bar from 9000 to 8999.
            Assert.True(player.Until(() => PlayerSession.Label(head + "BossHpLabel") == "8999/10000"));

            // The panel's boxes (26/15): one gathered floats its items up, one gone is told; the big box (26/13) too.
            player.Run("send " + Anchor + " SendNianshouGetBox 1");
            // Box 1 is gathered, and its items float up as the name and count joined by "  x  ".
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("小还丹  x  3")));
            player.Run("send " + Anchor + " SendNianshouGetBox 2");
            // Box 2 is gone, and the refusal comes as a floating tip.
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("采集失败")));
            player.Run("send " + Anchor + " SendNianshouGetBigBox");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("一级武力宝石  x  2")));
        }
    }

    [Fact]
    public void OnTheSchoolsGroundsTheBossIsFoughtTheLessonsMasterSpeaksItsBuffComesAndItsChestIsRefused()
    {
        using (PlayerSession player = PlayerSession.InGame(InSchool()))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_MySchoolInfo != null));
            // 藏经阁 leads to the grounds, where the boss is on: its head shows it from the table.
            player.Run("send " + Anchor + " enterBuildingHandle 0");
            string middle = Anchor + "/MainPanel(Clone)/M_MiddleRight";
            // Entering building 0 changes scene, so Long allows for the load before the boss head
            // appears.
            Assert.True(Long(player, () => Made(middle, "GuildBossHeadPanel(Clone)") != null));
            Assert.Equal("镇派石兽", PlayerSession.Label(middle + "/GuildBossHeadPanel(Clone)/BOSSName"));
            Assert.Equal("45", PlayerSession.Label(middle + "/GuildBossHeadPanel(Clone)/BOSSLevel"));
            Assert.Equal("剩余时间:", PlayerSession.Label(middle + "/GuildBossHeadPanel(Clone)/LastTimeDes"));

            // The role stands by the boss, so the fight starts; skipped, its end brings the damage ranks.
            string battle = Anchor + "/BattlePanel(Clone)";
            // The fight starts by itself because of the role's position. The level label confirms
            // that the role's level-36 data reached the battle.
            Assert.True(Long(player, () => PlayerSession.Active(battle) && PlayerSession.Label(battle + "/B_TopRight/BattlePanel_1_lv") == "Lv.36"));
            player.Run("send " + Anchor + " BattleClick_EndBattle_Event");
            string rank = Anchor + "/MainPanel(Clone)/M_TopLeft/GuildBossRank(Clone)/";
            // The rank panel's values are newline-joined strings, one line per ranked player.
            Assert.True(Long(player, () => PlayerSession.Label(rank + "My/MyValue") == "25.00%"));
            Assert.Equal("1  少侠\n2  阿青\n", PlayerSession.Label(rank + "GuildBossCurrentPlayinfo/pelyerInfo"));
            Assert.Equal("25.00%\n5.00%\n", PlayerSession.Label(rank + "GuildBossCurrentPlayinfo/percent"));
            // The fill is compared to three decimal places, so small rounding in the sprite still
            // passes.
            Assert.Equal(0.8f, PlayerSession.Part<UIFilledSprite>(middle + "/GuildBossHeadPanel(Clone)/Current_BloodValue2").fillAmount, 3);

            // Put back in the lesson's ring, the lesson opened: the master speaks, the buff comes.
            player.Run("send " + Anchor + " OpenSchoolView 0");
            player.Run("send " + Anchor + " showSchoolActivityHandle");
            player.Run("send " + Anchor + " OpenActivity 2");
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            UILabel master = null;
            // The lesson master is found by the label named "Label" under a "schoolLesson" parent;
            // the closure keeps it for the next asserts.
            Assert.True(player.Until(() => (master = Player.Find("SceneRoot").GetComponentsInChildren<UILabel>()
                .FirstOrDefault(l => l.name == "Label" && l.transform.parent.name == "schoolLesson")) != null));
            Assert.Equal("英雄帖", master.text);
            // The name label is a sibling of the "schoolLesson" parent, reached through the
            // grandparent.
            Assert.True(player.Until(() => master.transform.parent.parent.Find("name").GetComponent<UILabel>().text == "[f39800]余沧海[-]"));
            GameObject me = MainScript.GetAnchor.GetComponent<GameRoleInfoHandle>().PlayerMine;
            // The buff shows as an effect object added as a child of the role's own object.
            Assert.True(player.Until(() => me.transform.Find("effect_16001(Clone)") != null));

            // NPC 1702 is the chest in this scene; collecting it is refused with the same tip as
            // the beast's missing box.
            player.Run("send " + Anchor + " ClickMapNpc 1702");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("采集失败")));
        }
    }

    [Fact]
    public void OnTheFightMapTheSidesShowAFlagStoodByFallsAWeaponCollectedScoresAndATakenOneIsRefused()
    {
        using (PlayerSession player = PlayerSession.InGame(InSchool()))
        {
            player.Run("send " + Anchor + " SchoolFight_Event");
            string fight = Anchor + "/MainPanel(Clone)/FightMainPanel(Clone)/";
            // Both conditions are needed: the panel can exist before the reply fills in the enemy
            // school's name.
            Assert.True(Long(player, () => Made(Anchor + "/MainPanel(Clone)", "FightMainPanel(Clone)") != null
                && PlayerSession.Label(fight + "RightPanel/Panel1/LabelName2") == "峨眉派"));
            Assert.Equal("300", PlayerSession.Label(fight + "RightPanel/Panel1/LabelRes1"));
            Assert.Equal("80", PlayerSession.Label(fight + "RightPanel/Panel1/LabelDevelop2"));

            // By 峨眉派's flag 3 the role attacks it: the attack's bar opened (it shows for a frame: a
            // placeholder's filled sprite starts full), the flag falls, its bar goes, the others stand full.
            Assert.True(player.Until(() => Made(Anchor, "CollectItemPanel(Clone)") != null
                && Made(Anchor, "CollectItemPanel(Clone)").Find("CollectItemPanel_Label").GetComponent<UILabel>().text == "攻击旗阵中。。。"));
            // HealthBar2 is the bar this test pairs with flag 3. It exists but is inactive once
            // the flag falls, so null and inactive are told apart.
            Assert.True(player.Until(() => Made("SceneRoot", "HealthBar2") != null && !Made("SceneRoot", "HealthBar2").gameObject.activeSelf));
            // HealthBar0, an untouched flag, stays at full, 100.00%.
            Assert.Equal("100.00%", Made("SceneRoot", "HealthBar0").Find("Label").GetComponent<UILabel>().text);
            // Made is called again here on the assumption that the collect panel still exists,
            // only hidden.
            Assert.True(Long(player, () => !Made(Anchor, "CollectItemPanel(Clone)").gameObject.activeSelf));

            player.Run("send " + Anchor + " ClickMapNpc 1801");
            // Collecting weapon 1801 raises the left panel's score to 70 and its rank to 2.
            Assert.True(player.Until(() => PlayerSession.Label(fight + "LeftPanel/Panel/InfoPanel/LabelScore") == "70"));
            Assert.Equal("2", PlayerSession.Label(fight + "LeftPanel/Panel/InfoPanel/LabelRank"));
            Assert.Equal("采集中。。。", PlayerSession.Label(Anchor + "/CollectItemPanel(Clone)/CollectItemPanel_Label"));

            // Weapon 1802 has already been taken, so collecting it is refused.
            player.Run("send " + Anchor + " ClickMapNpc 1802");
            Assert.True(player.Until(() => PlayerSession.FloatingTips().Contains("采集失败")));

            // Left, back in 新手村: the fight's panel and flags go.
            player.Run("send " + Anchor + " FightExit_Event 0");
            // Leaving destroys the fight panel, not just hides it, since Made must return null.
            Assert.True(Long(player, () => Made(Anchor + "/MainPanel(Clone)", "FightMainPanel(Clone)") == null));
            // The flag bars go with the scene, so HealthBar0 is no longer found under SceneRoot.
            Assert.Null(Made("SceneRoot", "HealthBar0"));
        }
    }
}
