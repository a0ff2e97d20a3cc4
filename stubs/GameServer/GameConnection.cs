// Stand-in for one client connection of the game server: reads the client's frames as SendMsg writes them and answers each request.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using InterMsg;

namespace GameServer
{
    public partial class GameConnection
    {
        // 客户端发出的命令号（InterClient 的发送函数）
        private const int AUTHENTICATE = 0x3000;
        private const int LIST_CHARACTER = 0x3010;
        private const int CREATE_CHARACTER = 0x3020;
        private const int DELETE_CHARACTER = 0x3030;
        private const int ENTER_GAME = 0x3040;
        private const int WALK = 0x3200;
        private const int RUN = 0x3210;
        private const int TURN = 0x3220;
        private const int FRESH_HPMP = 0x3280;
        private const int SLOW_WALK = 0x34C5;
        private const int PING = 0x3B10;

        // connectCallback 的 mDict：服务器发出的正文先逐字节替换，客户端用 mDict2 还原
        private static readonly int[] DICT = new int[256];

        static GameConnection()
        {
            for (int i = 0; i < 256; i++)
            {
                DICT[i] = (i + 50) % 256;
            }
        }

        private readonly GameHost mHost;
        private readonly Socket mSock;
        private readonly object mSendLock = new object();
        private Thread mThread;
        private string mAccount;

        public GameConnection(GameHost host, Socket sock)
        {
            mHost = host;
            mSock = sock;
        }

        public void Start()
        {
            mThread = new Thread(run);
            mThread.IsBackground = true;
            mThread.Start();
        }

        public void Close()
        {
            try
            {
                mSock.Shutdown(SocketShutdown.Both);
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            mSock.Close();
        }

        public void Join()
        {
            mThread.Join();
        }

        public void Send(ByteArray msg)
        {
            byte[] body = InterWire.Scramble(InterWire.Substitute(msg.bytes, DICT));
            byte[] frame = new byte[InterWire.HEAD_LENGTH + body.Length];
            InterWire.Head(frame.Length).CopyTo(frame, 0);
            body.CopyTo(frame, InterWire.HEAD_LENGTH);
            lock (mSendLock)
            {
                try
                {
                    mSock.Send(frame);
                }
                catch (SocketException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        private void run()
        {
            byte[] head = new byte[InterWire.HEAD_LENGTH];
            try
            {
                while (readFull(head))
                {
                    int length = InterWire.BodyLength(head);
                    if (length < 2)
                    {
                        Console.Error.WriteLine("GameServer: bad frame head, closing");
                        break;
                    }
                    byte[] body = new byte[length];
                    if (!readFull(body))
                    {
                        break;
                    }
                    ByteArray req = InterWire.Unscramble(body);
                    req.endian = Endian.LITTLE_ENDIAN;
                    int cmd = (int)req.readUnsignedShort();
                    try
                    {
                        handle(cmd, req);
                    }
                    catch (EndOfStreamException)
                    {
                        Console.Error.WriteLine("GameServer: request 0x" + cmd.ToString("X4") + " too short");
                    }
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            mHost.World.Leave(this);
            mHost.Remove(this);
            mSock.Close();
        }

        private bool readFull(byte[] buf)
        {
            int got = 0;
            while (got < buf.Length)
            {
                int n = mSock.Receive(buf, got, buf.Length - got, SocketFlags.None);
                if (n == 0)
                {
                    return false;
                }
                got += n;
            }
            return true;
        }

        private void handle(int cmd, ByteArray req)
        {
            if (cmd == AUTHENTICATE)
            {
                req.readInt();                              // authType
                string account = mHost.Sessions.Account(Messages.ReadString(req));
                if (account != null)
                {
                    mAccount = account;
                }
                Send(Messages.Result(InterCommand.RES_AUTHENTICATE, account != null ? 100 : 101));
                return;
            }
            if (mAccount == null)
            {
                Console.Error.WriteLine("GameServer: request 0x" + cmd.ToString("X4") + " before Authenticate, ignored");
                return;
            }
            Character chr = mHost.World.InGame(this);
            switch (cmd)
            {
                case LIST_CHARACTER:
                    Send(Messages.CharacterList(mHost.World.Characters(mAccount)));
                    break;
                case CREATE_CHARACTER:
                    {
                        string name = Messages.ReadString(req);
                        int job = req.readInt();
                        int gender = req.readInt();
                        Send(Messages.Result(InterCommand.RES_CREATE_CHARACTER, mHost.World.CreateCharacter(mAccount, name, job, gender)));
                    }
                    break;
                case DELETE_CHARACTER:
                    Send(Messages.Result(InterCommand.RES_DELETE_CHARACTER, mHost.World.DeleteCharacter(mAccount, Messages.ReadString(req))));
                    break;
                case ENTER_GAME:
                    {
                        Character enter = mHost.World.Find(mAccount, Messages.ReadString(req));
                        if (enter != null)
                        {
                            mHost.World.Enter(this, enter);
                        }
                        else
                        {
                            Send(Messages.Result(InterCommand.RES_ENTER_GAME, 101));
                        }
                    }
                    break;
                case WALK:
                case SLOW_WALK:
                    if (chr != null)
                    {
                        int y = req.readInt();
                        int x = req.readInt();
                        req.readUnsignedInt();              // 客户端时间
                        int dir = req.readInt();
                        int step = req.readInt();
                        bool ok = mHost.World.Move(this, dir, x, y, cmd == WALK ? 2 : 1, InterCommand.NOTIFY_WALK);
                        Send(Messages.MoveResult(cmd == WALK ? InterCommand.RES_WALK : InterCommand.RES_SLOW_WALK, ok, step, chr));
                    }
                    break;
                case RUN:
                    if (chr != null)
                    {
                        int step = req.readInt();
                        int dir = req.readInt();
                        int y = req.readInt();
                        int x = req.readInt();
                        bool ok = mHost.World.Move(this, dir, x, y, 3, InterCommand.NOTIFY_RUN);
                        Send(Messages.MoveResult(InterCommand.RES_RUN, ok, step, chr));
                    }
                    break;
                case TURN:
                    if (chr != null)
                    {
                        int dir = req.readInt();
                        if (dir >= 0 && dir <= 7)
                        {
                            mHost.World.Turn(this, dir);
                        }
                        ByteArray res = Messages.New(InterCommand.RES_TURN);
                        res.writeInt(chr.Dir);
                        Send(res);
                    }
                    break;
                case FRESH_HPMP:
                    if (chr != null)
                    {
                        Send(Messages.HpMp(chr, 0));
                    }
                    break;
                case GET_ITEM_DESP:
                case BAG_USE_ITEM:
                case ITEM_POSITION_EXCHANGE:
                case DROP_ITEM:
                case DESTORY_ITEM:
                case SORT_ITEM:
                case DIVIDE_ITEM:
                case FRESH_VCOIN:
                case ADD_DEPOT_SLOT:
                case GET_FROM_TREASURES_DEPOT:
                case REBORN_ATTRIBUTE_CHANGE:
                case REBORN_UPDATE:
                    handleItems(cmd, req, chr);
                    break;
                case FLY:
                    fly(req);
                    break;
                case LIST_GUILD: case GET_GUILD_INFO: case CREATE_GUILD: case JOIN_GUILD: case SET_GUILD_INFO: case LIST_GUILD_MEMBER:
                case CHANGE_GUILD_MEMBER_TITLE: case LEAVE_GUILD: case DONATE: case CREATE_GROUP: case LEAVE_GROUP: case JOIN_GROUP:
                case AGREE_JOIN_GROUP: case AGREE_INVITE_GROUP: case GROUP_SET_LEADER: case GROUP_KICK_MEMBER: case FAST_TEAM:
                case TRADE_INVITE: case AGREE_TRADE_INVITE: case CLOSE_TRADE: case TRADE_SUBMIT: case TRADE_ADD_GAME_MONEY:
                case TRADE_ADD_VCOIN: case TRADE_ADD_ITEM: case INFO_PLAYER:
                    if (chr != null)
                    {
                        handleSocial(cmd, req);
                    }
                    break;
                case PRIVATE_CHAT:
                case NORMAL_CHAT:
                case WORLD_CHAT:
                    chat(cmd, req, chr);
                    break;
                case FRIEND_CHANGE:
                    friendChange(req, chr);
                    break;
                case FRIEND_FRESH:
                    friendFresh(chr);
                    break;
                case OPEN_MAIL:
                case GET_MAIL_TITLE:
                case GET_MAIL_DATA:
                case GET_MAIL_ITEM:
                    mail(cmd, req, chr);
                    break;
                case GET_CHART_INFO:
                    chart(req);
                    break;
                case UPDATE_CHINA_LIMIT:
                    updateChinaLimit(req);
                    break;
                case PING:
                    Send(Messages.New(InterCommand.RES_PING));
                    break;
                case ICON_TALK:
                    if (chr != null)
                    {
                        iconTalk(chr, req);
                    }
                    break;
                case FRESH_GIFT:
                    if (chr != null)
                    {
                        freshGift(chr);
                    }
                    break;
                case COUNT_DOWN_FINISH:
                    if (chr != null)
                    {
                        countDownFinish(chr);
                    }
                    break;
                case GET_VIP_INFO:
                case REQ_TO_DRAW:
                case REQ_TO_BUY_VIP:
                case SHOW_PANEL:
                case GET_GIFT:
                    if (chr != null)
                    {
                        vip(cmd, chr, req);
                    }
                    break;
                case CANCEL_TASK:
                case VCOIN_SHOP_LIST:
                case NPC_TALK:
                case NPC_SHOP:
                case NPC_REPAIR:
                case NPC_BUY:
                case NPC_SELL:
                    if (chr != null)
                    {
                        handleNpc(cmd, req);
                    }
                    break;
                case USE_SKILL:
                    if (chr != null) handleUseSkill(chr, req);
                    break;
                case CHANGE_ATTACK_MODE:
                    if (chr != null) handleChangeAttackMode(chr, req);
                    break;
                case PICK_UP:
                    if (chr != null) handlePickUp(chr, req);
                    break;
                case COLLECT_PLANT:
                    if (chr != null) handleCollectPlant(chr, req);
                    break;
                case REQ_EQUIP_DATA: case UPGRADE_EQUIP: case REQ_FAST: case GEM_STONE_FUSION: case GEM_STONE_INLAY: case DESTROY_STONE: case RERAND_ADD: case EQUIP_CLEAN: case OPERATOR_MOUNT: case GET_MOUNT_DESP: case SUPER_EQUIP_COMPOSITE:
                    if (chr != null)
                    {
                        furnace(cmd, chr, req);
                    }
                    break;
                default:
                    Console.Error.WriteLine("GameServer: request 0x" + cmd.ToString("X4") + " not served by the stand-in");
                    break;
            }
        }
    }
}
