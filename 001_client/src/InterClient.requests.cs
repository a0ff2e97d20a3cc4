/*
 * Sends the client's outgoing requests to the server. Most public methods call BuildBA to start a
 * little-endian buffer headed by a 16-bit message type, append their arguments as ints, unsigned
 * ints or zero-terminated UTF-8 strings, and pass the buffer to SendMsg. SendMsg holds sendMutex
 * while it puts a masked length header in front, XOR-masks the payload, and starts an asynchronous
 * socket send. Some methods change shared client state before sending: the move-step and skill
 * counters, the move-check timer, the ping watchdog, and the cached info items in the map's ghost
 * table. readString reads back the zero-terminated strings that writeString produces.
 */
namespace InterMsg
{
    using System;
    using System.Collections.Generic;
    using System.Net.Sockets;
    using System.Timers;

    public partial class InterClient
    {
        /// <summary>
        /// Payload is only the message, written as a zero-terminated UTF-8 string after the type
        /// short.
        /// </summary>
        public void GuideTalk(string msg)
        {
            ByteArray ba = this.BuildBA(0x34B2);
            this.writeString(ba, msg);
            this.SendMsg(ba);
        }

        /// <summary>
        /// The seed int goes before the string, so the receiver reads a 4-byte int first and then
        /// scans to the terminating zero.
        /// </summary>
        public void VipTalk(int seed, string msg)
        {
            ByteArray ba = this.BuildBA(0x3F93);
            ba.writeInt(seed);
            this.writeString(ba, msg);
            this.SendMsg(ba);
        }

        public void ReqAch(int type)
        {
            ByteArray ba = this.BuildBA(0x34B5);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void TagsTalkOpen(int type)
        {
            ByteArray ba = this.BuildBA(0x34B0);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void ShowPanel(int type)
        {
            ByteArray ba = this.BuildBA(0x3F96);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void GetGift(int type)
        {
            ByteArray ba = this.BuildBA(0x3F98);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void ReqAchGift(int type)
        {
            ByteArray ba = this.BuildBA(0x34B7);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void GetReward(int type)
        {
            ByteArray ba = this.BuildBA(0x34B3);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Two ints in order seed then type; the field order is part of the message layout and must
        /// match on both sides.
        /// </summary>
        public void ListTalk(int seed, int type)
        {
            ByteArray ba = this.BuildBA(0x3F92);
            ba.writeInt(seed);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void ListCharacter(int flags)
        {
            ByteArray ba = this.BuildBA(0x3010);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void OpenAchieve()
        {
            ByteArray ba = this.BuildBA(0x3320);
            this.SendMsg(ba);
        }

        public void GroupKickMember(string mname)
        {
            ByteArray ba = this.BuildBA(0x3880);
            this.writeString(ba, mname);
            this.SendMsg(ba);
        }

        /// <summary>
        /// The requested name is stored in mMainCharacterName before the request is sent, so that
        /// field holds the name even if the server rejects the creation. Payload is name string,
        /// job int, gender int, then the youke string.
        /// </summary>
        public void CreateCharacter(string chrname, int job, int gender, string youke)
        {
            this.mMainCharacterName = chrname;
            ByteArray ba = this.BuildBA(0x3020);
            this.writeString(ba, chrname);
            ba.writeInt(job);
            ba.writeInt(gender);
            this.writeString(ba, youke);
            this.SendMsg(ba);
        }

        public void CountDownFinish()
        {
            ByteArray ba = this.BuildBA(0x3330);
            this.SendMsg(ba);
        }

        public void DeleteCharacter(string chrname)
        {
            ByteArray ba = this.BuildBA(0x3030);
            this.writeString(ba, chrname);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Messages longer than 0x1ff (511) characters are cut to their first 511 before encoding,
        /// so a 600-character message sends 511. The limit counts UTF-16 characters, not bytes, so
        /// the encoded UTF-8 string can be longer than 511 bytes. The pos int follows the string's
        /// terminating zero.
        /// </summary>
        public void NormalChat(string msg, int pos)
        {
            ByteArray ba = this.BuildBA(0x3140);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Builds its header inline rather than through BuildBA, but does the same steps: a
        /// little-endian buffer with the type written as a short. The truncation and layout then
        /// match NormalChat.
        /// </summary>
        public void MapChat(string msg, int pos)
        {
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(0x3100);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Target name goes first, then the message cut to 511 characters, then pos. Only the
        /// message is truncated; the target string is sent at any length.
        /// </summary>
        public void PrivateChat(string target, string msg, int pos)
        {
            ByteArray ba = this.BuildBA(0x3110);
            this.writeString(ba, target);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        public void WorldChat(string msg, int pos)
        {
            ByteArray ba = this.BuildBA(0x3160);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Uses a lower limit of 0x100 (256) characters and sends no pos int, unlike the other chat
        /// requests.
        /// </summary>
        public void HornChat(string msg)
        {
            ByteArray ba = this.BuildBA(0x3150);
            if (msg.Length > 0x100)
            {
                msg = msg.Substring(0, 0x100);
            }
            this.writeString(ba, msg);
            this.SendMsg(ba);
        }

        public void VcoinShopList(int shop_id, int flags)
        {
            ByteArray ba = this.BuildBA(0x3390);
            ba.writeInt(shop_id);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void GuildChat(string msg, int pos)
        {
            ByteArray ba = this.BuildBA(0x3120);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        public void GetChartInfo(int chart_type, int page)
        {
            ByteArray ba = this.BuildBA(0x3B50);
            ba.writeInt(chart_type);
            ba.writeInt(page);
            this.SendMsg(ba);
        }

        public void PushHuntLifeReq(int type, int param)
        {
            ByteArray ba = this.BuildBA(0x3F9C);
            ba.writeInt(type);
            ba.writeInt(param);
            this.SendMsg(ba);
        }

        public void InfoItemExchange(int pos, int type_id, int exchange_type)
        {
            ByteArray ba = this.BuildBA(0x3670);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            ba.writeInt(exchange_type);
            this.SendMsg(ba);
        }

        public void ItemExchange(int pos, int type_id, int exchange_type)
        {
            ByteArray ba = this.BuildBA(0x3680);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            ba.writeInt(exchange_type);
            this.SendMsg(ba);
        }

        public void DirectFly(int id)
        {
            ByteArray ba = this.BuildBA(0x3460);
            ba.writeInt(id);
            this.SendMsg(ba);
        }

        public void SteelEquip(int pos, int type_id)
        {
            ByteArray ba = this.BuildBA(0x3A50);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void ProtectEquip(int pos, int type_id)
        {
            ByteArray ba = this.BuildBA(0x36A0);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void TradeInvite(string target_player_name)
        {
            ByteArray ba = this.BuildBA(0x3500);
            this.writeString(ba, target_player_name);
            this.SendMsg(ba);
        }

        public void AddDepotSlot(int num)
        {
            ByteArray ba = this.BuildBA(0x3B00);
            ba.writeInt(num);
            this.SendMsg(ba);
        }

        public void FreshGift()
        {
            ByteArray ba = this.BuildBA(0x3B70);
            this.SendMsg(ba);
        }

        public void AgreeTradeInvite(string inviter)
        {
            ByteArray ba = this.BuildBA(0x3510);
            this.writeString(ba, inviter);
            this.SendMsg(ba);
        }

        public void GroupPickMode()
        {
            ByteArray ba = this.BuildBA(0x3870);
            this.SendMsg(ba);
        }

        /// <summary>
        /// force is sent as the last int; the two-argument overload passes 0 for it.
        /// </summary>
        public void GetItemDesp(int item_id, string item_name, int force)
        {
            ByteArray ba = this.BuildBA(0x3690);
            ba.writeInt(item_id);
            this.writeString(ba, item_name);
            ba.writeInt(force);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Delegates to the three-argument form with force set to 0.
        /// </summary>
        public void GetItemDesp(int item_id, string item_name)
        {
            this.GetItemDesp(item_id, item_name, 0);
        }

        public void CloseTrade()
        {
            ByteArray ba = this.BuildBA(0x3520);
            this.SendMsg(ba);
        }

        public void TradeAddGameMoney(int val)
        {
            ByteArray ba = this.BuildBA(0x3540);
            ba.writeInt(val);
            this.SendMsg(ba);
        }

        public void TradeAddVcoin(int val)
        {
            ByteArray ba = this.BuildBA(0x3560);
            ba.writeInt(val);
            this.SendMsg(ba);
        }

        public void TradeSubmit()
        {
            ByteArray ba = this.BuildBA(0x3530);
            this.SendMsg(ba);
        }

        public void TradeAddItem(int pos, int type_id)
        {
            ByteArray ba = this.BuildBA(0x35A0);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void Turn(int dir)
        {
            ByteArray ba = this.BuildBA(0x3220);
            ba.writeInt(dir);
            this.SendMsg(ba);
        }

        public void freshHPMP()
        {
            ByteArray ba = this.BuildBA(0x3280);
            this.SendMsg(ba);
        }

        /// <summary>
        /// mMoveStep is incremented before it is written, so the first move after the counter
        /// starts at 0 sends 1. Walk, SlowWalk and Run share this counter, so each move request of
        /// any kind carries a higher step than the one before. Walk's payload order is y, x, time,
        /// dir, step.
        /// </summary>
        public void Walk(int dir, int newx, int newy)
        {
            this.mMoveStep++;
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(0x3200);
            ba.writeInt(newy);
            ba.writeInt(newx);
            // getcurtime is written unsigned, so the value keeps its bit pattern even where it
            // would not fit a signed int.
            ba.writeUnsignedInt(getcurtime());
            ba.writeInt(dir);
            ba.writeInt(this.mMoveStep);
            this.SendMsg(ba);
            // Setting Interval on a System.Timers.Timer resets its countdown, so each move request
            // pushes the timer's next firing to 2000 ms after this send.
            this.mMoveCheckTimer.Interval = 2000.0;
            this.mMoveCheckTimer.Start();
        }

        /// <summary>
        /// Same fields and order as Walk, and the same shared mMoveStep counter and timer restart;
        /// only the message type differs.
        /// </summary>
        public void SlowWalk(int dir, int newx, int newy)
        {
            this.mMoveStep++;
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(0x34C5);
            ba.writeInt(newy);
            ba.writeInt(newx);
            ba.writeUnsignedInt(getcurtime());
            ba.writeInt(dir);
            ba.writeInt(this.mMoveStep);
            this.SendMsg(ba);
            this.mMoveCheckTimer.Interval = 2000.0;
            this.mMoveCheckTimer.Start();
        }

        /// <summary>
        /// Run writes the same five values as Walk but in a different order: step, dir, y, x, then
        /// time. A change to either method's layout must keep the order the receiver expects for
        /// that message type.
        /// </summary>
        public void Run(int dir, int newx, int newy)
        {
            this.mMoveStep++;
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(0x3210);
            ba.writeInt(this.mMoveStep);
            ba.writeInt(dir);
            ba.writeInt(newy);
            ba.writeInt(newx);
            ba.writeUnsignedInt(getcurtime());
            this.SendMsg(ba);
            this.mMoveCheckTimer.Interval = 2000.0;
            this.mMoveCheckTimer.Start();
        }

        /// <summary>
        /// Optional arguments default to level 1, an empty npcname string (sent as a lone zero
        /// byte) and type 0.
        /// </summary>
        public void Fly(string maptag, int newx, int newy, int level = 1, string npcname = "", int type = 0)
        {
            ByteArray ba = this.BuildBA(0x3F91);
            this.writeString(ba, maptag);
            ba.writeInt(newx);
            ba.writeInt(newy);
            ba.writeInt(level);
            this.writeString(ba, npcname);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        /// <summary>
        /// mSkillSendTag is incremented on every call and written after paramID, so successive
        /// skill requests carry increasing tags.
        /// </summary>
        public void UseSkill(int skill_type, int paramX, int paramY, uint paramID, int auto = 0)
        {
            this.mSkillSendTag++;
            ByteArray ba = this.BuildBA(0x3250);
            // A skill_type of 0 is never sent; it is replaced by 100. Any other value, negatives
            // included, goes through unchanged.
            if (skill_type != 0)
            {
                ba.writeInt(skill_type);
            }
            else
            {
                ba.writeInt(100);
            }
            ba.writeInt(paramX);
            ba.writeInt(paramY);
            ba.writeUnsignedInt(paramID);
            ba.writeInt(this.mSkillSendTag);
            // The send time follows the tag, and auto (default 0) is the last field.
            ba.writeUnsignedInt(getcurtime());
            ba.writeInt(auto);
            this.SendMsg(ba);
        }

        public void CollectPlant(uint paramID)
        {
            ByteArray ba = this.BuildBA(0x32B0);
            ba.writeUnsignedInt(paramID);
            this.SendMsg(ba);
        }

        public void Attack(int param)
        {
            ByteArray ba = this.BuildBA(0x3230);
            ba.writeInt(param);
            this.SendMsg(ba);
        }

        /// <summary>
        /// The int npcid is cast to uint before writing. The cast is unchecked by default, so a
        /// negative id keeps its bit pattern and is sent as a large unsigned value.
        /// </summary>
        public void NpcTalk(int npcid, string param)
        {
            ByteArray ba = this.BuildBA(0x3400);
            ba.writeUnsignedInt((uint) npcid);
            this.writeString(ba, param);
            this.SendMsg(ba);
        }

        public void IconTalk(string npcname, string map, string param)
        {
            ByteArray ba = this.BuildBA(0x3404);
            this.writeString(ba, npcname);
            this.writeString(ba, map);
            this.writeString(ba, param);
            this.SendMsg(ba);
        }

        public void LeaveGuild()
        {
            ByteArray ba = this.BuildBA(0x37B0);
            this.SendMsg(ba);
        }

        public void ItemTalk(int item_id, int seed, string param)
        {
            ByteArray ba = this.BuildBA(0x3660);
            ba.writeInt(item_id);
            ba.writeInt(seed);
            this.writeString(ba, param);
            this.SendMsg(ba);
        }

        public void NpcShop(uint npcid, int page)
        {
            ByteArray ba = this.BuildBA(0x3410);
            ba.writeUnsignedInt(npcid);
            ba.writeInt(page);
            this.SendMsg(ba);
        }

        public void NpcBuy(uint npcid, int page, int pos, int good_id, int type_id, int num)
        {
            ByteArray ba = this.BuildBA(0x3430);
            ba.writeUnsignedInt(npcid);
            ba.writeInt(page);
            ba.writeInt(pos);
            ba.writeInt(good_id);
            ba.writeInt(type_id);
            ba.writeInt(num);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Clears cached equipment and info-item data for the named player before asking the server
        /// again, so stale items are not shown while the reply is pending.
        /// </summary>
        public void InfoPlayer(string player_name)
        {
            InterGhost player;
            ByteArray ba;
            // Slot 0 of mTargetEquipWindow is cleared only when that key exists, so a missing key
            // is skipped rather than throwing.
            if (this.mTargetEquipWindow.ContainsKey(0))
            {
                this.mTargetEquipWindow[0].Clear();
            }
            // The ghost table is locked while it is enumerated, so other code that also locks
            // mMiniGhosts cannot change it during the loop.
            lock (this.mMap.mMiniGhosts)
            {
                foreach (object obj2 in this.mMap.mMiniGhosts.Keys)
                {
                    player = this.mMap.mMiniGhosts[obj2];
                    // Clears every ghost whose name matches, and also the ghost under key 0,
                    // whatever its name. The unboxing cast requires every key to be a boxed uint;
                    // any other key type throws InvalidCastException inside the lock.
                    if ((player.mName == player_name) || (((uint) obj2) == 0))
                    {
                        player.mInfoItems.Clear();
                    }
                }
            }
            ba = this.BuildBA(0x3290);
            this.writeString(ba, player_name);
            this.SendMsg(ba);
        }

        public void NpcRepair(uint npcid, int pos, int type_id, int flags)
        {
            ByteArray ba = this.BuildBA(0x3420);
            ba.writeUnsignedInt(npcid);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void PickUp(uint itemid)
        {
            ByteArray ba = this.BuildBA(0x3240);
            ba.writeUnsignedInt(itemid);
            this.SendMsg(ba);
        }

        public void UpdateChinaLimit(string id, string name, int type)
        {
            ByteArray ba = this.BuildBA(0x3B30);
            this.writeString(ba, id);
            this.writeString(ba, name);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void EquipReRandAdd(int posEquip, int posAdd)
        {
            ByteArray ba = this.BuildBA(0x3A20);
            ba.writeInt(posEquip);
            ba.writeInt(posAdd);
            this.SendMsg(ba);
        }

        public void ReqEquipData(int pos, int level)
        {
            ByteArray ba = this.BuildBA(0x34C3);
            ba.writeInt(pos);
            ba.writeInt(level);
            this.SendMsg(ba);
        }

        public void EquipClean(int posEquip)
        {
            ByteArray ba = this.BuildBA(0x3A60);
            ba.writeInt(posEquip);
            this.SendMsg(ba);
        }

        public void EquipExchangeUpgrade(int posEquipFrom, int posEquipTo, int posAdd, int payType)
        {
            ByteArray ba = this.BuildBA(0x3A30);
            ba.writeInt(posEquipFrom);
            ba.writeInt(posEquipTo);
            ba.writeInt(posAdd);
            ba.writeInt(payType);
            this.SendMsg(ba);
        }

        public void EquipPrayerUpgrade(int posEquip, int type)
        {
            ByteArray ba = this.BuildBA(0x34B9);
            ba.writeInt(posEquip);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void SwithSlaveAIMode()
        {
            ByteArray ba = this.BuildBA(0x3380);
            this.SendMsg(ba);
        }

        public void GroupChat(string msg, int pos)
        {
            ByteArray ba = this.BuildBA(0x3130);
            if (msg.Length > 0x1ff)
            {
                msg = msg.Substring(0, 0x1ff);
            }
            this.writeString(ba, msg);
            ba.writeInt(pos);
            this.SendMsg(ba);
        }

        public void TaskClick(int task_id, string param)
        {
            ByteArray ba = this.BuildBA(0x3360);
            ba.writeInt(task_id);
            this.writeString(ba, param);
            this.SendMsg(ba);
        }

        public void SplitItem(int position, int type_id, int num)
        {
            ByteArray ba = this.BuildBA(0x34C7);
            ba.writeInt(position);
            ba.writeInt(type_id);
            ba.writeInt(num);
            this.SendMsg(ba);
        }

        /// <summary>
        /// use_count defaults to 1. mUseItemSendTag is incremented just before it is written, so
        /// each item-use request carries a new tag after the three item fields.
        /// </summary>
        public void BagUseItem(int position, int type_id, int use_count = 1)
        {
            ByteArray ba = this.BuildBA(0x3600);
            ba.writeInt(position);
            ba.writeInt(type_id);
            ba.writeInt(use_count);
            this.mUseItemSendTag++;
            ba.writeInt(this.mUseItemSendTag);
            this.SendMsg(ba);
        }

        public void SortItem(int flags)
        {
            ByteArray ba = this.BuildBA(0x3650);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void MergeSteel(int pos1, int pos2, int pos3, int posadd, int pay_type)
        {
            ByteArray ba = this.BuildBA(0x3A00);
            ba.writeInt(pos1);
            ba.writeInt(pos2);
            ba.writeInt(pos3);
            ba.writeInt(posadd);
            ba.writeInt(pay_type);
            this.SendMsg(ba);
        }

        public void UpgradeEquip(int posEquip, int fupos)
        {
            ByteArray ba = this.BuildBA(0x3A10);
            ba.writeInt(posEquip);
            ba.writeInt(fupos);
            this.SendMsg(ba);
        }

        public void DoGemStoneFusion(int gemPosOne, int gemPosTwo, int gemPosCenter, int fupos)
        {
            ByteArray ba = this.BuildBA(0x3A12);
            ba.writeInt(gemPosOne);
            ba.writeInt(gemPosTwo);
            ba.writeInt(gemPosCenter);
            ba.writeInt(fupos);
            this.SendMsg(ba);
        }

        public void DoGemStoneInlay(int stone1pos, int stone2pos, int stone3pos, int stone4pos, int equiptPos)
        {
            ByteArray ba = this.BuildBA(0x3A14);
            ba.writeInt(stone1pos);
            ba.writeInt(stone2pos);
            ba.writeInt(stone3pos);
            ba.writeInt(stone4pos);
            ba.writeInt(equiptPos);
            this.SendMsg(ba);
        }

        public void DestoryItem(int position, int type_id)
        {
            ByteArray ba = this.BuildBA(0x3640);
            ba.writeInt(position);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void ItemPositionExchange(int _from, int to)
        {
            ByteArray ba = this.BuildBA(0x3620);
            ba.writeInt(_from);
            ba.writeInt(to);
            this.SendMsg(ba);
        }

        public void ListGuild(int flags)
        {
            ByteArray ba = this.BuildBA(0x3700);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void SetGuildInfo(string guild_name, string desp, string notice)
        {
            ByteArray ba = this.BuildBA(0x3740);
            this.writeString(ba, guild_name);
            this.writeString(ba, desp);
            this.writeString(ba, notice);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Handler for the ping timer's Elapsed event. Each tick records the send time in mPingTick
        /// and adds one to mPingWatchdog.
        /// </summary>
        public void Ping(object source, ElapsedEventArgs e)
        {
            this.mPingTick = getcurtime();
            this.mPingWatchDog++;
            // Once the watchdog count passes 30, which happens on the 31st tick counted since it
            // was last zeroed, a disconnect notice is raised and pingTimer is stopped. The ping
            // built below is still sent on that same tick.
            if (this.mPingWatchDog > 30)
            {
                InterClientEvent.Call_NOTIFY_DISCONNECT("Ping");
                this.pingTimer.Stop();
            }
            ByteArray ba = this.BuildBA(0x3B10);
            this.SendMsg(ba);
        }

        public void GetGuildInfo(string guild_name, int flags)
        {
            ByteArray ba = this.BuildBA(0x3710);
            this.writeString(ba, guild_name);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void FriendChange(string name, int title)
        {
            ByteArray ba = this.BuildBA(0x3900);
            this.writeString(ba, name);
            ba.writeInt(title);
            this.SendMsg(ba);
        }

        public void FriendFresh()
        {
            ByteArray ba = this.BuildBA(0x3910);
            this.SendMsg(ba);
        }

        public void JoinGuild(string guild_name, int flags)
        {
            ByteArray ba = this.BuildBA(0x3730);
            this.writeString(ba, guild_name);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void CreateGuild(string guild_name, int flags)
        {
            ByteArray ba = this.BuildBA(0x3720);
            this.writeString(ba, guild_name);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void ServerScript(string param)
        {
            ByteArray ba = this.BuildBA(0x3B60);
            this.writeString(ba, param);
            this.SendMsg(ba);
        }

        public void ListGuildMember(string guild_name, int list_type)
        {
            ByteArray ba = this.BuildBA(0x3750);
            this.writeString(ba, guild_name);
            ba.writeInt(list_type);
            this.SendMsg(ba);
        }

        public void ListGuildEnemy(string guild_name)
        {
            ByteArray ba = this.BuildBA(0x3760);
            this.writeString(ba, guild_name);
            this.SendMsg(ba);
        }

        public void ListGuildFriend(string guild_name)
        {
            ByteArray ba = this.BuildBA(0x3770);
            this.writeString(ba, guild_name);
            this.SendMsg(ba);
        }

        public void ChangeGuildMemberTitle(string guild_name, string nick_name, int dir)
        {
            ByteArray ba = this.BuildBA(0x3780);
            this.writeString(ba, guild_name);
            this.writeString(ba, nick_name);
            ba.writeInt(dir);
            this.SendMsg(ba);
        }

        public void ChangeEnemyGuild(string guild_name, string enemy_guild_name, int action)
        {
            ByteArray ba = this.BuildBA(0x3790);
            this.writeString(ba, guild_name);
            this.writeString(ba, enemy_guild_name);
            ba.writeInt(action);
            this.SendMsg(ba);
        }

        public void ChangeFriendGuild(string guild_name, string friend_guild_name, int action)
        {
            ByteArray ba = this.BuildBA(0x37A0);
            this.writeString(ba, guild_name);
            this.writeString(ba, friend_guild_name);
            ba.writeInt(action);
            this.SendMsg(ba);
        }

        public void UndressItem(int position)
        {
            ByteArray ba = this.BuildBA(0x3610);
            ba.writeInt(position);
            this.SendMsg(ba);
        }

        public void CancelTask(int task_id)
        {
            ByteArray ba = this.BuildBA(0x3370);
            ba.writeInt(task_id);
            this.SendMsg(ba);
        }

        public void NPCSell(uint npc_id, int pos, int type_id)
        {
            ByteArray ba = this.BuildBA(0x3440);
            ba.writeUnsignedInt(npc_id);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void DropItem(int pos, int type_id)
        {
            ByteArray ba = this.BuildBA(0x3630);
            ba.writeInt(pos);
            ba.writeInt(type_id);
            this.SendMsg(ba);
        }

        public void OpenRong()
        {
            ByteArray ba = this.BuildBA(0x3310);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Writes the count, then three ints per entry. Each element must be a
        /// Dictionary&lt;object, object&gt; that holds boxed ints under "shortcut_id", "type" and
        /// "param"; a missing key or a value of another type throws partway through, and nothing is
        /// sent.
        /// </summary>
        public void SaveShortcut(List<object> shortcuts)
        {
            ByteArray ba = this.BuildBA(0x3340);
            ba.writeInt(shortcuts.Count);
            foreach (Dictionary<object, object> shortcut in shortcuts)
            {
                // The int casts unbox the stored values, so a value stored as any other numeric
                // type throws InvalidCastException.
                ba.writeInt((int) shortcut["shortcut_id"]);
                ba.writeInt((int) shortcut["type"]);
                ba.writeInt((int) shortcut["param"]);
            }
            this.SendMsg(ba);
        }

        /// <summary>
        /// Sends size, then the first size elements of obj as ints. size must not exceed
        /// obj.Length, and each element in that range must be a boxed int, or the loop throws
        /// before SendMsg runs.
        /// </summary>
        public void SavePlayerSetting(int size, object[] obj)
        {
            ByteArray ba = this.BuildBA(0x33A0);
            ba.writeInt(size);
            for (int i = 0; i < size; i++)
            {
                ba.writeInt((int) obj[i]);
            }
            this.SendMsg(ba);
        }

        public void TaskDesp(int task_id)
        {
            ByteArray ba = this.BuildBA(0x3350);
            ba.writeInt(task_id);
            this.SendMsg(ba);
        }

        public void ChangeAttackMode(int attack_mode)
        {
            ByteArray ba = this.BuildBA(0x3300);
            ba.writeInt(attack_mode);
            this.SendMsg(ba);
        }

        /// <summary>
        /// cost defaults to 100 when the caller gives only the type.
        /// </summary>
        public void Relive(int type, int cost = 100)
        {
            ByteArray ba = this.BuildBA(0x3270);
            ba.writeInt(type);
            ba.writeInt(cost);
            this.SendMsg(ba);
        }

        public void CreateGroup(int flags)
        {
            ByteArray ba = this.BuildBA(0x3800);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void MergeEquip(int target_id, int param1, int param2, int param3, int param4, int param5, int param6)
        {
            ByteArray ba = this.BuildBA(0x3A40);
            ba.writeInt(target_id);
            ba.writeInt(param1);
            ba.writeInt(param2);
            ba.writeInt(param3);
            ba.writeInt(param4);
            ba.writeInt(param5);
            ba.writeInt(param6);
            this.SendMsg(ba);
        }

        public void LeaveGroup()
        {
            ByteArray ba = this.BuildBA(0x3810);
            this.SendMsg(ba);
        }

        public void OneWorldGroup(string srcid, int newx, int newy, int dir)
        {
            ByteArray ba = this.BuildBA(0x3F84);
            this.writeString(ba, srcid);
            ba.writeInt(newx);
            ba.writeInt(newy);
            ba.writeInt(dir);
            this.SendMsg(ba);
        }

        public void JoinGroup(int group_id)
        {
            ByteArray ba = this.BuildBA(0x3820);
            ba.writeInt(group_id);
            this.SendMsg(ba);
        }

        public void InviteGroup(string player_name)
        {
            ByteArray ba = this.BuildBA(0x3840);
            this.writeString(ba, player_name);
            this.SendMsg(ba);
        }

        public void FreshVcoin()
        {
            ByteArray ba = this.BuildBA(0x3570);
            this.SendMsg(ba);
        }

        public void AgreeJoinGroup(string player_name)
        {
            ByteArray ba = this.BuildBA(0x3830);
            this.writeString(ba, player_name);
            this.SendMsg(ba);
        }

        public void AgreeInviteGroup(string player_name, int group_id)
        {
            ByteArray ba = this.BuildBA(0x3850);
            this.writeString(ba, player_name);
            ba.writeInt(group_id);
            this.SendMsg(ba);
        }

        public void GroupSetLeader(string player_name)
        {
            ByteArray ba = this.BuildBA(0x3860);
            this.writeString(ba, player_name);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Sends type followed by nine stat values in a fixed order, each defaulting to 0, so
        /// callers can pass only the leading ones.
        /// </summary>
        public void RebornAttributeChange(int type, int mDCReb = 0, int mMCReb = 0, int mSCReb = 0, int mACReb = 0, int mMACReb = 0, int mAccuracyReb = 0, int mDodgeReb = 0, int mHPReb = 0, int mMPReb = 0)
        {
            ByteArray ba = this.BuildBA(0x3F89);
            ba.writeInt(type);
            ba.writeInt(mDCReb);
            ba.writeInt(mMCReb);
            ba.writeInt(mSCReb);
            ba.writeInt(mACReb);
            ba.writeInt(mMACReb);
            ba.writeInt(mAccuracyReb);
            ba.writeInt(mDodgeReb);
            ba.writeInt(mHPReb);
            ba.writeInt(mMPReb);
            this.SendMsg(ba);
        }

        public void RebornUpdate(int type, int times)
        {
            ByteArray ba = this.BuildBA(0x3F90);
            ba.writeInt(type);
            ba.writeInt(times);
            this.SendMsg(ba);
        }

        public void FindTreasure(int findnum)
        {
            ByteArray ba = this.BuildBA(0x3480);
            ba.writeInt(findnum);
            this.SendMsg(ba);
        }

        public void SortTreasureDepot(int flags)
        {
            ByteArray ba = this.BuildBA(0x3650);
            ba.writeInt(flags);
            this.SendMsg(ba);
        }

        public void GetFromTreasuresDepot(int getNum = 0)
        {
            ByteArray ba = this.BuildBA(0x3490);
            ba.writeInt(getNum);
            this.SendMsg(ba);
        }

        public void RecoverEquipmentFromTreasuresDepot()
        {
            ByteArray ba = this.BuildBA(0x3495);
            this.SendMsg(ba);
        }

        public void RearmReqest(int type, int num, string fubenName)
        {
            ByteArray ba = this.BuildBA(0x34A0);
            ba.writeInt(type);
            ba.writeInt(num);
            this.writeString(ba, fubenName);
            this.SendMsg(ba);
        }

        public void ReqToBeVip(int type)
        {
            ByteArray ba = this.BuildBA(0x3F8B);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void ReqToDraw(int type1, int type2, int type3)
        {
            ByteArray ba = this.BuildBA(0x3F8F);
            ba.writeInt(type1);
            ba.writeInt(type2);
            ba.writeInt(type3);
            this.SendMsg(ba);
        }

        public void ReqToBuyVip(int type)
        {
            ByteArray ba = this.BuildBA(0x3F8D);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        public void BeautyOverReqest(int type)
        {
            ByteArray ba = this.BuildBA(0x3FAE);
            ba.writeInt(type);
            this.SendMsg(ba);
        }

        /// <summary>
        /// Starts every request that uses it: a new little-endian buffer whose first field is the
        /// message type written as a short. Callers append their payload after it.
        /// </summary>
        private ByteArray BuildBA(int msgtype)
        {
            ByteArray ba = new ByteArray();
            ba.endian = Endian.LITTLE_ENDIAN;
            ba.writeShort(msgtype);
            return ba;
        }

        /// <summary>
        /// Frames and sends one request. sendMutex serialises all senders, so frames from different
        /// threads are never interleaved while being built or handed to the socket.
        /// </summary>
        private void SendMsg(ByteArray ba)
        {
            ByteArray sendData = new ByteArray();
            sendData.endian = Endian.LITTLE_ENDIAN;
            this.sendMutex.WaitOne();
            try
            {
                // With no socket or a disconnected one, the request is dropped without notice. The
                // mutex is released here because the early return skips the release at the end.
                if ((this.mSock == null) || !this.mSock.Connected)
                {
                    this.sendMutex.ReleaseMutex();
                    return;
                }
                else
                {
                    // Frame length is the payload length plus 4 header bytes. For example, a type
                    // short plus two ints gives ba.length 10, so pkgLen is 14.
                    int pkgLen = ba.length + 4;
                    sendData.length = 0;
                    // The length and its bitwise complement are written as two shorts and read
                    // back as one int, which is then XOR-masked with a fixed constant.
                    sendData.writeShort(pkgLen);
                    sendData.writeShort(~pkgLen);
                    sendData.position = 0;
                    int val = sendData.readInt();
                    val = (int)(val ^ 0xC5F8B67F);
                    sendData.length = 0;
                    sendData.writeInt(val);
                    sendData.position = 0;
                    // The four masked header bytes are read in order b1, b2, b3, b4 and rewritten
                    // as b4, b1, b2, b3, so the last byte is moved to the front.
                    int val1 = sendData.readByte();
                    int val2 = sendData.readByte();
                    int val3 = sendData.readByte();
                    int val4 = sendData.readByte();
                    sendData.length = 0;
                    sendData.writeByte(val4);
                    sendData.writeByte(val1);
                    sendData.writeByte(val2);
                    sendData.writeByte(val3);
                    sendData.position = 0;
                    sendData.readInt();
                    // The rotated header starts the outgoing byte list, and the masked payload is
                    // appended after it.
                    List<byte> headData = new List<byte>();
                    headData.AddRange(sendData.bytes);
                    sendData.length = 0;
                    // Full 4-byte words of the payload are written in reverse order, last word
                    // first. Each is XORed with one of four constants chosen by its word index
                    // modulo 4. With ba.length 10 the loop covers words 1 and 0, which are payload
                    // bytes 4 to 7 and then 0 to 3.
                    for (int i = (ba.length / 4) - 1; i >= 0; i--)
                    {
                        ba.position = i * 4;
                        int tmpint = ba.readInt();
                        if ((i % 4) == 0)
                        {
                            sendData.writeInt(tmpint ^ 0x39CDA6E8);
                        }
                        else if (1 == (i % 4))
                        {
                            sendData.writeInt((int)(tmpint ^ 0xE8A9C63D));
                        }
                        else if (2 == (i % 4))
                        {
                            sendData.writeInt((int)(tmpint ^ 0xA839C6ED));
                        }
                        else
                        {
                            sendData.writeInt(tmpint ^ 0x6EA3C8D9);
                        }
                    }
                    // The 0 to 3 bytes left over after the full words are written in their
                    // original order, because position ba.length - i grows as i falls. Each byte's
                    // XOR constant is chosen by i modulo 3. With ba.length 10, i runs 2 then 1,
                    // which sends byte 8 masked with 0x73 and then byte 9 masked with 0x3E.
                    for (int i = ba.length % 4; i > 0; i--)
                    {
                        ba.position = ba.length - i;
                        int tmpchar = ba.readByte();
                        if ((i % 3) == 0)
                        {
                            sendData.writeByte(tmpchar ^ 0xA8);
                        }
                        else if (1 == (i % 3))
                        {
                            sendData.writeByte(tmpchar ^ 0x3E);
                        }
                        else
                        {
                            sendData.writeByte(tmpchar ^ 0x73);
                        }
                    }
                    sendData.position = 0;
                    foreach (byte c in sendData.bytes)
                    {
                        headData.Add(c);
                    }
                    // The send is started asynchronously, with the socket as state for
                    // sendCallback. This method returns without waiting for the bytes to go out.
                    this.mSock.BeginSend(headData.ToArray(), 0, headData.ToArray().Length, SocketFlags.None, new AsyncCallback(this.sendCallback), this.mSock);
                }
            }
            catch
            {
                InterClientEvent.Call_NOTIFY_DISCONNECT("SendMsg");
                this.pingTimer.Stop();
            }
            this.sendMutex.ReleaseMutex();
        }

        /// <summary>
        /// Strings are sent as UTF-8 bytes followed by one zero byte. This is the layout readString
        /// expects, and it means a string cannot carry an embedded zero character.
        /// </summary>
        private void writeString(ByteArray ba, string str)
        {
            ba.writeMultiByte(str, "utf-8");
            ba.writeByte(0);
        }

        /// <summary>
        /// Reads bytes up to a zero terminator and decodes them as UTF-8. The terminator is
        /// consumed, leaving the buffer positioned at the next field.
        /// </summary>
        private string readString(ByteArray ba)
        {
            ByteArray recvData = new ByteArray();
            int bytes = 0;
            // Reads at most 0x2000 (8192) bytes. If no zero appears within that many, the bytes
            // read so far are decoded and the stream stays just past them.
            for (int i = 0; i < 0x2000; i++)
            {
                int r = ba.readByte();
                if (r == 0)
                {
                    break;
                }
                recvData.writeByte(r);
                bytes++;
            }
            recvData.position = 0;
            // An immediate zero byte, meaning an empty string, returns "" without decoding.
            if (bytes <= 0)
            {
                return "";
            }
            return recvData.readMultiByte(bytes, "utf-8");
        }

        private void processConnect()
        {
        }

        private void processClose()
        {
        }
    }
}
