// Stand-in for the game server's mail: what the game sends as mail (a new character's welcome mail with an item)
// waits in the character's mailbox; reading one marks it read, taking its attachment puts the items into the bag.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public partial class GameWorld
    {
        // 新角色的欢迎邮件，附件一件物品
        public const string WELCOME_TITLE = "欢迎来到玛法大陆";
        public static readonly int[] WELCOME_ITEM = { 10044, 5, 1 };

        private void welcomeMail(Character chr)
        {
            SendMail(chr, WELCOME_TITLE, "勇士，这是给你的见面礼，请收下。", WELCOME_ITEM);
        }

        // 把一封邮件放进角色的邮箱（items：编号、数量、绑定，每件三个数）；他在线时告诉他有新邮件
        public Mail SendMail(Character chr, string title, string content, params int[] items)
        {
            lock (mLock)
            {
                Mail mail = new Mail { Index = chr.NextMailIndex++, Title = title, Content = content, Time = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() };
                for (int i = 0; i + 2 < items.Length; i += 3)
                {
                    mail.Items.Add(new int[] { items[i], items[i + 1], items[i + 2] });
                }
                chr.Mails.Add(mail);
                foreach (KeyValuePair<GameConnection, Character> p in mInGame)
                {
                    if (p.Value == chr)
                    {
                        p.Key.Send(Messages.NewMail(mail));
                    }
                }
                return mail;
            }
        }

        public List<Mail> Mails(Character chr)
        {
            lock (mLock)
            {
                return new List<Mail>(chr.Mails);
            }
        }

        public Mail FindMail(Character chr, int index)
        {
            lock (mLock)
            {
                return chr.Mails.Find(m => m.Index == index);
            }
        }

        // 读邮件：未读的变成已读
        public void ReadMail(Mail mail)
        {
            lock (mLock)
            {
                if (mail.State == 0)
                {
                    mail.State = 1;
                }
            }
        }

        // 领附件：100 成功（物品进背包，邮件记为已领）；101 没有附件或已领过；102 背包放不下
        public int TakeMailItems(Character chr, Mail mail)
        {
            lock (mLock)
            {
                if (mail.State == 2 || mail.Items.Count == 0)
                {
                    return 101;
                }
                foreach (int[] item in mail.Items)
                {
                    if (room(chr, item[0], item[2], 0) < item[1])
                    {
                        return 102;
                    }
                }
                foreach (int[] item in mail.Items)
                {
                    GiveItem(chr, item[0], item[1], item[2]);
                }
                mail.State = 2;
                return 100;
            }
        }
    }
}
