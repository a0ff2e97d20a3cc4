// Stand-in for the game server's NPCs: their dialog pages and tasks (data/npc.txt), answered to NpcTalk, and the marks
// over them that the hero's tasks give.
using System;
using System.Collections.Generic;
using System.IO;
using InterMsg;

namespace GameServer
{
    public class NpcTask
    {
        public int Id;
        public string Npc;
        public string Name;
        public string Kind;         // kill 打怪 / talk 对话
        public string Target;       // 怪物名或 NPC 名
        public int Count;
        public int Exp;
        public int Money;
        public int Item;            // 奖励物品号，0 为没有
        public string Desp;
    }

    public partial class GameWorld
    {
        public const string FIRST_PAGE = "100";     // 走到 NPC 跟前时的对话 (GameMsgReceive.processGotoEnd)

        private readonly Dictionary<string, string> mTalks = new Dictionary<string, string>();     // "NPC 键" → html
        public readonly List<NpcTask> NpcTasks = new List<NpcTask>();

        private bool mNpcLoaded;

        private void loadNpc()
        {
            if (mNpcLoaded)
            {
                return;
            }
            mNpcLoaded = true;
            foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "npc.txt")))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] f = line.Split(' ', 11, StringSplitOptions.RemoveEmptyEntries);
                switch (f[0])
                {
                    case "talk":
                        mTalks[f[1] + " " + f[2]] = line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries)[3];
                        break;
                    case "move":
                        mMoves[f[1] + " " + f[2]] = f;
                        break;
                    case "task":
                        NpcTasks.Add(new NpcTask
                        {
                            Id = int.Parse(f[1]), Npc = f[2], Name = f[3], Kind = f[4], Target = f[5], Count = int.Parse(f[6]),
                            Exp = int.Parse(f[7]), Money = int.Parse(f[8]), Item = int.Parse(f[9]), Desp = f[10]
                        });
                        break;
                    default:
                        loadShopLine(f, line);
                        break;
                }
            }
        }

        public MapObject FindNpc(uint id)
        {
            return Map.Npcs.Find(n => n.Id == id);
        }

        // NpcTalk：NPC 的一页对话，和它给的任务；链接的键接受 (accept编号)、完成 (finish编号) 任务
        public void NpcTalk(GameConnection conn, uint npcId, string key)
        {
            lock (mLock)
            {
                loadNpc();
                Character chr;
                MapObject npc = null;
                if (!mInGame.TryGetValue(conn, out chr) || (npc = MapOf(chr).Npcs.Find(n => n.Id == npcId)) == null || npcMove(conn, chr, npc, key))
                {
                    return;
                }
                if (npc.Name == CAMPFIRE)
                {
                    Campfire(conn, chr, npc, key);
                    return;
                }
                if (key == "buy" || key == "sell")
                {
                    SendShop(conn, InterCommand.NOTIFY_NPC_SHOP, npcId, 0);
                    return;
                }
                string html;
                mTalks.TryGetValue(npc.Name + " " + key, out html);
                int taken = chr.Tasks.Count, done = chr.TasksDone.Count;
                foreach (NpcTask task in NpcTasks)
                {
                    if (key == FIRST_PAGE && task.Kind == "talk" && task.Target == npc.Name && chr.Tasks.ContainsKey(task.Id))
                    {
                        html = finishTask(conn, chr, task) + "<br>" + html;
                    }
                    else if (task.Npc != npc.Name)
                    {
                    }
                    else if (key == "accept" + task.Id && !chr.Tasks.ContainsKey(task.Id) && !chr.TasksDone.Contains(task.Id))
                    {
                        chr.Tasks.Add(task.Id, 0);
                        conn.Send(Messages.TaskChange(task, 0, 0, taskTrace(task, 0)));
                        mTalks.TryGetValue(npc.Name + " " + FIRST_PAGE, out html);
                        html = "接受任务：" + task.Name + "<br>" + task.Desp + "<br>" + html;
                    }
                    else if (key == "finish" + task.Id && chr.Tasks.ContainsKey(task.Id) && chr.Tasks[task.Id] >= task.Count)
                    {
                        html = finishTask(conn, chr, task);
                    }
                    else if (key == FIRST_PAGE && !chr.TasksDone.Contains(task.Id))
                    {
                        if (!chr.Tasks.ContainsKey(task.Id))
                        {
                            html += "<br><a href='event:talk_accept" + task.Id + "'>接受任务：" + task.Name + "</a>";
                        }
                        else if (chr.Tasks[task.Id] >= task.Count && task.Kind == "kill")
                        {
                            html += "<br><a href='event:talk_finish" + task.Id + "'>完成任务：" + task.Name + "</a>";
                        }
                    }
                }
                conn.Send(Messages.NpcTalk(npc, html ?? ""));
                if (chr.Tasks.Count != taken || chr.TasksDone.Count != done)
                {
                    sendNpcFlags(conn, chr);
                }
            }
        }

        // 进入地图时：新角色先得到开头的任务（NPC 为 "-" 的），再给接受了的任务（进入游戏时收到的任务，客户端不提示）
        private void enterTasks(GameConnection conn, Character chr)
        {
            loadNpc();
            foreach (NpcTask task in NpcTasks)
            {
                if (task.Npc == "-" && !chr.StartTasksGiven)
                {
                    chr.Tasks[task.Id] = 0;
                }
                int count;
                if (chr.Tasks.TryGetValue(task.Id, out count))
                {
                    conn.Send(Messages.TaskChange(task, count >= task.Count ? 1 : 0, count, taskTrace(task, count)));
                }
            }
            chr.StartTasksGiven = true;
            sendNpcFlags(conn, chr);
        }

        // NPC 头顶的标记（对这个主角而言）：有任务在这里交（打够了的打怪任务回给它的 NPC，对话任务找的 NPC）为 2 问号，
        // 不然有他还没接过的任务为 1 感叹号，都没有为 0。NpcShowFlagMask 只说 MAIN 是感叹号、TASK 是问号：取感叹号接、问号交的读法
        private int npcFlags(Character chr, string npc)
        {
            int flags = 0;
            foreach (NpcTask task in NpcTasks)
            {
                int count;
                if (chr.Tasks.TryGetValue(task.Id, out count) && (task.Kind == "talk" ? task.Target == npc : task.Npc == npc && count >= task.Count))
                {
                    return 2;
                }
                if (task.Npc == npc && !chr.Tasks.ContainsKey(task.Id) && !chr.TasksDone.Contains(task.Id))
                {
                    flags = 1;
                }
            }
            return flags;
        }

        // 他所在地图上每个 NPC 的标记（进入地图、接受或完成任务、打怪任务打够了、放弃任务时）
        private void sendNpcFlags(GameConnection conn, Character chr)
        {
            loadNpc();
            foreach (MapObject npc in MapOf(chr).Npcs)
            {
                conn.Send(Messages.NpcShowFlags(npc.Id, npcFlags(chr, npc.Name)));
            }
        }

        // 打怪任务：chr 打死了一只 monster（打怪的一方调用）
        public void TaskKill(Character chr, string monster)
        {
            lock (mLock)
            {
                loadNpc();
                GameConnection conn = connOf(chr);
                foreach (NpcTask task in NpcTasks)
                {
                    int count;
                    if (conn != null && task.Kind == "kill" && task.Target == monster && chr.Tasks.TryGetValue(task.Id, out count) && count < task.Count)
                    {
                        chr.Tasks[task.Id] = count + 1;
                        conn.Send(Messages.TaskChange(task, count + 1 >= task.Count ? 1 : 0, count + 1, taskTrace(task, count + 1)));
                        if (count + 1 == task.Count)
                        {
                            sendNpcFlags(conn, chr);
                        }
                    }
                }
            }
        }

        // CancelTask：放弃接受了的任务，任务栏里去掉它
        public void CancelTask(GameConnection conn, int id)
        {
            lock (mLock)
            {
                loadNpc();
                Character chr;
                NpcTask task = NpcTasks.Find(t => t.Id == id);
                if (task != null && mInGame.TryGetValue(conn, out chr) && chr.Tasks.Remove(id))
                {
                    conn.Send(Messages.TaskChange(task, 0, 0, ""));
                    sendNpcFlags(conn, chr);
                }
            }
        }

        // 任务栏里的描述：去打怪或去找 NPC 的寻路链接，和进度
        private string taskTrace(NpcTask task, int count)
        {
            string target = task.Kind == "kill" && count < task.Count ? task.Target : task.Kind == "talk" ? task.Target : task.Npc;
            MapObject obj = Map.Npcs.Find(n => n.Name == target) ?? Map.Monsters.Find(m => m.Name == target);
            string link = "<a href='event:local_goto_" + Map.Id + "_" + obj.X + "_" + obj.Y + "_" + target + "'>" + target + "</a>";
            if (task.Kind == "talk")
            {
                return "拜见" + link;
            }
            return count < task.Count ? "消灭" + link + " (" + count + "/" + task.Count + ")" : "回复" + link;
        }

        // 完成任务：奖励经验、金币、物品；任务栏里去掉它，对话里显示奖励
        private string finishTask(GameConnection conn, Character chr, NpcTask task)
        {
            chr.Tasks.Remove(task.Id);
            chr.TasksDone.Add(task.Id);
            gainExp(chr, task.Exp);
            AddMoney(chr, task.Money);
            string reward = "";
            if (task.Item != 0 && GiveItem(chr, task.Item, 1, 0))
            {
                reward = "<reward>" + ItemTable.Find(task.Item).Name + ":" + task.Item + "</reward>";
            }
            conn.Send(Messages.TaskChange(task, 1, task.Count, ""));
            return "完成任务：" + task.Name + "<br>经验 +" + task.Exp + "  金币 +" + task.Money + reward;
        }
    }
}
