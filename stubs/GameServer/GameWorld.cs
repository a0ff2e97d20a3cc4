// Stand-in for the game server's world state: accounts and their characters, and who stands where on the map.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        public const int MAX_CHARACTERS = 4;       // 选角界面放得下的个数

        public readonly MapData Map;

        private readonly object mLock = new object();
        private readonly Dictionary<string, List<Character>> mAccounts = new Dictionary<string, List<Character>>();
        private readonly Dictionary<GameConnection, Character> mInGame = new Dictionary<GameConnection, Character>();
        private uint mNextId = 0x10000;

        public GameWorld(MapData map)
        {
            Map = map;
        }

        public List<Character> Characters(string account)
        {
            lock (mLock)
            {
                List<Character> chars;
                return mAccounts.TryGetValue(account, out chars) ? new List<Character>(chars) : new List<Character>();
            }
        }

        // 100 成功，101 名字为空，102 名字已被占用，103 角色已满，104 职业或性别不对
        public int CreateCharacter(string account, string name, int job, int gender)
        {
            name = (name ?? "").Trim();
            if (name.Length == 0)
            {
                return 101;
            }
            if (job < InterJob.Warrior || job > InterJob.Assacin || (gender != 200 && gender != 201))
            {
                return 104;
            }
            lock (mLock)
            {
                foreach (List<Character> list in mAccounts.Values)
                {
                    if (list.Exists(c => c.Name == name))
                    {
                        return 102;
                    }
                }
                List<Character> chars;
                if (!mAccounts.TryGetValue(account, out chars))
                {
                    chars = new List<Character>();
                    mAccounts.Add(account, chars);
                }
                if (chars.Count >= MAX_CHARACTERS)
                {
                    return 103;
                }
                Character chr = new Character { Id = mNextId++, Account = account, Name = name, Job = job, Gender = gender };
                chr.X = Map.StartX;
                chr.Y = Map.StartY;
                chr.Dir = Map.StartDir;
                chr.Hp = chr.MaxHp;
                chr.Mp = chr.MaxMp;
                startItems(chr);
                welcomeMail(chr);
                chars.Add(chr);
                return 100;
            }
        }

        // 100 成功，101 没有这个角色
        public int DeleteCharacter(string account, string name)
        {
            lock (mLock)
            {
                List<Character> chars;
                if (mAccounts.TryGetValue(account, out chars) && chars.RemoveAll(c => c.Name == name) > 0)
                {
                    return 100;
                }
                return 101;
            }
        }

        public Character Find(string account, string name)
        {
            lock (mLock)
            {
                List<Character> chars;
                return mAccounts.TryGetValue(account, out chars) ? chars.Find(c => c.Name == name) : null;
            }
        }

        // 进入地图：主角、进入结果，再是他所在的地图（sendMap：地图、传送点、安全区、地图上的 NPC 怪物和别的玩家；别的玩家看到他出现）
        public void Enter(GameConnection conn, Character chr)
        {
            lock (mLock)
            {
                leave(conn);
                conn.Send(Messages.SkillDesp());
                conn.Send(Messages.MainCharacter(chr));
                conn.Send(Messages.Result(InterCommand.RES_ENTER_GAME, 100));
                mInGame.Add(conn, chr);
                sendMap(conn, MapOf(chr));
                enterItems(conn, chr);
                enterSocial(chr);
                enterTasks(conn, chr);
                enterFurnace(conn, chr);
                enterActivity(chr);
            }
        }

        public void Leave(GameConnection conn)
        {
            lock (mLock)
            {
                leave(conn);
            }
        }

        public Character InGame(GameConnection conn)
        {
            lock (mLock)
            {
                Character chr;
                return mInGame.TryGetValue(conn, out chr) ? chr : null;
            }
        }

        // 沿 dir 走到 (x, y)，1 到 maxSteps 格，途经的格子都不能挡路（原地不动的一步是被挡住的一步）；成功时告诉别的玩家（notifyCmd）
        public bool Move(GameConnection conn, int dir, int x, int y, int maxSteps, int notifyCmd)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (dir < 0 || dir > 7)
                {
                    return false;
                }
                int cx = chr.X;
                int cy = chr.Y;
                for (int i = 0; i < maxSteps && (cx != x || cy != y); i++)
                {
                    cx += MapData.DX[dir];
                    cy += MapData.DY[dir];
                    if (!MapOf(chr).Walkable(cx, cy))
                    {
                        return false;
                    }
                }
                if (cx != x || cy != y || (x == chr.X && y == chr.Y))
                {
                    return false;
                }
                chr.X = x;
                chr.Y = y;
                chr.Dir = dir;
                sendOthers(conn, Messages.Move(notifyCmd, chr));
                takeConn(conn, chr);
                return true;
            }
        }

        public void Turn(GameConnection conn, int dir)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                chr.Dir = dir;
                sendOthers(conn, Messages.Turn(chr));
            }
        }

        private void leave(GameConnection conn)
        {
            Character chr;
            if (mInGame.TryGetValue(conn, out chr))
            {
                sendOthers(conn, Messages.Bye(chr.Id));
                mInGame.Remove(conn);
                leftSocial(chr);
                leftActivity(chr);
            }
        }

        // 同一张地图上的别的玩家
        private void sendOthers(GameConnection conn, ByteArray msg)
        {
            string mapId = mInGame[conn].MapId;
            foreach (KeyValuePair<GameConnection, Character> other in mInGame)
            {
                if (other.Key != conn && other.Value.MapId == mapId)
                {
                    other.Key.Send(msg);
                }
            }
        }
    }
}
