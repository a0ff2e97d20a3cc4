using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Settings, in-game notices, disconnect and reconnect, through the Player's scene and the server stand-in: the settings
// kept in PlayerPrefs; the operator's notice and alert on the main screen; a dropped connection that reconnects into
// the world; the refusals: a session the server closes, a reconnect that cannot reach the server.
[Collection("InterClientEvent")]
public class SettingsJobsTests : PlayerScene
{
    private const string Hero = "勇士";

    public SettingsJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", Hero, 100, 200);
    }

    [Fact]
    public void Dropped_connection_shows_the_reconnect_tips_and_logs_back_into_the_world()
    {
        EnterWorld();
        InterClient before = Global.mInterClient;

        Assert.True(mHost.World.Drop(Hero, null));
        Until(() => mUI.connectAgainTipsPanel != null);
        Until(() => mUI.connectAgainTipsPanel == null && Global.mInterClient != before && mUI.loadingPanel == null && DisplayMap.mTarget != null);

        Assert.Equal(0, DisplayMap.mConnectState);
        Assert.Equal(mHost.World.Map.StartX, DisplayMap.mTarget.mLogicPositionX);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void Reconnect_that_cannot_reach_the_server_shows_the_no_network_tips_whose_button_reconnects()
    {
        EnterWorld();
        int port = Global.serverPort;
        mHost.Stop();
        Until(() => mUI.noNetworkTipsPanel != null);
        Assert.Equal(5, DisplayMap.mConnectState);
        Assert.NotNull(DisplayMap.mTarget);

        mHost.Start(port);
        Do("send " + Login + "/NoNetworkTips(Clone) ClickToConnect");
        Until(() => mUI.noNetworkTipsPanel == null && mUI.connectAgainTipsPanel != null);
        Until(() => mUI.connectAgainTipsPanel == null && mUI.loadingPanel == null && DisplayMap.mConnectState == 0);

        Assert.Null(mUI.loginPanel);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void Session_closed_by_the_server_goes_back_to_the_login_panel_with_its_reason()
    {
        EnterWorld();

        Assert.True(mHost.World.Drop(Hero, "服务器维护"));
        Until(() => mUI.loginPanel != null && mUI._LoginController.mAuthenTips.activeSelf);

        Assert.Equal("服务器维护", mUI._LoginController.tipsText.text);
        Assert.Null(DisplayMap.mTarget);
        Assert.Null(mUI.connectAgainTipsPanel);
        Assert.False(mHost.World.Drop(Hero, null));
    }

    // Start the character on the select panel: the map is in and the loading panel gone.
    private void EnterWorld()
    {
        ToCharacterSelect();
        Engine.RunFor(0.5f);
        Do("send " + Select + " StartGame");
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }
}
