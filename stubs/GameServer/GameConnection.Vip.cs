// Stand-in for the game server's answers to VIP, recharge and the paid-gift panels: the VIP requests, the gift
// requests and the script channel (IconTalk) keys of these panels, each computed from the character's recharge total.
using System;
using System.Collections.Generic;
using System.Text;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int ICON_TALK = 0x3404;
        private const int GET_VIP_INFO = 0x3F86;
        private const int REQ_TO_BUY_VIP = 0x3F8D;
        private const int REQ_TO_DRAW = 0x3F8F;
        private const int SHOW_PANEL = 0x3F96;
        private const int GET_GIFT = 0x3F98;

        // 脚本礼包面板的键（档位即 ShowPanel/GetGift 的类型）
        private static readonly string[] SCRIPT_GIFTS = { "zgbq", "svip", "zjjn", "qwfw" };
        private const string SQSJ_IMG = "local:blank.png";
        private static readonly string[] TALK_CLAIMS = { "jfdh", "sclb", "qtcz", "jyhl", "czhl", "hjwq" };

        // VIP 剩余秒数从客户端开始计时（进入地图、第一次 GetVipinfo）的那一刻算起（UIMsgReceive 1793 减去从 LoginTime 起过去的秒数）
        private Character mVipChr;
        private DateTime mVipBase;

        private int vipSeconds(Character chr)
        {
            return mHost.World.IsVip(chr) ? (int)(chr.VipEnd - mVipBase).TotalSeconds : 0;
        }

        private void vip(int cmd, Character chr, ByteArray req)
        {
            GameWorld world = mHost.World;
            switch (cmd)
            {
                case GET_VIP_INFO:
                    req.readInt();                      // 客户端的 mVip
                    if (mVipChr != chr)
                    {
                        mVipChr = chr;
                        mVipBase = DateTime.Now;
                    }
                    int[] level = world.VipLevel(chr);
                    Send(Messages.VipInfo(level, level[2] > 0 ? "再累计充值" + (level[2] - chr.Recharge) + "元升级" : ""));
                    Send(Messages.Int(InterCommand.NOTIFY_IF_VIP, vipSeconds(chr)));
                    Send(Messages.Int(InterCommand.NOTIFY_VIP_DRAW_STATUS, world.Draw(chr, 0)));
                    break;
                case REQ_TO_DRAW:
                    {
                        int flag = (req.readInt() == 1 ? 1 : 0) | (req.readInt() == 1 ? 2 : 0);
                        req.readInt();
                        Send(Messages.Int(InterCommand.NOTIFY_VIP_DRAW_STATUS, world.Draw(chr, flag)));
                    }
                    break;
                case REQ_TO_BUY_VIP:
                    req.readInt();
                    if (world.BuyVip(chr))
                    {
                        Send(Messages.Int(InterCommand.NOTIFY_VIP_CHANGE, vipSeconds(chr)));
                    }
                    else
                    {
                        Send(Messages.Int(InterCommand.NOTIFY_HAVE_NO_VIP_PROPS, 0));
                    }
                    break;
                case SHOW_PANEL:
                case GET_GIFT:
                    {
                        int type = req.readInt();
                        RechargeGift gift = world.Recharge.Gifts.Find(g => g.Tier == type && Array.IndexOf(SCRIPT_GIFTS, g.Key) >= 0);
                        if (gift == null)
                        {
                            break;
                        }
                        if (cmd == SHOW_PANEL)
                        {
                            sendGiftList(chr, gift);
                            break;
                        }
                        bool ok = world.ClaimGift(chr, gift);
                        int state = world.GiftState(chr, gift);
                        Send(Messages.HighFocus(type, ok ? "领取成功" : state == 2 ? "已经领取过了" : state == 1 ? "背包已满" : "累计充值满" + gift.Need + "元才能领取"));
                    }
                    break;
            }
        }

        // IconTalk(键, 地图, 参数)：这些面板的键由这里回答，别的键不归这里
        private void iconTalk(Character chr, ByteArray req)
        {
            string key = Messages.ReadString(req);
            Messages.ReadString(req);
            string param = Messages.ReadString(req);
            GameWorld world = mHost.World;
            List<RechargeGift> gifts = world.Recharge.GiftsOf(key);
            // 面板上的领取按钮发来的参数：lq档位（七日充值是天数）；充值活动和脚本礼包面板不在这里领
            RechargeGift claim = Array.IndexOf(TALK_CLAIMS, key) < 0 ? null
                : gifts.Find(g => "lq" + g.Tier == param || (key == "qtcz" && g.Tier.ToString() == param));
            bool claimed = claim != null && (key == "czhl" ? world.BuyGift(chr, claim) : world.ClaimGift(chr, claim));
            switch (key)
            {
                case "jfdh":
                    if (param == "101")
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (int[] amount in world.Recharge.Amounts)
                        {
                            sb.Append(amount[0]).Append('_').Append(amount[1]).Append('#');
                        }
                        Send(Messages.TalkWindow(38, 0, sb + "?"));
                        break;
                    }
                    if (claimed)
                    {
                        Send(Messages.TalkWindow(37, 1, param + "?"));
                    }
                    // 累计充值礼包：第一个没领的一档（都领了是最后一档）
                    RechargeGift next = gifts.Find(g => world.GiftState(chr, g) != 2) ?? gifts[gifts.Count - 1];
                    Send(Messages.TalkWindow(37, 0, chr.Recharge + "_" + Math.Max(0, next.Need - chr.Recharge) + "_lq" + next.Tier + "_"
                        + "DEF"[world.GiftState(chr, next)] + "_" + itemList(next.Items) + "?"));
                    if (param == "102")
                    {
                        Send(Messages.TalkWindow(39, 0, itemList(world.Recharge.RingItems) + "?"));
                    }
                    break;
                case "sclb":
                    if (claimed)
                    {
                        Send(Messages.TalkWindow(34, 1, param + "?"));
                    }
                    else if (param == "100")
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (RechargeGift g in gifts)
                        {
                            sb.Append(sb.Length > 0 ? ":" : "").Append(g.Tier).Append('_').Append(value(g)).Append("_lq").Append(g.Tier).Append('_')
                                .Append("DEF"[world.GiftState(chr, g)]).Append(namedItems(g));
                        }
                        Send(Messages.TalkWindow(34, 0, sb + "?"));
                    }
                    break;
                case "qtcz":
                    if (claimed)
                    {
                        Send(Messages.TalkWindow(47, 1, param + "?"));
                    }
                    else if (param == "100")
                    {
                        // 每一天：物品编号*数量_…_状态（2 未达成，4 可领，5 已领）_领取参数；"#?" 后是累计充值
                        StringBuilder sb = new StringBuilder();
                        foreach (RechargeGift g in gifts)
                        {
                            sb.Append(itemList(g.Items).Replace(',', '_')).Append('_').Append("245"[world.GiftState(chr, g)]).Append('_').Append(g.Tier).Append('#');
                        }
                        Send(Messages.TalkWindow(47, 0, sb + "?" + chr.Recharge + "_"));
                    }
                    break;
                case "czhl":
                    // 超值礼包：一档，用元宝买（需要的数是元宝），价值是物品的价钱
                    if (param == "100")
                    {
                        Send(Messages.TalkWindow(36, 0, gifts[0].Tier + "_" + gifts[0].Need + "_" + value(gifts[0]) + "_lq" + gifts[0].Tier + namedItems(gifts[0]) + "?"));
                    }
                    break;
                case "jyhl":
                    if (claimed)
                    {
                        Send(Messages.TalkWindow(44, 1, param + "?"));
                    }
                    else if (param == "100")
                    {
                        // 每一档：名字_领取参数_状态_物品编号*数量,…
                        StringBuilder sb = new StringBuilder();
                        foreach (RechargeGift g in gifts)
                        {
                            sb.Append("累计充值").Append(g.Need).Append("元_lq").Append(g.Tier).Append('_').Append("DEF"[world.GiftState(chr, g)])
                                .Append('_').Append(itemList(g.Items)).Append('#');
                        }
                        Send(Messages.TalkWindow(44, 0, sb + "?"));
                    }
                    break;
                case "czhd":
                    if (param == "100")
                    {
                        // 标题$每一档的名字|档位#…
                        StringBuilder sb = new StringBuilder("充值活动$");
                        foreach (RechargeGift g in gifts)
                        {
                            sb.Append("累计充值").Append(g.Need).Append("元|").Append(g.Tier).Append('#');
                        }
                        Send(Messages.TalkWindow(40, 0, sb + "?"));
                    }
                    else
                    {
                        // 那一档：说明$标题*物品编号&数量|…
                        RechargeGift g = gifts.Find(x => x.Tier.ToString() == param);
                        if (g != null)
                        {
                            Send(Messages.TalkWindow(40, 1, "累计充值" + chr.Recharge + "元，满" + g.Need + "元可得$" + (world.GiftState(chr, g) > 0 ? "已达成" : "未达成")
                                + "*" + itemList(g.Items).Replace('*', '&').Replace(',', '|') + "#?"));
                        }
                    }
                    break;
                case "hjwq":
                    // 神器神甲（窗口 32，图都是本地的 sqsj/ 下）：100 上面的页签（一页：图_选中的图_1 选中_参数;版本）；
                    // t 左侧每一档（图_选中与否_参数，第一档选中）；l档位、lq档位（领取）右侧那一档：
                    // 版本#图#按钮可点（1 可领）#领取参数#按钮图#按钮 x#y#0 不弹确认，"?" 后可领时的特效 #x#y
                    if (param == "100")
                    {
                        Send(Messages.TalkWindow(32, 100, SQSJ_IMG + "_" + SQSJ_IMG + "_1_t;1?"));
                    }
                    else if (param == "t")
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (RechargeGift g in gifts)
                        {
                            sb.Append(sb.Length > 0 ? "*" : "").Append(SQSJ_IMG).Append('_').Append(g == gifts[0] ? 1 : 0).Append("_l").Append(g.Tier);
                        }
                        Send(Messages.TalkWindow(32, 0, sb + ";1?"));
                    }
                    else
                    {
                        RechargeGift g = claim ?? gifts.Find(x => "l" + x.Tier == param);
                        bool can = g != null && world.GiftState(chr, g) == 1;
                        if (g != null)
                        {
                            Send(Messages.TalkWindow(32, 1, "1#" + SQSJ_IMG + "#" + (can ? "1#lq" + g.Tier + "#" + SQSJ_IMG + "#0#-200#0" : "0")
                                + "?" + (can ? "1#0#-200" : "")));
                        }
                    }
                    break;
                case "foundation":
                    world.Fund(chr, param);
                    Send(Messages.TalkWindow(33, 0, fundState(chr) + "?"));
                    break;
                default:
                    if (Array.IndexOf(SCRIPT_GIFTS, key) >= 0 && param == "100")
                    {
                        sendGiftList(chr, gifts[0]);
                    }
                    else if (!furnaceTalk(chr, key, param) && !activityTalk(chr, key, param))
                    {
                        Console.Error.WriteLine("GameServer: IconTalk " + key + " " + param + " not served by the stand-in");
                    }
                    break;
            }
        }

        // 脚本礼包面板：物品名和状态
        private void sendGiftList(Character chr, RechargeGift gift)
        {
            StringBuilder names = new StringBuilder();
            for (int i = 0; i < gift.Items.GetLength(0); i++)
            {
                names.Append(mHost.World.ItemName(gift.Items[i, 0])).Append(',');
            }
            Send(Messages.GiftList(gift.Tier, names.ToString(), mHost.World.GiftState(chr, gift)));
        }

        // 基金：没买时 type1:今天可领_购买参数；买了 type2:_总返利_剩下的_今天可领_剩下的天数_领取参数_E 可领 O 已领_续费参数_D 不能续费
        private string fundState(Character chr)
        {
            GameWorld world = mHost.World;
            int day = world.FundDayIndex(chr);
            if (day < 0)
            {
                return "type1:" + world.FundAmount(0) + "_buy";
            }
            bool drawn = chr.FundDrawn.Contains(day);
            int remain = 0;
            for (int d = 0; d < GameWorld.FUND_DAYS; d++)
            {
                remain += chr.FundDrawn.Contains(d) ? 0 : world.FundAmount(d);
            }
            return "type2:_" + world.FundTotal + "_" + remain + "_" + (drawn ? 0 : world.FundAmount(day)) + "_" + (GameWorld.FUND_DAYS - day)
                + "_get_" + (drawn ? "O" : "E") + "_renew_D";
        }

        // 礼包物品的价值（物品表的价钱）和带名字的物品：_[名字_编号_数量]…
        private int value(RechargeGift gift)
        {
            int sum = 0;
            for (int i = 0; i < gift.Items.GetLength(0); i++)
            {
                sum += mHost.World.ItemTable.Find(gift.Items[i, 0]).Price * gift.Items[i, 1];
            }
            return sum;
        }

        private string namedItems(RechargeGift gift)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < gift.Items.GetLength(0); i++)
            {
                sb.Append("_[").Append(mHost.World.ItemName(gift.Items[i, 0])).Append('_').Append(gift.Items[i, 0]).Append('_').Append(gift.Items[i, 1]).Append(']');
            }
            return sb.ToString();
        }

        // 物品编号*数量,…
        private static string itemList(int[,] items)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.GetLength(0); i++)
            {
                sb.Append(i > 0 ? "," : "").Append(items[i, 0]).Append('*').Append(items[i, 1]);
            }
            return sb.ToString();
        }
    }
}
