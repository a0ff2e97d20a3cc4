// Stand-in for the game server's answers of the liveness panel (huoyuedu, window 17) and the offline hook panel
// (lxgj, window 41) on the script channel (IconTalk).
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    public partial class GameConnection
    {
        // 活跃度（窗口 17）：100 打开（奖励 talkid 1，活动 talkid 3），hydN 领第 N 档奖励（talkid 2 它的新状态）
        private void liveness(Character chr, string param)
        {
            GameWorld world = mHost.World;
            List<RechargeGift> rewards = world.Activity.GiftsOf("huoyuedu");
            RechargeGift claim = rewards.Find(g => "hyd" + g.Tier == param);
            if (claim != null)
            {
                string refusal = world.ClaimLively(chr, claim);
                Send(refusal == null ? Messages.TalkWindow(17, 2, param + "_" + world.LivelyRewardState(chr, claim) + "?") : Messages.Alert(refusal));
                return;
            }
            // 奖励：需要活跃度_物品编号*数量_按钮消息_状态#…?
            StringBuilder sb = new StringBuilder();
            foreach (RechargeGift g in rewards)
            {
                sb.Append(g.Need).Append('_').Append(g.Items[0, 0]).Append('*').Append(g.Items[0, 1]).Append("_hyd").Append(g.Tier).Append('_')
                    .Append(world.LivelyRewardState(chr, g)).Append('#');
            }
            Send(Messages.TalkWindow(17, 1, sb + "?"));
            // 活动：名字_需要等级_进度_活跃度_链接（没有）_是否完成#…?
            sb.Clear();
            foreach (LivelyDef def in world.Lively)
            {
                int times = System.Math.Min(world.LivelyTimes(chr, def), def.Times);
                sb.Append(def.Name).Append('_').Append(def.Level).Append('_').Append(times).Append('/').Append(def.Times).Append('_').Append(def.Points)
                    .Append("__").Append(times == def.Times ? 1 : 0).Append('#');
            }
            Send(Messages.TalkWindow(17, 3, sb + "?"));
        }

        // 离线挂机（窗口 41）：100 有离线时间时给出离线经验并打开面板（talkid 1），没有时 talkid 0；1、2、4 领一倍、双倍、四倍
        // （talkid 2 的 1：领过了，面板关上）
        private void offline(Character chr, string param)
        {
            GameWorld world = mHost.World;
            if (param == "1" || param == "2" || param == "4")
            {
                string refusal = world.ClaimOffline(chr, int.Parse(param));
                Send(refusal == null ? Messages.TalkWindow(41, 2, "1?") : Messages.Alert(refusal));
                return;
            }
            int valid = world.OfflineValid(chr);
            if (valid <= 0)
            {
                Send(Messages.TalkWindow(41, 0, "0?"));
                return;
            }
            Send(Messages.OfflineExpInfo(chr.OfflineTime, valid, GameWorld.OFFLINE_MAX, world.OfflineExp(chr), world.OfflinePrice(chr, 2), world.OfflinePrice(chr, 4)));
            Send(Messages.TalkWindow(41, 1, valid + "?"));
        }
    }
}
