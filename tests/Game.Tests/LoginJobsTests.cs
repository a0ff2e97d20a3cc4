using InterMsg;
using Player;
using Xunit;

// The jobs a user meets first, typed into the Player's scene against the server stand-in: the start (the SDK sign-in
// and the login panel), login, the login notice, server select, and creating, selecting, deleting and starting
// characters; then the refusals (empty name, refused login token, taken character name). All in one chain: the login
// panel's cases in order, then the characters' on the character list the login ends on.
[Collection("InterClientEvent")]
public class LoginJobsTests : PlayerScene
{
    /// <summary>
    /// The character-creation panel is made under the login object, so its path is built on Login.
    /// </summary>
    private const string Create = Login + "/CreateCharacter(Clone)";

    [Fact]
    public void Login_panel_shows_the_listed_server_and_the_notice_refuses_an_empty_name_and_a_refused_token_then_a_typed_name_logs_in_to_the_picked_server_where_characters_are_created_refused_a_taken_name_selected_deleted_and_started()
    {
        string shown = Commands.Show(Panel);
        // The SDK sign-in sets the login name before any name is typed; the same name typed later
        // is the account the characters belong to.
        Assert.Equal("c1w_tester", DisplayMap.mLoginName);
        Assert.Contains("mServer  UILabel: \"本机一服\"", shown);
        Assert.Contains("mNameInput  UILabel: \"\"", shown);
        Assert.Contains("mPasswordInput  UILabel: \"\"", shown);

        // The login notice shows and closes.
        Until(Login + "/mBullentinLab", "服务器替身已启动");
        Assert.True(Shown(Login + "/BullentinPanel"));
        Do("send " + Login + " ClickKnowButton");
        Assert.False(Shown(Login + "/BullentinPanel"));

        // An empty name is refused.
        Do("send " + Panel + " EnterGame");
        Assert.True(Shown(Panel + "/mTips"));

        // A name whose login token the web refuses: the verification failure, no character list.
        Do("type " + Panel + "/mNameInput stranger");
        Do("send " + Panel + " EnterGame");
        Until(Login + "/tipsText", "验证失败！");
        Assert.True(Shown(Login + "/mAuthenTips"));
        Assert.False(Shown(Select));

        // The picked server shows on the login panel made again (once it has the server list again).
        Until(Panel + "/mServer", "本机一服");
        const string servers = Login + "/SelectServer(Clone)";
        Do("send " + Panel + " ShowSelectServer");
        Until(servers + "/mServerButtonList", "二区");
        Until(servers + "/mServerList", "本机一服");
        // Frames run before the tab click, once both lists have shown their first entries.
        Do("wait 0.5");
        // "#2" picks the second of the same-named button clones, the second area.
        Do("send " + servers + " ClickButton " + servers + "/mServerButtonList/mServerButton(Clone)#2");
        Until(servers + "/mServerList", "本机二服");
        Do("send " + servers + " ChangeServer " + servers + "/mServerList/mServerName(Clone)");
        Until(Panel + "/mServer", "本机二服");

        // The typed name logs in to the character list, on the picked server.
        Do("type " + Panel + "/mNameInput c1w_tester");
        Do("type " + Panel + "/mPasswordInput secret");
        Do("send " + Panel + " EnterGame");
        // No characters yet on the second server, so the first slot is the empty "Add" slot.
        Assert.Contains("Frame  UISprite: kuang3", Until(Select + "/Character1", "Add"));
        Assert.False(Shown(Panel));
        // The picked server's id is held as a string, "2" for the second server.
        Assert.Equal("2", DisplayMap.mServerId);

        // On the list: a new character's empty name is refused, a created one is listed, a taken name fails.
        Do("send " + Select + " AddCharater");
        Until(Create, "mNameInput");
        Do("send " + Create + " EnterCreate");
        Assert.Contains("请输入角色名字", Commands.Show(Create + "/mTipsLabel"));

        Do("type " + Create + "/mNameInput 青龙");
        Do("send " + Create + " SelectFaShi");
        Do("send " + Create + " SelectWoman");
        Do("send " + Create + " EnterCreate");
        // Mage and woman chosen, so the created character's slot shows the "nvfashi" look.
        string slot = Until(Select + "/Character1", "nvfashi");
        Assert.Contains("Job  UISprite: fashi", slot);
        Assert.Contains("青龙", Commands.Show(Select + "/charatersNameLabel"));

        Do("send " + Select + " AddCharater");
        Until(Create, "mNameInput");
        Do("type " + Create + "/mNameInput 青龙");
        Do("send " + Create + " EnterCreate");
        // The server refuses the taken name with code 102, and the refused creation adds nothing
        // to the world.
        Until(Create + "/mTipsLabel", "创建角色失败(102)");
        Assert.Single(mHost.World.Characters("c1w_tester"));

        // Another name on the refused one's panel, then a third character: three on the list.
        Do("type " + Create + "/mNameInput 白虎");
        Do("send " + Create + " EnterCreate");
        Until(Select + "/Character2", "nanzhanshi");
        Do("send " + Select + " AddCharater");
        Until(Create, "mNameInput");
        Do("type " + Create + "/mNameInput 朱雀");
        Do("send " + Create + " SelectDaoShi");
        Do("send " + Create + " SelectWoman");
        Do("send " + Create + " EnterCreate");
        // Three slots filled, so the fourth is the "Add" slot.
        Until(Select + "/Character4", "Add");
        Assert.Equal(3, mHost.World.Characters("c1w_tester").Count);

        // The second selected and deleted; the new second started.
        Do("send " + Select + " SelectCharater2");
        Assert.Contains("白虎", Commands.Show(Select + "/charatersNameLabel"));
        Assert.False(Shown(Select + "/mDelTips"));
        Do("send " + Select + " ShowDeleteTips");
        Assert.True(Shown(Select + "/mDelTips"));
        Do("send " + Select + " DeleteCharacter");
        // After the delete the slots move up, and the third becomes the "Add" slot.
        Until(Select + "/Character3", "Add");
        Assert.False(Shown(Select + "/mDelTips"));
        Assert.Equal(2, mHost.World.Characters("c1w_tester").Count);
        Assert.DoesNotContain("白虎", Commands.Show(Select));

        // After the delete, the second slot holds 朱雀.
        Do("send " + Select + " SelectCharater2");
        Do("send " + Select + " StartGame");
        // The main character's name stays empty until the server answers the start.
        Until(() => !string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mName));
        Assert.Equal("朱雀", Global.mInterClient.mMainCharacter.mName);
    }
}
