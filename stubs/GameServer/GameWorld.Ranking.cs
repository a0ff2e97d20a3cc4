// Stand-in for the game server's charts: its characters ordered by what each chart ranks, ten a page.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameWorld
    {
        // Ranking 的排行：100 全部、101 战士、102 法师、103 道士按等级，104 按金币，106 按战力；别的排行没有人
        public const int CHART_PAGE = 10;

        public List<Character> Chart(int type, int page)
        {
            lock (mLock)
            {
                List<Character> all = new List<Character>();
                foreach (List<Character> chars in mAccounts.Values)
                {
                    all.AddRange(chars.FindAll(c => ChartValue(type, c) >= 0 && (type < 101 || type > 103 || c.Job == type - 1)));
                }
                all.Sort((a, b) => a == b ? 0 : ChartValue(type, b) != ChartValue(type, a) ? ChartValue(type, b).CompareTo(ChartValue(type, a)) : a.Id.CompareTo(b.Id));
                int start = page * CHART_PAGE;
                return start >= 0 && start < all.Count ? all.GetRange(start, System.Math.Min(CHART_PAGE, all.Count - start)) : new List<Character>();
            }
        }

        // 排行的数值（客户端的 DDParam），-1：不在这个排行里
        public static int ChartValue(int type, Character chr)
        {
            switch (type)
            {
                case 100:
                case 101:
                case 102:
                case 103:
                    return chr.Level;
                case 104:
                    return chr.GameMoney;
                case 106:
                    return chr.MaxHp + chr.MaxMp + chr.AttackMin + chr.AttackMax;     // 战力：服务器记着的这些属性之和
                default:
                    return -1;
            }
        }

        private Character characterNamed(string name)
        {
            foreach (List<Character> chars in mAccounts.Values)
            {
                Character chr = chars.Find(c => c.Name == name);
                if (chr != null)
                {
                    return chr;
                }
            }
            return null;
        }
    }
}
