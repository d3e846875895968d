/*
 * Plays the partner window and the secret orders of the reward window through a logged-in
 * PlayerSession, sending the button events the UI would send and reading labels, sprites and
 * floating tips back by path. OpenPartners enters the game, opens the partner window and waits
 * until the partner message reports two partners, then runs a few more frames. Each step that goes
 * to the server is followed by Until on the label it should change. Tips read straight after Run
 * are expected within the frames Run itself plays.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The partners' intimacy, training, 侠义丹, inheritance, skills and rest, and the secret orders of
/// the reward window, from the player's start against the shipped reply script. The partner window's
/// own look-ups are bare paths (GameObject.Find), read here the same way.
/// </summary>
[Collection("Game")]
public class PartnersTests
{
    const string Anchor = PlayerSession.Anchor;
    /// <summary>
    /// Ends with a slash so relative paths can be appended; the training labels below are found by
    /// bare paths instead.
    /// </summary>
    const string Window = Anchor + "/PartnerPanel_New(Clone)/";

    static PlayerSession OpenPartners()
    {
        PlayerSession player = PlayerSession.InGame();
        player.Run("send " + Anchor + " Main_PartnerBt_Event");
        // Until gives up after 300 frames and returns false, which the Assert turns into a
        // failure.
        Assert.True(player.Until(() => MainScript.m_GameSocket.m_partnerMessage.m_partnerInfoNode.sPartnerNum == 2));
        // Five more frames after the data arrives, before any label is read.
        player.Frames(5);
        return player;
    }

    [Fact]
    public void IntimacyRisesALevelTrainingIsKeptAndA侠义丹NeedsItsPages()
    {
        // The shipped bag holds 2 侠义丹残页 (50001) in slot 7; a 侠义丹 takes 3.
        using (PlayerSession player = OpenPartners())
        {
            // 阿青 at intimacy level 1 with 7 侠义丹 eaten, none in the bag.
            player.Run("send " + Anchor + " Partner_InvitListClose_Event 0");
            Assert.Equal("7", PlayerSession.Label(Window + "PartnerClose/eatDanLabel"));
            Assert.Equal("一见如故", PlayerSession.Label(Window + "PartnerClose/wd_rsp_01"));
            player.Run("send " + Anchor + " Partner_CloseStarUpgrade_Event");
            Assert.Equal("侠义丹不足！", PlayerSession.FloatingTip());

            // The one-key upgrade goes to the server: the level name moves from 一见如故 to 意气相投, and
            // the eaten count resets to 0 against a new goal of 20.
            player.Run("send " + Anchor + " Partner_CloseOneKeyUpgrade_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerClose/wd_rsp_01") == "意气相投"));
            Assert.Equal("0", PlayerSession.Label(Window + "PartnerClose/eatDanLabel"));
            Assert.Equal("20", PlayerSession.Label(Window + "PartnerClose/goalDanLabel"));
            Assert.Equal("根骨 +26", PlayerSession.Label(Window + "PartnerClose/VitalityValue"));
            Assert.Equal("升级所有全属性 [ffe600]+15[-]", PlayerSession.Label(Window + "PartnerClose/PromptValue"));

            // Training: the base is the total less the trained part.
            player.Run("send " + Anchor + " Partner_InvitListTrain_Event 0");
            // Worked numbers: the 根骨 total shown above is 26 and the trained part is 2, so the
            // base label reads 26 − 2 = 24 with +2 beside it.
            Assert.Equal("24", PlayerSession.Label("BaseVitality/ValueLabel"));
            Assert.Equal("[ffe600]+2[-]", PlayerSession.Label("BaseVitality/AddLabel"));
            // Way 1 is refused for lack of silver; way 2 below goes through and leaves 497 on the
            // gold label.
            player.Run("send " + Anchor + " Partner_TrianWay_Event 1");
            player.Run("send " + Anchor + " Partner_TrianButton_Event");
            Assert.Equal("银两不足", PlayerSession.FloatingTip());

            player.Run("send " + Anchor + " Partner_TrianWay_Event 2");
            player.Run("send " + Anchor + " Partner_TrianButton_Event");
            // Unsaved results show in red for a loss and in green for a gain.
            Assert.True(player.Until(() => PlayerSession.Label("TrainVitality/Value") == "[dc0000]-1[-]"));
            Assert.Equal("[008000]3[-]", PlayerSession.Label("TrainForce/Value"));
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerTrain/TrainGold/Label") == "497"));

            // After saving, the 3 trained force joins the add label beside an unchanged base of
            // 24, and the train value clears to 0.
            player.Run("send " + Anchor + " Partner_TrianSave_Event");
            Assert.True(player.Until(() => PlayerSession.Label("BaseForce/AddLabel") == "[ffe600]+3[-]"));
            Assert.Equal("24", PlayerSession.Label("BaseForce/ValueLabel"));
            Assert.Equal("0", PlayerSession.Label("TrainForce/Value"));

            // A 残页 used in the bag shows the 侠义丹's recipe; making one is refused for the pages.
            const string Dan = Anchor + "/BagPanel(Clone)/PartnerDan(Clone)/";
            player.Run("send " + Anchor + " Main_BagBt_Event");
            // The bag takes its pages a tenth of a second after it opens, when it shows the first item's tip.
            Assert.True(player.Until(() => PlayerSession.Label(Anchor + "/BagPanel(Clone)/Bag/ItemInfoPanel/TipPanel_name") == "[ffffff]小还丹[-]"));
            // Item 6 is the slot holding the two pages; using it opens the PartnerDan recipe
            // window.
            player.Run("send " + Anchor + " Bag_BagItem_Event 6");
            player.Run("send " + Anchor + " Bag_Use_Event 0");
            Assert.True(player.Until(() => PlayerSession.Active(Anchor + "/BagPanel(Clone)/PartnerDan(Clone)")));
            Assert.Equal("侠义丹残页", PlayerSession.Label(Dan + "Item1/Name"));
            // 2 held of the 3 needed, so the count is wrapped in the red colour markup.
            Assert.Equal(GameColor.ColorStrRed("(2/3)"), PlayerSession.Label(Dan + "Item1/Num"));
            player.Run("send " + Anchor + " PartnerDan_Make 0");
            Assert.True(player.Until(() => PlayerSession.FloatingTip() == "材料不足，合成失败"));
            // Has counts inactive children too, so false means the recipe window is gone from the
            // bag, not merely hidden.
            Assert.False(PlayerSession.Has(Anchor + "/BagPanel(Clone)", "PartnerDan(Clone)"));
        }
    }

    [Fact]
    public void AnInvitedPartnerInheritsTrainingItsSkillRisesAndItRestsAfterBattle()
    {
        using (PlayerSession player = OpenPartners())
        {
            // 阿青 alone is invited: no giver; her skill needs 600 历练, the role has 300.
            player.Run("send " + Anchor + " Partner_InvitListInherit_Event 0");
            Assert.Equal("无伙伴可传承", PlayerSession.FloatingTip());
            player.Run("send " + Anchor + " Partner_Move_Event 0");
            Assert.Equal("历练值不足", PlayerSession.FloatingTip());

            // 石虎 invited opens on the inheritance tab, 阿青 the giver of 4/5 of her 2 trained vitality.
            player.Run("send " + Anchor + " Partner_Button_Event 1");
            player.Run("send " + Anchor + " PartnerInvite_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label("PartnerPupilName") == "阿青"));
            Assert.Equal("+2", PlayerSession.Label(Window + "PartnerInherit/PartnerInfo/Vitality/ExtLabel"));
            Assert.Equal("10000", PlayerSession.Label(Window + "PartnerInherit/SliverValue"));
            Assert.Equal("+12", PlayerSession.Label(Window + "PartnerInherit/PartnerInfo/Vitality/BasLabel"));

            // Worked numbers: the +2 extra joins the base, 12 + 2 = 14, the extra drops to +0, and
            // the 10000 silver cost label then shows 0.
            player.Run("send " + Anchor + " Partner_Inherit_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerInherit/PartnerInfo/Vitality/BasLabel") == "+14"));
            Assert.Equal("+0", PlayerSession.Label(Window + "PartnerInherit/PartnerInfo/Vitality/ExtLabel"));
            Assert.Equal("0", PlayerSession.Label(Window + "PartnerInherit/SliverValue"));

            // 石虎's skill, level 1 of 8, needs 250 历练 here.
            player.Run("send " + Anchor + " Partner_InvitListMove_Event 0");
            Assert.Equal("基础剑法", PlayerSession.Label(Window + "PartnerMove/PartnerMoveName"));
            // The cost is shown in the red colour markup.
            Assert.Equal("[ff3232]2500[-]", PlayerSession.Label(Window + "PartnerMove/MoveExperienceActivateValue"));
            player.Run("send " + Anchor + " Partner_Move_Event 0");
            // The skill goes through and its name changes; the step sprites then read cir_03 on
            // the second background and cir_01 on the third.
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerMove/PartnerMoveName") == "横扫千军"));
            Assert.Equal("cir_03", PlayerSession.Sprite("Move/Button/Background2"));
            Assert.Equal("cir_01", PlayerSession.Sprite("Move/Button/Background3"));

            // To battle and back to rest.
            player.Run("send " + Anchor + " Partner_InvitListRemark_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerInviteBackground/BG/Label2") == "出战伙伴:[ffe600]1/5[-]"));
            player.Run("send " + Anchor + " Partner_InvitListRemark_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Window + "PartnerInviteBackground/BG/Label2") == "出战伙伴:[ffe600]0/5[-]"));
            Assert.Equal("partner_sl_not", PlayerSession.Sprite(Window + "PartnerMain/BattleCheckBox/Background"));
        }
    }

    [Fact]
    public void TheSecretOrdersShowTheirProgressAndRewardsAndOnlyADoneOneIsClaimed()
    {
        // Starts in game without the partner window; the reward info is requested first and waited
        // for until the begin message holds at least one entry.
        using (PlayerSession player = PlayerSession.InGame())
        {
            const string Orders = Anchor + "/RewardPanel(Clone)/RightPanel/SecretPanel/SecretTaskPanel/";
            player.Run("send " + Anchor + " SendGetRewardInfo");
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_beginMsg.m_beginAllInfo.beginInfoList.Count > 0));
            player.Frames(5);
            // The left button's argument is the path of the secret tab in the left panel, as the
            // click itself would send.
            player.Run("send " + Anchor + " Reward_LeftBtn_Event " + Anchor + "/RewardPanel(Clone)/LeftPanel/SecretPanel");
            // Orders are children named by number; once the third exists, the list is built.
            Assert.True(player.Until(() => PlayerSession.Has(Orders.TrimEnd('/'), "3")));
            Assert.Equal("行侠仗义", PlayerSession.Label(Orders + "2/Des"));
            // Order 2 stands at 1/3 and is not done, while order 1 already offers its claim.
            Assert.Equal("1/3", PlayerSession.Label(Orders + "2/planDes"));
            Assert.Equal("icn_yueli", PlayerSession.Sprite(Orders + "2/rewardIcon"));
            Assert.Equal("item_1001", PlayerSession.Sprite(Orders + "3/rewardIcon"));
            Assert.Equal("[E0BE61]领取奖励[-]", PlayerSession.Label(Orders + "1/Button/Label"));

            // An order not done yet sends nothing; the done one is claimed.
            player.Run("send " + Anchor + " SecretClick_Event 2");
            player.Run("send " + Anchor + " SecretClick_Event 1");
            Assert.True(player.Until(() => PlayerSession.Label(Orders + "1/Button/Label") == "[969696]已领取[-]"));
            Assert.Equal("[969696]未满足[-]", PlayerSession.Label(Orders + "2/Button/Label"));
        }
    }
}
