// Stand-in for the game server's charts: its characters ordered by what each chart ranks, ten a page.
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameWorld
    {
        // 控制台的 level 命令：设定角色等级；在线时把主角资料重发给他
        public bool SetLevel(string name, int level)
        {
            lock (mLock)
            {
                Character chr = characterNamed(name);
                if (chr == null || level < 1)
                {
                    return false;
                }
                chr.Level = level;
                chr.Hp = chr.MaxHp;
                chr.Mp = chr.MaxMp;
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    if (p.Value == chr)
                    {
                        p.Key.Send(Messages.MainCharacter(chr));
                    }
                }
                return true;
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
