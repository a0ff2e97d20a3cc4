// Stand-in for the game server's message layouts of the mail, as netNotifyMail/MailTitle/MailData/MailItem/NewMail read them.
using System.Collections.Generic;
using InterMsg;

namespace GameServer
{
    public static partial class Messages
    {
        private const int MAIL_CONTENT_TYPE = 0;

        // 邮件列表：每封的编号、状态、时间、内容类型
        public static ByteArray MailList(List<Mail> mails)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAIL);
            ba.writeInt(mails.Count);
            foreach (Mail mail in mails)
            {
                ba.writeInt(mail.Index);
                ba.writeInt(mail.State);
                ba.writeInt(mail.Time);
                ba.writeInt(MAIL_CONTENT_TYPE);
            }
            return ba;
        }

        public static ByteArray MailTitle(Mail mail)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAIL_TITLE);
            ba.writeInt(mail.Index);
            ba.writeInt(mail.State);
            WriteString(ba, mail.Title);
            return ba;
        }

        // 内容、编号、状态、附件（已领过的不再列出）
        public static ByteArray MailData(Mail mail)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAIL_DATA);
            WriteString(ba, mail.Content);
            ba.writeInt(mail.Index);
            ba.writeInt(mail.State);
            List<int[]> items = mail.State == 2 ? new List<int[]>() : mail.Items;
            ba.writeInt(items.Count);
            foreach (int[] item in items)
            {
                ba.writeInt(item[0]);
                ba.writeInt(item[1]);
                ba.writeInt(item[2]);
            }
            return ba;
        }

        // 领取附件：编号、打开状态、邮件的新状态
        public static ByteArray MailItem(Mail mail)
        {
            ByteArray ba = New(InterCommand.NOTIFY_MAIL_ITEM);
            ba.writeInt(mail.Index);
            ba.writeInt(1);
            ba.writeInt(mail.State);
            return ba;
        }

        public static ByteArray NewMail(Mail mail)
        {
            ByteArray ba = New(InterCommand.NOTIFY_NEW_MAIL);
            ba.writeInt(mail.Index);
            WriteString(ba, mail.Title);
            ba.writeInt(MAIL_CONTENT_TYPE);
            return ba;
        }
    }
}
