using System;
using System.IO;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

// The start: the Player's scene signs in through the phone SDK stand-in and opens the login panel with the server
// from the server stand-in's list. Its scripts subscribe InterClientEvent's static events, hence the collection.
[Collection("InterClientEvent")]
public class StartTests : IDisposable
{
    private readonly string mDir = Path.Combine(Path.GetTempPath(), "start-tests-" + Guid.NewGuid().ToString("N"));
    private readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly Web mWeb;

    public StartTests()
    {
        // The web endpoints where the client's settings look for them (ips=127.0.0.1:8080), as the README runs them.
        string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        mWeb = new Web(8080, mHost.Start(0), assets, Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), mHost.Sessions);
        mWeb.Start();
        Scene.Load(8080, "tester", mDir, assets);
    }

    public void Dispose()
    {
        Engine.Reset();
        mWeb.Stop();
        mHost.Stop();
        Directory.Delete(mDir, true);
    }

    [Fact]
    public void Player_signs_in_and_shows_the_login_panel_with_the_listed_server()
    {
        const string panel = "UI/Camera/Login/LoginPanel(Clone)";
        for (int i = 0; i < 60 && !Commands.Show(panel).Contains("本机一服"); i++)
        {
            Engine.RunFor(0.25f);
        }

        string shown = Commands.Show(panel);
        Assert.Equal("c1w_tester", DisplayMap.mLoginName);
        Assert.Contains("mServer  UILabel: \"本机一服\"", shown);
        Assert.Contains("mNameInput  UILabel: \"\"", shown);
        Assert.Contains("mPasswordInput  UILabel: \"\"", shown);
    }
}
