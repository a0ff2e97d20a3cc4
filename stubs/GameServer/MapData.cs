// Stand-in for the game server's map data: the one map of data/map.txt (NPCs, monsters, connections, safe areas; the blocked
// cells from the client's map file that it names).
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public class MapObject
    {
        public uint Id;
        public int Type;            // InterGhost.mType: 500 NPC, 501 player, 502 monster
        public string Name;
        public int X;
        public int Y;
        public int Dir;
        public int Level;
        public int Hp;
        public int MaxHp;
    }

    public class MapConn
    {
        public int X;
        public int Y;
        public string DesMapId;
        public string DesMapName;
        public int DesX;
        public int DesY;
        public int Size;
    }

    public class MapData
    {
        // ToolsDirHelper.DIR_WALK_X / DIR_WALK_Y: 0 up, 1 up-right, ... 7 up-left
        public static readonly int[] DX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        public static readonly int[] DY = { -1, -1, 0, 1, 1, 1, 0, -1 };

        public string Id;
        public string File;
        public string Name;
        public int StartX;
        public int StartY;
        public int StartDir;
        public int Width;
        public int Height;
        public bool[,] Blocked;
        public List<int[]> SafeAreas = new List<int[]>();     // x, y, size
        public List<MapConn> Conns = new List<MapConn>();
        public List<MapObject> Npcs = new List<MapObject>();
        public List<MapObject> Monsters = new List<MapObject>();

        public static MapData Load(string path)
        {
            MapData map = new MapData();
            uint nextId = 1;
            foreach (string raw in System.IO.File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                switch (f[0])
                {
                    case "map":
                        map.Id = f[1];
                        map.File = f[2];
                        map.Name = f[3];
                        break;
                    case "start":
                        map.StartX = int.Parse(f[1]);
                        map.StartY = int.Parse(f[2]);
                        map.StartDir = int.Parse(f[3]);
                        break;
                    case "safe":
                        map.SafeAreas.Add(new int[] { int.Parse(f[1]), int.Parse(f[2]), int.Parse(f[3]) });
                        break;
                    case "conn":
                        map.Conns.Add(new MapConn
                        {
                            X = int.Parse(f[1]), Y = int.Parse(f[2]), DesMapId = f[3], DesMapName = f[4],
                            DesX = int.Parse(f[5]), DesY = int.Parse(f[6]), Size = int.Parse(f[7])
                        });
                        break;
                    case "npc":
                        map.Npcs.Add(new MapObject
                        {
                            Id = nextId++, Type = ModeCommand.INTER_OBJECT_TYPE_NPC, Name = f[1], X = int.Parse(f[2]), Y = int.Parse(f[3]), Dir = int.Parse(f[4])
                        });
                        break;
                    case "monster":
                        int hp = int.Parse(f[5]);
                        map.Monsters.Add(new MapObject
                        {
                            Id = nextId++, Type = 502, Name = f[1], X = int.Parse(f[2]), Y = int.Parse(f[3]), Dir = 4,
                            Level = int.Parse(f[4]), Hp = hp, MaxHp = hp
                        });
                        break;
                    case "blocks":
                        map.Blocked = MapFile.Read(Path.Combine(Path.GetDirectoryName(path), f[1]));
                        map.Width = map.Blocked.GetLength(0);
                        map.Height = map.Blocked.GetLength(1);
                        break;
                    default:
                        throw new InvalidDataException(path + ": unknown line '" + line + "'");
                }
            }
            return map;
        }

        public bool Walkable(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Width && y < Height && !Blocked[x, y];
        }
    }
}
