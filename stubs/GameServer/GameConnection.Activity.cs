// Stand-in for the game server's answers to the daily activities on the script channel (IconTalk): seven-day gifts
// (qrhl, window 21), the daily sign-in (meiriqiandao, window 43) and the level gifts (djlb, window 22), each from the
// character's claimed gifts; FreshGift gives what a gift code brought; the opening-server events (levelgift, levelchart,
// guildchart, windows 25-28) from the server's characters and guilds.
using System;
using System.Collections.Generic;
using System.Text;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int FRESH_GIFT = 0x3B70;
        private const int COUNT_DOWN_FINISH = 0x3330;
        private const int ONLINE_WINDOW = 112;      // 活动面板上在线奖励的窗口号

        // 在线奖励（活动面板的 112）：开着时给出倒计时
        private void sendOnlineGift(Character chr)
        {
            int seconds;
            if (mHost.World.OnlineGift(chr, out seconds) != null)
            {
                Send(Messages.EnableWindow(new List<int> { ONLINE_WINDOW }));
                Send(Messages.CountDown(seconds, "在线奖励", ONLINE_WINDOW));
            }
        }

        // 倒计时完了点在线奖励
        private void countDownFinish(Character chr)
        {
            if (!mHost.World.ClaimOnlineGift(chr))
            {
                Send(Messages.Alert("在线时间还不够"));
                return;
            }
            sendOnlineGift(chr);
        }

        // 礼包码在网页上领到以后，客户端发 FreshGift
        private void freshGift(Character chr)
        {
            mHost.World.GiveCodeGifts(chr, mHost.Sessions);
        }

        // IconTalk 的活动键：不是这里的键返回 false
        private bool activityTalk(Character chr, string key, string param)
        {
            GameWorld world = mHost.World;
            string refusal;
            switch (key)
            {
                case "qrhl":
                    if (param == "1001")
                    {
                        int day = world.ClaimDay(chr, key, out refusal);
                        Send(day > 0 ? Messages.TalkWindow(21, 1, day + "?") : Messages.Alert(refusal));
                        break;
                    }
                    // 每天的物品编号*数量,…#…?领过几天_今天能不能领（1 能）
                    StringBuilder seven = new StringBuilder();
                    foreach (RechargeGift g in world.Activity.GiftsOf(key))
                    {
                        seven.Append(itemList(g.Items)).Append('#');
                    }
                    Send(Messages.TalkWindow(21, 0, seven + "?" + world.DaysClaimed(chr, key) + "_" + (world.DayOpen(chr, key) ? 1 : 0)));
                    break;
                case "meiriqiandao":
                    if (param != "100")
                    {
                        // 格子的按钮消息：qd第几次；只有今天能签的那一格签得到
                        int day = "qd" + (world.DaysClaimed(chr, key) + 1) == param ? world.ClaimDay(chr, key, out refusal) : 0;
                        Send(day > 0 ? Messages.TalkWindow(43, 1, day + "?") : Messages.Alert(world.DayOpen(chr, key) ? "还不能签这一天" : "今天已经签到过了"));
                        break;
                    }
                    // 每一格：物品编号*数量*VIP双倍*状态（0 未到 1 可签 2 已签）*按钮消息#…?
                    StringBuilder sign = new StringBuilder();
                    int signed = world.DaysClaimed(chr, key);
                    foreach (RechargeGift g in world.Activity.GiftsOf(key))
                    {
                        int state = g.Tier <= signed ? 2 : g.Tier == signed + 1 && world.DayOpen(chr, key) ? 1 : 0;
                        sign.Append(g.Items[0, 0]).Append('*').Append(g.Items[0, 1]).Append("*0*").Append(state).Append("*qd").Append(g.Tier).Append('#');
                    }
                    Send(Messages.TalkWindow(43, 0, sign + "?"));
                    break;
                case "djlb":
                    {
                        // 领取按钮的消息：1000+档位
                        RechargeGift claim = world.Activity.GiftsOf(key).Find(g => (1000 + g.Tier).ToString() == param);
                        if (claim != null)
                        {
                            refusal = world.ClaimLevelGift(chr, claim);
                            Send(refusal == null ? Messages.TalkWindow(22, 1, claim.Tier + "?") : Messages.Alert(refusal));
                            break;
                        }
                        // 每一档：等级_转生;物品编号*数量,…;档位#…?领过的档位;…_
                        StringBuilder level = new StringBuilder();
                        StringBuilder claimed = new StringBuilder();
                        foreach (RechargeGift g in world.Activity.GiftsOf(key))
                        {
                            level.Append(g.Need).Append("_0;").Append(itemList(g.Items)).Append(';').Append(g.Tier).Append('#');
                            claimed.Append(world.LevelGiftState(chr, g) == 2 ? g.Tier + ";" : "");
                        }
                        Send(Messages.TalkWindow(22, 0, level + "?" + claimed + "_"));
                    }
                    break;
                case "levelgift":
                case "levelchart":
                case "guildchart":
                    kaifu(chr, key, param);
                    break;
                case "TreasureFind":
                    treasure(chr, param);
                    break;
                case "rchd":
                    // 活动面板打开时问：开着的活动（在线奖励）和它的倒计时
                    sendOnlineGift(chr);
                    break;
                case "lxgj":
                    offline(chr, param);
                    break;
                case "huoyuedu":
                    liveness(chr, param);
                    break;
                case "marketer":
                    {
                        // 四伙：init 剩余秒数（talkid 24）；100 物品编号_数量_物品名_特惠价_原价；buy 买（talkid 1 买到了）
                        RechargeGift offer = world.Activity.GiftsOf(key)[0];
                        if (param == "buy")
                        {
                            Send(world.BuyMarketer(chr) ? Messages.TalkWindow(46, 1, "1?") : Messages.Alert("金币不够或特惠已结束"));
                        }
                        else if (param == "100")
                        {
                            Send(Messages.TalkWindow(46, 0, offer.Items[0, 0] + "_" + offer.Items[0, 1] + "_" + world.ItemName(offer.Items[0, 0]) + "_" + offer.Need
                                + "_" + value(offer) + "?"));
                        }
                        else
                        {
                            Send(Messages.TalkWindow(46, 24, world.MarketerSeconds(chr) + "?"));
                        }
                    }
                    break;
                case "ys":
                    spirit(chr, param);
                    break;
                default:
                    return false;
            }
            return true;
        }

        // 开服活动：冲级（28）、等级排行（25）、战力排行（26）、帮会排行（27）；别的页（OpenCE 冲战力、翅膀、元神、全服有礼）不在替身里
        private void kaifu(Character chr, string key, string param)
        {
            GameWorld world = mHost.World;
            List<RechargeGift> gifts = world.Activity.GiftsOf(key);
            RechargeGift claim = gifts.Find(g => key + g.Tier == param);
            if (claim != null)
            {
                int window = key == "guildchart" ? 27 : 28;
                Send(world.ClaimKaifu(chr, claim) ? Messages.TalkWindow(window, 2, param + "?") : Messages.Alert("还不能领取这份奖励"));
                return;
            }
            StringBuilder sb = new StringBuilder();
            if (key == "levelchart" && (param == "Open" || param == "OpenCE"))
            {
                // 标题：剩余秒数_我的名次_我这一档的名次_奖励:领取参数_D（排行奖励在活动结束时发）；列表：每一档 第一名_最后一名[_战力]_<名字_数值_…>_奖励:
                int type = param == "Open" ? 100 : 106;
                int window = param == "Open" ? 25 : 26;
                List<Character> chart = world.Chart(type, 0);
                int rank = chart.IndexOf(chr) + 1;
                int first = 1;
                RechargeGift mine = null;
                int mineFrom = 0;
                foreach (RechargeGift g in gifts)
                {
                    StringBuilder names = new StringBuilder();
                    for (int r = first; r <= g.Need; r++)
                    {
                        names.Append(r <= chart.Count ? chart[r - 1].Name + "_" + GameWorld.ChartValue(type, chart[r - 1]) + "_" : "");
                    }
                    sb.Append(first).Append('_').Append(g.Need).Append(type == 106 ? "_" + (first <= chart.Count ? GameWorld.ChartValue(type, chart[first - 1]) : 0) : "")
                        .Append("_<").Append(names.Length > 0 ? names.ToString(0, names.Length - 1) : "-1_0").Append('>').Append(namedItems(g)).Append(':');
                    if (rank >= first && rank <= g.Need)
                    {
                        mine = g;
                        mineFrom = first;
                    }
                    first = g.Need + 1;
                }
                Send(Messages.TalkWindow(window, 0, world.KaifuSeconds + "_" + rank + "_" + mineFrom
                    + "_" + (mine != null ? mine.Need : 0) + "_0" + (mine != null ? namedItems(mine) : "") + ":" + key + "_D?"));
                Send(Messages.TalkWindow(window, 1, sb.ToString()));
            }
            else if (key == "levelgift" && param == "Open")
            {
                // 我的等级:需要的等级_领取参数_E 可领 D 未达到 O 已领_奖励:…:?
                foreach (RechargeGift g in gifts)
                {
                    sb.Append(g.Need).Append('_').Append(key).Append(g.Tier).Append('_').Append("DEO"[world.KaifuState(chr, g)]).Append(namedItems(g)).Append(':');
                }
                Send(Messages.TalkWindow(28, 0, world.KaifuSeconds + "?"));
                Send(Messages.TalkWindow(28, 1, chr.Level + ":" + sb + "?"));
            }
            else if (key == "guildchart" && param == "Open")
            {
                // 我的帮会:每一名 帮会名（没有为 #）_等级_领取参数_E/D/O_奖励:…:?
                List<Guild> guilds = world.GuildChart();
                foreach (RechargeGift g in gifts)
                {
                    Guild guild = guilds.Count >= g.Tier ? guilds[g.Tier - 1] : null;
                    sb.Append(guild != null ? guild.Name : "#").Append('_').Append(guild != null ? guild.Level : 0).Append('_').Append(key).Append(g.Tier).Append('_')
                        .Append("DEO"[world.KaifuState(chr, g)]).Append(namedItems(g)).Append(':');
                }
                Send(Messages.TalkWindow(27, 0, world.KaifuSeconds + "?"));
                Send(Messages.TalkWindow(27, 1, chr.GuildName + ":" + sb + "?"));
            }
            else
            {
                Console.Error.WriteLine("GameServer: IconTalk " + key + " " + param + " not served by the stand-in");
            }
        }

        // 元神（窗口 5）：100 打开，101 升级（一颗精炼丹），102 精炼丹快捷购买
        private void spirit(Character chr, string param)
        {
            GameWorld world = mHost.World;
            if (param == "101" && !world.FeedSpirit(chr))
            {
                Send(Messages.Alert("精炼丹不够"));
                return;
            }
            if (param == "102")
            {
                Send(world.BuySpiritStone(chr) ? Messages.TalkWindow(5, 4, world.CountItem(chr, GameWorld.SPIRIT_STONE) + "?") : Messages.Alert("金币不够或背包已满"));
                return;
            }
            // 等级_经验_升级经验_精炼丹数量?；装备加成：属性#属性…?
            Send(Messages.TalkWindow(5, 1, chr.SpiritLevel + "_" + chr.SpiritExp + "_" + chr.SpiritLevel * GameWorld.SPIRIT_LEVEL_EXP + "_"
                + world.CountItem(chr, GameWorld.SPIRIT_STONE) + "?"));
            int[] attr = world.SpiritEquipAttr(chr);
            string[] names = { "防御", "魔防", "攻击", "魔法", "道术" };
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < names.Length; i++)
            {
                sb.Append(names[i]).Append(' ').Append(attr[i * 2]).Append('-').Append(attr[i * 2 + 1]).Append('#');
            }
            Send(Messages.TalkWindow(5, 3, sb + "?"));
        }

        // 寻宝（窗口 19）：Open 奖品和按钮，f1 寻一次，f2 寻十次，f4 领特奖，tfmsgN 第 N 条公告
        private void treasure(Character chr, string param)
        {
            GameWorld world = mHost.World;
            List<RechargeGift> prizes = world.Activity.GiftsOf("TreasureFind");
            if (param.StartsWith("tfmsg"))
            {
                int n = int.Parse(param.Substring(5));
                Send(Messages.TalkWindow(19, 2, n + "_" + (world.TreasureNotice(n) ?? "none") + "?"));
                return;
            }
            if (param == "f1" || param == "f2")
            {
                List<RechargeGift> drawn = world.DrawTreasure(chr, param == "f1" ? 1 : 10);
                if (drawn == null)
                {
                    Send(Messages.Alert("金币不够或寻宝仓库已满"));
                    return;
                }
                Send(Messages.SecretResult(param == "f1" ? 1 : 2, chr.Name, drawn, world));
            }
            else if (param == "f4" && !world.ClaimTreasureBingo(chr))
            {
                Send(Messages.Alert("寻宝满" + GameWorld.TREASURE_BINGO + "次才能领取特奖"));
                return;
            }
            else if (param == "Open")
            {
                Send(Messages.SecretParam("玄妙秘境", prizes));
            }
            // 一次_…_费用种类_数量:十次_…:卷轴_…_卷轴一_…_卷轴二（没有为 0）:特奖_…_状态:次数_…_寻过几次:特奖物品_…_编号_数量?
            RechargeGift bingo = prizes.Find(g => g.Tier == 16);
            Send(Messages.TalkWindow(19, 1, "f1_0_0_0_" + (world.TreasureFree(chr) ? "免费_0" : "金币_" + GameWorld.TREASURE_COST)
                + ":f2_0_0_0_金币_" + GameWorld.TREASURE_COST * 10 + ":juan_0_0_0_0_0:f4_0_0_" + "DEO"[world.TreasureBingoState(chr)]
                + ":times_0_" + chr.TreasureDraws + ":bingo_0_" + bingo.Items[0, 0] + "_" + bingo.Items[0, 1] + "?"));
        }
    }
}
