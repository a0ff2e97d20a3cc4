// Stand-in for the game server's collecting: the plants on the maps (data/collect.txt), collected by CollectPlant.
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    // 地图上的采集物
    public class Plant : MapObject
    {
        public string MapId;
        public int Item;
    }

    public partial class GameWorld
    {
        public const int REACH = 2;
        private List<Plant> mPlants;

        private List<Plant> plants()
        {
            if (mPlants == null)
            {
                mPlants = new List<Plant>();
                uint id = 0x30000000;
                foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "collect.txt")))
                {
                    string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 6 && f[0] == "plant")
                    {
                        mPlants.Add(new Plant { Id = id++, Type = ModeCommand.INTER_OBJECT_TYPE_COLLECT, MapId = f[1], Name = f[2], X = int.Parse(f[3]), Y = int.Parse(f[4]), Item = int.Parse(f[5]) });
                    }
                }
            }
            return mPlants;
        }

        // 进入地图时看到图上的采集物
        private void sendPlants(GameConnection conn, MapData map)
        {
            foreach (Plant plant in plants())
            {
                if (plant.MapId == map.Id)
                {
                    conn.Send(Messages.Meet(plant));
                }
            }
        }

        // 采集：0 成功；1 没有这个采集物，2 够不着，3 背包满了。成功时物品进背包（NOTIFY_ITEM_CHANGE），采集物消失。
        // 够得着：两格以内（客户端走到采集物旁边那一格时，离那格一步之内就停下开始采集）
        public int CollectPlant(GameConnection conn, uint id)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                Plant plant = plants().Find(p => p.Id == id && p.MapId == MapOf(chr).Id);
                if (plant == null)
                {
                    return 1;
                }
                if (Math.Abs(plant.X - chr.X) > REACH || Math.Abs(plant.Y - chr.Y) > REACH)
                {
                    return 2;
                }
                if (!GiveItem(chr, plant.Item, 1, 0))
                {
                    return 3;
                }
                mPlants.Remove(plant);
                sendAll(Messages.Bye(plant.Id));
                return 0;
            }
        }
    }
}
