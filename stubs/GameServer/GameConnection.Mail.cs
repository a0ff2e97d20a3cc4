// Stand-in for the game server's mail: the mailbox's list, a mail's title and content, taking its attachment.
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        private const int OPEN_MAIL = 0x3FEB;
        private const int GET_MAIL_TITLE = 0x3FED;
        private const int GET_MAIL_DATA = 0x3FEF;
        private const int GET_MAIL_ITEM = 0x3FF1;

        private void mail(int cmd, ByteArray req, Character chr)
        {
            if (chr == null)
            {
                return;
            }
            if (cmd == OPEN_MAIL)
            {
                Send(Messages.MailList(mHost.World.Mails(chr)));
                return;
            }
            Mail mail = mHost.World.FindMail(chr, req.readInt());
            if (mail == null)
            {
                Send(Messages.Alert("没有这封邮件"));
                return;
            }
            switch (cmd)
            {
                case GET_MAIL_TITLE:
                    Send(Messages.MailTitle(mail));
                    break;
                case GET_MAIL_DATA:
                    mHost.World.ReadMail(mail);
                    Send(Messages.MailData(mail));
                    break;
                case GET_MAIL_ITEM:
                    int result = mHost.World.TakeMailItems(chr, mail);
                    if (result == 100)
                    {
                        Send(Messages.MailItem(mail));
                    }
                    else
                    {
                        Send(Messages.Alert(result == 102 ? "背包空间不足" : "这封邮件没有可领的附件"));
                    }
                    break;
            }
        }
    }
}
