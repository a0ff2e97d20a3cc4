using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using InterMsg;
using Xunit;

// InterClientEvent's events are static: tests that raise them share this collection so they run one at a time.
[Collection("InterClientEvent")]
public class ClientServerTests : IDisposable
{
    /// <summary>
    /// Each test gets a new server, so characters and sessions from one test never reach another.
    /// </summary>
    private readonly GameHost mHost = new GameHost(GameHost.DefaultDataFile);
    private readonly InterClient mClient = new InterClient();
    /// <summary>
    /// The handlers are subscribed before the constructor connects, so NOTIFY_CONNECT can't be
    /// missed.
    /// </summary>
    private readonly Events mEvents = new Events("NOTIFY_CONNECT", "NOTIFY_DISCONNECT", "AUTHENTICATED", "LIST_CHARACTER",
        "CHARACTER_CREATE", "ENTER_GAME", "MAP_ENTER", "MAP_MEET", "WALK_RES");

    public ClientServerTests()
    {
        // Start(0) returns the port the client then connects to.
        mClient.TheInit("127.0.0.1", mHost.Start(0));
        Assert.Equal(0, mEvents.Next("NOTIFY_CONNECT"));
    }

    /// <summary>
    /// The client closes before the server it talks to. The handlers come off the static events
    /// last, so no other test's events land here.
    /// </summary>
    public void Dispose()
    {
        mClient.DestroyTheEnd();
        mHost.Stop();
        mEvents.Dispose();
    }

    [Fact]
    public void Client_signs_in_creates_a_character_and_enters_the_map()
    {
        SignIn("alice");
        mClient.ListCharacter(0);
        mEvents.Next("LIST_CHARACTER");
        Assert.Empty(mClient.mCharList);

        mClient.CreateCharacter("勇士", 101, 201, "");
        // 100 is success here; a taken name gives 102 and a blank one gives 101.
        Assert.Equal(100, mEvents.Next("CHARACTER_CREATE"));
        mClient.ListCharacter(0);
        mEvents.Next("LIST_CHARACTER");
        InterChar listed = Assert.Single(mClient.mCharList);
        // A new character starts at level 1.
        Assert.Equal(("勇士", 101, 201, 1), (listed.mName, listed.mJob, listed.mGender, listed.mLevel));

        mClient.EnterGame("勇士");
        Assert.Equal(100, mEvents.Next("ENTER_GAME"));
        InterMap map = (InterMap)mEvents.Next("MAP_ENTER");
        MapData data = mHost.World.Map;
        // There is one MAP_MEET per object: NPCs first, then monsters, each in the map's order.
        foreach (MapObject obj in data.Npcs.Concat(data.Monsters))
        {
            Assert.Equal(obj.Id, ((InterGhost)mEvents.Next("MAP_MEET")).mID);
        }

        Assert.Same(map, mClient.mMap);
        Assert.Equal((data.Id, data.File, data.Name), (map.mMap_ID, map.mMapFile, map.mName));
        Assert.Equal(data.Npcs.Select(n => (n.Name, n.X, n.Y)), map.mMiniNpc.Select(n => (n.mNpcName, n.mX, n.mY)));
        Assert.Equal(data.Conns.Select(c => (c.X, c.Y, c.DesMapId)), map.mConn.Cast<InterMapConn>().Select(c => (c.mFromX, c.mFromY, c.mDesMapID)));
        Assert.True(map.IsInSafeArea(data.StartX, data.StartY));
        InterCharacter hero = mClient.mMainCharacter;
        Assert.Equal(("勇士", 101, 201, data.StartX, data.StartY), (hero.mName, hero.mJob, hero.mGender, hero.mX, hero.mY));
        Assert.True(hero.mHp > 0 && hero.mHp == hero.mMaxHp);
        Assert.Same(hero, map.mGhosts[hero.mID.ToString()]);
        Assert.Equal(data.Monsters.Select(m => (m.Name, m.X, m.Y)),
            data.Monsters.Select(m => map.mGhosts[m.Id.ToString()]).Select(g => (g.mName, g.mX, g.mY)));
    }

    [Fact]
    public void A_session_the_server_never_issued_is_refused()
    {
        // A session the server never issued gives 101; an issued one gives 100.
        mClient.Authenticate(101, "qwer", 1999, 0);
        Assert.Equal(101, mEvents.Next("AUTHENTICATED"));
    }

    [Fact]
    public void Creating_a_character_refuses_a_taken_or_empty_name()
    {
        mHost.World.CreateCharacter("bob", "勇士", 100, 200);
        SignIn("alice");
        mClient.CreateCharacter("勇士", 100, 200, "");
        Assert.Equal(102, mEvents.Next("CHARACTER_CREATE"));
        mClient.CreateCharacter(" ", 100, 200, "");
        Assert.Equal(101, mEvents.Next("CHARACTER_CREATE"));
    }

    [Fact]
    public void A_walk_into_a_block_is_refused_and_the_hero_stays_where_the_server_has_him()
    {
        mHost.World.CreateCharacter("alice", "勇士", 100, 200);
        SignIn("alice");
        mClient.EnterGame("勇士");
        mEvents.Next("MAP_ENTER");
        MapData data = mHost.World.Map;
        int sx = data.StartX, sy = data.StartY;
        // This picks a direction whose neighbour is blocked while the opposite neighbour is
        // walkable. With 8 directions, (d + 4) % 8 is the opposite one, e.g. 2 and 6.
        int dir = Enumerable.Range(0, 8).First(d => !data.Walkable(sx + MapData.DX[d], sy + MapData.DY[d])
            && data.Walkable(sx - MapData.DX[d], sy - MapData.DY[d]));

        mClient.SlowWalk((dir + 4) % 8, sx - MapData.DX[dir], sy - MapData.DY[dir]);     // one step away from the block: allowed
        mClient.Walk(dir, sx + MapData.DX[dir], sy + MapData.DY[dir]);                  // two steps back, into the block
        // The server answers with where it keeps him, which is the cell of the first step.
        Dictionary<object, object> res = (Dictionary<object, object>)mEvents.Next("WALK_RES");
        Assert.Equal((sx - MapData.DX[dir], sy - MapData.DY[dir]), ((int)res["newx"], (int)res["newy"]));
        Assert.Equal((sx - MapData.DX[dir], sy - MapData.DY[dir]), (mClient.mMainCharacter.mX, mClient.mMainCharacter.mY));
    }

    [Fact]
    public void A_broken_connection_raises_the_disconnect_event()
    {
        SignIn("alice");
        mHost.Stop();
        Assert.Equal("processRecv", mEvents.Next("NOTIFY_DISCONNECT"));
    }

    private void SignIn(string account)
    {
        mClient.Authenticate(101, mHost.Sessions.Issue(account), 1999, 0);
        Assert.Equal(100, mEvents.Next("AUTHENTICATED"));
    }

    // Records the named InterClientEvents in the order the client raises them.
    private sealed class Events : IDisposable
    {
        private readonly List<KeyValuePair<string, object>> mSeen = new List<KeyValuePair<string, object>>();
        private readonly List<System.Action> mRemove = new List<System.Action>();

        public Events(params string[] names)
        {
            foreach (string name in names)
            {
                EventInfo ev = typeof(InterClientEvent).GetEvent("INTER_" + name);
                Action<object> handler = p =>
                {
                    // Handlers may run on the client's network thread. The lock and PulseAll let
                    // Next wait for them.
                    lock (mSeen)
                    {
                        mSeen.Add(new KeyValuePair<string, object>(name, p));
                        Monitor.PulseAll(mSeen);
                    }
                };
                ev.AddEventHandler(null, handler);
                // The events are static, so each handler must come off again or later tests would
                // keep filling this list.
                mRemove.Add(() => ev.RemoveEventHandler(null, handler));
            }
        }

        // The param of the oldest event of that name not yet taken, waiting up to 5 s for it.
        public object Next(string name)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            lock (mSeen)
            {
                int i;
                // FindIndex takes the oldest event of that name; events of other names stay for
                // their own Next.
                while ((i = mSeen.FindIndex(e => e.Key == name)) < 0)
                {
                    TimeSpan left = end - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                    {
                        // Assert.Fail throws, which ends the loop.
                        Assert.Fail("no INTER_" + name);
                    }
                    // Wait releases the lock while it waits. Any new event wakes it, and the
                    // search runs again.
                    Monitor.Wait(mSeen, left);
                }
                object param = mSeen[i].Value;
                mSeen.RemoveAt(i);
                return param;
            }
        }

        public void Dispose()
        {
            mRemove.ForEach(remove => remove());
        }
    }
}
