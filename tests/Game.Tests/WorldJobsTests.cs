using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Into the world and back out, through the Player's scene and the server stand-in: a character of the account starts
// the game from the select panel; the map and the hero come in; the settings panel leads back to character select or
// to login (one chain: enter, change role back to select, start again, change account back to login).
[Collection("InterClientEvent")]
public class WorldJobsTests : PlayerScene
{
    public WorldJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "勇士", 100, 200);
    }

    [Fact]
    public void Entering_the_world_places_the_hero_where_the_server_has_him_on_the_shipped_map_and_change_role_in_the_settings_panel_goes_back_to_character_select_and_change_account_back_to_login()
    {
        EnterWorld();
        MapData map = mHost.World.Map;
        Assert.Equal(map.StartX, DisplayMap.mTarget.mLogicPositionX);
        Assert.Equal(map.StartY, DisplayMap.mTarget.mLogicPositionY);
        Assert.Equal(map.Blocked, DisplayMap.mBlockData);
        string leftTop = Until("Main Camera/_LeftTopController", "Name  UILabel: \"勇士\"");
        Assert.Contains("Level  UILabel: \"1\"", leftTop);
        // The coordinate label reads "x,y", so a start of 12 and 34 shows "12,34".
        Until(Login + "/LittleMap", "Label_Coordinate  UILabel: \"" + map.StartX + "," + map.StartY + "\"");
        Assert.Contains("Label_MapName  UILabel: \"" + map.Name + "\"", Commands.Show(Login + "/LittleMap"));

        // Kept so the assertions after change role can show that a new client replaced the old
        // one, not that the old one stayed.
        InterClient before = Global.mInterClient;
        OpenSettings();
        Do("send UI/_BGController/SettingPanel(Clone) ChangeRoleButton_Click");
        // A new client signs in again; its character list clears the connecting state that the way back set.
        Until(() => mUI.selectCharacterPanel != null && !mUI._LoginController.mCheckNet);

        Assert.NotNull(Global.mInterClient);
        Assert.NotSame(before, Global.mInterClient);
        Assert.Equal(0, DisplayMap.mConnectState);
        Assert.Null(mUI.loginPanel);
        Assert.Null(DisplayMap.mTarget);
        Assert.Contains("charatersNameLabel  UILabel: \"勇士\"", Commands.Show(Select));
        Assert.Contains("no active object", Commands.Show(Login + "/LittleMap"));

        // The character starts again from the select panel, and change account goes on back to login.
        SelectPanelStarted();
        Do("send " + Select + " StartGame");
        // Waits for the map to finish loading before opening settings, so the change account click
        // lands on a loaded world.
        Until(() => DisplayMap.mTarget != null && mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
        Until(Login + "/LittleMap", "Label_MapName  UILabel: \"" + map.Name + "\"");
        OpenSettings();
        Do("send UI/_BGController/SettingPanel(Clone) ChangeAccoutButton_Click");
        Until(Panel, "本机一服");

        // Unlike change role, change account leaves no client, hero or select panel behind.
        Assert.Null(DisplayMap.mTarget);
        Assert.Null(Global.mInterClient);
        Assert.Null(mUI.selectCharacterPanel);
    }

    private void OpenSettings()
    {
        Do("send UI/mShortcutBar/Items/SetButton OnClick");
        // The click only sends; the panel's buttons can be used once the panel exists.
        Until(() => mUI.settingPanel != null);
    }
}
