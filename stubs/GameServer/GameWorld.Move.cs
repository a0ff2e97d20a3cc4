// Stand-in for the game server's maps beyond the first: each in data/map-<id>.txt; the map connections that move a
// character to another map, and the teleport (Fly).
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public partial class GameWorld
    {
        private readonly Dictionary<string, MapData> mMaps = new Dictionary<string, MapData>();

        // 地图编号对应的地图；第一张是 Map，别的按需从 data/map-编号.txt 读入，没有这张图时为 null
        public MapData MapById(string id)
        {
            if (id == null || id == Map.Id)
            {
                return Map;
            }
            lock (mMaps)
            {
                MapData map;
                if (!mMaps.TryGetValue(id, out map))
                {
                    string file = Path.Combine(Path.GetDirectoryName(GameHost.DefaultDataFile), "map-" + id + ".txt");
                    map = File.Exists(file) ? MapData.Load(file) : null;
                    mMaps[id] = map;
                }
                return map;
            }
        }

        public MapData MapOf(Character chr)
        {
            return MapById(chr.MapId);
        }

        // 走进地图连接点（目标格在连接点 Size 格之内）：换到目标地图
        private void takeConn(GameConnection conn, Character chr)
        {
            foreach (MapConn mc in MapOf(chr).Conns)
            {
                if (System.Math.Abs(chr.X - mc.X) <= mc.Size && System.Math.Abs(chr.Y - mc.Y) <= mc.Size && MapById(mc.DesMapId) != null)
                {
                    changeMap(conn, chr, MapById(mc.DesMapId), mc.DesX, mc.DesY);
                    return;
                }
            }
        }

        // 传送（Fly）：到 mapId 地图的 (x, y)；没有这张图或那一格挡路时不动，返回 false
        public bool Fly(GameConnection conn, string mapId, int x, int y)
        {
            lock (mLock)
            {
                Character chr;
                MapData map = MapById(mapId);
                if (!mInGame.TryGetValue(conn, out chr) || map == null || !map.Walkable(x, y))
                {
                    return false;
                }
                changeMap(conn, chr, map, x, y);
                return true;
            }
        }

        // 离开旧地图（旧图上的人看到他离开），在新地图的 (x, y) 进入：地图、连接点、安全区、图上的对象和玩家
        private void changeMap(GameConnection conn, Character chr, MapData map, int x, int y)
        {
            sendOthers(conn, Messages.Bye(chr.Id));
            chr.MapId = map == Map ? null : map.Id;
            chr.X = x;
            chr.Y = y;
            sendMap(conn, map);
            sendNpcFlags(conn, chr);
        }

        private void sendMap(GameConnection conn, MapData map)
        {
            Character chr = mInGame[conn];
            sendMiniMapConns(conn);
            conn.Send(Messages.MapEnter(map, chr));
            foreach (MapConn mc in map.Conns)
            {
                conn.Send(Messages.MapConn(mc));
            }
            foreach (int[] area in map.SafeAreas)
            {
                conn.Send(Messages.SafeArea(area));
            }
            foreach (MapObject obj in map.Npcs)
            {
                conn.Send(Messages.Meet(obj));
            }
            foreach (MapObject obj in map.Monsters)
            {
                conn.Send(Messages.Meet(obj));
            }
            sendPlants(conn, map);
            foreach (KeyValuePair<GameConnection, Character> other in mInGame)
            {
                if (other.Key != conn && other.Value.MapId == chr.MapId)
                {
                    conn.Send(Messages.Meet(other.Value));
                    conn.Send(Messages.NameAdd(other.Value, namePre(other.Value)));
                    other.Key.Send(Messages.Meet(chr));
                    other.Key.Send(Messages.NameAdd(chr, namePre(chr)));
                }
            }
        }

        // 各地图通到哪些地图（客户端跨图寻路时查）：从第一张图起，沿连接点能到的每张图
        private void sendMiniMapConns(GameConnection conn)
        {
            List<MapData> maps = new List<MapData> { Map };
            for (int i = 0; i < maps.Count; i++)
            {
                foreach (MapConn mc in maps[i].Conns)
                {
                    MapData des = MapById(mc.DesMapId);
                    conn.Send(Messages.MiniMapConn(maps[i].Id, mc.DesMapId));
                    if (des != null && !maps.Contains(des))
                    {
                        maps.Add(des);
                    }
                }
            }
        }

        // 按名字找在线的角色（InfoPlayer）
        public Character Online(string name)
        {
            lock (mLock)
            {
                foreach (Character chr in mInGame.Values)
                {
                    if (chr.Name == name)
                    {
                        return chr;
                    }
                }
                return null;
            }
        }
    }
}
