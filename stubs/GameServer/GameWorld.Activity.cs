// Stand-in for the game server's daily activities: the gifts of data/activity.txt (seven-day gifts, daily sign-in, level
// gifts, gift codes, opening-server events), each claimed into the bag once, read against what the character already
// claimed, his level and the server's characters and guilds.
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public partial class GameWorld
    {
        public readonly RechargeTable Activity = RechargeTable.Load(Path.Combine(AppContext.BaseDirectory, "data", "activity.txt"));
        public const int KAIFU_DAYS = 7;
        private readonly DateTime mOpened = DateTime.Now;    // 开服的时刻：开服活动从这时起 KAIFU_DAYS 天

        // 开服活动还剩几秒
        public int KaifuSeconds
        {
            get { return Math.Max(0, (int)(mOpened.AddDays(KAIFU_DAYS) - DateTime.Now).TotalSeconds); }
        }

        // 帮会排行：按等级、繁荣度
        public List<Guild> GuildChart()
        {
            lock (mLock)
            {
                List<Guild> guilds = new List<Guild>(mGuilds.Values);
                guilds.Sort((a, b) => a.Level != b.Level ? b.Level.CompareTo(a.Level) : b.Donation.CompareTo(a.Donation));
                return guilds;
            }
        }

        // 开服冲级和帮会排行的奖励：0 没达到，1 可领，2 已领
        public int KaifuState(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                if (chr.Claimed.Contains(gift.Key + " " + gift.Tier))
                {
                    return 2;
                }
                if (gift.Key == "guildchart")
                {
                    List<Guild> guilds = GuildChart();
                    return guilds.Count >= gift.Tier && guilds[gift.Tier - 1].Name == chr.GuildName && KaifuSeconds > 0 ? 1 : 0;
                }
                return chr.Level >= gift.Need && KaifuSeconds > 0 ? 1 : 0;
            }
        }

        // 领开服冲级或帮会排行的奖励；领到了返回 true
        public bool ClaimKaifu(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                if (KaifuState(chr, gift) != 1 || !hasRoom(chr, gift))
                {
                    return false;
                }
                give(chr, gift);
                return true;
            }
        }

        // 一天一份的礼物（七日豪礼、每日签到）：领过几份
        public int DaysClaimed(Character chr, string key)
        {
            lock (mLock)
            {
                return Activity.GiftsOf(key).FindAll(g => chr.Claimed.Contains(key + " " + g.Tier)).Count;
            }
        }

        // 今天还能领下一份
        public bool DayOpen(Character chr, string key)
        {
            lock (mLock)
            {
                DateTime last;
                return DaysClaimed(chr, key) < Activity.GiftsOf(key).Count && !(chr.DayClaimed.TryGetValue(key, out last) && last == DateTime.Today);
            }
        }

        // 领下一份：物品进背包，返回第几份；今天领过、领完了或背包放不下时返回 0，refusal 是原因
        public int ClaimDay(Character chr, string key, out string refusal)
        {
            lock (mLock)
            {
                int day = DaysClaimed(chr, key) + 1;
                RechargeGift gift = Activity.GiftsOf(key).Find(g => g.Tier == day);
                refusal = gift == null ? "已经全部领完了" : !DayOpen(chr, key) ? "今天已经领过了" : !hasRoom(chr, gift) ? "背包已满" : null;
                if (refusal != null)
                {
                    return 0;
                }
                give(chr, gift);
                chr.DayClaimed[key] = DateTime.Today;
                AddLively(chr, key);
                return day;
            }
        }
    
        // 等级礼包：0 等级不够，1 可领，2 已领
        public int LevelGiftState(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                return chr.Claimed.Contains(gift.Key + " " + gift.Tier) ? 2 : chr.Level >= gift.Need ? 1 : 0;
            }
        }

        // 领等级礼包；领到了返回 null，否则原因
        public string ClaimLevelGift(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                int state = LevelGiftState(chr, gift);
                string refusal = state == 2 ? "已经领过这个礼包了" : state == 0 ? "等级不够" : !hasRoom(chr, gift) ? "背包已满" : null;
                if (refusal == null)
                {
                    give(chr, gift);
                }
                return refusal;
            }
        }

        // 礼包码：网页收下了的码（Sessions.Gifts），这个角色的那几种礼包进背包
        public void GiveCodeGifts(Character chr, SessionStore sessions)
        {
            lock (sessions.Gifts)
            {
                foreach (string[] taken in sessions.Gifts.FindAll(g => g[0] == chr.Name))
                {
                    RechargeGift gift = Activity.GiftsOf("code").Find(g => g.Tier.ToString() == taken[1]);
                    lock (mLock)
                    {
                        if (gift == null || !hasRoom(chr, gift))
                        {
                            continue;
                        }
                        give(chr, gift);
                    }
                    sessions.Gifts.Remove(taken);
                }
            }
        }

        // 元神：精炼丹一颗加 SPIRIT_STONE_EXP 经验，升一级要 等级 × SPIRIT_LEVEL_EXP
        public const int SPIRIT_STONE = 19100;
        public const int SPIRIT_STONE_EXP = 50;
        public const int SPIRIT_LEVEL_EXP = 100;

        // 升级：拿走一颗精炼丹加经验；没有精炼丹时返回 false
        public bool FeedSpirit(Character chr)
        {
            lock (mLock)
            {
                if (!TakeItemType(chr, SPIRIT_STONE, 1))
                {
                    return false;
                }
                chr.SpiritExp += SPIRIT_STONE_EXP;
                while (chr.SpiritExp >= chr.SpiritLevel * SPIRIT_LEVEL_EXP)
                {
                    chr.SpiritExp -= chr.SpiritLevel * SPIRIT_LEVEL_EXP;
                    chr.SpiritLevel++;
                }
                return true;
            }
        }

        // 精炼丹快捷购买：按物品表的价钱扣金币，一颗进背包；金币不够或背包满时返回 false
        public bool BuySpiritStone(Character chr)
        {
            lock (mLock)
            {
                if (room(chr, SPIRIT_STONE, 0, 0) < 1 || !AddMoney(chr, -ItemTable.Find(SPIRIT_STONE).Price))
                {
                    return false;
                }
                return GiveItem(chr, SPIRIT_STONE, 1, 0);
            }
        }

        // 元神装备（位置 -48…-30）的属性之和：防御、魔防、攻击、魔法、道术的下限和上限
        public int[] SpiritEquipAttr(Character chr)
        {
            lock (mLock)
            {
                int[] sum = new int[10];
                foreach (Item item in chr.Items.Values)
                {
                    ItemDef def = item.Position >= -48 && item.Position <= -30 ? ItemTable.Find(item.TypeId) : null;
                    for (int i = 0; def != null && i < 10; i++)
                    {
                        sum[i] += def.Attr[i];
                    }
                }
                return sum;
            }
        }

        // 寻宝：每天第一次免费，之后一次 TREASURE_COST 金币（十次十倍）；转盘 16 格随机一格，物品进寻宝仓库
        public const int TREASURE_COST = 200;
        public const int TREASURE_BINGO = 10;
        private readonly Random mTreasureRandom = new Random();
        private readonly List<string> mTreasureNotices = new List<string>();   // 寻到的，新的在前（寻宝面板的公告）

        // 第 n 条公告（从 1 起）；没有为 null
        public string TreasureNotice(int n)
        {
            lock (mLock)
            {
                return n >= 1 && n <= mTreasureNotices.Count ? mTreasureNotices[n - 1] : null;
            }
        }

        public bool TreasureFree(Character chr)
        {
            lock (mLock)
            {
                DateTime last;
                return !(chr.DayClaimed.TryGetValue("TreasureFind", out last) && last == DateTime.Today);
            }
        }

        // 寻 times 次；金币不够或寻宝仓库放不下时返回 null
        public List<RechargeGift> DrawTreasure(Character chr, int times)
        {
            lock (mLock)
            {
                List<RechargeGift> prizes = Activity.GiftsOf("TreasureFind").FindAll(g => g.Tier < 16);
                int free = 0;
                for (int pos = Character.TREASURE_BEGIN; pos < Character.TREASURE_BEGIN + Character.TREASURE_SIZE; pos++)
                {
                    free += chr.Items.ContainsKey(pos) ? 0 : 1;
                }
                bool isFree = times == 1 && TreasureFree(chr);
                if (free < times || (!isFree && !AddMoney(chr, -TREASURE_COST * times)))
                {
                    return null;
                }
                chr.DayClaimed["TreasureFind"] = DateTime.Today;
                List<RechargeGift> drawn = new List<RechargeGift>();
                for (int i = 0; i < times; i++)
                {
                    RechargeGift g = prizes[mTreasureRandom.Next(prizes.Count)];
                    drawn.Add(g);
                    foreach (int pos in add(chr, g.Items[0, 0], g.Items[0, 1], 0, Character.TREASURE_BEGIN))
                    {
                        sendItem(chr, pos);
                    }
                    mTreasureNotices.Insert(0, chr.Name + "寻得##" + ItemName(g.Items[0, 0]) + "##x" + g.Items[0, 1]);
                }
                chr.TreasureDraws += times;
                return drawn;
            }
        }

        // 特奖：寻宝满 TREASURE_BINGO 次可领一次，进寻宝仓库；0 没满，1 可领，2 已领
        public int TreasureBingoState(Character chr)
        {
            lock (mLock)
            {
                return chr.Claimed.Contains("TreasureFind 16") ? 2 : chr.TreasureDraws >= TREASURE_BINGO ? 1 : 0;
            }
        }

        public bool ClaimTreasureBingo(Character chr)
        {
            lock (mLock)
            {
                RechargeGift g = Activity.GiftsOf("TreasureFind").Find(x => x.Tier == 16);
                if (TreasureBingoState(chr) != 1 || room(chr, g.Items[0, 0], 0, Character.TREASURE_BEGIN) < g.Items[0, 1])
                {
                    return false;
                }
                foreach (int pos in add(chr, g.Items[0, 0], g.Items[0, 1], 0, Character.TREASURE_BEGIN))
                {
                    sendItem(chr, pos);
                }
                chr.Claimed.Add("TreasureFind 16");
                return true;
            }
        }

        // 四伙：第一次问起时开始 MARKETER_MINUTES 分钟的特惠；还剩几秒（买过或过期为 0）
        public const int MARKETER_MINUTES = 30;

        public int MarketerSeconds(Character chr)
        {
            lock (mLock)
            {
                if (chr.MarketerEnd == DateTime.MinValue)
                {
                    chr.MarketerEnd = DateTime.Now.AddMinutes(MARKETER_MINUTES);
                }
                return chr.Claimed.Contains("marketer 1") ? 0 : Math.Max(0, (int)(chr.MarketerEnd - DateTime.Now).TotalSeconds);
            }
        }

        // 买特惠：时间内、金币够时扣金币，物品进背包；买到了返回 true
        public bool BuyMarketer(Character chr)
        {
            lock (mLock)
            {
                RechargeGift gift = Activity.GiftsOf("marketer")[0];
                if (MarketerSeconds(chr) <= 0 || !hasRoom(chr, gift) || !AddMoney(chr, -gift.Need))
                {
                    return false;
                }
                give(chr, gift);
                return true;
            }
        }

        // 在线奖励：下一档（都领了为 null）和它还要在线几秒（第一次问起时开始计时）
        public RechargeGift OnlineGift(Character chr, out int seconds)
        {
            lock (mLock)
            {
                if (chr.OnlineSince == DateTime.MinValue)
                {
                    chr.OnlineSince = DateTime.Now;
                }
                RechargeGift gift = Activity.GiftsOf("zxjl").Find(g => !chr.Claimed.Contains("zxjl " + g.Tier));
                seconds = gift == null ? 0 : Math.Max(0, gift.Need - (int)(DateTime.Now - chr.OnlineSince).TotalSeconds);
                return gift;
            }
        }

        // 领在线奖励：时间到了物品进背包，下一档从现在计时；领到了返回 true
        public bool ClaimOnlineGift(Character chr)
        {
            lock (mLock)
            {
                int seconds;
                RechargeGift gift = OnlineGift(chr, out seconds);
                if (gift == null || seconds > 0 || !hasRoom(chr, gift))
                {
                    return false;
                }
                give(chr, gift);
                chr.OnlineSince = DateTime.Now;
                return true;
            }
        }
    }
}
