using GameServer;
using InterMsg;
using Player;
using UnityEngine;
using Xunit;

// Moving in the world, through the Player's scene and the server stand-in: the joystick walks and runs the hero, the
// server checks each step against the map's blocked cells.
[Collection("InterClientEvent")]
public class MoveJobsTests : PlayerScene
{
    private const string Coordinate = Login + "/LittleMap/Label_Coordinate";

    public MoveJobsTests()
    {
        mHost.World.CreateCharacter("c1w_tester", "行者", 100, 200);
    }

    [Fact]
    public void The_joystick_walks_and_runs_the_hero_and_the_mini_map_follows()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        int x = chr.X;
        int y = chr.Y;

        Do("drag UI/Joystick 30 0 0.4");
        Until(Coordinate, "\"" + (x + 1) + "," + y + "\"");
        Until(() => chr.X == x + 1 && chr.Y == y);

        Do("drag UI/Joystick 0 100 0.2");
        Until(Coordinate, "\"" + (x + 1) + "," + (y - 3) + "\"");
        Until(() => chr.X == x + 1 && chr.Y == y - 3);
    }

    [Fact]
    public void A_step_into_a_blocked_cell_is_refused_and_the_hero_stays()
    {
        EnterWorld();
        Character chr = mHost.World.Find("c1w_tester", "行者");
        Assert.False(mHost.World.Map.Walkable(chr.X - 1, chr.Y));
        int refused = 0;
        System.Action<object> onRefused = p => refused++;
        InterClientEvent.INTER_WALK_RES += onRefused;
        try
        {
            Do("drag UI/Joystick -30 0 0.4");
            Until(() => refused > 0);
            // Straight to the server, a step onto the wall cell itself: refused as well.
            Global.mInterClient.SlowWalk(6, chr.X - 1, chr.Y);
            Until(() => refused > 1);
        }
        finally
        {
            InterClientEvent.INTER_WALK_RES -= onRefused;
        }
        Engine.RunFor(0.5f);
        Assert.Equal(chr.X, DisplayMap.mTarget.mLogicPositionX);
        Assert.Equal(chr.Y, DisplayMap.mTarget.mLogicPositionY);
        Assert.Equal(mHost.World.Map.StartX, chr.X);
        Assert.Contains("\"" + chr.X + "," + chr.Y + "\"", Commands.Show(Coordinate));
    }

    private void EnterWorld()
    {
        ToCharacterSelect();
        Engine.RunFor(0.5f);
        Do("send " + Select + " StartGame");
        Until(() => mUI._DisplayGround.initflag == 2 && mUI.loadingPanel == null);
    }
}
