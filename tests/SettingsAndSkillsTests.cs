using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the companions' and settings' windows (jobs.md 25-31), each from the main window
/// of the player's scene against the server stand-in answering from the player's reply script.
/// </summary>
[Collection("Game")]
public class SettingsAndSkillsTests
{
    const string Anchor = PlayerSession.Anchor;

    static PlayerSession InGame()
    {
        PlayerSession player = new PlayerSession();
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => !PlayerSession.Active(PlayerSession.LoginPanel)));
        return player;
    }

    [Fact]
    public void TheMountWindowShowsTrainingJudgingAndAppearancesAndTrainingForGoldMovesTheBar()
    {
        const string Mount = Anchor + "/MountPanel(Clone)";
        using (PlayerSession player = InGame())
        {
            player.Run("send " + Anchor + " OpenMountWindow_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/TrainList/TrainItem1/per") == "2/20"));
            Assert.Equal("3/20", PlayerSession.Label(Mount + "/Train/TrainList/TrainItem0/per"));
            Assert.Equal("0/5", PlayerSession.Label(Mount + "/Train/TrainList/TrainItem2/per"));
            Assert.Equal("2[ffffff]级", PlayerSession.Label(Mount + "/Train/Des/Value"));
            Assert.Equal("3级/10级", PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem0/Level"));
            Assert.Equal("[ff3232]10", PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem1/RideValue"));
            Assert.Equal("永久生效", PlayerSession.Label(Mount + "/Horse/HorseList/HorseItem0/TimeValue"));
            Assert.Equal("\n[ffffff]体质 [ffe600]+5     [ffffff]武力 [ffe600]+8", PlayerSession.Label(Mount + "/Horse/Property/content"));

            // No training item in the bag: a training costs 5 元宝, asked first.
            player.Run("send " + Anchor + " Train_Event 1");
            Assert.Equal("是否花费5元宝进行训练？", PlayerSession.Label(Anchor + "/MountChoosePanel(Clone)/Label"));
            player.Run("send " + Anchor + " MountChooseYes 100");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/TrainList/TrainItem0/per") == "4/20"));
            Assert.Equal("[e0be61]领取", PlayerSession.Label(Mount + "/Soma/GetRewardButton"));
            player.Run("send " + Anchor + " UpgradeSoma_Event 1");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Soma/SomaListPanel/SomaItem0/Level") == "4级/10级"));
            player.Run("send " + Anchor + " UseHorse_Event 1002");
            Assert.True(player.Until(() => PlayerSession.Label(Mount + "/Train/Name") == "乌骓马"));

            player.Run("send " + Anchor + " BatchTrain_Event 1");
            Assert.Equal("VIP6以上才能使用\n批量训练", PlayerSession.Prompt());
        }
    }
}
