/*
 * Drives the mount, magic, skill, settings, rename, anti-addiction and function-help windows of a
 * running game through text commands, then checks the labels, sprites, slider and role model the
 * UI ends up with. Each test opens its own PlayerSession.InGame in a using block, so the session
 * is disposed even when an assertion throws. Commands go through Run as "send <anchor> <handler>
 * [argument]" or "type <input path> <text>". Until wraps checks whose result arrives later from
 * the server replies, and its result is asserted. Checks placed straight after a Run read what the
 * handler set at once, and Frames lets a fixed number of frames pass before a closed window is
 * checked.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the companions' and settings' windows, each from the main window
/// of the player's scene against the server stand-in answering from the player's reply script.
/// </summary>
[Collection("Game")]
public class SettingsAndSkillsTests
{
    /// <summary>
    /// Every "send" targets this path, and each window is looked up as a "(Clone)" child of it.
    /// </summary>
    const string Anchor = PlayerSession.Anchor;

    /// <summary>Whether the role's own model carries a horse, without the look-up that makes a placeholder's missing child.</summary>
    static bool Rides()
    {
        // Enumerating a Transform yields only its direct children. The first child named exactly
        // "horse" returns true, and a model with no children returns false.
        foreach (Transform t in PlayerSession.Part<GameRoleInfoHandle>(Anchor).PlayerMine.transform)
            if (t.name == "horse") return true;
        return false;
    }

    [Fact]
    public void TheMountWindowShowsTrainingJudgingAndAppearancesTrainingForGoldMovesTheBarTheRewardIsTakenAndTheRoleRides()
    {
        const string Mount = Anchor + "/MountPanel(Clone)";
        // The using block disposes the session even when an assertion throws, so the next test
        // starts a fresh session.
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " OpenMountWindow_Event");
            // Waiting on one label marks the server's answer as arrived. The checks after it read
            // the rest of the same answer without waiting again.
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/TrainList/TrainItem1/per") == "2/35"));
            Assert.Equal("3/40", PlayerSession.Label(Mount + "/Train/TrainList/TrainItem0/per"));
            Assert.Equal("0/5", PlayerSession.Label(Mount + "/Train/TrainList/TrainItem2/per"));
            Assert.Equal("11[ffffff]级", PlayerSession.Label(Mount + "/Train/Des/Value"));
            Assert.Equal("3级/10级", PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem0/Level"));
            Assert.Equal("[ff3232]20", PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem1/RideValue"));
            Assert.Equal("永久生效", PlayerSession.Label(Mount + "/Horse/HorseList/HorseItem1/TimeValue"));
            Assert.Equal("\n[ffffff]体质 [ffe600]+5     [ffffff]武力 [ffe600]+10", PlayerSession.Label(Mount + "/Horse/Property/content"));

            // No training item in the bag: a training costs 5 元宝, asked first.
            player.Run("send " + Anchor + " Train_Event 1");
            Assert.Equal("是否花费5元宝进行训练？", PlayerSession.Label(Anchor + "/MountChoosePanel(Clone)/Label"));
            // The confirm goes to the server, so item 0's bar is polled until it moves from 3/40
            // to 4/40.
            player.Run("send " + Anchor + " MountChooseYes 100");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/TrainList/TrainItem0/per") == "4/40"));
            Assert.Equal("[e0be61]领取", PlayerSession.Label(Mount + "/Soma/GetRewardButton"));
            player.Run("send " + Anchor + " MountGetReward_Event");
            // The taken state shows only as the colour prefix changing from e0be61 to 969696, with
            // the text 领取 unchanged.
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Soma/GetRewardButton") == "[969696]领取"));
            player.Run("send " + Anchor + " UpgradeSoma_Event 1");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem0/Level") == "4级/10级"));
            player.Run("send " + Anchor + " UseHorse_Event 1002");
            // The horse id sent switches the shown appearance, seen in the training tab's name
            // label.
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/Name") == "乌骓马"));

            // Riding: the role comes back on 黄骠马 and its model carries the horse; getting off drops it.
            RoleInfoNode role = MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode;
            // RideTheHorse toggles, so the same command sent twice mounts and then dismounts, and
            // the button text follows each state.
            player.Run("send " + Anchor + " RideTheHorse");
            Assert.True(player.Until(() => role.HorseId == 1001 && Rides()));
            Assert.Equal("取消骑乘", PlayerSession.Label(Mount + "/Train/RideButton"));
            player.Run("send " + Anchor + " RideTheHorse");
            Assert.True(player.Until(() => role.HorseId == 0 && !Rides()));
            Assert.Equal("骑乘", PlayerSession.Label(Mount + "/Train/RideButton"));

            player.Run("send " + Anchor + " BatchTrain_Event 1");
            // The VIP check answers at once through the prompt, with no server round trip to wait
            // for.
            Assert.Equal("VIP6以上才能使用\n批量训练", PlayerSession.Prompt());
        }
    }

    [Fact]
    public void TheMagicWindowShowsCittaSpiritAndPhysiqueAndEachTrainingMovesItsLevel()
    {
        const string Magic = Anchor + "/MagicPanel(Clone)";
        const string Frame = Magic + "/MagicPanel_MagicMove/MagicPanel_AllFrame/MagicPanel_Frame1/MagicPanel_UISprite";
        const string Spirit = Magic + "/MagicPanel_HuiGenPanel/HuiGenPanel_Variabel", Body = Magic + "/MagicPanel_TrainingPanel/TrainingPanel_Under";
        const string Tab = Magic + "/MagicPanel_Button/MagicPanel_XinFaButton/bg";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_MagicBt_Event");
            // The body tab's count is the last label waited on. The citta, spirit and cultivation
            // labels below come from the same answer.
            Assert.True(player.Until(() => PlayerSession.Label(Body + "/TrainingPanel_Label/CurrentTrainCount") == "(第2重)"));
            // Citta level 9: book 1 (督脉) stands at its second level, the first one done.
            Assert.Equal("督\n脉", PlayerSession.Label(Frame + "/CurrentXinFaName"));
            // The dot sprite tells the levels apart: cir_03 on the first level and cir_01 on the
            // second.
            Assert.Equal("cir_03", PlayerSession.Part<UISprite>(Frame + "/Magic1Item1/Magic1ItemDot1").spriteName);
            Assert.Equal("cir_01", PlayerSession.Part<UISprite>(Frame + "/Magic1Item2/Magic1ItemDot2").spriteName);
            Assert.Equal("(第1重)", PlayerSession.Label(Spirit + "/CurrentGrade"));
            Assert.Equal("[008000]花费银两: 400", PlayerSession.Label(Spirit + "/SpendSivler"));
            Assert.Equal("2000", PlayerSession.Label(Magic + "/MagicPanelBg/CultureCount"));

            // The tab button's own path is passed as the handler's argument.
            player.Run("send " + Anchor + " Magic_XinFaBt_Event " + Tab);
            Assert.Equal("消耗           修为:[ffe600]1000", PlayerSession.Label(Magic + "/MagicPanel_XinFaPanel/XinFaPanelLabel/ConsumeCount"));
            player.Run("send " + Anchor + " Magic_XinFaTrainingBt_Event 0");
            // Training citta does not raise its level at once. The button turns into "马上完成" and a
            // countdown starts.
            Assert.True(player.Until(() => PlayerSession.Label(Magic + "/MagicPanel_XinFaPanel/XinFaPanel_TrainingButton") == "马上完成"));
            // Only the prefix is compared because the seconds in the countdown depend on when it
            // is read.
            Assert.StartsWith("修炼时间: 00:00:", PlayerSession.Label(Magic + "/MagicPanel_XinFaPanel/Variable/ConsumeTime"));

            player.Run("send " + Anchor + " Magic_HuiGenBt_Event " + Tab);
            player.Run("send " + Anchor + " Magic_HuiGenTrainingBt_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Spirit + "/CurrentGrade") == "(第2重)"));
            // Moving from the first to the second level raises the silver cost from 400 to 600.
            Assert.Equal("[008000]花费银两: 600", PlayerSession.Label(Spirit + "/SpendSivler"));
            player.Run("send " + Anchor + " Magic_TraingingBt_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Body + "/TrainingPanel_Label/CurrentTrainCount") == "(第3重)"));

            // No 九天碎片 in the bag to add to the refining.
            player.Run("send " + Anchor + " Magic_PlusAndMinusBt_Event 1");
            // The missing fragment is caught on the client, so the prompt is read straight after
            // the send.
            Assert.Equal("九天碎片不足", PlayerSession.Prompt());
        }
    }

    [Fact]
    public void TheSkillWindowListsTheTreesAndTheBarLearnsTheNextMoveAndUpgradesOne()
    {
        const string Skill = Anchor + "/SkillPanelNew(Clone)";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_SkillBt_Event 0");
            // The cost label is waited on as the sign that the skill answer has been applied.
            Assert.True(player.Until(() => PlayerSession.Label(Skill + "/SkillOrder/cost") == "内力消耗 ：[ffe600]20/100"));
            // Two trees open, the rest locked; the window opens on the last open one, 两仪剑.
            Assert.Equal("[e0be61]两仪剑", PlayerSession.Label(Skill + "/CoverSkill/CoverSkill2/name"));
            Assert.Equal("[969696]四象剑", PlayerSession.Label(Skill + "/CoverSkill/CoverSkill3/name"));
            Assert.Equal("[32b432]两仪起手", PlayerSession.Label(Skill + "/CurrentSkill/Name"));
            Assert.Equal("[-]当前重数： [ffe600]1", PlayerSession.Label(Skill + "/Upgrade/Current"));

            player.Run("send " + Anchor + " SkillClick_Event 2");
            // Move 2 is not yet learnt, so the action button offers 领悟 instead of 装备.
            Assert.Equal("领悟", PlayerSession.Label(Skill + "/Understand/Button"));
            player.Run("send " + Anchor + " Understand_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Skill + "/Understand/Button") == "装备"));
            // Learning creates a new skill-slot clone whose sprite name carries the learnt move's
            // id.
            Assert.Equal("skill_10200201", PlayerSession.Part<UISprite>(Skill + "/Arts_skill2(Clone)/Arts2").spriteName);

            // Upgrade_Event takes a skill id, not a list index, and the level shown moves from 1
            // to 2.
            player.Run("send " + Anchor + " Upgrade_Event 10200101");
            Assert.True(player.Until(() => PlayerSession.Label(Skill + "/Upgrade/Current") == "[-]当前重数： [ffe600]2"));
            Assert.Equal("tip_gn_02", PlayerSession.Part<UISprite>(Skill + "/SkillOrder/tip2").spriteName);

            // 回风剑 asks 1000 阅历 of the 500 held.
            player.Run("send " + Anchor + " Skill_Select_Event 1");
            player.Run("send " + Anchor + " SkillClick_Event 3");
            player.Run("send " + Anchor + " Understand_Event");
            // The shortfall is checked on the client and shown as a floating tip, so no Until is
            // needed.
            Assert.Equal("阅历不足，无法领悟招式！", PlayerSession.FloatingTip());
        }
    }

    [Fact]
    public void TheUpdateNoticeShowsAtLoginAndInTheSettingsWhoseTogglesAreKeptAcrossOpenings()
    {
        const string Setting = Anchor + "/SettingPanel(Clone)", System = Setting + "/InfoSystem";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The login server sent the notice with the server list; its "\\n" are line breaks.
            Assert.Equal("新版本上线\n1. 坐骑外观\n2. 内功筋骨", PlayerSession.Label(Anchor + "/UpdateAncPanel(Clone)/ContentPanel"));
            player.Run("send " + Anchor + " UpdateAncOk");
            player.Frames(2);
            // Active is checked after two frames rather than at once, so a close that completes a
            // frame later still passes.
            Assert.False(PlayerSession.Active(Anchor + "/UpdateAncPanel(Clone)"));

            player.Run("send " + Anchor + " Main_MenuBt_Event");
            Assert.Equal("btnl_01", PlayerSession.Part<UISprite>(Setting + "/LeftBtnPanel/SystemBtn").spriteName);
            player.Run("send " + Anchor + " Menu_LeftBtn_Event 3");
            Assert.Equal("btnl_01", PlayerSession.Part<UISprite>(Setting + "/LeftBtnPanel/UpdateAncBtn").spriteName);
            // btnl_01 marks the selected left tab and btnl_02 an unselected one. Choosing tab 3
            // moves the mark off the system tab.
            Assert.Equal("btnl_02", PlayerSession.Part<UISprite>(Setting + "/LeftBtnPanel/SystemBtn").spriteName);
            Assert.Equal("新版本上线\n1. 坐骑外观\n2. 内功筋骨", PlayerSession.Label(Setting + "/InfoUpdateAnc/ContentPanel"));

            Assert.Equal("turn_on", PlayerSession.Part<UISprite>(System + "/MenuShowPlayerAround").spriteName);
            player.Run("send " + Anchor + " Menu_PlayerAround_Event 0");
            player.Run("send " + Anchor + " OnBgSliderChange 0.5");
            player.Run("send " + Anchor + " Menu_CloseWnd_Event");
            player.Frames(2);
            player.Run("send " + Anchor + " Main_MenuBt_Event");
            // After a close and a reopen, the toggle sent once reads off, while the untouched name
            // toggle still reads on.
            Assert.Equal("turn_off", PlayerSession.Part<UISprite>(System + "/MenuShowPlayerAround").spriteName);
            Assert.Equal("turn_on", PlayerSession.Part<UISprite>(System + "/MenuShowPlayerName").spriteName);
            // Exact float equality holds here because 0.5 was parsed from the command and stored
            // without arithmetic.
            Assert.Equal(0.5f, PlayerSession.Part<UISlider>(System + "/MusicBGSlider").sliderValue);
            // Back as they were, for the next start.
            player.Run("send " + Anchor + " Menu_PlayerAround_Event 0");
            player.Run("send " + Anchor + " OnBgSliderChange 1");
            Assert.Equal("turn_on", PlayerSession.Part<UISprite>(System + "/MenuShowPlayerAround").spriteName);
        }
    }

    [Fact]
    public void TheRenameCardTakesATypedOrRandomChineseNameAndRefusesOthers()
    {
        const string Rename = Anchor + "/RenamePanel(Clone)";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // What using the role's rename card (item 60015) in the bag calls.
            player.Run("send " + Anchor + " OpenRenameWindow 1");
            Assert.Equal("请输入2-6字的中文角色名称", PlayerSession.Label(Rename + "/Des"));
            player.Run("type " + Rename + "/Input ab");
            player.Run("send " + Anchor + " RenameOk_Event");
            // Two Latin letters fail the client's check and raise a prompt, and the window stays
            // open.
            Assert.Equal("请输入2-6个汉字", PlayerSession.Prompt());

            // A surname and a given name from the name table.
            player.Run("send " + Anchor + " GetRandomName");
            string random = PlayerSession.Part<UIInput>(Rename + "/Input").text;
            Assert.InRange(random.Length, 2, 6);
            // The random name is checked with the window's own RenameIsChina, the same test
            // RenameOk_Event applies. The handle is fetched by its type name as a string.
            Assert.True(((RenameHandle)Player.Find(Anchor).GetComponent("RenameHandle")).RenameIsChina(random));

            player.Run("type " + Rename + "/Input 李逍遥");
            player.Run("send " + Anchor + " RenameOk_Event");
            // The window closes only once the server accepts the name, so its disappearance is
            // polled.
            Assert.True(player.Until(() => !PlayerSession.Active(Rename)));

            // The sect's card is for the sect's head only.
            player.Run("send " + Anchor + " OpenRenameWindow 2");
            Assert.Equal("您不是掌门，无法使用帮会改名卡", PlayerSession.FloatingTip());
            // The refusal comes before the window is built, so no rename window exists afterwards.
            Assert.False(PlayerSession.Active(Rename));
        }
    }

    [Fact]
    public void TheAntiAddictionMarkShowsUntilTheIdFormIsAcceptedAndThenGoes()
    {
        // The answers' prompts (wrong, under age) are RequestTests' test; this is the accepted one.
        const string Form = Anchor + "/AntiAddiction(Clone)/AntiAddictionWrite";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The mark is found once, and its own activeSelf flag is polled, not the state of its
            // parents.
            Transform mark = Player.Find(Anchor + "/MainPanel(Clone)/M_TopLeft").transform.FindChild("AntiAddiction");
            Assert.True(player.Until(() => mark.gameObject.activeSelf));
            player.Run("send " + Anchor + " AntiAddiction_Event");
            Assert.True(PlayerSession.Active(Form));
            player.Run("type " + Form + "/Name 张三");
            player.Run("type " + Form + "/IdentityCard 110101199001010000");
            player.Run("send " + Anchor + " SendAntiAddictionInfo");
            // Accepting the form hides the mark only after the server answers, while the form
            // itself closes.
            Assert.True(player.Until(() => !mark.gameObject.activeSelf));
            Assert.False(PlayerSession.Active(Form));
        }
    }

    [Fact]
    public void TheFunctionHelpShowsTheTablesTextForItsIndexAndOpensOneAtATime()
    {
        const string Help = Anchor + "/FunctionExplainPanel(Clone)", Text = Help + "/FunctionExplainContentPanel/FunctionExplainLabel";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " FuncitonExplain_Open_Event 2");
            // The title is a sprite named after the function, and the text comes from the help
            // table entry for index 2.
            Assert.Equal("坐骑", PlayerSession.Part<UISprite>(Help + "/FunctionExplainTitle").spriteName);
            Assert.Equal("训练骑术提升坐骑属性\n相马提升坐骑品阶", PlayerSession.Label(Text));
            // One open already: another help button does nothing.
            player.Run("send " + Anchor + " FuncitonExplain_Open_Event 3");
            Assert.Equal("训练骑术提升坐骑属性\n相马提升坐骑品阶", PlayerSession.Label(Text));

            player.Run("send " + Anchor + " FunctionExplain_Close_Event");
            // Two frames pass before the closed help window is checked as gone, and only then does
            // another index open.
            player.Frames(2);
            Assert.False(PlayerSession.Active(Help));
            player.Run("send " + Anchor + " FuncitonExplain_Open_Event 3");
            Assert.Equal("修炼心法增加属性\n慧根提升心法加成", PlayerSession.Label(Text));
        }
    }
}
