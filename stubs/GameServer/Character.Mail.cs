// Stand-in for the game server's character records: the mailbox.
using System.Collections.Generic;

namespace GameServer
{
    public class Mail
    {
        public int Index;
        public int State;           // 0 未读 1 已读 2 附件已领
        public int Time;            // 秒（1970 起）
        public string Title;
        public string Content;
        public readonly List<int[]> Items = new List<int[]>();     // 附件：编号、数量、绑定
    }

    public partial class Character
    {
        public readonly List<Mail> Mails = new List<Mail>();
        public int NextMailIndex = 1;
    }
}
