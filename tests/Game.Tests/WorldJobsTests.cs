using System;
using System.IO;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

// Into the world and back out, through the Player's scene and the server stand-in: a character of the account starts
// the game from the select panel; the map and the hero come in; the settings panel leads back to character select or
// to login; the server going away in the world brings the reconnect tips.
[Collection("InterClientEvent")]
public class WorldJobsTests : IDisposable
{
    private const string LOGIN = "UI/Camera/Login";
    private readonly string mDir = Path.Combine(Path.GetTempPath(), "world-tests-" + Guid.NewGuid().ToString("N"));
    private readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly Web mWeb;
    private readonly UIMsgReceive mUI;

    public WorldJobsTests()
    {
        string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        mWeb = new Web(8080, mHost.Start(0), assets, Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), mHost.Sessions);
        mWeb.Start();
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
        Scene.Load(8080, "tester", mDir, assets);
        mUI = Global.mUIReceive.GetComponent<UIMsgReceive>();
    }

    public void Dispose()
    {
        Engine.Reset();
        mWeb.Stop();
        mHost.Stop();
        Directory.Delete(mDir, true);
    }

    private static void Until(Func<bool> done)
    {
        for (int i = 0; i < 120 && !done(); i++)
        {
            Engine.RunFor(0.25f);
        }
        Assert.True(done());
    }

    [Fact]
    public void Entering_the_world_places_the_hero_where_the_server_has_him_on_the_shipped_map()
    {
        EnterWorld();
        MapData map = mHost.World.Map;
        Assert.Equal(map.StartX, DisplayMap.mTarget.mLogicPositionX);
        Assert.Equal(map.StartY, DisplayMap.mTarget.mLogicPositionY);
        Assert.Equal(map.Blocked, DisplayMap.mBlockData);
        Until(() => Commands.Show("Main Camera/_LeftTopController").Contains("Name  UILabel: \"勇士\""));
        Assert.Contains("Level  UILabel: \"1\"", Commands.Show("Main Camera/_LeftTopController"));
        Assert.Contains("Label_Coordinate  UILabel: \"" + map.StartX + "," + map.StartY + "\"", Commands.Show(LOGIN + "/LittleMap"));
        Assert.Contains("Label_MapName  UILabel: \"" + map.Name + "\"", Commands.Show(LOGIN + "/LittleMap"));
    }

    [Fact]
    public void Change_role_in_the_settings_panel_goes_back_to_character_select()
    {
        EnterWorld();
        OpenSettings();
        Commands.Execute("send UI/_BGController/SettingPanel(Clone) ChangeRoleButton_Click", TextWriter.Null);
        Until(() => mUI.selectCharacterPanel != null);

        Assert.Null(DisplayMap.mTarget);
        Assert.Contains("charatersNameLabel  UILabel: \"勇士\"", Commands.Show(LOGIN + "/SelectCharacter(Clone)"));
        Assert.Contains("no active object", Commands.Show(LOGIN + "/LittleMap"));
    }

    [Fact]
    public void Change_account_in_the_settings_panel_goes_back_to_login()
    {
        EnterWorld();
        OpenSettings();
        Commands.Execute("send UI/_BGController/SettingPanel(Clone) ChangeAccoutButton_Click", TextWriter.Null);
        Until(() => Commands.Show(LOGIN + "/LoginPanel(Clone)").Contains("本机一服"));

        Assert.Null(DisplayMap.mTarget);
        Assert.Null(Global.mInterClient);
        Assert.Null(mUI.selectCharacterPanel);
    }

    [Fact]
    public void The_server_going_away_in_the_world_shows_the_reconnect_tips()
    {
        EnterWorld();
        mHost.Stop();
        Until(() => mUI.connectAgainTipsPanel != null);

        Assert.Equal(5, DisplayMap.mConnectState);
        Assert.Contains("ConnectAgainTips(Clone)", Commands.Show(LOGIN));
    }

    // Sign in, start, and the character's start on the select panel: the map is in and the loading panel gone.
    private void EnterWorld()
    {
        Until(() => Commands.Show(LOGIN + "/LoginPanel(Clone)").Contains("本机一服"));
        Commands.Execute("send " + LOGIN + "/LoginPanel(Clone) OtherEnterGame", TextWriter.Null);
        Until(() => mUI.selectCharacterPanel != null);
        Engine.RunFor(0.5f);
        Commands.Execute("send " + LOGIN + "/SelectCharacter(Clone) StartGame", TextWriter.Null);
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }

    private void OpenSettings()
    {
        Commands.Execute("send UI/mShortcutBar/Items/SetButton OnClick", TextWriter.Null);
        Until(() => mUI.settingPanel != null);
    }
}
