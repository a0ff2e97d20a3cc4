// Stand-in for the game server's fighting: skills used on monsters (range, MP, the skills the character has), the
// monsters' HP, their hitting back, death, and the relive at the town point.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using InterMsg;

namespace GameServer
{
    // 技能表 data/skills.txt 的一行
    public class SkillDef
    {
        public int Id;
        public int Job;             // 100 战士 101 法师 102 道士（由编号段定）
        public int Spell;
        public int SpellDef;
        public int[] Train = new int[3];
        public int Level;           // 主角到了这一级就学会（0：不随等级学会）
        public bool Start;

        private static Dictionary<int, SkillDef> sAll;

        public static Dictionary<int, SkillDef> All
        {
            get
            {
                if (sAll == null)
                {
                    Dictionary<int, SkillDef> all = new Dictionary<int, SkillDef>();
                    foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "skills.txt")))
                    {
                        string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (f.Length < 8 || f[0] != "skill")
                        {
                            continue;
                        }
                        SkillDef def = new SkillDef { Id = int.Parse(f[1]), Spell = int.Parse(f[2]), SpellDef = int.Parse(f[3]) };
                        def.Job = def.Id < 400 ? InterJob.Warrior : def.Id < 500 ? InterJob.Magic : InterJob.Assacin;
                        for (int i = 0; i < 3; i++)
                        {
                            def.Train[i] = int.Parse(f[4 + i]);
                        }
                        def.Level = int.Parse(f[7]);
                        def.Start = f.Length > 8 && f[8] == "start";
                        all[def.Id] = def;
                    }
                    sAll = all;
                }
                return sAll;
            }
        }

        // 所需魔法 = spell_def + spell * (等级 + 1) / 4（RotaryButton.ClickHander 的算法）
        public int Cost(int level)
        {
            return SpellDef + Spell * (level + 1) / 4;
        }
    }

    // 地上的物品（怪物掉的）
    public class GroundItem
    {
        public uint Id;
        public int TypeId;
        public string Name;
        public int X;
        public int Y;
        public uint Owner;          // 打死怪物的人：只有他能捡
    }

    public partial class GameWorld
    {
        public const int NORMAL_ATTACK = 100;
        public const int EXP_PER_LEVEL = 10;        // 打死怪物得到的经验 = 怪物等级 × 10

        public readonly Dictionary<uint, GroundItem> GroundItems = new Dictionary<uint, GroundItem>();
        private uint mNextGroundId = 0x40000000;
        private Dictionary<string, int> mDrops;
        public const int RELIVE_DELAY_MS = 3000;    // 死后无人选择时，过这么久在回城点复活

        // UseSkill 的结果（RES_USE_SKILL 的 skill_param）：0 成功，1 已死亡，2 没学会，3 魔法不足，4 没有目标，5 太远
        public int UseSkill(GameConnection conn, int skill, uint targetId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                if (chr.Dead)
                {
                    return 1;
                }
                int cost = 0;
                if (skill != NORMAL_ATTACK)
                {
                    SkillDef def;
                    if (!chr.Skills.ContainsKey(skill) || !SkillDef.All.TryGetValue(skill, out def))
                    {
                        return 2;
                    }
                    cost = def.Cost(chr.Skills[skill]);
                    if (chr.Mp < cost)
                    {
                        return 3;
                    }
                }
                MapObject target = Map.Monsters.Find(m => m.Id == targetId);
                if (target == null)
                {
                    return 4;
                }
                int range = InterSkill.IsNearSkill(skill) ? 1 : 8;
                if (Math.Abs(target.X - chr.X) > range || Math.Abs(target.Y - chr.Y) > range)
                {
                    return 5;
                }
                if (cost > 0)
                {
                    chr.Mp -= cost;
                    conn.Send(Messages.HpMp(chr, 0));
                }
                sendOthers(conn, Messages.UseSkill(chr.Id, skill, target.X, target.Y, target.Id));
                sendAll(Messages.PlayEffect(chr.Id, skill, target.X, target.Y, target.Id));
                int damage = Math.Max(1, Attack(chr, chr.EquipAttr(ItemTable), chr.Job, 1));   // 打中的是发给主角属性的攻击上限
                target.Hp = Math.Max(0, target.Hp - damage);
                wear(chr, InterItem.ITEM_WEAPON_POSITION);
                if (target.Hp > 0)
                {
                    sendAll(Messages.Injury(target.Id, target.Hp, damage, chr.Id));
                    if (Math.Abs(target.X - chr.X) <= 1 && Math.Abs(target.Y - chr.Y) <= 1)
                    {
                        hitBack(conn, chr, target);
                    }
                }
                else
                {
                    Map.Monsters.Remove(target);
                    sendAll(Messages.Die(target.Id, chr.Id, damage));
                    sendAll(Messages.Bye(target.Id));
                    drop(chr, target);
                    gainExp(chr, target.Level * EXP_PER_LEVEL);
                    TaskKill(chr, target.Name);
                    AddLively(chr, "kill");
                }
                return 0;
            }
        }

        // 攻击（job 100 DC、101 MC、102 SC）的下限（max 0）或上限（1）：本职业的加上身上装备的（attr：Character.EquipAttr）和转生加的点
        public static int Attack(Character chr, int[] attr, int job, int max)
        {
            return (chr.Job == job ? (max == 0 ? chr.AttackMin : chr.AttackMax) : 0) + attr[4 + (job - 100) * 2 + max] + chr.Reb[job - 100];
        }

        // 怪物倒下的格子留下 drops.txt 里它的物品，归打死它的人
        private void drop(Character chr, MapObject monster)
        {
            if (mDrops == null)
            {
                mDrops = new Dictionary<string, int>();
                foreach (string raw in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "data", "drops.txt")))
                {
                    string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 3 && f[0] == "drop")
                    {
                        mDrops[f[1]] = int.Parse(f[2]);
                    }
                }
            }
            int typeId;
            ItemDef def;
            if (!mDrops.TryGetValue(monster.Name, out typeId) || (def = ItemTable.Find(typeId)) == null)
            {
                return;
            }
            GroundItem item = new GroundItem { Id = mNextGroundId++, TypeId = typeId, Name = def.Name, X = monster.X, Y = monster.Y, Owner = chr.Id };
            GroundItems.Add(item.Id, item);
            sendAll(Messages.GroundItem(item));
            sendAll(Messages.MapItemOwner(item));
        }

        // 经验够了就升级（升级时 HP、MP 满）；属性先发，再发得到的经验和升级特效：客户端在它们上面显示新的经验和等级
        private void gainExp(Character chr, int exp)
        {
            int level = chr.Level;
            chr.Exp += exp;
            while (chr.Exp >= chr.ExpNext)
            {
                chr.Exp -= chr.ExpNext;
                chr.Level++;
                chr.Hp = chr.MaxHp;
                chr.Mp = chr.MaxMp;
            }
            SendAttributes(chr);
            GameConnection conn = connOf(chr);
            if (conn != null)
            {
                conn.Send(Messages.ExpChange(exp));
            }
            if (chr.Level > level)
            {
                levelEffect(chr);
            }
        }

        // 升级特效 602（客户端在它上面把主角的新等级写到左上角），在游戏里的时候
        private void levelEffect(Character chr)
        {
            if (connOf(chr) != null)
            {
                sendAll(Messages.PlayEffect(chr.Id, 602, chr.X, chr.Y, chr.Id));
            }
        }

        // 拾取：0 成功；1 没有这件物品，2 不是自己的，3 不在脚下，4 背包满了
        public int PickUp(GameConnection conn, uint itemId)
        {
            lock (mLock)
            {
                Character chr = mInGame[conn];
                GroundItem item;
                if (!GroundItems.TryGetValue(itemId, out item))
                {
                    return 1;
                }
                if (item.Owner != chr.Id)
                {
                    return 2;
                }
                if (Math.Abs(item.X - chr.X) > 1 || Math.Abs(item.Y - chr.Y) > 1)
                {
                    return 3;
                }
                if (!GiveItem(chr, item.TypeId, 1, 0))
                {
                    return 4;
                }
                GroundItems.Remove(itemId);
                sendAll(Messages.Bye(itemId));
                return 0;
            }
        }

        // 被打的怪够得着就还手一次（打它的人在身旁）：伤害为（等级 + 1）/ 2；主角血到 0 时死去，稍后在回城点复活
        private void hitBack(GameConnection conn, Character chr, MapObject monster)
        {
            int damage = (monster.Level + 1) / 2;
            chr.Hp = Math.Max(0, chr.Hp - damage);
            wear(chr, InterItem.ITEM_CLOTH_POSITION);
            if (chr.Hp > 0)
            {
                sendAll(Messages.Injury(chr.Id, chr.Hp, damage, monster.Id));
                conn.Send(Messages.HpMp(chr, -damage));
                return;
            }
            chr.Dead = true;
            sendAll(Messages.Die(chr.Id, monster.Id, damage));
            conn.Send(Messages.HpMp(chr, -damage));
            Timer timer = null;
            timer = new Timer(_ =>
            {
                timer.Dispose();
                relive(conn, chr);
            }, null, RELIVE_DELAY_MS, Timeout.Infinite);
        }

        private void relive(GameConnection conn, Character chr)
        {
            lock (mLock)
            {
                chr.Dead = false;
                chr.Hp = chr.MaxHp;
                chr.Mp = chr.MaxMp;
                chr.X = Map.StartX;
                chr.Y = Map.StartY;
                if (!mInGame.ContainsKey(conn) || mInGame[conn] != chr)
                {
                    return;
                }
                sendAll(Messages.Relive(chr));
                sendAll(Messages.ForceMove(chr));
                conn.Send(Messages.HpMp(chr, chr.Hp));
            }
        }

        // 0 成功；1 没有这个模式（AttackMode：100 全体 … 105 阵营）
        public int ChangeAttackMode(GameConnection conn, int mode)
        {
            lock (mLock)
            {
                if (mode < 100 || mode > 105)
                {
                    return 1;
                }
                mInGame[conn].AttackMode = mode;
                return 0;
            }
        }

        private void sendAll(ByteArray msg)
        {
            foreach (GameConnection other in mInGame.Keys)
            {
                other.Send(msg);
            }
        }
    }
}
