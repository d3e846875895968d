/*
 * Plays the ladder and the knife mini-game through a live session, sending UI messages and polling
 * labels and sprites until the reply script's answers show. The ladder test walks one run in
 * order: enter and pay, pick skills, pick partners, set gems, match, battle, then result and
 * summary; each step waits for the window the step before leads to before touching it. The knife
 * test opens the daily activity, checks the stored rewards, tries an extra use at VIP 0 and starts
 * a round.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ladder and the knife mini-game, against the server stand-in answering
/// from the player's reply script.
/// </summary>
[Collection("Game")]
public class LadderAndKnifeTests
{
    const string Anchor = PlayerSession.Anchor;

    [Fact]
    public void TheLadderGoesFromEnteringThroughSkillsPartnersAndGemsToAMatchAndItsResult()
    {
        // Each path ends with a slash so child names are appended directly.
        const string Ladder = Anchor + "/MainPanel(Clone)/Tianti_UIManager(Clone)/";
        const string Skills = Ladder + "Tianti_SkillPanel(Clone)/", Partners = Ladder + "Tianti_PartnerPanel(Clone)/";
        const string Gems = Ladder + "Tianti_GemPanel(Clone)/", Match = Ladder + "Tianti_MacthPanel(Clone)/";
        // A window is looked up once the code has made it (a look-up before would make it in the placeholder).
        Func<Tianti_UIManager> ui = () => Tianti_UITiantiHandle.instance.m_UIManager;
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The ladder has started (49/0, with the scene): its button opens the enter window (49/2: step 0).
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_TiantiMessage.m_Start.IsStart));
            player.Run("send " + Anchor + " ClickTiantiButton");
            // ui() is read again on every poll, as the manager and its windows appear only after
            // the server's answers.
            Assert.True(player.Until(() => ui() != null && ui().enterUI != null));
            player.Run("send " + Ladder + "Tianti_Enter(Clone) ClickEnterButton");
            // Entering costs 20 元宝 and is confirmed in the second choose-tip dialog before the
            // select-role window comes.
            Assert.Equal("是否花费20元宝进入王者竞技？", PlayerSession.Label(Anchor + "/ChooseTipPanel2(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => ui().selectRoleUI != null));
            // Nothing is chosen in the role-select step; it only moves on to the skills.
            player.Run("send " + Ladder + "Tianti_SelectRole(Clone) ClickNextStepButton");

            // Nine skills kept, three offered; the first offer is described.
            Assert.True(player.Until(() => ui().skillPanelUI != null && PlayerSession.Sprite(Skills + "randomSkillsTrans/RandomSkill3") == "skill_9012"));
            Assert.Equal("skill_9009", PlayerSession.Sprite(Skills + "propreSkillsTrans/PropreSkill9"));
            Assert.Equal("金钟罩 消耗: [ffe600]20 [-]内力", PlayerSession.Label(Skills + "skillDescribeTrans/CurrentSkill/Name") + " " + PlayerSession.Label(Skills + "skillDescribeTrans/SkillCostLabel"));
            // Confirming with only a kept skill selected is refused; a random offer must be picked
            // first.
            player.Run("send " + Skills + " ClickPropreSkill 0");
            player.Run("send " + Skills + " ClickConfirmButton");
            Assert.Equal("请选择一个随机技能！", PlayerSession.FloatingTip());
            player.Run("send " + Skills + " ClickRandomSkill 0");
            player.Run("send " + Skills + " ClickConfirmButton");
            Assert.True(player.Until(() => PlayerSession.Sprite(Skills + "propreSkillsTrans/PropreSkill10") == "skill_9010"));
            // Clicks kept skills 0 through 9 and equips each in turn, so the tenth order slot
            // holds skill_9010, the one taken from the offer, and the cost label reads 110 of 150
            // 内力.
            for (int i = 0; i < 10; i++)
            {
                player.Run("send " + Skills + " ClickPropreSkill " + i);
                player.Run("send " + Skills + " ClickEquipButton");
            }
            Assert.Equal("skill_9010", PlayerSession.Sprite(Skills + "SkillOrder/order10"));
            Assert.Equal("内力消耗：110/150", PlayerSession.Label(Skills + "costAllMPlabel"));
            player.Run("send " + Skills + " ClickNextStepButton");

            // The team of four and two candidates; a partner chosen shows its stats and skill; 铁牛 picked joins the team.
            Assert.True(player.Until(() => ui().selectPartnerUI != null && PlayerSession.Label(Partners + "PartnerList/ChoosePartnerPanel/PartnerItem_1/InfoButton/LabelName") == "燕七"));
            Assert.Equal("出战伙伴:4/5 白鹤", PlayerSession.Label(Partners + "PartnerList/BG/Count") + " " + PlayerSession.Label(Partners + "PartnerList/PartnerPanel/PartnerItem_2/InfoButton/LabelName"));
            // SetButtonOnFocus takes the full path of the partner item to focus; its stats and
            // skill then fill the property panel.
            player.Run("send " + Partners + " SetButtonOnFocus " + Partners + "PartnerList/PartnerPanel/PartnerItem_2");
            Assert.Equal("悟性： + 44 横扫千军", PlayerSession.Label(Partners + "PartnerProperty/PropertyValue/Child4") + " " + PlayerSession.Label(Partners + "PartnerProperty/Skill/SkillName"));
            player.Run("send " + Partners + " SetButtonOnFocus " + Partners + "PartnerList/ChoosePartnerPanel/PartnerItem_0");
            Assert.Equal("悟性： + 15", PlayerSession.Label(Partners + "PartnerProperty/PropertyValue/Child4"));
            // Candidate 0 is sent to the team, which fills to five and lists 铁牛 in the fifth slot,
            // PartnerItem_4.
            player.Run("send " + Partners + " SendConfig 0");
            Assert.True(player.Until(() => PlayerSession.Label(Partners + "PartnerList/BG/Count") == "出战伙伴:5/5"));
            Assert.Equal("铁牛", PlayerSession.Label(Partners + "PartnerList/PartnerPanel/PartnerItem_4/InfoButton/LabelName"));
            player.Run("send " + Partners + " ConfigOver 0");

            // 铁剑's gems taken out, a 八级闪避宝石 set in its first hole (a second one refused), then the recommended ones again.
            Assert.True(player.Until(() => ui().gemUI != null && PlayerSession.Label(Gems + "EquipPanel/Equip/0/Name") == "铁剑 +100"));
            // The counts before any change: the inlay below takes one from Item8, 8 becoming 7.
            Assert.Equal("7 8", PlayerSession.Label(Gems + "EquipPanel/GemList/Item0/Count") + " " + PlayerSession.Label(Gems + "EquipPanel/GemList/Item8/Count"));
            player.Run("send " + Gems + " RevertGemButtonOnclick 0");
            // An empty Label_1 means the sword's first hole holds no gem after the revert.
            Assert.True(player.Until(() => PlayerSession.Label(Gems + "EquipPanel/UsedGemList/Item_0/Label_1") == ""));
            player.Run("send " + Gems + " GemOnclick 48008");
            Assert.True(player.Until(() => PlayerSession.Label(Gems + "EquipPanel/UsedGemList/Item_0/Label_1") == "闪避+40"));
            Assert.Equal("7", PlayerSession.Label(Gems + "EquipPanel/GemList/Item8/Count"));
            player.Run("send " + Gems + " GemOnclick 48008");
            Assert.Equal("不可镶嵌同类宝石！", PlayerSession.FloatingTip());
            // The recommended gems replace the manual pick, putting 武力+40 back in the first hole.
            player.Run("send " + Gems + " UseRecommendGemButtonOnclick 0");
            Assert.True(player.Until(() => PlayerSession.Label(Gems + "EquipPanel/UsedGemList/Item_0/Label_1") == "武力+40"));
            player.Run("send " + Gems + " NextButtonOnclick 0");

            // The role's record and reward; matching finds 燕南飞, whose ladder battle shows his role and skills, plays its rounds (少侠 left with 310 of 400) and is won; the run's summary follows.
            Assert.True(player.Until(() => ui().matchUI != null && PlayerSession.Label(Match + "selfInforTrans") == "角色名：少侠\n本周积分：1200\n周参战数：10\n本周胜率：60.0%\n当前战绩：2胜1负"));
            Assert.True(player.Until(() => PlayerSession.Label(Match + "rewardInforTrans") == "积分1500可以获得"));
            player.Run("send " + Match + " ClickMatchButton");
            Assert.True(player.Until(() => PlayerSession.Label(Match + "opponentInforTrans") == "角色名：燕南飞\n本周积分：1180\n周参战数：12\n本周胜率：41.7%"));
            const string Battle = Anchor + "/BattlePanel(Clone)/";
            Assert.True(player.Until(() => PlayerSession.Active(Battle) && PlayerSession.Label(Battle + "B_TopLift/BattlePanel_0_lv") == "Lv.14"));
            Assert.Equal("head2001 skill_9002 skill_9005 skill_9001 skill_9004", string.Join(" ", new[] { "B_TopLift/BattlePanelHead_0", "B_TopLift/BattlePanelSkill_0_0", "B_TopLift/BattlePanelSkill_0_1", "B_TopRight/BattlePanelSkill_1_0", "B_TopRight/BattlePanelSkill_1_1" }.Select(s => PlayerSession.Sprite(Battle + s))));
            // The battle plays several rounds, which can outlast one Until, so up to four more
            // waits run while the win icon is not yet wlw_01; no assert rests on this loop.
            for (int i = 0; i < 4 && PlayerSession.Sprite(Battle + "B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon") != "wlw_01"; i++) player.Until(() => PlayerSession.Sprite(Battle + "B_Middle/BattlePanelClearing/BattlePanel_Clearing_WinIcon") == "wlw_01");
            // The right-hand blood bar must sit within 0.01 of 310/400, that is 0.775.
            Assert.True(player.Until(() => Math.Abs(PlayerSession.Part<UIFilledSprite>(Battle + "B_TopRight/B_R_BattlePanelBlood").fillAmount - 310f / 400) < 0.01f));
            // The same repeated wait, here for the result window that follows the battle.
            for (int i = 0; i < 4 && ui().resultUI == null; i++) player.Until(() => ui().resultUI != null);
            Assert.Equal("胜利+1 目前胜利：2+1 积分：+25", string.Join(" ", new[] { "currentResultLabel", "totalResultLabel", "scoreLabel" }.Select(l => PlayerSession.Label(Ladder + "Tianti_Result(Clone)/" + l))));
            // Its return is not checked; the asserts on the summary window's labels follow.
            player.Until(() => ui().totalResultUI != null);
            Assert.Equal("胜利：3 失败：1 500 800 item_1001", string.Join(" ", new[] { "sucessCountLabel", "failCountLabel", "rewardMoneyLabel", "rewardExpLabel" }.Select(l => PlayerSession.Label(Ladder + "Tianti_TotalResult(Clone)/" + l))) + " " + PlayerSession.Sprite(Ladder + "Tianti_TotalResult(Clone)/rewardPropSprite"));
        }
    }

    [Fact]
    public void TheKnifeWindowShowsTheStoredRewardsAStartTakesAUseAndVipZeroAddsNone()
    {
        const string Knife = Anchor + "/KnifePanel(Clone)/";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // Opens the daily window, then its entry 8, which brings up the knife window; the wait
            // holds until its KnifeAddNm label shows 2 uses.
            player.Run("send " + Anchor + " Main_DayBt_Event 0");
            player.Run("send " + Anchor + " Day_EnterBt_Event 8");
            Assert.True(player.Until(() => PlayerSession.Active(Knife + "KnifeAddNm") && PlayerSession.Label(Knife + "KnifeAddNm") == "2"));
            Assert.Equal("1200", PlayerSession.Label(Knife + "BottomPanel/KnifeSilver"));
            Assert.Equal("3400", PlayerSession.Label(Knife + "BottomPanel/KnifeExp"));
            Assert.Equal("5", PlayerSession.Label(Knife + "BottomPanel/KnifeSub"));
            Assert.Equal("30", PlayerSession.Label(Knife + "BottomPanel/KnifeStartLaunchButton/KnifeNum"));
            Assert.True(PlayerSession.Active(Knife + "KnifeStartGame"));

            // The role is VIP 0: no use can be bought.
            player.Run("send " + Anchor + " AddCountKnife_Request");
            // At VIP 0 the floating tip names VIP 5 as the level needed for more uses.
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "VIP5才能增加次数"));

            player.Run("send " + Anchor + " StartKnife_Request");
            // Starting spends one use, 2 dropping to 1, and hides both the start and the add
            // controls.
            Assert.True(player.Until(() => PlayerSession.Label(Knife + "KnifeAddNm") == "1"));
            Assert.False(PlayerSession.Active(Knife + "KnifeStartGame"));
            Assert.False(PlayerSession.Active(Knife + "KnifeAdd"));
            // The monsters come out 1.2 seconds apart, each from a side, and walk across.
            Transform second = Player.Find(Knife + "KnifeHeadList/HeadInfo1").transform;
            // The second head has left x 0 and is still within 600 of the centre, so it has come
            // out and is walking.
            Assert.True(player.Until(() => second.localPosition.x != 0 && Mathf.Abs(second.localPosition.x) < 600));
        }
    }
}
