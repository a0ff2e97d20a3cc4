using System;
using System.Collections;
using System.Threading;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// With another player, through the Player's scene and the server stand-in: the guild, the team and the trade. The
// other player is a second InterClient on the same server. InterClientEvent's events are static, so what that client
// raises while it signs in and enters (connect, enter game, map) would reach the scene's queues: it enters before the
// scene does, without frames, and those queued events are dropped; what it raises later (guild, team and trade
// answers) only makes the scene's panels read the scene's own state again, except an invitation into a team that he
// gets: it opens the scene's invite panel too (the hero's own invitation is taken before the hero invites him).
[Collection("InterClientEvent")]
public class SocialJobsTests : PlayerScene
{
    private const string Hero = "甲";
    private const string Other = "乙";
    private const string GuildPanel = "UI/_BGController/GuildPanel(Clone)";

    public SocialJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", Hero, 100, 200);
        mHost.World.CreateCharacter("other", Other, 101, 201);
    }

    [Fact]
    public void The_guild_panel_stays_shut_below_level_ten_then_a_guild_is_created_joined_after_approval_given_a_notice_and_a_donation_handed_over_and_left_and_a_guild_with_an_empty_or_taken_name_is_not_created()
    {
        mHost.World.SetLevel(Other, 12);
        // He enters before the scene does, so the events his sign-in raises are queued without
        // frames and dropped, as the file's opening says.
        mOther = OtherEnters(Other);
        EnterWorld();
        // The button tells him the level it needs instead of loading the panel.
        Do("send UI/mShortcutBar/Items/GuildButton OnClick");
        Until("UI/_ChatMessage/html", "达到10级即可开启公会功能");
        Assert.Null(mUI.guildPanel);
        mHost.World.SetLevel(Hero, 12);
        // The button is sent again only once the client has the new level. Sent earlier, it would
        // still refuse.
        Until(() => Global.mInterClient.mMainCharacter.mLevel == 12);

        Do("send UI/mShortcutBar/Items/GuildButton OnClick");
        Until(() => mUI.guildPanel != null);
        Do("send " + GuildPanel + " CreatGuild_Click");
        Do("type " + GuildPanel + "/MyPanel/5_creatguild(Clone)/NameInput 天下");
        Do("send " + GuildPanel + "/MyPanel/5_creatguild(Clone) Sure");
        Until(GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildName", "天下");
        string guild = Global.mInterClient.mMainCharacter.mGuildName;
        // The server puts the area before the name, so the full name is kept here for the calls
        // that follow.
        Assert.Equal("【" + DisplayMap.mGameArea + "区】天下", guild);

        mOther.JoinGuild(guild, 0);
        // The request list is opened only after the server has recorded his request. Opened
        // earlier, the list could come back without him.
        Until(() => mOther.mMainCharacter.mGuildTitle == 101);
        Do("send " + GuildPanel + " ReqList_Click");
        Until(GuildPanel + "/MyPanel/3_reqlist(Clone)/ReqList", Other);
        // The row is selected first, because the approve acts on the selected one.
        Do("send " + GuildPanel + "/MyPanel/3_reqlist(Clone) ReqOperate " + Other);
        Do("send " + GuildPanel + "/MyPanel/3_reqlist(Clone) tongguo");
        Until(() => mOther.mMainCharacter.mGuildTitle == 102 && mOther.mMainCharacter.mGuildName == guild);
        Do("send " + GuildPanel + " MemberList_Click");
        string members = Until(GuildPanel + "/MyPanel/2_member(Clone)/MemberList", Other);
        Assert.Contains("MEMBERNAME  UILabel: \"" + Hero + "\"", members);
        Assert.Contains("MEMBERZHIWEI  UILabel: \"会员\"", members);

        Do("send " + GuildPanel + " MyGuild_Click");
        // The 2 counts the hero and him, now a member.
        Until(GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildNumb", "2/40");
        Do("type " + GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildNoticeInput 今晚攻城");
        Do("send " + GuildPanel + "/MyPanel/1_myguild(Clone) SaveNote");
        // My guild again: the notice comes from the server; then the other member asks for it too.
        Do("send " + GuildPanel + " GuildList_Click");
        Do("send " + GuildPanel + " MyGuild_Click");
        Until(() => Global.mInterClient.mGuildList[guild].mNotice == "今晚攻城");
        Until(GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildNoticeInput", "今晚攻城");
        mOther.GetGuildInfo(guild, 0);
        Until(() => mOther.mGuildList.ContainsKey(guild) && mOther.mGuildList[guild].mNotice == "今晚攻城");

        Do("send " + GuildPanel + "/MyPanel/1_myguild(Clone) GiveGold");
        Until(GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildProsperity", GameWorld.DONATE_GOLD.ToString());
        Until(() => Global.mInterClient.mMainCharacter.mGameMoney == GameWorld.START_MONEY - GameWorld.DONATE_GOLD);
        // The same amount shows as prosperity on the guild and as contribution on the hero, and it
        // is taken from his money.
        Assert.Contains(GameWorld.DONATE_GOLD.ToString(), Commands.Show(GuildPanel + "/MyPanel/1_myguild(Clone)/mGuildContribution"));

        // The hero hands the guild over to the other and leaves it: its name is taken, he is in no guild.
        Global.mInterClient.ChangeGuildMemberTitle(guild, Other, 1000);
        Until(() => mOther.mMainCharacter.mGuildTitle == 1000);
        Global.mInterClient.LeaveGuild();
        Until(() => Global.mInterClient.mMainCharacter.mGuildName == "");
        Do("send " + GuildPanel + " GuildList_Click");
        Until(GuildPanel + "/MyPanel/4_guildlist(Clone)/GuildListItem", "GUILDHUIZHANG  UILabel: \"" + Other + "\"");
        // The empty name and the taken name are each tried and must each leave the hero in no
        // guild.
        foreach (string name in new[] { "", "天下" })
        {
            Do("send " + GuildPanel + " CreatGuild_Click");
            Do("type " + GuildPanel + "/MyPanel/5_creatguild(Clone)/NameInput " + name);
            Do("send " + GuildPanel + "/MyPanel/5_creatguild(Clone) Sure");
            // The server has answered the create once it answers a later question on the same connection.
            Global.mInterClient.mGuildList.Remove(guild);
            Global.mInterClient.GetGuildInfo(guild, 0);
            Until(() => Global.mInterClient.mGuildList.ContainsKey(guild));
            Assert.Equal("", Global.mInterClient.mMainCharacter.mGuildName);
            Assert.Equal("", mHost.World.Find("c1w_tester", Hero).GuildName);
            Assert.True(Shown(GuildPanel + "/MyPanel/4_guildlist(Clone)"));
        }
    }

    [Fact]
    public void A_tap_on_the_other_hero_opens_his_panel_and_his_equipment()
    {
        mOther = OtherEnters(Other);
        EnterWorld();
        // The portrait panel is up from the start: the tap has landed once he is the hero's target (the map's others
        // are displayed one a frame, he after the map's monsters).
        Until(() => { Do("hero " + Other); return DisplayMap.mTarget.AttackTarget != null && Shown("UI/OplayerS/PortraitPanel"); });
        Assert.Contains(Other, Commands.Show("UI/OplayerS/Label_name"));
        Do("send UI/OplayerS CheckEquip");
        Until("UI/_BGController/OtherPlayerProperty(Clone)/Label_Name", Other);
        Character other = mHost.World.Find("other", Other);
        Until("UI/_BGController/OtherPlayerProperty(Clone)",
            "Label_Power  UILabel: \"" + (other.MaxHp + other.MaxMp + other.AttackMax * 10 + other.EquipAttr(mHost.World.ItemTable)[10]) + "\"");

        // At level 5 he is first on the level chart and the strongest: 等级第一 before his name (NAME_ADD), the 战神 title over him
        // (PLAYER_TITLE); the hero, first until then (the older of two at level 1), loses 等级第一 in both views.
        Func<string> heroTitle = () => DisplayMap.mTarget.headgearText.ContainsKey("title") ? DisplayMap.mTarget.headgearText["title"].GetComponent<UILabel>().text : "";
        // The hero has to be shown holding the title first, otherwise losing it could not be seen.
        Until(() => heroTitle().Contains("等级第一"));
        mHost.World.SetLevel(Other, 5);
        DisplayObjectPlayer him = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(other.Id);
        Until(() => him.headgearText.ContainsKey("title") && GameMsgReceive.ZhanShenTitle != null && GameMsgReceive.ZhanShenTitle.transform.parent == him.transform);
        Assert.Contains("等级第一", him.headgearText["title"].GetComponent<UILabel>().text);
        // Both views are checked: the scene's label and the name prefix that his client has for
        // the hero.
        Until(() => !heroTitle().Contains("等级第一") && mOther.mMap.mGhosts[mHost.World.Find("c1w_tester", Hero).Id.ToString()].mNamePre == "");
    }

    [Fact]
    public void A_team_is_formed_by_his_invitation_and_left_and_the_hero_as_leader_invites_him_from_his_panel_hands_the_lead_over_and_is_kicked_out()
    {
        mOther = OtherEnters(Other);
        EnterWorld();
        // His invitation: the hero agrees on the invite panel.
        Do("send UI/mShortcutBar/Items/TeamButton OnClick");
        // The team panel is opened before any team events, so that it reads the state again when
        // they come.
        Until(() => mUI.teamPanel != null);
        mOther.CreateGroup(0);
        // He needs a group of his own before he can invite into it.
        Until(() => mOther.mMainCharacter.mGroupID != 0);
        mOther.FastTeam(Hero);
        Until(() => mUI.teaminvitePanel != null);
        Assert.Contains("邀请你加入队伍", Commands.Show("UI/Windows/TeamInvitePanel(Clone)"));

        Do("send UI/Windows/TeamInvitePanel(Clone) AgreeJoinGroup");
        string team = Until("UI/_BGController/TeamPanel(Clone)/TeamItem", "NAME  UILabel: \"" + Hero + "\"");
        Assert.Contains("NAME  UILabel: \"" + Other + "\"", team);
        Assert.Equal(Other, Global.mInterClient.mMainCharacter.mGroupLeader);
        Until(() => mOther.mMainCharacter.mGroupMembers.Count == 2);

        // He, the leader, leaves as Leave_Team does (the lead handed over, then the leave): one row, the hero's.
        mOther.GroupSetLeader(Hero);
        mOther.LeaveGroup();
        Until(() => mOther.mMainCharacter.mGroupID == 0 && Global.mInterClient.mMainCharacter.mGroupMembers.Count == 1);
        Until(() => !(team = Commands.Show("UI/_BGController/TeamPanel(Clone)/TeamItem")).Contains(Other) && team.Contains(Hero));
        // Exactly one name row is left, so no stale row for him remains.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(team, "NAME  UILabel"));
        Do("send UI/_BGController/TeamPanel(Clone) Leave_Team");
        Until(() => Global.mInterClient.mMainCharacter.mGroupID == 0);
        Until(() => !Commands.Show("UI/_BGController/TeamPanel(Clone)/TeamItem").Contains("NAME"));

        // The hero forms a team and invites him from his portrait panel.
        Do("send UI/_BGController/TeamPanel(Clone) Creat_Team");
        Until(() => Global.mInterClient.mMainCharacter.mGroupID != 0);
        int group = Global.mInterClient.mMainCharacter.mGroupID;
        Global.mInterClient.FastTeam(Hero);             // 邀请自己：不收
        mOther.AgreeInviteGroup(Hero, group);           // 没有邀请：不收
        Until(() => { Do("hero " + Other); return DisplayMap.mTarget.AttackTarget != null && Shown("UI/OplayerS/PortraitPanel"); });
        Do("send UI/OplayerS Team");
        // He has an invite on the server but no team yet. The earlier agree, sent without an
        // invite, did not put him in one.
        Until(() => mOther.mMainCharacter.mGroupID == 0 && mHost.World.Find("other", Other).GroupInvite == group);
        mOther.AgreeInviteGroup(Hero, group);
        Until("UI/_BGController/TeamPanel(Clone)/TeamItem", "NAME  UILabel: \"" + Other + "\"");
        // The hero's invitation of himself left nothing on the server.
        Assert.Equal(0, mHost.World.Find("c1w_tester", Hero).GroupInvite);
        Assert.Equal(2, Global.mInterClient.mMainCharacter.mGroupMembers.Count);

        // The row is selected first, because Transfer_Captain acts on the selected member.
        Do("send UI/_BGController/TeamPanel(Clone)/TeamItem/" + Other + " OnClick");
        Do("send UI/_BGController/TeamPanel(Clone) Transfer_Captain");
        Until(() => Global.mInterClient.mMainCharacter.mGroupLeader == Other && mOther.mMainCharacter.mGroupLeader == Other);
        // He drops out and comes back: the team shows him offline (101 online, 100 not: GROUP_INFO_STATE), then online.
        mOther.DestroyTheEnd();
        Until(() => MemberState(Other, 100) && Commands.Show("UI/_BGController/TeamPanel(Clone)/TeamItem/" + Other).Contains("离线"));
        // A new client replaces the old one, and the server puts him back online in the same team.
        mOther = OtherEnters(Other);
        Until(() => MemberState(Other, 101));
        // He is the leader now, so the kick comes from him.
        mOther.GroupKickMember(Hero);
        Until(() => Global.mInterClient.mMainCharacter.mGroupID == 0 && mOther.mMainCharacter.mGroupMembers.Count == 1);
    }

    [Fact]
    public void A_bound_item_stays_out_of_a_trade_a_cancelled_trade_moves_nothing_and_a_done_one_moves_an_item_one_way_and_gold_the_other()
    {
        TradeOpened();
        PutItem(3);                                     // 鹿血，绑定的：界面不放
        Global.mInterClient.TradeAddItem(3, 10051);     // 服务器也不收
        PutItem(5);
        mOther.TradeAddGameMoney(500);
        // Both sides have seen the other's offer: the hero has the 500 gold and he has the one
        // item.
        Until(() => Global.mInterClient.mMainCharacter.mTradeDesGameMoney == 500 && mOther.mMainCharacter.mDesTradeItems.Count == 1);
        Assert.True(mOther.mMainCharacter.mDesTradeItems.ContainsKey(5));

        Do("send " + TradePanel + " CloseTransa");
        Until(() => mUI.TransactionPanel == null && mOther.mMainCharacter.mTradeTarget == "");
        Character hero = mHost.World.Find("c1w_tester", Hero);
        // Money and the one item 20002 are checked in a single compare. The cancel moved neither.
        Assert.Equal((GameWorld.START_MONEY, 1), (hero.GameMoney, mHost.World.CountItem(hero, 20002)));
        Assert.Equal(GameWorld.START_MONEY, mHost.World.Find("other", Other).GameMoney);

        // Again, and both submit.
        Invited();
        PutItem(5);
        mOther.TradeAddGameMoney(500);
        Until(() => Global.mInterClient.mMainCharacter.mTradeDesGameMoney == 500 && mOther.mMainCharacter.mDesTradeItems.Count == 1);
        Do("send " + TradePanel + " EnterTransa");
        mOther.TradeSubmit();
        // The trade is done once the panel has closed and the hero holds the 500 gold.
        Until(() => mUI.TransactionPanel == null && Global.mInterClient.mMainCharacter.mGameMoney == GameWorld.START_MONEY + 500);

        Assert.False(Global.mInterClient.mMainCharacter.mItems.ContainsKey(5));
        Until(() => mOther.mMainCharacter.mGameMoney == GameWorld.START_MONEY - 500);
        // The item at position 5 is the item 20002 that the hero had.
        Assert.Equal(2, mHost.World.CountItem(mHost.World.Find("other", Other), 20002));     // his own and the one he got
    }

    private const string TradePanel = "UI/_BGController/TransactionPanel(Clone)";

    // The other player invites the hero to trade; the hero accepts on the confirm panel: the trade panel opens.
    private void TradeOpened()
    {
        mOther = OtherEnters(Other);
        EnterWorld();
        Invited();
    }

    private void Invited()
    {
        mOther.TradeInvite(Hero);
        Until(() => Shown("UI/OplayerS/ConfirmPanel(Clone)"));
        Do("send UI/OplayerS EnterRequest");

        // Waiting for the item slot means PutItem can find it, not just that the panel is there.
        Until(() => mUI.TransactionPanel != null && Shown(TradePanel + "/EquipItemPanel/Item5"));
    }

    // The hero's team holds that member's state (Team.setStaData's "state").
    private static bool MemberState(string name, int state)
    {
        // A member with no state yet does not match. The casts throw if a value of another type is
        // sent.
        return Global.mInterClient.mMainCharacter.mGroupMembers.Exists(m => (string)m["name"] == name && m.ContainsKey("state") && (int)m["state"] == state);
    }

    // A tap on the bag item at that position, then the button that puts it in the trade.
    private static void PutItem(int position)
    {
        // The slot is tapped first, because PutToTransaction puts the shown item.
        Do("send " + TradePanel + " showPanel " + TradePanel + "/EquipItemPanel/Item" + position);
        Do("send " + TradePanel + " PutToTransaction");
    }
}
