using InterMsg;
using Player;
using Xunit;

// The jobs a user meets first, typed into the Player's scene against the server stand-in: the start (the SDK sign-in
// and the login panel), login, the login notice, server select, and creating, selecting, deleting and starting
// characters; then the refusals (empty name, refused login token, taken character name).
[Collection("InterClientEvent")]
public class LoginJobsTests : PlayerScene
{
    private const string Create = Login + "/CreateCharacter(Clone)";

    [Fact]
    public void Player_signs_in_and_shows_the_login_panel_with_the_listed_server_and_the_notice()
    {
        string shown = Commands.Show(Panel);
        Assert.Equal("c1w_tester", DisplayMap.mLoginName);
        Assert.Contains("mServer  UILabel: \"本机一服\"", shown);
        Assert.Contains("mNameInput  UILabel: \"\"", shown);
        Assert.Contains("mPasswordInput  UILabel: \"\"", shown);

        // The login notice shows and closes.
        Until(Login + "/mBullentinLab", "服务器替身已启动");
        Assert.True(Shown(Login + "/BullentinPanel"));
        Do("send " + Login + " ClickKnowButton");
        Assert.False(Shown(Login + "/BullentinPanel"));
    }

    [Fact]
    public void Typed_name_logs_in_to_the_character_list_and_an_empty_one_is_refused()
    {
        Do("send " + Panel + " EnterGame");
        Assert.True(Shown(Panel + "/mTips"));

        Do("type " + Panel + "/mNameInput c1w_tester");
        Do("type " + Panel + "/mPasswordInput secret");
        Do("send " + Panel + " EnterGame");

        Assert.Contains("Frame  UISprite: kuang3", Until(Select + "/Character1", "Add"));
        Assert.False(Shown(Panel));
    }

    [Fact]
    public void Refused_login_token_shows_the_verification_failure()
    {
        Do("type " + Panel + "/mNameInput stranger");
        Do("send " + Panel + " EnterGame");

        Until(Login + "/tipsText", "验证失败！");
        Assert.True(Shown(Login + "/mAuthenTips"));
        Assert.False(Shown(Select));
    }

    [Fact]
    public void Picked_server_shows_on_the_login_panel_and_is_logged_in_to()
    {
        const string servers = Login + "/SelectServer(Clone)";
        Do("send " + Panel + " ShowSelectServer");
        Until(servers + "/mServerButtonList", "二区");
        Until(servers + "/mServerList", "本机一服");
        Do("wait 0.5");
        Do("send " + servers + " ClickButton " + servers + "/mServerButtonList/mServerButton(Clone)#2");
        Until(servers + "/mServerList", "本机二服");
        Do("send " + servers + " ChangeServer " + servers + "/mServerList/mServerName(Clone)");

        Until(Panel + "/mServer", "本机二服");
        Do("send " + Panel + " OtherEnterGame");

        Until(Select + "/Character1", "Add");
        Assert.Equal("2", DisplayMap.mServerId);
    }

    [Fact]
    public void Created_character_is_listed_and_an_empty_or_taken_name_fails()
    {
        Do("send " + Panel + " OtherEnterGame");
        Until(Select + "/Character1", "Add");
        Do("send " + Select + " AddCharater");
        Until(Create, "mNameInput");
        Do("send " + Create + " EnterCreate");
        Assert.Contains("请输入角色名字", Commands.Show(Create + "/mTipsLabel"));

        Do("type " + Create + "/mNameInput 青龙");
        Do("send " + Create + " SelectFaShi");
        Do("send " + Create + " SelectWoman");
        Do("send " + Create + " EnterCreate");
        string slot = Until(Select + "/Character1", "nvfashi");
        Assert.Contains("Job  UISprite: fashi", slot);
        Assert.Contains("青龙", Commands.Show(Select + "/charatersNameLabel"));

        Do("send " + Select + " AddCharater");
        Until(Create, "mNameInput");
        Do("type " + Create + "/mNameInput 青龙");
        Do("send " + Create + " EnterCreate");
        Until(Create + "/mTipsLabel", "创建角色失败(102)");
        Assert.Single(mHost.World.Characters("c1w_tester"));
    }

    [Fact]
    public void One_of_several_characters_is_selected_deleted_or_started()
    {
        mHost.World.CreateCharacter("c1w_tester", "青龙", 101, 201);
        mHost.World.CreateCharacter("c1w_tester", "白虎", 100, 200);
        mHost.World.CreateCharacter("c1w_tester", "朱雀", 102, 201);
        Do("send " + Panel + " OtherEnterGame");
        Until(Select + "/Character4", "Add");

        Do("send " + Select + " SelectCharater2");
        Assert.Contains("白虎", Commands.Show(Select + "/charatersNameLabel"));
        Assert.False(Shown(Select + "/mDelTips"));
        Do("send " + Select + " ShowDeleteTips");
        Assert.True(Shown(Select + "/mDelTips"));
        Do("send " + Select + " DeleteCharacter");
        Until(Select + "/Character3", "Add");
        Assert.False(Shown(Select + "/mDelTips"));
        Assert.Equal(2, mHost.World.Characters("c1w_tester").Count);
        Assert.DoesNotContain("白虎", Commands.Show(Select));

        Do("send " + Select + " SelectCharater2");
        Do("send " + Select + " StartGame");
        Until(() => !string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mName));
        Assert.Equal("朱雀", Global.mInterClient.mMainCharacter.mName);
    }
}
