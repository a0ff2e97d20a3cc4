using System;
using System.IO;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// UIMsgReceive's core: the network events reach its queue through the bridge (sign-in up to character select), and the
// ways back out of the game (server closing the session, "change role") end on the right login screen.
[Collection("InterClientEvent")]
public class UIMsgReceiveTests : IDisposable
{
    private readonly string mDir = Path.Combine(Path.GetTempPath(), "uimsg-tests-" + Guid.NewGuid().ToString("N"));
    private readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly Web mWeb;
    private UIMsgReceive mUI;

    public UIMsgReceiveTests()
    {
        string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        mWeb = new Web(8080, mHost.Start(0), assets, Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), mHost.Sessions);
        mWeb.Start();
        Scene.Load(8080, "tester", mDir, assets);
        mUI = Global.mUIReceive.GetComponent<UIMsgReceive>();

        // Sign in, press start: CONNECT, AUTHENTICATED and LIST_CHARACTER come through the bridge to the select panel.
        Until(() => Commands.Show("UI/Camera/Login/LoginPanel(Clone)").Contains("本机一服"));
        Commands.Execute("send UI/Camera/Login/LoginPanel(Clone) OtherEnterGame", TextWriter.Null);
        Until(() => mUI.selectCharacterPanel != null);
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
    public void Session_closed_by_the_server_goes_back_to_the_login_panel_with_the_reason()
    {
        InterClientEvent.Call_SESSION_CLOSED("账号在别处登录");
        Until(() => mUI.loginPanel != null && mUI._LoginController.mAuthenTips.activeSelf);

        Assert.Null(Global.mInterClient);
        Assert.Null(mUI.selectCharacterPanel);
        Assert.Equal("账号在别处登录", mUI._LoginController.tipsText.text);
    }

    [Fact]
    public void Change_role_connects_again_and_lists_the_characters()
    {
        InterClient before = Global.mInterClient;
        GarteRel.Msgparam msg = new GarteRel.Msgparam();
        msg.msgType = UIMsgType.BACKSELECTCHAR;
        Global.mUIReceive.SendMessage("uiToui", msg);
        // A new client signs in again; its character list clears the connecting state that the way back set.
        Until(() => Global.mInterClient != null && Global.mInterClient != before && !mUI._LoginController.mCheckNet);

        Assert.Equal(0, DisplayMap.mConnectState);
        Assert.NotNull(mUI.selectCharacterPanel);
        Assert.Null(mUI.loginPanel);
    }
}
