using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Settings, in-game notices, disconnect and reconnect, through the Player's scene and the server stand-in: the settings
// kept in PlayerPrefs; the operator's notice and alert on the main screen; the notices the server sends by itself (the
// next function at a level, anti-addiction by play time); a dropped connection that reconnects into the world; the
// refusals: a session the server closes, a reconnect that cannot reach the server.
[Collection("InterClientEvent")]
public class SettingsJobsTests : PlayerScene
{
    private const string Hero = "勇士";
    private const string Settings = "UI/_BGController/SettingPanel(Clone)";

    public SettingsJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", Hero, 100, 200);
    }

    [Fact]
    public void Settings_are_kept_across_a_restart_of_the_player_and_take_effect_where_the_game_reads_them()
    {
        EnterWorld();
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        Until(() => UI.settingPanel != null);
        Tab("Click_Music");
        Do("send " + Settings + "/MusicSettingPanel CloseMusic_Click");
        Tab("Click_Effect");
        Do("send " + Settings + "/EffectSettingPanel SelectOneNPC");
        Do("send " + Settings + "/EffectSettingPanel SelectHideWing");
        Do("send " + Settings + "/EffectSettingPanel SelectLimit_0");
        Tab("Click_UI");
        Do("send " + Settings + "/UISettingPanel ChangDirButton_Click");
        Engine.RunFor(0.5f);

        // The Player started again on the same data: the scene and the game's statics as a new process has them.
        Global.mInterClient.DestroyTheEnd();
        DisplayMap.mShowPlayerNum = 50;
        DisplayMap.mUseNPCLast = DisplayMap.mHideWing = false;
        AudioListener.volume = 1;
        Scene.Load(8080, "tester", Application.persistentDataPath, Application.streamingAssetsPath);
        Until(Panel + "/mServer", "本机一服");
        EnterWorld();

        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, DisplayMap.mShowPlayerNum);
        Assert.True(DisplayMap.mUseNPCLast);
        Assert.True(DisplayMap.mHideWing);
        Assert.Equal(UIAnchor.Side.BottomRight, UI._GamePanelController.JoystickAnchor.side);
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        Until(() => UI.settingPanel != null);
        Tab("Click_Music");
        Assert.Equal("MusicSettingPanel\n  AllMusicOff\n", Commands.Show(Settings + "/MusicSettingPanel").Replace("\r", ""));
    }

    [Fact]
    public void Operator_notice_and_alert_show_on_the_main_screen_and_an_empty_notice_takes_the_board_down()
    {
        EnterWorld();

        Assert.Equal(1, mHost.World.SendAll(Messages.BlackBoard("5_12_8_5_勇士_30")));
        Assert.Equal(1, mHost.World.SendAll(Messages.Alert("沙城争霸即将开始")));
        string board = Until("UI/Windows/ZYZPanel(Clone)", "FEN1");
        Assert.Contains("MO  UILabel: \"12\"", board);
        Assert.Contains("NO1  UILabel: \"1.勇士\"", board);
        Assert.Contains("FEN1  UILabel: \"30\"", board);
        Assert.DoesNotContain("NO2", board);
        Until("UI/_ChatMessage/html", "沙城争霸即将开始");

        mHost.World.SendAll(Messages.BlackBoard(""));
        Until(() => !Shown("UI/Windows/ZYZPanel(Clone)"));
    }

    [Fact]
    public void Activity_alert_shows_its_tips_above_level_one_and_only_the_system_line_at_level_one()
    {
        EnterWorld();
        mHost.World.SendAll(Messages.Alert("3"));
        Until("UI/_ChatMessage/html", "\"3\"");
        Engine.RunFor(0.5f);
        Assert.False(UI._HDTS.gameObject.activeSelf);

        mHost.World.Find("c1w_tester", Hero).Level = 2;
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        Until(() => UI.settingPanel != null);
        Do("send " + Settings + " ChangeRoleButton_Click");
        Until(() => UI.selectCharacterPanel != null && !UI._LoginController.mCheckNet);
        StartSelected();
        mHost.World.SendAll(Messages.Alert("3"));

        Until(() => UI._HDTS.gameObject.activeSelf);
        Assert.Equal("shachengzb", UI._HDTS.Title.spriteName);
        Assert.Contains("皇城", UI._HDTS.Content.text);
    }

    [Fact]
    public void Next_function_shows_with_its_level_and_moves_on_when_the_server_counts_the_level_reached()
    {
        EnterWorld();
        string tip = Until("UI/mShortcutBar/NewFunctionTip", "神识之塔");
        Assert.Contains("NewFunctionLevelLabel  UILabel: \"19\"", tip);

        mHost.World.Find("c1w_tester", Hero).Level = 19;

        Assert.Contains("NewFunctionLevelLabel  UILabel: \"25\"", Until("UI/mShortcutBar/NewFunctionTip", "VIP功能"));
    }

    [Fact]
    public void Anti_addiction_tip_shows_when_the_server_counts_an_hour_of_play()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", Hero);
        Assert.False(UI.FCM.activeSelf);

        chr.PlaySeconds = 3598;

        Until(() => UI.FCM.activeSelf);
        Assert.Equal("您累计在线时间已满1小时", UI.mChinaLimitTipsLab.text);
        Assert.Equal(3600, Global.mInterClient.mChinaLimitTime);
    }

    [Fact]
    public void Dropped_connection_shows_the_reconnect_tips_and_logs_back_into_the_world()
    {
        EnterWorld();
        InterClient before = Global.mInterClient;
        // Where the hero had walked to, as the server has him.
        Character chr = mHost.World.Find("c1w_tester", Hero);
        MapData map = mHost.World.Map;
        chr.X = map.Walkable(map.StartX + 1, map.StartY) ? map.StartX + 1 : map.StartX - 1;

        Assert.True(mHost.World.Drop(Hero, null));
        Until(() => UI.connectAgainTipsPanel != null);
        Until(() => UI.connectAgainTipsPanel == null && Global.mInterClient != before && UI.loadingPanel == null && DisplayMap.mTarget != null);

        Assert.Equal(0, DisplayMap.mConnectState);
        Assert.Equal(chr.X, DisplayMap.mTarget.mLogicPositionX);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void Reconnect_that_cannot_reach_the_server_shows_the_no_network_tips_whose_button_reconnects()
    {
        int port = GameServerGoneInTheWorld();
        Assert.Equal(5, DisplayMap.mConnectState);
        Assert.NotNull(DisplayMap.mTarget);

        mHost.Start(port);
        Do("send " + Login + "/NoNetworkTips(Clone) ClickToConnect");
        Until(() => UI.noNetworkTipsPanel == null && UI.connectAgainTipsPanel != null);
        Until(() => UI.connectAgainTipsPanel == null && UI.loadingPanel == null && DisplayMap.mConnectState == 0);

        Assert.Null(UI.loginPanel);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void No_network_tips_in_the_world_lead_back_to_the_login_panel_and_from_there_into_the_world_again()
    {
        int port = GameServerGoneInTheWorld();

        Do("send " + Login + "/NoNetworkTips(Clone) ClickToLogin");

        Until(Panel, "本机一服");
        Assert.Null(UI.noNetworkTipsPanel);
        Assert.Null(DisplayMap.mTarget);
        Assert.Null(Global.mInterClient);
        mHost.Start(port);
        EnterWorld();
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void Session_closed_by_the_server_goes_back_to_the_login_panel_with_its_reason()
    {
        EnterWorld();

        Assert.True(mHost.World.Drop(Hero, "服务器维护"));
        Until(() => UI.loginPanel != null && UI._LoginController.mAuthenTips.activeSelf);

        Assert.Equal("服务器维护", UI._LoginController.tipsText.text);
        Assert.Null(DisplayMap.mTarget);
        Assert.Null(UI.connectAgainTipsPanel);
        Assert.False(mHost.World.Drop(Hero, null));
    }

    // The game server stops while the hero is in the world: the automatic reconnect fails into the no-network tips.
    // Returns the game server's port, to start it there again.
    private int GameServerGoneInTheWorld()
    {
        EnterWorld();
        int port = Global.serverPort;
        mHost.Stop();
        Until(() => UI.noNetworkTipsPanel != null);
        return port;
    }

    // A tab of the settings panel (the panel started first): its panel shows what is kept (Start) before it takes a click.
    private static void Tab(string click)
    {
        Engine.RunFor(0.2f);
        Do("send " + Settings + " " + click);
        Engine.RunFor(0.2f);
    }

    // The scene's UI hub (a new one after the Player's restart).
    private static UIMsgReceive UI
    {
        get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); }
    }

    // Sign in and start the character on the select panel.
    private void EnterWorld()
    {
        Do("send " + Panel + " OtherEnterGame");
        Until(() => UI.selectCharacterPanel != null);
        StartSelected();
    }

    // Start the character on the select panel: the map is in, the loading panel gone, the hero there.
    private void StartSelected()
    {
        SelectPanelStarted();
        Do("send " + Select + " StartGame");
        Until(() => UI._DisplayGround.initflag == 2 && UI.loadingPanel == null && DisplayMap.mTarget != null);
    }
}
