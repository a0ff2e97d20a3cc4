// Stand-in for the game server's VIP and recharge state: VIP levels, the recharge amounts offered and the paid gifts
// of data/recharge.txt, each read against the character's recharge total (0 unless a test sets it).
using System;
using System.Collections.Generic;
using System.IO;

namespace GameServer
{
    public class RechargeGift
    {
        public string Key;
        public int Tier;
        public int Need;            // 需要的累计充值（元）
        public int[,] Items;        // 物品编号、数量
    }

    public class RechargeTable
    {
        public readonly List<int[]> VipLevels = new List<int[]>();          // 等级、需要的累计充值
        public readonly List<int[]> Amounts = new List<int[]>();            // 元宝、人民币
        public readonly List<RechargeGift> Gifts = new List<RechargeGift>();
        public int[,] RingItems = new int[0, 2];

        public static RechargeTable Load(string path)
        {
            RechargeTable table = new RechargeTable();
            foreach (string raw in File.ReadAllLines(path))
            {
                string[] f = raw.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0 || f[0].StartsWith("#"))
                {
                    continue;
                }
                switch (f[0])
                {
                    case "vip":
                        table.VipLevels.Add(new int[] { int.Parse(f[1]), int.Parse(f[2]) });
                        break;
                    case "amount":
                        table.Amounts.Add(new int[] { int.Parse(f[1]), int.Parse(f[2]) });
                        break;
                    case "gift":
                        table.Gifts.Add(new RechargeGift { Key = f[1], Tier = int.Parse(f[2]), Need = int.Parse(f[3]), Items = items(f[4]) });
                        break;
                    case "ring":
                        table.RingItems = items(f[1]);
                        break;
                }
            }
            return table;
        }

        private static int[,] items(string list)
        {
            string[] parts = list.Split(',');
            int[,] result = new int[parts.Length, 2];
            for (int i = 0; i < parts.Length; i++)
            {
                string[] p = parts[i].Split('*');
                result[i, 0] = int.Parse(p[0]);
                result[i, 1] = p.Length > 1 ? int.Parse(p[1]) : 1;
            }
            return result;
        }

        public List<RechargeGift> GiftsOf(string key)
        {
            return Gifts.FindAll(g => g.Key == key);
        }
    }

    public partial class GameWorld
    {
        public const int VIP_PRICE = 1200;          // 开通 VIP 的元宝（VIP.gm_click 先看的数）
        public const int VIP_DAYS = 30;

        public readonly RechargeTable Recharge = RechargeTable.Load(Path.Combine(AppContext.BaseDirectory, "data", "recharge.txt"));

        // 测试直接调用：累计充值（付费从手机 SDK 来，替身的 SDK 总是未付）和它带来的元宝
        public void SetRecharge(Character chr, int total, int vcoin)
        {
            lock (mLock)
            {
                chr.Recharge = total;
            }
            AddVcoin(chr, vcoin);
        }

        // VIP 等级（累计充值够的最高一级）、这一级和下一级要的累计充值（没有下一级为 0）
        public int[] VipLevel(Character chr)
        {
            int[] result = new int[3];
            foreach (int[] level in Recharge.VipLevels)
            {
                if (chr.Recharge >= level[1])
                {
                    result[0] = level[0];
                    result[1] = level[1];
                }
                else if (result[2] == 0)
                {
                    result[2] = level[1];
                }
            }
            return result;
        }

        public bool IsVip(Character chr)
        {
            return chr.VipEnd > DateTime.Now;
        }

        // 开通 VIP：扣元宝，VIP 时间加 VIP_DAYS 天；元宝不够时不动
        public bool BuyVip(Character chr)
        {
            lock (mLock)
            {
                if (!AddVcoin(chr, -VIP_PRICE))
                {
                    return false;
                }
                chr.VipEnd = (IsVip(chr) ? chr.VipEnd : DateTime.Now).AddDays(VIP_DAYS);
                return true;
            }
        }

        // 领每日奖励：flag 1 每日，2 VIP（要是 VIP）；返回今天领过的
        public int Draw(Character chr, int flag)
        {
            lock (mLock)
            {
                if (chr.DrawDay != DateTime.Today)
                {
                    chr.DrawDay = DateTime.Today;
                    chr.DrawFlags = 0;
                }
                if (flag != 2 || IsVip(chr))
                {
                    chr.DrawFlags |= flag;
                }
                return chr.DrawFlags;
            }
        }

        // 礼包的状态：0 累计充值不够，1 可领，2 已领
        public int GiftState(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                return chr.Claimed.Contains(gift.Key + " " + gift.Tier) ? 2 : chr.Recharge >= gift.Need ? 1 : 0;
            }
        }

        // 领礼包：可领时物品进背包（放不下时不领）；领到了返回 true
        public bool ClaimGift(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                if (GiftState(chr, gift) != 1 || !hasRoom(chr, gift))
                {
                    return false;
                }
                give(chr, gift);
                return true;
            }
        }

        // 背包里空格够放下礼包的每一样
        private bool hasRoom(Character chr, RechargeGift gift)
        {
            int free = 0;
            for (int pos = 0; pos < Character.BAG_SIZE; pos++)
            {
                free += chr.Items.ContainsKey(pos) ? 0 : 1;
            }
            return free >= gift.Items.GetLength(0);
        }

        private void give(Character chr, RechargeGift gift)
        {
            for (int i = 0; i < gift.Items.GetLength(0); i++)
            {
                GiveItem(chr, gift.Items[i, 0], gift.Items[i, 1], 0);
            }
            chr.Claimed.Add(gift.Key + " " + gift.Tier);
        }

        // 买超值礼包：没买过、元宝够时扣元宝，物品进背包；买到了返回 true
        public bool BuyGift(Character chr, RechargeGift gift)
        {
            lock (mLock)
            {
                if (chr.Claimed.Contains(gift.Key + " " + gift.Tier) || !hasRoom(chr, gift) || !AddVcoin(chr, -gift.Need))
                {
                    return false;
                }
                give(chr, gift);
                return true;
            }
        }

        // 基金：买下那天算第 0 天，FUND_DAYS 天里每天领一次绑定元宝，第一天和最后一天另加
        public const int FUND_PRICE = 2800;
        public const int FUND_DAYS = 30;
        public const int FUND_DAILY = 800;
        public const int FUND_BONUS = 2000;

        public int FundTotal
        {
            get { return FUND_DAYS * FUND_DAILY + 2 * FUND_BONUS; }
        }

        public int FundAmount(int day)
        {
            return FUND_DAILY + (day == 0 || day == FUND_DAYS - 1 ? FUND_BONUS : 0);
        }

        // 买了基金的第几天；没买或过期了为 -1
        public int FundDayIndex(Character chr)
        {
            int day = (int)(DateTime.Today - chr.FundDay).TotalDays;
            return chr.FundDay != DateTime.MinValue && day < FUND_DAYS ? day : -1;
        }

        // 基金的操作：buy 买（元宝够、没买着的时候），get 领今天的（没领过的时候）
        public void Fund(Character chr, string op)
        {
            lock (mLock)
            {
                int day = FundDayIndex(chr);
                if (op == "buy" && day < 0 && AddVcoin(chr, -FUND_PRICE))
                {
                    chr.FundDay = DateTime.Today;
                    chr.FundDrawn.Clear();
                }
                else if (op == "get" && day >= 0 && chr.FundDrawn.Add(day))
                {
                    chr.VcoinBind += FundAmount(day);
                    SendAttributes(chr);
                }
            }
        }

        public string ItemName(int id)
        {
            ItemDef def = ItemTable.Find(id);
            return def != null ? def.Name : id.ToString();
        }
    }
}
