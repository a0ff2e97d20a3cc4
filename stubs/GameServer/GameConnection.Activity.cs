// Stand-in for the game server's answers to the daily activities on the script channel (IconTalk): seven-day gifts
// (qrhl, window 21) and the daily sign-in (meiriqiandao, window 43), each from the character's claimed days.
using System;
using System.Text;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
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
                default:
                    return false;
            }
            return true;
        }
    }
}
