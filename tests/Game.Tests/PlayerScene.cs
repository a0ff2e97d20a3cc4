using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Linq;
using InterMsg;
using GameServer;
using Player;
using UnityEngine;
using Xunit;

// What the tests through the Player share: the server stand-in (web on 8080, where the client's settings look), the
// Player's scene signed in up to the login panel, and the typed commands. The scene's scripts subscribe
// InterClientEvent's static events: each test class derived from this one is in the collection "InterClientEvent".
public abstract class PlayerScene : IDisposable
{
    protected const string Login = "UI/Camera/Login";
    protected const string Panel = Login + "/LoginPanel(Clone)";
    protected const string Select = Login + "/SelectCharacter(Clone)";
    protected const string Bag = "UI/_BGController/EquipPanel(Clone)";
    protected const string Alert = "UI/_ChatMessage/html";     // the main screen's line that shows each alert in turn

    /// <summary>
    /// A scene directory for each test, removed in Dispose.
    /// </summary>
    private readonly string mDir = Path.Combine(Path.GetTempPath(), "player-scene-" + Guid.NewGuid().ToString("N"));
    protected readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly Web mWeb;
    protected readonly UIMsgReceive mUI;
    protected readonly int mGamePort;
    protected InterClient mOther;       // the other player's client, where a test has one

    protected PlayerScene()
    {
        string assets = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        // Port 0: the server takes a free port and returns it, which the web and OtherPlayer then
        // use.
        mGamePort = mHost.Start(0);
        mWeb = new Web(8080, mGamePort, assets, Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), mHost.Sessions);
        mWeb.Start();
        try
        {
            Scene.Load(8080, "tester", mDir, assets);
            mUI = Global.mUIReceive.GetComponent<UIMsgReceive>();
            // The set-up is done once the login panel shows the listed server.
            Until(Panel + "/mServer", "本机一服");
        }
        catch
        {
            // xunit disposes no test whose set-up failed: free the port for the next one.
            Dispose();
            throw;
        }
    }

    public void Dispose()
    {
        if (mOther != null)
        {
            mOther.DestroyTheEnd();
        }
        Engine.Reset();
        mWeb.Stop();
        mHost.Stop();
        Directory.Delete(mDir, true);
    }

    protected static void Do(string command)
    {
        Commands.Execute(command, TextWriter.Null);
    }

    // Runs frames until done holds (30 s at most).
    private static void RunUntil(Func<bool> done)
    {
        // 600 runs of 0.05 s is 30 s of game time.
        for (int i = 0; i < 600 && !done(); i++)
        {
            Engine.RunFor(0.05f);
        }
    }

    protected static void Until(Func<bool> done)
    {
        RunUntil(done);
        // The check after the loop makes a timeout fail the test.
        Assert.True(done());
    }

    // Runs frames until 'show path' holds the text; returns what it shows.
    protected static string Until(string path, string text)
    {
        RunUntil(() => Commands.Show(path).Contains(text));
        Assert.Contains(text, Commands.Show(path));
        return Commands.Show(path);
    }

    protected static bool Shown(string path)
    {
        // Show answers "no active object" for a path that is missing or inactive.
        return !Commands.Show(path).StartsWith("no active object");
    }

    // Start on the login panel (the SDK account's login): CONNECT, AUTHENTICATED and LIST_CHARACTER open the select panel.
    protected void ToCharacterSelect()
    {
        Do("send " + Panel + " OtherEnterGame");
        Until(() => mUI.selectCharacterPanel != null);
    }

    // The select panel's Start has run: its StartGame goes to the login object it found (before, to a blank one).
    protected static void SelectPanelStarted()
    {
        // The select panel's mTarget equal to the login object means its Start has run.
        Until(() => Global.mUIReceive.GetComponent<UIMsgReceive>().selectCharacterPanel.GetComponent<SelectCharacter>().mTarget
            == GameObject.Find("UI/Camera/Login"));
    }

    // Start the account's character on the select panel: the map is in and the loading panel gone.
    protected void EnterWorld()
    {
        ToCharacterSelect();
        SelectPanelStarted();
        Do("send " + Select + " StartGame");
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }

    // The activity panel from the little map, then one of its activities (METHOD [ID]).
    protected void OpenFromActivityPanel(string method)
    {
        Do("send " + Login + "/LittleMap Activity");
        Until(() => mUI._activityController != null);
        Do("send UI/_BGController/ActivityPanel(Clone) " + method);
    }

    // The bag (shortcut "Equip"), its cells started.
    protected void OpenBag()
    {
        Do("send UI/mShortcutBar/Items/EquipButton OnClick");
        Until(() => Shown(Bag + "/ItemPanel/Item0") && Commands.Show(Bag + "/mTitle").Contains("beibao"));
        Engine.RunFor(0.2f);    // the cells' first frame (their Start)
    }

    // The bag panel's cell that shows the item at position (its cells are named in their list's order), null when none.
    protected static string Cell(int position)
    {
        GameObject panel = GameObject.Find("/" + Bag + "/ItemPanel");
        for (int i = 0; panel != null && i < panel.transform.childCount; i++)
        {
            Transform cell = panel.transform.GetChild(i);
            EquipSpr spr = cell.gameObject.activeSelf ? cell.GetComponent<EquipSpr>() : null;
            if (spr != null && spr.it != null && spr.it.mPosition == position)
            {
                return Bag + "/ItemPanel/" + cell.name;
            }
        }
        return null;
    }

    // Taps the cell of the item at position, once it is shown.
    protected static void Tap(int position)
    {
        Until(() => Cell(position) != null);
        Do("send " + Cell(position) + " OnClick");
    }

    // How many of typeId the client holds in the bag and on the body.
    protected static int ClientCount(int typeId)
    {
        lock (Global.mInterClient.mMainCharacter.mItems)
        {
            // mPosition >= 0 counts the bag and body only, and stacks add their mZipNum.
            return Global.mInterClient.mMainCharacter.mItems.Values.Cast<InterItem>().Where(i => i.mTypeID == typeId && i.mPosition >= 0).Sum(i => i.mZipNum);
        }
    }

    // The other player (account "other") signs in and enters; what his client raised meanwhile is dropped from the scene's queues.
    protected InterClient OtherEnters(string name)
    {
        InterClient other = new InterClient();
        bool connected = false;
        Action<object> connect = p => connected = true;
        InterClientEvent.INTER_NOTIFY_CONNECT += connect;
        other.TheInit("127.0.0.1", mGamePort);
        // Polls without running frames, so the scene handles none of the other client's messages
        // meanwhile; Drop then clears them.
        Wait(() => connected);
        InterClientEvent.INTER_NOTIFY_CONNECT -= connect;
        other.Authenticate(101, mHost.Sessions.Issue("other"), 1999, 0);
        Wait(() => mHost.World.Find("other", name) != null);
        other.EnterGame(name);
        Wait(() => other.mMainCharacter.mName == name && mHost.World.Online(name) != null);
        // Half a second for the last of his messages to be queued before the queues are cleared.
        Thread.Sleep(500);
        Drop(mUI.queue);
        Drop(GameObject.Find("Game").GetComponent<GameMsgReceive>().queue);
        return other;
    }

    private static void Drop(Queue queue)
    {
        // The queue is filled off the main thread, so it is cleared under its lock.
        lock (queue)
        {
            queue.Clear();
        }
    }

    // Waits without running frames (5 s at most).
    protected static void Wait(Func<bool> done)
    {
        // 50 sleeps of 100 ms is 5 s.
        for (int i = 0; i < 50 && !done(); i++)
        {
            Thread.Sleep(100);
        }
        Assert.True(done());
    }
}
