using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Settings, in-game notices, disconnect and reconnect, through the Player's scene and the server stand-in: the settings
// kept in PlayerPrefs; the operator's notice and alert on the main screen; the notices the server sends by itself (the
// next function at a level, anti-addiction by play time); a dropped connection that reconnects into the world; the
// refusals: a session the server closes, a reconnect that cannot reach the server. The main screen's tips share one
// entry into the world, and so do the lost connection's cases, each starting where the one before ends.
[Collection("InterClientEvent")]
public class SettingsJobsTests : PlayerScene
{
    private const string Hero = "勇士";
    private const string Settings = "UI/_BGController/SettingPanel(Clone)";

    public SettingsJobsTests()
    {
        // Every test here starts from this one character, signed in under the same account that
        // EnterWorldWithTheHero picks on the select panel.
        mHost.World.CreateCharacter("c1w_tester", Hero, 100, 200);
    }

    [Fact]
    public void Settings_are_kept_across_a_restart_of_the_player_and_take_effect_where_the_game_reads_them()
    {
        EnterWorldWithTheHero();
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
        // Frames run before the teardown, so that what the clicks set is stored before the scene
        // goes.
        Engine.RunFor(0.5f);

        // The Player started again on the same data: the scene and the game's statics as a new process has them.
        Global.mInterClient.DestroyTheEnd();
        // These are reset to what a fresh process starts with. Without the reset, the asserts
        // below could pass on the statics left from the first run instead of on what was read
        // back.
        DisplayMap.mShowPlayerNum = 50;
        DisplayMap.mUseNPCLast = DisplayMap.mHideWing = false;
        AudioListener.volume = 1;
        Scene.Load(8080, "tester", Application.persistentDataPath, Application.streamingAssetsPath);
        // The login panel is up again once it shows the server's name.
        Until(Panel + "/mServer", "本机一服");
        EnterWorldWithTheHero();

        // Each value is one of the clicks read back: CloseMusic_Click gives volume 0,
        // SelectLimit_0 gives 0 shown players, SelectOneNPC and SelectHideWing give the two flags,
        // ChangDirButton_Click gives the joystick at the bottom right.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, DisplayMap.mShowPlayerNum);
        Assert.True(DisplayMap.mUseNPCLast);
        Assert.True(DisplayMap.mHideWing);
        Assert.Equal(UIAnchor.Side.BottomRight, UI._GamePanelController.JoystickAnchor.side);
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        Until(() => UI.settingPanel != null);
        Tab("Click_Music");
        // Only the off state is listed. The carriage returns are stripped so that the compare does
        // not hang on line endings.
        Assert.Equal("MusicSettingPanel\n  AllMusicOff\n", Commands.Show(Settings + "/MusicSettingPanel").Replace("\r", ""));
    }

    [Fact]
    public void Main_screen_shows_the_next_function_the_operator_notice_and_alert_an_hour_of_play_and_the_activity_alert_above_level_one_only()
    {
        EnterWorldWithTheHero();
        Character chr = mHost.World.Find("c1w_tester", Hero);
        Assert.False(UI.FCM.activeSelf);

        // The next function, with its level.
        string tip = Until("UI/mShortcutBar/NewFunctionTip", "神识之塔");
        Assert.Contains("NewFunctionLevelLabel  UILabel: \"19\"", tip);

        // An activity alert at level one: only the system line (the alert's handler decides the tips in the call that
        // queues the line).
        mHost.World.SendAll(Messages.Alert("3"));
        Until("UI/_ChatMessage/html", "\"3\"");
        Assert.False(UI._HDTS.gameObject.activeSelf);

        // The server counts the level reached (the next function moves on) and an hour of play (the anti-addiction
        // tip).
        chr.Level = 19;
        // This is two seconds short of an hour. The server's own play-time count has to reach 3600
        // for the anti-addiction tip to come.
        chr.PlaySeconds = 3598;
        Assert.Contains("NewFunctionLevelLabel  UILabel: \"25\"", Until("UI/mShortcutBar/NewFunctionTip", "VIP功能"));
        Until(() => UI.FCM.activeSelf);
        Assert.Equal("您累计在线时间已满1小时", UI.mChinaLimitTipsLab.text);
        Assert.Equal(3600, Global.mInterClient.mChinaLimitTime);

        // The role changed and started again: the client has the level above one and a message bar cleared.
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        Until(() => UI.settingPanel != null);
        Do("send " + Settings + " ChangeRoleButton_Click");
        // The select panel counts only once the login controller has stopped checking the network.
        // Starting earlier would race that check.
        Until(() => UI.selectCharacterPanel != null && !UI._LoginController.mCheckNet);
        StartSelected();

        // The operator's notice and alert (the message bar's first since the role's start); an empty notice takes the
        // board down.
        Assert.Equal(1, mHost.World.SendAll(Messages.BlackBoard("5_12_8_5_勇士_30")));
        Assert.Equal(1, mHost.World.SendAll(Messages.Alert("沙城争霸即将开始")));
        string board = Until("UI/Windows/ZYZPanel(Clone)", "FEN1");
        Assert.Contains("MO  UILabel: \"12\"", board);
        Assert.Contains("NO1  UILabel: \"1.勇士\"", board);
        Assert.Contains("FEN1  UILabel: \"30\"", board);
        // The notice carries one name, so the board has no second row.
        Assert.DoesNotContain("NO2", board);
        Until("UI/_ChatMessage/html", "沙城争霸即将开始");
        mHost.World.SendAll(Messages.BlackBoard(""));
        // An empty notice must hide the board rather than leave the last one showing.
        Until(() => !Shown("UI/Windows/ZYZPanel(Clone)"));

        // Above level one, the activity alert shows its tips.
        mHost.World.SendAll(Messages.Alert("3"));

        Until(() => UI._HDTS.gameObject.activeSelf);
        Assert.Equal("shachengzb", UI._HDTS.Title.spriteName);
        Assert.Contains("皇城", UI._HDTS.Content.text);
    }

    [Fact]
    public void Dropped_connection_reconnects_a_game_server_gone_shows_the_no_network_tips_whose_buttons_reconnect_or_lead_back_to_the_login_panel()
    {
        EnterWorldWithTheHero();

        // A dropped connection: the reconnect tips, then the world again, where the hero had walked to as the server
        // has him.
        InterClient before = Global.mInterClient;
        Character chr = mHost.World.Find("c1w_tester", Hero);
        MapData map = mHost.World.Map;
        // The hero is moved to a walkable neighbour of the start, so the position after the
        // reconnect can only match if it came from the server.
        chr.X = map.Walkable(map.StartX + 1, map.StartY) ? map.StartX + 1 : map.StartX - 1;
        // With a null reason the drop is a lost connection, which the client reconnects from. With
        // a reason it is a closed session, as in the last test.
        Assert.True(mHost.World.Drop(Hero, null));
        Until(() => UI.connectAgainTipsPanel != null);
        // A new InterClient, no loading panel and the hero at the server's X together mean the
        // reconnect has gone all the way into the world.
        Until(() => UI.connectAgainTipsPanel == null && Global.mInterClient != before && UI.loadingPanel == null && DisplayMap.mTarget != null
            && DisplayMap.mTarget.mLogicPositionX == chr.X);
        Assert.Equal(0, DisplayMap.mConnectState);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));

        // The game server gone: the no-network tips, whose reconnect button, the server back, reconnects into the
        // world.
        int port = GameServerGone();
        Assert.Equal(5, DisplayMap.mConnectState);
        Assert.NotNull(DisplayMap.mTarget);
        // The server is back on its old port before the click. Otherwise the reconnect would fail
        // into the tips again.
        mHost.Start(port);
        Do("send " + Login + "/NoNetworkTips(Clone) ClickToConnect");
        Until(() => UI.noNetworkTipsPanel == null && UI.connectAgainTipsPanel != null);
        Until(() => UI.connectAgainTipsPanel == null && UI.loadingPanel == null && DisplayMap.mConnectState == 0);
        Assert.Null(UI.loginPanel);
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));

        // Gone again: the no-network tips lead back to the login panel, and from there into the world again.
        GameServerGone();
        Do("send " + Login + "/NoNetworkTips(Clone) ClickToLogin");
        Until(Panel, "本机一服");
        Assert.Null(UI.noNetworkTipsPanel);
        Assert.Null(DisplayMap.mTarget);
        // The way back to login drops the client and the target, so the EnterWorldWithTheHero
        // below builds them anew.
        Assert.Null(Global.mInterClient);
        mHost.Start(port);
        EnterWorldWithTheHero();
        Assert.Contains("mTextName  UILabel: \"" + Hero + "\"", Commands.Show("Game/Hero(Clone)/mTextName"));
    }

    [Fact]
    public void Session_closed_by_the_server_goes_back_to_the_login_panel_with_its_reason()
    {
        EnterWorldWithTheHero();

        Assert.True(mHost.World.Drop(Hero, "服务器维护"));
        Until(() => UI.loginPanel != null && UI._LoginController.mAuthenTips.activeSelf);
        // The reason the server gave is the text shown on the login panel.
        Assert.Equal("服务器维护", UI._LoginController.tipsText.text);
        Assert.Null(DisplayMap.mTarget);
        Assert.Null(UI.connectAgainTipsPanel);
        // The server too forgets the session, and not only the client.
        Until(() => mHost.World.Online(Hero) == null);
    }

    // The game server stops while the hero is in the world: the automatic reconnect fails into the no-network tips.
    // Returns the game server's port, to start it there again.
    private int GameServerGone()
    {
        // The port is read before Stop, while the client still has it.
        int port = Global.serverPort;
        mHost.Stop();
        Until(() => UI.noNetworkTipsPanel != null);
        return port;
    }

    // A tab of the settings panel (the panel started first): its panel shows what is kept (Start) before it takes a click.
    private static void Tab(string click)
    {
        // The first frames let the panel's Start show the kept settings. The last frames let the
        // tab's panel start before it is used.
        Engine.RunFor(0.2f);
        Do("send " + Settings + " " + click);
        Engine.RunFor(0.2f);
    }

    // The scene's UI hub (a new one after the Player's restart).
    private static UIMsgReceive UI
    {
        // This is looked up on every use. The restart replaces Global.mUIReceive, and a cached hub
        // would be the destroyed one.
        get { return Global.mUIReceive.GetComponent<UIMsgReceive>(); }
    }

    // Sign in and start the character on the select panel, through the scene's UI hub of now (a new one after the
    // Player's restart; PlayerScene.EnterWorld goes through the first one) and until the hero is there too.
    private void EnterWorldWithTheHero()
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
        // All three have to hold. The map may be in while the loading panel is still up or the
        // hero is not yet placed.
        Until(() => UI._DisplayGround.initflag == 2 && UI.loadingPanel == null && DisplayMap.mTarget != null);
    }
}
