using System;
using System.IO;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

// The jobs a user meets first, typed into the Player's scene against the server stand-in (web on 8080, where the
// client's settings look): login, the login notice, server select, and creating, selecting, deleting and starting
// characters; then the refusals (empty name, refused login token, taken character name).
[Collection("InterClientEvent")]
public class LoginJobsTests : IDisposable
{
    private const string Login = "UI/Camera/Login";
    private const string Panel = Login + "/LoginPanel(Clone)";
    private const string Select = Login + "/SelectCharacter(Clone)";
    private const string Create = Login + "/CreateCharacter(Clone)";

    private readonly string mDir = Path.Combine(Path.GetTempPath(), "login-jobs-" + Guid.NewGuid().ToString("N"));
    private readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly Web mWeb;

    public LoginJobsTests()
    {
        string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        mWeb = new Web(8080, mHost.Start(0), assets, Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), mHost.Sessions);
        mWeb.Start();
        // Each scene's game hub adds a handler for the loaded world data; an earlier scene's would end the call.
        GarteRel.GarteRelEvent.ENTERGAMEOK = null;
        Scene.Load(8080, "tester", mDir, assets);
        Until(Panel + "/mServer", "本机一服");
    }

    public void Dispose()
    {
        Engine.Reset();
        mWeb.Stop();
        mHost.Stop();
        Directory.Delete(mDir, true);
    }

    private static void Do(string command)
    {
        Commands.Execute(command, TextWriter.Null);
    }

    // Runs frames until 'show path' holds the text; returns what it shows.
    private static string Until(string path, string text)
    {
        for (int i = 0; i < 80 && !Commands.Show(path).Contains(text); i++)
        {
            Engine.RunFor(0.25f);
        }
        Assert.Contains(text, Commands.Show(path));
        return Commands.Show(path);
    }

    private static bool Shown(string path)
    {
        return !Commands.Show(path).StartsWith("no active object");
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
    public void Login_notice_shows_and_closes()
    {
        Until(Login + "/mBullentinLab", "服务器替身已启动");
        Assert.True(Shown(Login + "/BullentinPanel"));

        Do("send " + Login + " ClickKnowButton");

        Assert.False(Shown(Login + "/BullentinPanel"));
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
        for (int i = 0; i < 80 && string.IsNullOrEmpty(Global.mInterClient.mMainCharacter.mName); i++)
        {
            Engine.RunFor(0.25f);
        }
        Assert.Equal("朱雀", Global.mInterClient.mMainCharacter.mName);
    }
}
