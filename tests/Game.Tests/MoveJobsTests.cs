using System;
using System.Linq;
using System.Net.Sockets;
using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Moving in the world, through the Player's scene and the server stand-in: the joystick walks and runs the hero, the
// server checks each step against the map's blocked cells; the NPC map routes him (around walls, to an NPC, to the
// second map through the map connection; not to a blocked cell nor to a map no connection leads to); another player
// comes, walks and goes.
[Collection("InterClientEvent")]
public class MoveJobsTests : PlayerScene
{
    private const string Coordinate = Login + "/LittleMap/Label_Coordinate";
    private const string NpcMapPanel = "UI/_BGController/NpcMapPanel(Clone)";
    // The NPC map's map: the shipped mini map (30x24) drawn 666x533 from x 58 in the panel; screen points of cell centres.
    private const string TapMap = " " + NpcMapPanel + "/mMapList/mNpcMapPref(Clone) ClickNpcMap";
    private const string NoWalk = "此区域无法移动";
    private const string NoRoute = "无法到达指定地点";

    public MoveJobsTests()
    {
        // Each test runs on a new instance, so every test starts with this freshly created
        // character at the map's start.
        mHost.World.CreateCharacter("c1w_tester", "行者", 100, 200);
    }

    [Fact]
    public void A_step_into_a_blocked_cell_is_refused_and_the_joystick_walks_and_runs_the_hero_and_the_mini_map_follows()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        // The cell left of the start must be blocked, or the left push below would not be refused.
        Assert.False(mHost.World.Map.Walkable(chr.X - 1, chr.Y));
        int refused = 0;
        // The events are static, so the counting handler is removed in finally, or it would
        // outlive the test.
        Action<object> onRefused = p => refused++;
        InterClientEvent.INTER_WALK_RES += onRefused;
        try
        {
            Do("drag UI/Joystick -30 0 0.1");
            Until(() => refused > 0);
            // Straight to the server, a step onto the wall cell itself: refused as well.
            Global.mInterClient.SlowWalk(ToolsDirHelper.DIR_LEFT, chr.X - 1, chr.Y);
            Until(() => refused > 1);
        }
        finally
        {
            InterClientEvent.INTER_WALK_RES -= onRefused;
        }
        // Frames run so any correction after the refusals reaches the display before the positions
        // are compared.
        Engine.RunFor(0.5f);
        Assert.Equal(chr.X, DisplayMap.mTarget.mLogicPositionX);
        Assert.Equal(chr.Y, DisplayMap.mTarget.mLogicPositionY);
        Assert.Equal(mHost.World.Map.StartX, chr.X);
        Assert.Contains("\"" + chr.X + "," + chr.Y + "\"", Commands.Show(Coordinate));
        int x = chr.X;
        int y = chr.Y;

        // A short push to the right: a walk, one cell a step.
        Do("drag UI/Joystick 30 0 0.1");
        // mState 0 with X grown means the step has ended, with the hero standing again.
        Until(() => DisplayMap.mTarget.mState == 0 && chr.X > x);
        Assert.Equal((x + 1, y), (chr.X, chr.Y));
        Until(Coordinate, "\"" + chr.X + "," + chr.Y + "\"");

        // Pushed up to the rim: a run, three cells. Two seconds after the step the client's move check runs out on its own
        // timer thread (MOVE_RES_TIME_OUT): the answer, on the dispatch thread, only records the step (its Stop of that timer
        // there raced the main thread's next step arming it: System.Timers.Timer threw, the frame's world update cut short).
        int checks = 0;
        Action<object> onCheck = p => checks++;
        InterClientEvent.INTER_MOVE_RES_TIME_OUT += onCheck;
        Do("drag UI/Joystick 0 100 0.2");
        Until(() => DisplayMap.mTarget.mState == 0 && chr.Y < y);
        // Pushing up lowers Y, and the run covers three cells in one step: from (x+1, y) to (x+1,
        // y-3).
        Assert.Equal((x + 1, y - 3), (chr.X, chr.Y));
        Until(Coordinate, "\"" + chr.X + "," + chr.Y + "\"");
        // The move-check timeout must fire on its own after the run, without breaking the frames.
        Until(() => checks > 0);
        InterClientEvent.INTER_MOVE_RES_TIME_OUT -= onCheck;
    }

    [Fact]
    public void Another_player_appears_walks_and_leaves()
    {
        EnterWorld();
        // Another player comes in at the town point, walks a step and goes.
        mHost.World.CreateCharacter("other", "旁人", 101, 201);
        MapData map = mHost.World.Map;
        // Disposing closes his socket, which is what makes him leave the scene at the end.
        using (OtherPlayer other = new OtherPlayer(mGamePort, mHost.Sessions.Issue("other"), "旁人"))
        {
            Until(() => Commands.Show("Game/otherPlayerParent").Contains("\"旁人\""));
            Character his = mHost.World.Online("旁人");
            // The scene's object is found by the server's character id.
            DisplayObjectPlayer shown = (DisplayObjectPlayer)DisplayMap.mLayerMid.find_object(his.Id);
            Assert.Equal((map.StartX, map.StartY), (shown.mLogicPositionX, shown.mLogicPositionY));
            // His details, asked with InfoPlayer when he appeared.
            Until(() => Global.mInterClient.mMap.mMiniGhosts.ContainsKey(his.Id));
            // The details come from a separate answer, so they are waited for apart from his
            // appearing.
            Assert.Equal(("旁人", 101), (Global.mInterClient.mMap.mMiniGhosts[his.Id].mName, Global.mInterClient.mMap.mMiniGhosts[his.Id].mGhostJob));

            other.SlowWalk(ToolsDirHelper.DIR_RIGHT, map.StartX + 1, map.StartY);
            Until(() => shown.mLogicPositionX == map.StartX + 1 && shown.mLogicPositionY == map.StartY);
        }
        Until(() => !Commands.Show("Game/otherPlayerParent").Contains("\"旁人\""));
    }

    [Fact]
    public void The_mini_map_folds_and_its_npc_map_lists_the_npcs_and_a_tap_on_one_walks_the_hero_to_him_and_talks()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        MapData map = mHost.World.Map;
        // The mini map folds and unfolds.
        Do("send " + Login + "/LittleMap packUpMap");
        Assert.Contains("UISprite: 06b", Commands.Show(Login + "/LittleMap/packUpButtonBg"));
        Do("send " + Login + "/LittleMap packUpMap");
        Assert.Contains("UISprite: 05b", Commands.Show(Login + "/LittleMap/packUpButtonBg"));
        OpenNpcMap();
        string list = Commands.Show(NpcMapPanel + "/mNpcNameList");
        foreach (MapObject npc in map.Npcs)
        {
            Assert.Contains("nameLab  UILabel: \"" + npc.Name + "\"", list);
        }
        MapObject second = map.Npcs[1];
        // "\r" is removed so the two-line match holds whatever line endings Show writes.
        Assert.Contains("mNpcName(Clone)#2\n    nameLab  UILabel: \"" + second.Name + "\"", list.Replace("\r", ""));

        // A tap on the second NPC's name.
        Do("send " + NpcMapPanel + " GotoFindTarget " + NpcMapPanel + "/mNpcNameList/mNpcName(Clone)#2");
        // Next to him (FindNpcPointHandle's free cell, within Goto's range), then the talk: NpcTalk(id, "100") clears the target.
        Until(() => DisplayMap.mLastFindTargetName == string.Empty && DisplayMap.mTarget.mState == 0);
        // His dialog (its opening closes the NPC map).
        Until("UI/_dialogController/mNameLabel", "\"" + second.Name + "\"");
        // Three cells either way: how close the walk to an NPC may end.
        Assert.True(Math.Abs(chr.X - second.X) <= 3 && Math.Abs(chr.Y - second.Y) <= 3);
        Until(Coordinate, "\"" + chr.X + "," + chr.Y + "\"");
    }

    [Fact]
    public void A_tap_on_a_blocked_cell_of_the_npc_map_starts_no_route_and_one_on_a_free_cell_routes_the_hero_around_a_wall_to_it()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        MapData map = mHost.World.Map;
        OpenNpcMap();
        // A tap on a blocked cell of the map: refused there and then, no route.
        Assert.False(map.Walkable(24, 7));
        Do("tap 587.0 290.4" + TapMap);
        Until(Alert, NoWalk);
        Assert.Equal((map.StartX, map.StartY), (chr.X, chr.Y));
        Assert.Equal((chr.X, chr.Y), (DisplayMap.mTarget.mLogicPositionX, DisplayMap.mTarget.mLogicPositionY));
        Assert.Equal(0, DisplayMap.mTarget.mState);
        Engine.Frame();     // the end of the frame lifts that tap's touch (the alert came within it)

        // A tap on the free cell 27,8: the wall stands between him and it.
        Assert.False(map.Walkable(24, 8));
        int refused = 0;
        Action<object> onRefused = p => refused++;
        InterClientEvent.INTER_WALK_RES += onRefused;
        try
        {
            Do("tap 598.9 286.4" + TapMap);
            // Goto's range: he ends on the cell or next to it, where the server has him, every step taken.
            Until(() => DisplayMap.mTarget.mState == 0 && Math.Abs(chr.X - 27) <= 1 && Math.Abs(chr.Y - 8) <= 1);
            Until(Coordinate, "\"" + chr.X + "," + chr.Y + "\"");
            // No refusal at all: every step of the route was one the server accepted.
            Assert.Equal(0, refused);
        }
        finally
        {
            InterClientEvent.INTER_WALK_RES -= onRefused;
        }
    }

    [Fact]
    public void A_route_to_a_map_no_connection_leads_to_starts_no_walk_and_one_to_the_second_map_goes_through_the_connection_and_the_mini_map_names_it()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        MapData map = mHost.World.Map;
        OpenNpcMap();
        // The world map: a route to a map no connection leads to is refused there and then, no walk.
        MapConn conn = map.Conns[0];
        MapData next = mHost.World.MapById(conn.DesMapId);
        int x = chr.X;
        int y = chr.Y;
        Do("send " + NpcMapPanel + " ClickWorldMap");
        Do("send " + NpcMapPanel + " LoadMapFile " + NpcMapPanel + "/mWorldBoxColGo/" + Const.MAP_BQWC);
        // Frames run so the loaded world map is drawn before it is tapped.
        Engine.RunFor(0.5f);
        Do("tap 500 280" + TapMap);
        Until(Alert, NoRoute);
        // The server has no such map, so no connection can lead there.
        Assert.Null(mHost.World.MapById(Const.MAP_BQWC));
        // A null MapId is the first map: he never left it.
        Assert.Equal((null, x, y), (chr.MapId, chr.X, chr.Y));
        Assert.Equal(0, DisplayMap.mTarget.mState);

        // One to the second map goes through the connection; the mini map names the second map once he is there.
        Do("send " + NpcMapPanel + " ClickWorldMap");
        Do("send " + NpcMapPanel + " LoadMapFile " + NpcMapPanel + "/mWorldBoxColGo/" + next.File);
        Engine.RunFor(0.5f);
        Do("tap 500 280" + TapMap);

        Until(Login + "/LittleMap/Label_MapName", "\"" + next.Name + "\"");
        Until(Coordinate, "\"" + conn.DesX + "," + conn.DesY + "\"");
        Assert.Equal((next.Id, conn.DesX, conn.DesY), (chr.MapId, chr.X, chr.Y));
        Assert.Equal(next.Id, Global.mInterClient.mMap.mMap_ID);
        // The client's block data has been swapped for the second map's.
        Assert.Equal(next.Blocked, DisplayMap.mBlockData);
    }

    private void OpenNpcMap()
    {
        Do("send " + Login + "/LittleMap NpcMap");
        Until(NpcMapPanel + "/mNpcNameList", "mNpcName(Clone)");
        // The map's item panel shown means the map is drawn and taps can land on it.
        Until(() => Shown(NpcMapPanel + "/mMapList/ItemPanel"));
    }

    // Another player's game client, as bare as the server stand-in needs: frames as InterClient.SendMsg writes them.
    private sealed class OtherPlayer : IDisposable
    {
        private readonly TcpClient mTcp = new TcpClient();

        public OtherPlayer(int port, string session, string name)
        {
            mTcp.Connect("127.0.0.1", port);
            ByteArray auth = Messages.New(0x3000);
            // The same fields, in the same order, as the client's Authenticate(101, session, ...).
            auth.writeInt(101);
            Messages.WriteString(auth, session);
            Send(auth);
            ByteArray enter = Messages.New(0x3040);
            Messages.WriteString(enter, name);
            Send(enter);
        }

        public void SlowWalk(int dir, int x, int y)
        {
            ByteArray walk = Messages.New(0x34C5);
            // The fields follow the client's walk frame: y before x, then dir.
            walk.writeInt(y);
            walk.writeInt(x);
            walk.writeUnsignedInt(0);
            walk.writeInt(dir);
            walk.writeInt(1);
            Send(walk);
        }

        private void Send(ByteArray msg)
        {
            // The head carries the whole frame's length: for a 20-byte body, HEAD_LENGTH + 20.
            byte[] body = InterWire.Scramble(msg.bytes);
            mTcp.GetStream().Write(InterWire.Head(InterWire.HEAD_LENGTH + body.Length));
            mTcp.GetStream().Write(body);
        }

        public void Dispose()
        {
            mTcp.Close();
        }
    }
}
