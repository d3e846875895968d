using UnityEngine;
using Xunit;

/// <summary>
/// Raids, the ladder, the knife game and the welfare windows, each from the player's start against
/// the server stand-in's shipped reply script.
/// </summary>
[Collection("Game")]
public class RaidsAndWelfareTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>Into the game with the shipped script, the role at the given level, until the main window stands.</summary>
    static PlayerSession InGame(int level = 12)
    {
        return PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("short 12                # level", "short " + level + "                # level"));
    }

    [Fact]
    public void ARaidTeamIsMadeKicksInvitesLocksIsLeftAnInviteJoinedAndReadyTheRaidEnteredItsBossFallsAndTheScoreAndCardsShow()
    {
        using (PlayerSession player = InGame(36))
        {
            const string Raid = Anchor + "/RaidPanel(Clone)";
            // The hard raid: a team is made and both members show, the leader's start waiting for 阿青.
            player.Run("send " + Anchor + " OpenRaidWindow 2");
            Assert.True(player.Until(() => PlayerSession.Shows(Raid + "/Hard/residue_value", "1")));
            player.Run("send " + Anchor + " CreateTeam_Event");
            Assert.True(player.Until(() => PlayerSession.Shows(Raid + "/Team/Role2/Name", "阿青")));
            Assert.Equal("少侠", PlayerSession.Label(Raid + "/Team/Role1/Name"));
            Assert.Equal("Lv.[ffe600]38", PlayerSession.Label(Raid + "/Team/Role2/Level"));
            Assert.True(PlayerSession.Active(Raid + "/Team/Role3/LockIcon"));
            Assert.Equal("btn_02", PlayerSession.Part<UISprite>(Raid + "/Team/StartButton").spriteName);

            // 阿青 is kicked and her slot stands empty; invited from the friends' list, she joins
            // ready, and the leader's start is open.
            player.Run("send " + Anchor + " KickOut_Event 2");
            Assert.True(player.Until(() => PlayerSession.Active(Raid + "/Team/Role2/none") && !PlayerSession.Active(Raid + "/Team/Role2/Name")));
            player.Run("send " + Anchor + " FriendInviteRequest");
            Assert.True(player.Until(() => PlayerSession.Has(Raid + "/Invite/FriendList", "FriendPrefab1")));
            Assert.Equal("燕南天", PlayerSession.Label(Raid + "/Invite/FriendList/FriendPrefab1/name"));
            player.Run("send " + Anchor + " FriendClick 0");
            Assert.True(player.Until(() => PlayerSession.Shows(Raid + "/Team/Role2/Name", "阿青") && PlayerSession.Active(Raid + "/Team/Role2/Prepare")));
            Assert.Equal("btn_01", PlayerSession.Part<UISprite>(Raid + "/Team/StartButton").spriteName);

            // The leader locks slot 4 and opens slot 3.
            player.Run("send " + Anchor + " LockPlace 4");
            Assert.True(player.Until(() => PlayerSession.Active(Raid + "/Team/Role4/LockIcon")));
            player.Run("send " + Anchor + " UnLockPlace 3");
            Assert.True(player.Until(() => !PlayerSession.Active(Raid + "/Team/Role3/LockIcon") && PlayerSession.Active(Raid + "/Team/Role3/none")));

            // The team is left; 阿青 invites 少侠 to hers, who joins from the invites and gets ready.
            player.Run("send " + Anchor + " CloseFriendList");
            player.Run("send " + Anchor + " CloseTeamPanel");
            Assert.Equal(2000f, Player.Find(Raid + "/Team").transform.localPosition.y);
            // The invite's icon stands from the start here (a placeholder's child), so the invite is waited for.
            player.Frames(20);
            player.Run("send " + Anchor + " ClickInviteObj");
            Assert.True(player.Until(() => PlayerSession.Has(Anchor, "JoinPanel(Clone)")));
            player.Frames(2);
            Assert.Equal("你的好友[ffe600]阿青[-]邀请你加入副本[ffe600]山贼营寨", PlayerSession.Label(Anchor + "/JoinPanel(Clone)/ChooseTipPanel_Label"));
            player.Run("send " + Anchor + " JoinEvent 1");
            Assert.True(player.Until(() => PlayerSession.Shows(Raid + "/Team/Role2/Name", "少侠") && PlayerSession.Active(Raid + "/Team/Role1/Leader")));
            Assert.Equal("阿青", PlayerSession.Label(Raid + "/Team/Role1/Name"));
            Assert.Equal("准备", Player.Find(Raid + "/Team/PrepareButton").GetComponentInChildren<UILabel>().text);
            Assert.False(PlayerSession.Active(Raid + "/Team/Role2/Prepare"));
            player.Run("send " + Anchor + " Prepare_Event 1");
            Assert.True(player.Until(() => PlayerSession.Active(Raid + "/Team/Role2/Prepare")));
            Assert.Equal("撤销", Player.Find(Raid + "/Team/PrepareButton").GetComponentInChildren<UILabel>().text);
            player.Run("send " + Anchor + " CloseTeamPanel");
            Assert.True(player.Until(() => Player.Find(Raid + "/Team").transform.localPosition.y == 2000f));

            // The normal raid of level 40 is refused at 36; 山贼营寨 (35) is entered and its boss shows,
            // placed by the entry (12/7): its own check asks for the fight (20/11).
            player.Run("send " + Anchor + " ClickNormalButton");
            player.Frames(2);
            player.Run("send " + Anchor + " SelectRaid 26");
            player.Frames(2);
            player.Run("send " + Anchor + " EnterRaid_Event");
            Assert.Equal("等级不足无法进入副本", PlayerSession.FloatingTip());
            player.Run("send " + Anchor + " SelectRaid 24");
            player.Frames(2);
            player.Run("send " + Anchor + " EnterRaid_Event");
            Assert.True(player.Until(() => PlayerSession.Has(Anchor + "/MainPanel(Clone)/M_MiddleRight", "BossHeadPanel(Clone)")));
            Assert.Equal("山贼头目", PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_MiddleRight/BossHeadPanel(Clone)/BOSSName"));
            // A box of the raid opened: two 小还丹 more float up.
            player.Run("send " + Anchor + " ClickRaidBox_Event 9001");
            Assert.True(player.Until(() => System.Array.IndexOf(PlayerSession.FloatingTips(), "小还丹  x  2") >= 0));

            // The boss falls: grade s doubles nothing but the exp, 3500 x 1.5; a turned card shows its reward.
            const string Account = Anchor + "/AccountPanel(Clone)";
            Assert.True(player.Until(() => PlayerSession.Has(Anchor, "AccountPanel(Clone)") && PlayerSession.Shows(Account + "/Exp/value", "5250")));
            Assert.Equal("s", Player.Find(Account + "/Score").GetComponentInChildren<UISprite>().spriteName);
            player.Run("send " + Anchor + " ClickCard_Event 1");
            Assert.True(player.Until(() => PlayerSession.Shows(Account + "/Select/Item1/Label", "小还丹") && PlayerSession.Shows(Account + "/Other/Item5/Label", "布衣")));
            Assert.Equal("2", PlayerSession.Label(Account + "/Select/Item1/count"));
        }
    }

    [Fact]
    public void TheSignInShowsTheDaysAndTodaysRewardsAndATurnedCardShowsWhatItHeld()
    {
        using (PlayerSession player = InGame())
        {
            const string Login = Anchor + "/RewardPanel(Clone)/RightPanel/LoginDaily";
            player.Run("send " + Anchor + " SendGetRewardInfo");
            Assert.True(player.Until(() => PlayerSession.Has(Anchor, "RewardPanel(Clone)")));
            player.Frames(5);
            // The first page, the charge totals, lists the table's steps (begin.csv 4-10, 27-29).
            Assert.Equal("累计充值100 元宝", PlayerSession.Label(Anchor + "/RewardPanel(Clone)/RightPanel/TotalCharge/InfoPanel/CostItem0/LabelName"));
            player.Run("send " + Anchor + " Reward_LeftBtn_Event " + Anchor + "/RewardPanel(Clone)/LeftPanel/LoginDaily");
            // Three days running: the cards are still face down, today's row is day 3's (3 小还丹).
            Assert.True(player.Until(() => PlayerSession.Shows(Login + "/ReWardItem/Item1/DayShow", "连续登录[ffe600]3[-]天")));
            Assert.True(PlayerSession.Active(Login + "/ReWardItem/Item2/UnknowMark"));
            Assert.Equal("3", PlayerSession.Label(Login + "/Infor/Today/ItemPanel/Item1/Num"));

            // The second card is turned: every card shows its reward, the chosen one marked.
            player.Run("send " + Anchor + " SendGetLogionReward 2");
            Assert.True(player.Until(() => !PlayerSession.Active(Login + "/ReWardItem/Item2/UnknowMark")));
            Assert.Equal("item_40001", PlayerSession.Part<UISprite>(Login + "/ReWardItem/Item2/Item").spriteName);
            Assert.Equal("3", PlayerSession.Label(Login + "/ReWardItem/Item1/Num"));
            Assert.True(PlayerSession.Active(Login + "/ReWardItem/Item2/SelectUI"));
            Assert.False(PlayerSession.Active(Login + "/ReWardItem/Item1/SelectUI"));
        }
    }
}
