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
    static PlayerSession InGame(string replies = null)
    {
        PlayerSession player = new PlayerSession(replies);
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

    /// <summary>The texts of the active labels under a path, in order.</summary>
    static string[] Lines(string path)
    {
        return System.Array.ConvertAll(GameObject.Find(path).GetComponentsInChildren<UILabel>(), l => l.text);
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

    [Fact]
    public void ChatSendsALineShowsTheChannelsLinesAndTheMainWindowStripAndRefusesAnEmptyLine()
    {
        const string Chat = Anchor + "/MainPanel(Clone)/ChatPanel(Clone)", Shape = Chat + "/Interface/ChatShape";
        // A role in a sect, so that the sect channel can be chosen.
        string replies = PlayerSession.ShippedReplies().Replace("string                  # school name", "string 青城派");
        using (PlayerSession player = InGame(replies))
        {
            player.Run("send " + Anchor + " Chat_Open_Event");
            Assert.Equal("世  界", PlayerSession.Label(Chat + "/Interface/ChooseButton/Label"));
            player.Run("type " + Chat + "/Interface/Input");
            player.Run("send " + Anchor + " Chat_Send_Event");
            Assert.Equal("输入内容不能为空", PlayerSession.Label(Anchor + "/FloatingTipPanel(Clone)"));

            player.Run("type " + Chat + "/Interface/Input 大家好");
            player.Run("send " + Anchor + " Chat_Send_Event");
            Assert.True(player.Until(() => Lines(Shape).Length >= 3));
            string[] world = Lines(Shape);
            Assert.Equal(new[] { "[32b432][门派]掌门:明日午时议事[-]", "[00dfff][世界]少侠:大家好[-]", "[00dfff][世界]路人甲:少侠好[-]" },
                new System.ArraySegment<string>(world, world.Length - 3, 3));
            Assert.StartsWith("[b3b3b3]输  出(", PlayerSession.Label(Chat + "/Interface/OutputButton"));
            string strip = PlayerSession.Label(Anchor + "/MainPanel(Clone)/M_BottomLeft/ChatContent/Info");
            Assert.EndsWith("[00dfff][世界]少侠:大家好[-]\n[00dfff][世界]路人甲:少侠好[-]\n", strip);

            player.Run("send " + Anchor + " Chat_Button_Event");
            Assert.True(PlayerSession.Active(Chat + "/ChatChoosePane(Clone)"));
            player.Run("send " + Anchor + " Chat_ChooseButton_Event 2");
            Assert.Equal("门  派", PlayerSession.Label(Chat + "/Interface/ChooseButton/Label"));
            Assert.Equal("[32b432][门派]掌门:明日午时议事[-]", Lines(Shape)[Lines(Shape).Length - 1]);
            player.Run("type " + Chat + "/Interface/Input 弟子领命");
            player.Run("send " + Anchor + " Chat_Send_Event");
            Assert.True(player.Until(() => Lines(Shape)[Lines(Shape).Length - 1] == "[32b432][门派]少侠:弟子领命[-]"));
        }
    }
}
