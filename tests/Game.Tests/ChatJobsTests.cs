using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Chat, friends, ranking and mail, through the Player's scene and the server stand-in. The other player is a second
// InterClient on the same server. InterClientEvent's events are static, so what that client raises reaches the
// scene's queues too: what it raises while it signs in and enters is dropped; later, only its lines are checked.
[Collection("InterClientEvent")]
public class ChatJobsTests : PlayerScene
{
    private const string Hero = "甲";
    private const string Other = "乙";
    private const string ChatPanel = "UI/_ChatMessage/ChattingPanel(Clone)";
    private const string Ranking = "UI/_BGController/RankingPanel(Clone)";
    private const string Friends = "UI/_BGController/FriendsPanel(Clone)";
    private const string Email = "UI/_BGController/EmailPanel(Clone)";
    private const string LeftTop = "Main Camera/_LeftTopController";

    /// <summary>
    /// Both characters exist before any test signs in. The other's job, 101, is the one the
    /// ranking's FS tab lists; the hero's job is not.
    /// </summary>
    public ChatJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", Hero, 100, 200);
        mHost.World.CreateCharacter("other", Other, 101, 201);
    }

    [Fact]
    public void An_empty_line_or_one_below_level_20_reaches_no_one_a_private_line_to_someone_offline_is_not_acknowledged_and_at_level_20_a_world_line_reaches_the_other_player_and_his_private_answer_shows_in_the_panel_and_the_log()
    {
        ChatWithOther(1);
        // null types nothing, so the line sent is empty and only the panel's warning answers.
        SayOnWorld(null);
        Assert.Contains("Warning  UILabel: \"请输入任意文字！！\"", Commands.Show(ChatPanel + "/Warning"));
        // Each refusal's reason shows in the open panel.
        SayOnWorld("世界你好");
        Until(ChatPanel + "/uiMessagePanel", "[系统] 等级达到20级才能在世界频道发言");
        Global.mInterClient.PrivateChat("丙", "在吗", int.MaxValue);
        Until(ChatPanel + "/uiMessagePanel", "[系统] 丙 不在线");
        Global.mInterClient.NormalChat(":附近的人好", int.MaxValue);

        // The normal line, sent after both, arrives and its acknowledgement shows: the two before it were refused.
        Wait(() => Lines(mOther).Count > 0);
        // There is exactly one line: the level-1 world line and the private line to 丙 never
        // reached him.
        Assert.Equal(new[] { "[普通][甲]:附近的人好" }, Lines(mOther));
        string panel = Until(ChatPanel + "/uiMessagePanel", "附近的人好");
        Assert.DoesNotContain("[世界]", panel);
        Assert.DoesNotContain("在吗", panel);

        // At level 20 the world line goes out.
        mHost.World.SetLevel(Hero, GameConnection.WORLD_CHAT_LEVEL);
        Until(() => Global.mInterClient.mMainCharacter.mLevel == GameConnection.WORLD_CHAT_LEVEL);
        Until(LeftTop + "/Level", "\"" + GameConnection.WORLD_CHAT_LEVEL + "\"");
        SayOnWorld("世界你好");
        Until(ChatPanel + "/uiMessagePanel", "[世界] [ 甲 ]  : 世界你好");
        Wait(() => Lines(mOther).Contains("[世界][甲]:世界你好"));

        // The answer arrives with the panel closed: the main-screen log shows it, then the panel's history.
        Do("send " + ChatPanel + " CloseButton_Click");
        Until(() => !Shown(ChatPanel));
        // The line carries a link to the sword in the other's bag (position 4): the hero opens its tip.
        mOther.PrivateChat(Hero, "你好，我是乙##4,木剑##", 4);
        Until("UI/_ChatMessage/MessPanel", "[私聊] [ 乙 ] 对你说: 你好，我是乙木剑");
        OpenChat();
        Until(ChatPanel + "/uiMessagePanel", "[私聊] [ 乙 ] 对你说: 你好，我是乙木剑");
        // LineWith finds the panel line holding that text; Link1 is the link under it.
        Do("send " + ChatPanel + " onLinkClicked " + LineWith("你好，我是乙木剑") + "/Link1");
        Until("UI/itemTipPanel/Label_Tip", "木剑(绑)");
    }

    [Fact]
    public void The_ranking_lists_the_characters_by_level_its_job_tab_only_that_job_and_a_row_leads_to_private_chat()
    {
        // Levels 40, 30 and 15 rank 丙 first, 甲 second and 乙 third. On the FS tab only 乙 (job 101)
        // remains, at row 1.
        mHost.World.CreateCharacter("third", "丙", 100, 200);
        mHost.World.SetLevel("丙", 40);
        mHost.World.SetLevel(Other, 15);
        mHost.World.SetLevel(Hero, 29);
        EnterWorld();
        // Below level 30 the button only tells the level it needs; at 30 it opens the ranking.
        const string refused = "达到30级即可开启排行榜功能";
        Do("send UI/mShortcutBar/Items/RankingButton OnClick");
        Until(Alert, refused);
        // The refused tap creates no ranking panel.
        Assert.Null(mUI.rankingPanel);
        mHost.World.SetLevel(Hero, 30);
        // The button is tapped again only once the client has level 30.
        Until(() => Global.mInterClient.mMainCharacter.mLevel == 30);
        Do("send UI/mShortcutBar/Items/RankingButton OnClick");

        Until(Ranking + "/rankItem/3_乙", "label4  UILabel: \"15\"");
        Assert.Contains("label4  UILabel: \"40\"", Commands.Show(Ranking + "/rankItem/1_丙"));
        Assert.Contains("label4  UILabel: \"30\"", Commands.Show(Ranking + "/rankItem/2_甲"));
        Do("send " + Ranking + " FS_Click");
        Until(Ranking + "/rankItem/1_乙", "法师");
        Until(() => !Commands.Show(Ranking + "/rankItem").Contains("丙"));
        // There is no row 2 either, since the hero's job is not on that tab.
        Assert.DoesNotContain("2_", Commands.Show(Ranking + "/rankItem"));

        // A row's private chat: the chat panel, addressed to him.
        Do("send " + Ranking + "/rankItem/1_乙 OnClick");
        Do("send " + Ranking + " PrivateChat");
        Until(ChatPanel + "/input", "\"/乙 \"");
    }

    [Fact]
    public void A_friend_added_from_the_ranking_moves_to_the_black_list_and_oneself_a_name_no_one_has_or_a_stranger_is_no_change()
    {
        mHost.World.SetLevel(Hero, 30);
        EnterWorld();
        // Each refusal's reason shows on the main screen, one after another.
        Global.mInterClient.FriendChange(Hero, 100);
        Until(Alert, "没有这个角色：甲");
        Global.mInterClient.FriendChange("无名", 100);
        Until(Alert, "没有这个角色：无名");
        Global.mInterClient.FriendChange(Other, -1);
        Until(Alert, "不能这样改变关系：乙");
        Do("send UI/mShortcutBar/Items/RankingButton OnClick");
        // 乙 was never levelled, so he ranks below the hero's 30, at row 2.
        Until(Ranking + "/rankItem", "2_乙");
        Do("send " + Ranking + "/rankItem/2_乙 OnClick");
        Do("send " + Ranking + " AddFriend");
        Do("send " + Ranking + " CloseRank");
        Do("send UI/mShortcutBar/Items/FriendsButton OnClick");
        Until(Friends + "/friendsItem", "1/乙");          // 不在线
        // The add, sent after the refused ones, is the only change.
        Assert.Equal(new object[] { Other }, Global.mInterClient.mMainCharacter.mFriends.Keys);
        Assert.Equal(new[] { Other }, mHost.World.Find(Hero).Friends.Keys);

        Do("send " + Friends + "/friendsItem/1/乙 OnClick");
        Do("send " + Friends + " DragToBlackListButton_Click");
        Until(() => !Commands.Show(Friends + "/friendsItem").Contains("乙"));
        Do("send " + Friends + " BlackList_Click");
        Until(Friends + "/friendsItem", "1/乙");
        // After the move both client and server hold 20 for him, and the list shows him only under
        // BlackList.
        Assert.Equal(20, (int)((Dictionary<object, object>)Global.mInterClient.mMainCharacter.mFriends[Other])["title"]);
        Assert.Equal(20, mHost.World.Find(Hero).Friends[Other]);
    }

    [Fact]
    public void The_welcome_mail_is_counted_read_not_taken_into_a_full_bag_then_taken_once_into_the_bag_and_a_new_one_adds_to_the_open_panel_untouched()
    {
        EnterWorld();
        Character hero = mHost.World.Find(Hero);
        // The count is taken before the mail's item, since the hero may already hold that type.
        int before = mHost.World.CountItem(hero, GameWorld.WELCOME_ITEM[0]);
        // The welcome mail alone counts 1 before the panel opens.
        Until(LeftTop + "/mEmailNumLab", "\"1\"");
        OpenMail();
        Until(Email + "/EmailGrid/1", "欢迎来到玛法大陆");

        // A mail sent while the panel is open: it lists it and the count goes up.
        Mail second = mHost.World.SendMail(hero, "奖励", "背包放不下的奖励", 10042, 3, 0);
        Until(Email + "/EmailGrid/2", "奖励");
        Until(LeftTop + "/mEmailNumLab", "\"2\"");

        Do("send " + Email + " Email_Click " + Email + "/EmailGrid/1");
        Until(Email + "/Label_Items", "金创药(中) x5");
        // Opening the mail marks it read.
        Assert.Contains("State  UISprite: yidu", Commands.Show(Email + "/EmailGrid/1"));

        // The bag full: the server's refusal shows on the main screen and nothing was taken.
        while (mHost.World.GiveItem(hero, 20001, 1, 0))
        {
        }
        Do("send " + Email + " Lingqu_Click");
        Until(Alert, "背包空间不足");
        // State 1 means read but not taken.
        Assert.Equal(1, mHost.World.FindMail(hero, 1).State);
        Assert.Equal(before, mHost.World.CountItem(hero, GameWorld.WELCOME_ITEM[0]));
        Assert.Contains("金创药(中) x5", Commands.Show(Email + "/Label_Items"));

        // Room again: taken once; the second time nothing more comes.
        GameServer.Item sword = hero.Items.Values.Last(i => i.TypeId == 20001 && i.Position >= 0 && i.Position < Character.BAG_SIZE);
        mHost.World.TakeItem(hero, sword.Position, 1);
        Do("send " + Email + " Lingqu_Click");
        Until(() => Commands.Show(Email + "/Label_Items").Contains("UILabel: \"\""));
        // WELCOME_ITEM holds the type at [0], the count at [1] and the flags at [2].
        Assert.Equal(before + GameWorld.WELCOME_ITEM[1], mHost.World.CountItem(hero, GameWorld.WELCOME_ITEM[0]));
        // State 2 means taken.
        Assert.Equal(2, mHost.World.FindMail(hero, 1).State);
        Until(() => BagHolds(GameWorld.WELCOME_ITEM[0], GameWorld.WELCOME_ITEM[2]));
        // Taking a second time returns 101 and gives no item.
        Assert.Equal(101, mHost.World.TakeMailItems(hero, mHost.World.FindMail(hero, 1)));
        Assert.Equal(before + GameWorld.WELCOME_ITEM[1], mHost.World.CountItem(hero, GameWorld.WELCOME_ITEM[0]));
        // The second mail, never opened, stays at 0.
        Assert.Equal(0, second.State);
    }

    private void OpenMail()
    {
        Do("send " + LeftTop + " OpenEmail");
        Until(() => Shown(Email + "/EmailGrid"));
    }

    // The client's bag holds an item of that type with those flags.
    private static bool BagHolds(int typeId, int flags)
    {
        foreach (object o in Global.mInterClient.mMainCharacter.mItems.Values)
        {
            InterItem item = (InterItem)o;
            if (item.mTypeID == typeId && item.mItemFlags == flags)
            {
                return true;
            }
        }
        return false;
    }

    // The chat lines a client got: channel, name, text.
    private static List<string> Lines(InterClient client)
    {
        List<string> lines = new List<string>();
        // This loops over a copy, so a line arriving during the loop can't break the enumeration.
        foreach (object o in client.mChatHistroy.ToArray())
        {
            Dictionary<object, object> line = (Dictionary<object, object>)o;
            // For example, "[普通]" + "甲" + ":附近的人好" makes "[普通][甲]:附近的人好".
            lines.Add((string)line["type"] + line["name"] + line["msg"]);
        }
        return lines;
    }

    // The hero at that level and the other player in the world; the hero's chat panel open.
    private void ChatWithOther(int level)
    {
        mHost.World.SetLevel(Hero, level);
        EnterWorld();
        mOther = OtherEnters(Other);
        OpenChat();
    }

    // Types the text (none: an empty line) on the world channel and sends it.
    private static void SayOnWorld(string text)
    {
        Do("send " + ChatPanel + " SelectWorldButton_Click");
        // null leaves the input as it is.
        if (text != null)
        {
            Do("type " + ChatPanel + "/input " + text);
        }
        Do("send " + ChatPanel + " SendMesButton_Click");
    }

    // The chat panel's line showing that text.
    private static string LineWith(string text)
    {
        int n = 0;
        foreach (string line in Commands.Show(ChatPanel + "/uiMessagePanel").Split('\n'))
        {
            // n counts only changePref(Clone) lines, starting from 1, so "#n" names the n-th of
            // them. The method returns null when no line holds the text.
            if (line.Trim().StartsWith("changePref(Clone)"))
            {
                n++;
                if (line.Contains(text))
                {
                    return ChatPanel + "/uiMessagePanel/changePref(Clone)#" + n;
                }
            }
        }
        return null;
    }

    private void OpenChat()
    {
        Do("send UI/mShortcutBar/Items/ChatButton OnClick");
        Until(() => Shown(ChatPanel + "/Top"));
    }
}
