/*
 * Covers the mail, chat, friend, ranking and achievement windows in a running game, driven by text
 * commands and checked through the labels, sprites and client data they leave. Children and Lines
 * read the UI tree by path and return zero or an empty array when the path is absent, so polls can
 * start before a window exists. Some tests edit the shipped reply script with string Replace
 * before starting a session, to put the role in a sect, change its level or change its title. Two
 * tests run a second session after the first, so a later check starts from the script's unchanged
 * state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The social jobs (mail, chat, friends, rankings, achievements and titles), each opened from the
/// main window of the player's scene against the server stand-in's shipped reply script.
/// </summary>
[Collection("Game")]
public class SocialTests
{
    /// <summary>
    /// Every "send" targets this path, and each window is looked up as a "(Clone)" child of it.
    /// </summary>
    const string Anchor = PlayerSession.Anchor;

    /// <summary>The children under a path, none while it is not there.</summary>
    static int Children(string path)
    {
        // Counts only direct children. A null from Find short-circuits through ?. to 0, so a
        // window not yet built reads as empty.
        return Player.Find(path)?.transform.childCount ?? 0;
    }

    /// <summary>The texts of the active labels under a path, in order; none while it is not there.</summary>
    static string[] Lines(string path)
    {
        GameObject parent = Player.Find(path);
        // GetComponentsInChildren without includeInactive returns only active labels, in hierarchy
        // order. A list of two rows with two labels each gives four strings, as the friend list
        // checks show.
        return parent == null ? new string[0] : System.Array.ConvertAll(parent.GetComponentsInChildren<UILabel>(), l => l.text);
    }

    [Fact]
    public void MailListsReadsTakesAttachmentsOneAndAllAndDeletesAndWarnsBeforeDeletingAnUnreadMail()
    {
        // Row indices are appended straight onto the row name, as in "EmailPanelMainShow0", and
        // onto its children's names too.
        const string Mail = Anchor + "/EmailPanel(Clone)", List = Mail + "/Main/Content/MainList", Row = List + "/EmailPanelMainShow";
        const string Matter = Mail + "/Content/Matter";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_Email_Event");
            Assert.True(player.Until(() => Children(List) == 2));
            // Newest id first: mail 2 (unread, with attachments) above mail 1.
            Assert.Equal("开服奖励", PlayerSession.Label(Row + "0/Subject0"));
            Assert.Equal("系统", PlayerSession.Label(Row + "0/Sendman0"));
            // The read state is told apart only by the sprite name: icn_unrd for unread and icn_rd
            // for read.
            Assert.Equal("icn_unrd", PlayerSession.Part<UISlicedSprite>(Row + "0/Read/Background0").spriteName);
            Assert.Equal("门派通知", PlayerSession.Label(Row + "1/Subject1"));
            Assert.Equal("icn_rd", PlayerSession.Part<UISlicedSprite>(Row + "1/Read/Background1").spriteName);

            player.Run("send " + Anchor + " Email_Choose_Event 0");
            player.Run("send " + Anchor + " Email_Del_Event");
            // Deleting a mail that still holds an attachment opens a confirm window first. Its
            // text is read at once and no deletion happens.
            Assert.StartsWith("您删除的邮件中还包含未领取附件", PlayerSession.Label(Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label"));

            player.Run("send " + Anchor + " Email_Read_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Subject") == "开服奖励"));
            Assert.Equal("元宝", PlayerSession.Label(Matter + "/Item0/Label"));
            Assert.Equal("50", PlayerSession.Label(Matter + "/Item0/ValueLabel"));
            // The first attachment row lists the gold, and the matter list shows the mail's other
            // attachment count.
            Assert.Equal("2", PlayerSession.Label(Matter + "/MatterList/EmailPanelContentMatterp0"));

            player.Run("send " + Anchor + " Email_DrawAll_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Item0/Label") == ""));
            Assert.Equal(0, Children(Matter + "/MatterList"));
            // Gold reaching 550 means the mail's 50 元宝 were added to the 500 the role held before.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_GOLD] == 550));
            // Mail 1 reads as itself: 1000 银两 to take.
            player.Run("send " + Anchor + " Email_Read_Event 1");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Subject") == "门派通知"));
            Assert.Equal("1000", PlayerSession.Label(Matter + "/Item0/ValueLabel"));

            player.Run("send " + Anchor + " Email_ContentClose_Event");
            // Taking all takes mail 1's 1000 银两 too: the list asked again shows nothing left to take.
            Assert.True(PlayerSession.Part<UISprite>(Row + "1/Affix1").enabled);
            // Mail 2 is chosen before the take, whose redraw clears the checkboxes.
            player.Run("send " + Anchor + " Email_Choose_Event 0");
            player.Run("send " + Anchor + " Email_GetAll_Event");
            Assert.True(player.Until(() => !PlayerSession.Part<UISprite>(Row + "1/Affix1").enabled));
            Assert.Equal(2, Children(List));
            // The coin total is read straight after the poll on Affix1, so it must already hold
            // mail 1's 1000 银两 when the list redraws.
            Assert.Equal(13000, MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN]);

            player.Run("send " + Anchor + " Email_Choose_Event 0");
            player.Run("send " + Anchor + " Email_Choose_Event 1");
            player.Run("send " + Anchor + " Email_Del_Event");
            // Both rows are chosen before the delete, so the list empties in one answer.
            Assert.True(player.Until(() => Children(List) == 0));
            Assert.Empty(MainScript.m_GameSocket.m_emailMessage.m_mail.mailList);
            // Mail 2, chosen again after the take, counted once.
            Assert.Equal(0, MainScript.m_GameSocket.m_emailMessage.m_mail.sMailNum);
        }
        // Mail 1's take changes mail 1 alone: its 1000 银两 are taken, mail 2 still holds its 50 元宝.
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_Email_Event");
            Assert.True(player.Until(() => Children(List) == 2));
            player.Run("send " + Anchor + " Email_Read_Event 1");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Subject") == "门派通知"));
            player.Run("send " + Anchor + " Email_DrawAll_Event");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Item0/Label") == ""));
            // The total of 13000 matches the take-all result above, so taking all added no coin
            // beyond mail 1's.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_itemMessage.m_moneyInfoNode.moneyMap[MoneyType.MT_COIN] == 13000));
            player.Run("send " + Anchor + " Email_Read_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Matter + "/Subject") == "开服奖励"));
            // Mail 2 still shows its 50 after mail 1's take, so only the opened mail was emptied.
            Assert.Equal("50", PlayerSession.Label(Matter + "/Item0/ValueLabel"));
        }
    }

    [Fact]
    public void ChatSendsALineShowsTheChannelsLinesAndTheMainWindowStripAndRefusesAnEmptyLine()
    {
        const string Chat = Anchor + "/MainPanel(Clone)/ChatPanel(Clone)", Shape = Chat + "/Interface/ChatShape";
        // A role in a sect, so that the sect channel can be chosen.
        string replies = PlayerSession.ShippedReplies().Replace("string                  # school name", "string 青城派");
        using (PlayerSession player = PlayerSession.InGame(replies))
        {
            player.Run("send " + Anchor + " Chat_Open_Event");
            Assert.Equal("世  界", PlayerSession.Label(Chat + "/Interface/ChooseButton/Label"));
            // A "type" with no text leaves the input empty, which the send refuses with a floating
            // tip before anything goes out.
            player.Run("type " + Chat + "/Interface/Input");
            player.Run("send " + Anchor + " Chat_Send_Event");
            Assert.Equal("输入内容不能为空", PlayerSession.FloatingTip());

            player.Run("type " + Chat + "/Interface/Input 大家好");
            player.Run("send " + Anchor + " Chat_Send_Event");
            // The poll waits for at least three lines, then only the last three are compared, so
            // earlier lines in the shape do not matter.
            Assert.True(player.Until(() => Lines(Shape).Length >= 3));
            string[] world = Lines(Shape);
            // Assert.Equal compares the array with the ArraySegment element by element, as two
            // sequences.
            Assert.Equal(new[] { "[32b432][门派]掌门:明日午时议事[-]", "[00dfff][世界]少侠:大家好[-]", "[00dfff][世界]路人甲:少侠好[-]" },
                new System.ArraySegment<string>(world, world.Length - 3, 3));
            Assert.StartsWith("[b3b3b3]输  出(", PlayerSession.Label(Chat + "/Interface/OutputButton"));
            const string Strip = Anchor + "/MainPanel(Clone)/M_BottomLeft/ChatContent/Info";
            // The main window's strip ends each line with "\n", so the check fixes its last two
            // lines.
            Assert.True(player.Until(() => PlayerSession.Label(Strip).EndsWith("[00dfff][世界]少侠:大家好[-]\n[00dfff][世界]路人甲:少侠好[-]\n")));

            player.Run("send " + Anchor + " Chat_Button_Event");
            Assert.True(PlayerSession.Active(Chat + "/ChatChoosePane(Clone)"));
            player.Run("send " + Anchor + " Chat_ChooseButton_Event 2");
            Assert.Equal("门  派", PlayerSession.Label(Chat + "/Interface/ChooseButton/Label"));
            // Switching to channel 2 redraws the shape with the sect channel's lines, whose newest
            // is the sect line from the script.
            Assert.Equal("[32b432][门派]掌门:明日午时议事[-]", Lines(Shape)[Lines(Shape).Length - 1]);
            player.Run("type " + Chat + "/Interface/Input 弟子领命");
            player.Run("send " + Anchor + " Chat_Send_Event");
            // The line sent on the sect channel comes back with the sect's colour and tag.
            Assert.True(player.Until(() => Lines(Shape)[Lines(Shape).Length - 1] == "[32b432][门派]少侠:弟子领命[-]"));
        }
    }

    [Fact]
    public void FriendsListTheFriendsAndTheBlacklistChatWithAFriendAndTakeAStrangersRequest()
    {
        const string Friends = Anchor + "/FriendPanel(Clone)", Contact = Friends + "/ContactInterface";
        const string Rows = Contact + "/ContactInterfacefriendList", Requests = Friends + "/FriendList/FriendListPanel";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_FriendBt_Event");
            // Two rows give four labels, because each row has two active labels.
            Assert.True(player.Until(() => Children(Rows) == 2));
            // Online friends first; an offline one greyed.
            Assert.Equal(new[] { "路人甲", "刀客", "[969696]老王", "[969696]棍客" }, Lines(Rows));
            Assert.Equal("[-]好友上限: [ffe600]2/50", PlayerSession.Label(Contact + "/ButtleEvent/Friend/Des"));
            player.Run("send " + Anchor + " Click_BlackList_Event");
            // IndexOf returning 0 means the blacklist's first label is now the first label in the
            // list, so the redraw is done.
            Assert.True(player.Until(() => System.Array.IndexOf(Lines(Rows), "恶人甲") == 0));
            Assert.Equal("黑名单上限: [ffe600]2/20", PlayerSession.Label(Contact + "/ButtleEvent/Black/Des"));

            player.Run("send " + Anchor + " Click_FriendList_Event");
            // Index 0 is the first row, whose details fill the role-info panel at once.
            player.Run("send " + Anchor + " Click_HaoyouLeftInfoList_Event 0");
            Assert.Equal("路人甲", PlayerSession.Label(Contact + "/ContactInterfaceRoleInfo/info/name"));
            Assert.Equal("15", PlayerSession.Label(Contact + "/ContactInterfaceRoleInfo/info/LevelValue"));
            player.Run("send " + Anchor + " FriendStranger_Send_Event");
            // An empty input is refused on the client, so the tip is read straight after the send.
            Assert.Equal("发送的内容不能为空！", PlayerSession.FloatingTip());
            player.Run("type " + Contact + "/ContactInterfaceInput 你好");
            player.Run("send " + Anchor + " FriendStranger_Send_Event");
            // The conversation label keeps both the sent line and the friend's reply, each under a
            // coloured name line.
            Assert.True(player.Until(() => PlayerSession.Label(Contact + "/Panel/ContactInterfacePromptLabel")
                == "[ffe600]少侠:[-]\n你好\n[ffe600]路人甲:[-]\n少侠好久不见\n"));

            player.Run("send " + Anchor + " RandomFriend_Event");
            Assert.True(player.Until(() => Children(Friends + "/AddFriendList/FriendListPanel") == 2));
            Assert.Equal(new[] { "11", "李四", "13", "王五" }, Lines(Friends + "/AddFriendList/FriendListPanel"));
            player.Run("send " + Anchor + " Click_RandomAddFriend_Event 0");
            Assert.True(player.Until(() => Children(Requests) == 2));
            // Each request row shows a level label, with a level suffix, above a name label.
            Assert.Equal(new[] { "18[ffffff]级", "小师妹", "9[ffffff]级", "赵六" }, Lines(Requests));
            // Accepting takes the requester's role id, not a row index.
            player.Run("send " + Anchor + " Click_OkAddFriend_Event 1004");
            player.Frames(1);
            // The accepted request is gone after a single frame, leaving only the other one.
            Assert.Equal(new[] { "9[ffffff]级", "赵六" }, Lines(Requests));
            // The list asked again (the window opened anew) holds her.
            player.Run("send " + Anchor + " Main_FriendBt_Event");
            // A fixed thirty frames are let pass instead of polling, and the new friend is then
            // looked for anywhere in the list.
            player.Frames(30);
            Assert.Contains("小师妹", Lines(Rows));
        }
    }

    [Fact]
    public void FriendsRefreshDeleteOneBlacklistAnotherTakeOneOutAndEmptyTheBlacklist()
    {
        const string Contact = Anchor + "/FriendPanel(Clone)/ContactInterface", Rows = Contact + "/ContactInterfacefriendList";
        const string Tip = Anchor + "/ChooseTipPanel(Clone)/ChooseTipPanel_Label";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " Main_FriendBt_Event");
            Assert.True(player.Until(() => Children(Rows) == 2));
            // A refresh reads the list again: 老王 has come online.
            player.Run("send " + Anchor + " RefreshHaoYou_Request");
            // Index 2 is the second row's first label. It loses its grey prefix once the refreshed
            // list shows the friend online.
            Assert.True(player.Until(() => Lines(Rows)[2] == "老王"));
            player.Run("send " + Anchor + " Click_HaoyouLeftInfoList_Event 1");
            Assert.Equal("21", PlayerSession.Label(Contact + "/ContactInterfaceRoleInfo/info/LevelValue"));
            Assert.Equal("老王", PlayerSession.Label(Contact + "/ContactInterfaceRoleInfo/info/name"));
            player.Run("send " + Anchor + " DeleteBlack_Event");
            // Deleting first opens a confirm window, and nothing changes until ChooseTipWindow_Yes
            // is sent.
            Assert.Equal("是否要将好友删除！", PlayerSession.Label(Tip));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            Assert.True(player.Until(() => Children(Rows) == 1));
            Assert.Equal(new[] { "路人甲", "刀客" }, Lines(Rows));
            // The friend count in the limit label drops from 2/50 to 1/50 with the deletion.
            Assert.Equal("[-]好友上限: [ffe600]1/50", PlayerSession.Label(Contact + "/ButtleEvent/Friend/Des"));

            player.Run("send " + Anchor + " Click_HaoyouLeftInfoList_Event 0");
            player.Run("send " + Anchor + " IntoBlack_Event");
            Assert.Equal("是否要将好友拉黑！", PlayerSession.Label(Tip));
            player.Run("send " + Anchor + " ChooseTipWindow_Yes");
            // Blacklisting the last friend empties the friend list and leaves the count at 0/50.
            Assert.True(player.Until(() => Children(Rows) == 0));
            Assert.Equal("[-]好友上限: [ffe600]0/50", PlayerSession.Label(Contact + "/ButtleEvent/Friend/Des"));
            player.Run("send " + Anchor + " Click_BlackList_Event");
            Assert.True(player.Until(() => Children(Rows) == 3));
            // The blacklisted friend appears among the blacklist rows, so it now has three rows
            // and six labels.
            Assert.Equal(new[] { "路人甲", "刀客", "恶人甲", "剑士", "[969696]恶人乙", "[969696]侠客" }, Lines(Rows));

            player.Run("send " + Anchor + " Click_HaoyouLeftInfoList_Event 1");
            player.Run("send " + Anchor + " RemoveBlack_Event");
            // Removing row 1 leaves two rows, and the count in the limit label drops to 2/20.
            Assert.True(player.Until(() => Children(Rows) == 2));
            Assert.Equal(new[] { "路人甲", "刀客", "[969696]恶人乙", "[969696]侠客" }, Lines(Rows));
            Assert.Equal("黑名单上限: [ffe600]2/20", PlayerSession.Label(Contact + "/ButtleEvent/Black/Des"));
            player.Run("send " + Anchor + " AllOutBlackList_Request");
            // Emptying the blacklist removes every row at once and leaves the count at 0/20.
            Assert.True(player.Until(() => Children(Rows) == 0));
            Assert.Equal("黑名单上限: [ffe600]0/20", PlayerSession.Label(Contact + "/ButtleEvent/Black/Des"));
        }
    }

    [Fact]
    public void RankingsOpenFromLevelTwentyAndShowTheSectAndLadderTabsTheRolesOwnRowAndAnothersRole()
    {
        const string Rank = Anchor + "/RankListPanel(Clone)";
        using (PlayerSession player = PlayerSession.InGame())
        {
            // The shipped role is level 12.
            player.Run("send " + Anchor + " RankList_Beg_Event");
            // Level 12 is below the opening level of 20, so the client refuses with a tip and
            // builds no window.
            Assert.Equal("排行榜20级开放", PlayerSession.FloatingTip());
            Assert.False(PlayerSession.Active(Rank));
        }
        // (Two ranking types each showing their own rows is RequestTests' test.)
        string replies = PlayerSession.ShippedReplies().Replace("short 12                # level", "short 36                # level");
        using (PlayerSession player = PlayerSession.InGame(replies))
        {
            player.Run("send " + Anchor + " RankList_Beg_Event");
            player.Run("send " + Anchor + " Sword_Beg_Event 0");
            // Rows are named after a role id, as in SwordList2002, so the role's own row is the
            // one ending in its id.
            Assert.True(player.Until(() => Children(Rank + "/SwordPanel/SwordListPanel") == 2));
            Assert.Equal("2", PlayerSession.Label(Rank + "/SwordPanel/MyRankValue"));
            // The role's own row offers no look at itself.
            Assert.False(PlayerSession.Active(Rank + "/SwordPanel/SwordListPanel/SwordList1/lookBtn"));
            Assert.True(PlayerSession.Active(Rank + "/SwordPanel/SwordListPanel/SwordList2002/lookBtn"));
            // A row's look: the row is marked and 刀王's role view opens on his level, equipment and 气血.
            player.Run("send " + Anchor + " showPlayerDetail 2002");
            // The selection mark appears at once, while the role view is polled because it waits
            // for the server's answer.
            Assert.True(PlayerSession.Active(Rank + "/SwordPanel/SwordListPanel/SwordList2002/selectBg"));
            const string Role = Anchor + "/RolePanel(Clone)/RoleItem";
            Assert.True(player.Until(() => PlayerSession.Active(Role + "/RoleAction/RoleLevel")));
            Assert.Equal("Lv.55", PlayerSession.Label(Role + "/RoleAction/RoleLevel"));
            Assert.Equal("item_2001", PlayerSession.Part<UISprite>(Role + "/RoleAction/EquipButton0/Background").spriteName);
            // Only the end of the label is compared, so the attribute name before the value is not
            // fixed here.
            Assert.EndsWith(": [ffe600]900[-]", PlayerSession.Label(Role + "/RoleProperty/ValuePanel/Label5"));

            // One sect answer fills both sect tabs; a role in no sect has no rank there.
            player.Run("send " + Anchor + " School_Battle_Event 0");
            // The role is in no sect here, so its own rank label reads 无门派.
            Assert.True(player.Until(() => Children(Rank + "/SchoolBattlePanel/SchoolBattlePanelList") == 2));
            Assert.Equal("无门派", PlayerSession.Label(Rank + "/SchoolBattlePanel/MyRankValue"));
            // Members against the room the sect's hall gives at its level (schoolBuilding).
            Assert.Equal(new[] { "[ffe600]1[-]", "[ffe600]青城派[-]", "[ffe600]28/30[-]", "[ffe600]150000[-]",
                "[ffe600]2[-]", "[ffe600]峨眉派[-]", "[ffe600]20/25[-]", "[ffe600]90000[-]" }, Lines(Rank + "/SchoolBattlePanel/SchoolBattlePanelList"));
            player.Run("send " + Anchor + " School_All_Event 0");
            // The all-sects tab is read without waiting because it is filled from the same answer.
            Assert.Equal("[ffe600]静心[-]", PlayerSession.Label(Rank + "/SchoolAllPanel/SchoolAllPanelList/allList峨眉派/master"));

            player.Run("send " + Anchor + " Tianti_Rank_Event 0");
            Assert.True(player.Until(() => Children(Rank + "/TiantiPanel/TiantiListPanel") == 2));
            // The win rate is printed with one decimal and a percent sign.
            Assert.Equal("[ffe600]75.0%[-]", PlayerSession.Label(Rank + "/TiantiPanel/TiantiListPanel/TiantiList2002/winRate"));
            Assert.Equal("未进榜", PlayerSession.Label(Rank + "/TiantiPanel/MyRankValue"));
            // The role is not ranked on the ladder, yet its item count still shows.
            Assert.Equal("1200", PlayerSession.Label(Rank + "/TiantiPanel/ItemsValue"));
        }
    }

    [Fact]
    public void AchievementsListTheReachedOnesAndATitleIsWornAndTheTitleTrackGoesUpALevelButNotPastItsLast()
    {
        const string Window = Anchor + "/AchievePanel(Clone)", Titles = Window + "/TitlePanel/LeftPanel";
        const string Levelup = Window + "/TitlePanel/ActionPanel/LevelupPanel";
        using (PlayerSession player = PlayerSession.InGame())
        {
            player.Run("send " + Anchor + " OpenAchieveWindow 0");
            // The two title rows are waited on as the sign that the achievement answer has been
            // applied.
            Assert.True(player.Until(() => Children(Titles) == 2));
            // The first kind (成长) open on its first part (等级): one of its two reached.
            Assert.Equal("(1/2)", PlayerSession.Label(Window + "/AchieveMoveLeft/AchieveSub0/LabelNum"));
            // Each achievement's finished mark is a child sprite, active only for those reached.
            Assert.True(PlayerSession.Active(Window + "/AchieveMoveRight/AchieveItem101/SpFinish"));
            Assert.False(PlayerSession.Active(Window + "/AchieveMoveRight/AchieveItem102/SpFinish"));
            Assert.Equal(new[] { "江湖新秀", "初出茅庐" }, new[] { PlayerSession.Label(Titles + "/TitleItem0/Label"), PlayerSession.Label(Titles + "/TitleItem1/Label") });
            Assert.Equal("100", PlayerSession.Label(Levelup + "/LabelCost"));
            Assert.Equal("生命[ffe600]+10[-]", PlayerSession.Label(Levelup + "/Label1"));
            // The track names each of its twenty levels, one character a line.
            const string Track = Window + "/TitlePanel/TitlePanelFrames/";
            // Each title name is split one character a line, with a line break after the last
            // character too.
            Assert.Equal("江\n湖\n豪\n客\n", PlayerSession.Label(Track + "Frame0/Title4/LabelName"));
            Assert.Equal("天\n下\n无\n双\n", PlayerSession.Label(Track + "Frame1/Title19/LabelName"));

            player.Run("send " + Anchor + " Achive_TitleBtn_Event 0");
            player.Run("send " + Anchor + " Achive_Title_Event 21001");
            player.Run("send " + Anchor + " Achive_EquipTitle_Event 0");
            // The worn title is checked in the role data, and the tip and mark shown in the UI are
            // checked after it.
            Assert.True(player.Until(() => MainScript.m_GameSocket.m_roleMessage.m_roleInfoNode.nTitleID == 21001));
            Assert.Equal("装备称号成功", PlayerSession.FloatingTip());
            Assert.True(PlayerSession.Active(Titles + "/TitleItem1/SpEquiped"));
            // The title worn cannot be worn again: its button is off.
            Assert.False(PlayerSession.Part<BoxCollider>(Titles + "/TitleItem1/Equip").enabled);

            player.Run("send " + Anchor + " Achive_LevelupTitle_Event 0");
            Assert.True(player.Until(() => PlayerSession.Label(Titles + "/TitleItem0/Label") == "江湖好手"));
            // The level-up raises the shown cost from 100 to 200 and the life bonus from +10 to
            // +20.
            Assert.Equal("200", PlayerSession.Label(Levelup + "/LabelCost"));
            Assert.Equal("生命[ffe600]+20[-]", PlayerSession.Label(Levelup + "/Label1"));
        }
        // On the track's last title (11020) the button says so, and a level-up is refused with the code's tip.
        using (PlayerSession player = PlayerSession.InGame(PlayerSession.ShippedReplies().Replace("int 11001", "int 11020")))
        {
            player.Run("send " + Anchor + " OpenAchieveWindow 0");
            Assert.True(player.Until(() => Children(Titles) == 2));
            Assert.Equal("武林至尊", PlayerSession.Label(Titles + "/TitleItem0/Label"));
            Assert.Equal("已满级", PlayerSession.Label(Levelup + "/LevelupBtn/Label"));
            player.Run("send " + Anchor + " Achive_LevelupTitle_Event 0");
            // The refusal at the top title comes back as a floating tip, and the title label stays
            // the same.
            Assert.Equal("称号已升至最高级", PlayerSession.FloatingTip());
        }
    }
}
