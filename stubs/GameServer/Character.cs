// Stand-in for the game server's character records.
using InterMsg;

namespace GameServer
{
    public partial class Character
    {
        public uint Id;
        public string Account;
        public string Name;
        public int Job;             // 100 战士 101 法师 102 道士
        public int Gender;          // 200 男 201 女
        public int Level = 1;
        public int Exp;
        public int GameMoney;
        public int X;
        public int Y;
        public int Dir;
        public int Hp;
        public int Mp;

        public int MaxHp
        {
            get { return 30 + Level * (Job == InterJob.Warrior ? 14 : Job == InterJob.Magic ? 6 : 9) + Reb[7]; }
        }

        public int MaxMp
        {
            get { return 10 + Level * (Job == InterJob.Magic ? 12 : Job == InterJob.Assacin ? 9 : 4) + Reb[8]; }
        }

        public int ExpNext
        {
            get { return Level * 100; }
        }

        // 攻击（战士 DC、法师 MC、道士 SC）的下限与上限
        public int AttackMin
        {
            get { return Level / 2; }
        }

        public int AttackMax
        {
            get { return Level / 2 + 2; }
        }
    }
}
