using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The ladder and the knife mini-game (jobs 15-16 of jobs.md), against the server stand-in answering
/// from the player's reply script.
/// </summary>
[Collection("Game")]
public class LadderAndKnifeTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>The text of a floating tip that is showing, or null.</summary>
    static string FloatingTip(string text)
    {
        return GameObject.Find(Anchor).GetComponentsInChildren<UILabel>(true)
            .Where(l => l.name == "FloatingTipPanel(Clone)").Select(l => l.text).FirstOrDefault(t => t == text);
    }

    [Fact]
    public void TheKnifeWindowShowsTheStoredRewardsAStartTakesAUseAndVipZeroAddsNone()
    {
        const string Knife = Anchor + "/KnifePanel(Clone)/";
        using (PlayerSession player = PlayerSession.InGame())
        {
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
            Assert.True(player.Until(() => FloatingTip("VIP5才能增加次数") != null));

            player.Run("send " + Anchor + " StartKnife_Request");
            Assert.True(player.Until(() => PlayerSession.Label(Knife + "KnifeAddNm") == "1"));
            Assert.False(PlayerSession.Active(Knife + "KnifeStartGame"));
            Assert.False(PlayerSession.Active(Knife + "KnifeAdd"));
        }
    }
}
