using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The daily activities (jobs 32-38 of jobs.md), each opened from the main window's daily button
/// and its entries, against the server stand-in answering from the player's reply script.
/// </summary>
[Collection("Game")]
public class DailyTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>Logged in on 测试服 as far as the main window, the daily window opened.</summary>
    static PlayerSession OpenDaily(string replies = null)
    {
        PlayerSession player = new PlayerSession(replies);
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => !PlayerSession.Active(PlayerSession.LoginPanel)));
        player.Run("send " + Anchor + " Main_DayBt_Event 0");
        return player;
    }

    /// <summary>The text of a floating tip that is showing, or null.</summary>
    static string FloatingTip(string text)
    {
        return GameObject.Find(Anchor).GetComponentsInChildren<UILabel>(true)
            .Where(l => l.name == "FloatingTipPanel(Clone)").Select(l => l.text).FirstOrDefault(t => t == text);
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
            Assert.Equal("500", PlayerSession.Label(Change + "allGold"));
            // VIP 0: the next level's uses come from the vip table.
            Assert.Equal("VIP1", PlayerSession.Label(Change + "writeVip"));

            player.Run("send " + Anchor + " Huangjinwu_Use_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Change + "writecantNum") == "2"));
            Assert.Equal("480", PlayerSession.Label(Change + "allGold"));
            Assert.Equal("17000", PlayerSession.Label(Change + "allSilver"));
        }
        string replies = PlayerSession.ShippedReplies().Replace("send 33 21\nshort 0", "send 33 21\nshort 1");
        using (PlayerSession player = OpenDaily(replies))
        {
            player.Run("send " + Anchor + " Day_EnterBt_Event 2");
            player.Run("send " + Anchor + " Huangjinwu_Use_Event");
            Assert.True(player.Until(() => FloatingTip("已达到使用次数上限") != null));
            Assert.Equal("1", PlayerSession.Label(Change + "writecantNum"));
        }
    }
}
