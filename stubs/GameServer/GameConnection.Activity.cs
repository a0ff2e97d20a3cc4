// Stand-in for the game server's answers to the daily activities on the script channel (IconTalk): seven-day gifts
// (qrhl, window 21), the daily sign-in (meiriqiandao, window 43) and the level gifts (djlb, window 22), each from the
// character's claimed gifts; FreshGift gives what a gift code brought.
using System;
using System.Text;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int FRESH_GIFT = 0x3B70;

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
                default:
                    return false;
            }
            return true;
        }
    }
}
