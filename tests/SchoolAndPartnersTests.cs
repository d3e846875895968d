using UnityEngine;
using Xunit;

/// <summary>
/// The school, the partners, the secret partners and the year beast, from the player's start after
/// the README's login, against the reply script shipped beside the player (or the test's change of it).
/// </summary>
[Collection("Game")]
public class SchoolAndPartnersTests
{
    const string Anchor = PlayerSession.Anchor;

    static PlayerSession InGame(string replies = null)
    {
        PlayerSession player = new PlayerSession(replies);
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => !PlayerSession.Active(PlayerSession.LoginPanel)));
        return player;
    }

    /// <summary>The shipped role at level 36, where the school opens.</summary>
    static string Level36()
    {
        return PlayerSession.ShippedReplies().Replace("short 12                # level", "short 36                # level");
    }

    [Fact]
    public void WithoutASchoolTheListShowsTheSchoolsAJoinCountsAndTheSixthApplicationIsRefused()
    {
        using (PlayerSession player = InGame(Level36()))
        {
            player.Run("send " + Anchor + " OpenSchoolView 0");
            string list = Anchor + "/SchoolMainPanel(Clone)/NoSchoolPanel/";
            // A look-up in the placeholder window would make the row: wait for the list itself.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_SchoolMessage.m_OtherSchools != null));
            player.Frames(5);
            Assert.Equal("青城派", PlayerSession.Label(list + "OtherSchoolPane/11/schoolName"));
            Assert.Equal("[ffffff]12/30", PlayerSession.Label(list + "OtherSchoolPane/11/num"));
            Assert.Equal("[ffffff]20/25", PlayerSession.Label(list + "OtherSchoolPane/12/num"));
            Assert.Equal("4/5", PlayerSession.Label(list + "Labels/applyNum"));

            player.Run("click " + list + "OtherSchoolPane/11/addSchoolButton");
            Assert.True(player.Until(() => PlayerSession.Label(list + "Labels/applyNum") == "5/5"));
            Assert.Equal("取消", PlayerSession.Label(list + "OtherSchoolPane/11/addSchoolButton/Label"));

            player.Run("click " + list + "OtherSchoolPane/12/addSchoolButton");
            Assert.Equal("最多可同时向5个门派发出申请。", PlayerSession.Label(Anchor + "/FloatingTipPanel(Clone)"));
            Assert.Equal("加入", PlayerSession.Label(list + "OtherSchoolPane/12/addSchoolButton/Label"));
        }
    }
}
