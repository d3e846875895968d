using UnityEngine;
using Xunit;

/// <summary>
/// The social jobs (mail, chat, friends, rankings, achievements and titles), each opened from the
/// main window of the player's scene against the server stand-in's shipped reply script.
/// </summary>
[Collection("Game")]
public class SocialTests
{
    const string Anchor = PlayerSession.Anchor;

    /// <summary>Login with the shipped account, into the game, until the main window stands.</summary>
    static PlayerSession InGame()
    {
        PlayerSession player = new PlayerSession();
        Assert.True(player.Login("tester", "123456"));
        player.Run("send " + Anchor + " ClickServerIntoGame");
        Assert.True(player.Until(() => GameObject.Find(Anchor).GetComponent<UIGameMainInterfaceHandle>() != null
            && !PlayerSession.Active(PlayerSession.LoginPanel)));
        return player;
    }

    /// <summary>The children under a path; placeholder windows grow any child a path names, so
    /// rows are counted, not looked up, where they may be gone.</summary>
    static int Children(string path)
    {
        return GameObject.Find(path).transform.childCount;
    }

    [Fact]
    public void MailListsReadsTakesAttachmentsAndDeletesAndWarnsBeforeDeletingAnUnreadMail()
    {
        const string Mail = Anchor + "/EmailPanel(Clone)", List = Mail + "/Main/Content/MainList", Row = List + "/EmailPanelMainShow";
        const string Matter = Mail + "/Content/Matter";
        using (PlayerSession player = InGame())
        {
            player.Run("send " + Anchor + " Main_Email_Event");
            Assert.True(player.Until(() => Children(List) == 2));
            // Newest id first: mail 2 (unread, with attachments) above mail 1.
            Assert.Equal("开服奖励", PlayerSession.Label(Row + "0/Subject0"));
            Assert.Equal("系统", PlayerSession.Label(Row + "0/Sendman0"));
            Assert.Equal("icn_unrd", GameObject.Find(Row + "0/Read/Background0").GetComponent<UISlicedSprite>().spriteName);
            Assert.Equal("门派通知", PlayerSession.Label(Row + "1/Subject1"));
            Assert.Equal("icn_rd", GameObject.Find(Row + "1/Read/Background1").GetComponent<UISlicedSprite>().spriteName);

            player.Run("send " + Anchor + " Email_Choose_Event 0");
            player.Run("send " + Anchor + " Email_Del_Event");
            Assert.StartsWith("您删除的邮件中还包含未领取附件", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));

            player.Run("send " + Anchor + " Email_Read_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Subject") == "开服奖励"));
            Assert.Equal("元宝", PlayerSession.Label(Matter + "/Item0/Label"));
            Assert.Equal("50", PlayerSession.Label(Matter + "/Item0/ValueLabel"));
            Assert.Equal("2", PlayerSession.Label(Matter + "/MatterList/EmailPanelContentMatterp0"));

            player.Run("send " + Anchor + " Email_DrawAll_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Item0/Label") == ""));
            Assert.Equal(0, Children(Matter + "/MatterList"));
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] == 550));

            player.Run("send " + Anchor + " Email_ContentClose_Event");
            player.Run("send " + Anchor + " Email_Choose_Event 0");
            player.Run("send " + Anchor + " Email_Choose_Event 1");
            player.Run("send " + Anchor + " Email_Del_Event");
            Assert.True(player.Until(() => Children(List) == 0));
            Assert.Empty(MainScript.m_GameSocket.m_emailMessage.m_mail.mailList);
        }
    }
}
