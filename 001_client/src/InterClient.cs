/*
 * Turns server notifications, each held in a ByteArray, into client state and client events. Every
 * handler reads its fields strictly in sequence, so the read order is the message layout: one read
 * too many or too few shifts every later value. Most handlers either store values in InterClient
 * fields, update entries of mMap.mGhosts under a lock on that dictionary, or update the main
 * character's item dictionaries. Most then raise an InterClientEvent call, often passing a
 * dictionary whose string keys are the only way the decoded values reach that call.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        #region 消息处理
        /// <summary>
        /// Reads 67 ints one after another into the game parameter fields, with no lock and no
        /// event. Each field takes whatever int sits at its position, so adding, removing or
        /// reordering a read moves every later parameter onto the wrong value unless the message
        /// changes the same way.
        /// </summary>
        private void netNotifyGameParam(ByteArray msg)
        {
            mSteelEquipCostBase = msg.readInt();//读取发过来装备价格基础系数
            mSteelEquipCostMul = msg.readInt();//读取发过来装备价格倍数系数
            mMaxMagicAnti = msg.readInt();//最大魔法抗性
            mWalkSpeedWarriorClientParam = msg.readInt();//武士移动速度 
            mStandRelivePrice = msg.readInt();//原地复活价格
            mChartOpenLimitLevel = msg.readInt();//聊天开放等级限制
            mAddDepotPrice = msg.readInt();//增加仓库格子价格
            mExchangeUpdProbBase = msg.readInt();//兑换升级物品基础几率
            mExchangeUpdProbGap = msg.readInt();//兑换升级物品几率差 
            mExchangeUpdDropMax = msg.readInt();//兑换升级几率掉落上限 
            mExchangeUpdCostGM = msg.readInt(); // 兑换升级几率掉落GM物品
            mExchangeUpdCostBV = msg.readInt();//兑换升级几率掉落交易物品
            mStatusQiseshendanAC = msg.readInt();//七色神丹状态下获得AC
            mStatusQiseshendanACMax = msg.readInt();
            mStatusQiseshendanMAC = msg.readInt();
            mStatusQiseshendanMACMax = msg.readInt();
            mStatusQiseshendanDC = msg.readInt();
            mStatusQiseshendanDCMax = msg.readInt();
            mStatusQiseshendanMC = msg.readInt();
            mStatusQiseshendanMCMax = msg.readInt();
            mStatusQiseshendanSC = msg.readInt();
            mStatusQiseshendanSCMax = msg.readInt();
            mStatusQiseshendanHpmaxBase = msg.readInt();
            mStatusQiseshendanHpmaxGap = msg.readInt();
            mStatusQiseshendanMpmaxBase = msg.readInt();
            mStatusQiseshendanMpmaxGap = msg.readInt();
            mStatusYuanshenhutiAC = msg.readInt();//原神护体状态下获得AC
            mStatusYuanshenhutiACMax = msg.readInt();
            mStatusYuanshenhutiMAC = msg.readInt();
            mStatusYuanshenhutiMACMax = msg.readInt();
            mStatusYuanshenhutiDC = msg.readInt();
            mStatusYuanshenhutiDCMax = msg.readInt();
            mStatusYuanshenhutiMC = msg.readInt();
            mStatusYuanshenhutiMCMax = msg.readInt();
            mStatusYuanshenhutiSC = msg.readInt();
            mStatusYuanshenhutiSCMax = msg.readInt();
            mStatusVipAC = msg.readInt();//VIP状态下获得AC
            mStatusVipACMax = msg.readInt();
            mStatusVipMAC = msg.readInt();
            mStatusVipMACMax = msg.readInt();
            mStatusVipDC = msg.readInt();
            mStatusVipDCMax = msg.readInt();
            mStatusVipMC = msg.readInt();
            mStatusVipMCMax = msg.readInt();
            mStatusVipSC = msg.readInt();
            mStatusVipSCMax = msg.readInt();
            mStatusVipHp = msg.readInt();
            mStatusBaqihutiAC = msg.readInt();//霸气护体状态下额外得到的AC
            mStatusBaqihutiACMax = msg.readInt();
            mStatusBaqihutiMAC = msg.readInt();
            mStatusBaqihutiMACMax = msg.readInt();
            mStatusBaqihutiDC = msg.readInt();
            mStatusBaqihutiDCMax = msg.readInt();
            mStatusBaqihutiMC = msg.readInt();
            mStatusBaqihutiMCMax = msg.readInt();
            mStatusBaqihutiSC = msg.readInt();
            mStatusBaqihutiSCMax = msg.readInt();
            mDeleteExchangeUpdFromEquip = msg.readInt();//从装备中删除兑换升级物品
            // As a per-ten-thousand value, 500 here means a 5% chance (500 / 10000).
            mDieDropBagProb = msg.readInt();//死亡后掉落背包物品的概率  万分比
            mDieDropLoadProb = msg.readInt();//死亡后掉落背包身上的物品的概率  万分比
            mDirectFlyPrice = msg.readInt();//直接飞进行城且不随机坐标，消耗元宝
            mProtectItemPrice = msg.readInt();//洗炼保护物品所需价格
            mProtectItemProbMax = msg.readInt();//保护物品掉落几率上限
            mProtectItemProb = msg.readInt();//保护物品掉落几率
            mProtectItemAdd = msg.readInt();//保护物品掉落几率增加
            mPlayerNameHeight = msg.readInt();//玩家头顶名字高度
            mNpcNameHeight = msg.readInt();//NPC头顶名字高度
        }
        private void netNotifyPlayEffect(ByteArray msg)
        {
            // Keys are plain strings looked up by exact spelling, and Add throws on a repeated
            // key, so each key may be added only once per message.
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            
            // The read order is srcid (unsigned), skill_type, paramX, paramY, paramID (unsigned),
            // ownerID (unsigned), resID. The name entry in between reads nothing.
            pDic.Add("srcid",msg.readUnsignedInt());
            pDic.Add("skill_type",msg.readInt());
            // Built from the boxed skill_type already in the dictionary, so it must come after
            // that Add or the lookup throws. A skill_type of 12 gives "skill12".
            pDic.Add("skill_name", "skill" + pDic["skill_type"]);
            pDic.Add("paramX", msg.readInt());
            pDic.Add("paramY", msg.readInt());
            pDic.Add("paramID", msg.readUnsignedInt());
            pDic.Add("ownerID", msg.readUnsignedInt());
            pDic.Add("resID", msg.readInt());
            InterClientEvent.Call_PLAY_EFFECT(pDic);
            
            
        }
        /// <summary>
        /// Decodes a skill-use notice into a dictionary and forwards it without touching any stored
        /// state. The read order is srcid, skill_type_id, skill_type_id2, paramX, paramY, target
        /// id, turnDir.
        /// </summary>
        private void netNotifyUseSkillEx(ByteArray msg) 
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", msg.readUnsignedInt());
            pDic.Add("skill_type_id", msg.readInt());
            pDic.Add("skill_type_id2", msg.readInt());
            pDic.Add("paramX", msg.readInt());
            pDic.Add("paramY", msg.readInt());
            // The key is spelled "tagetID", and any lookup of this value has to use that exact
            // spelling.
            pDic.Add("tagetID", msg.readUnsignedInt());
            pDic.Add("turnDir", msg.readInt());
            InterClientEvent.Call_UseSkill_Ex(pDic);
        }
        /// <summary>
        /// Records that map `name` connects to map `destmapname`, keeping one list of distinct
        /// destination names per source map. Receiving (A, B) twice leaves A mapped to [B], and a
        /// later (A, C) makes it [B, C]. No lock is taken and no event is raised.
        /// </summary>
        private void netNotifyMiniMapConn(ByteArray msg)
        {
            string name = readString(msg);
            string destmapname = readString(msg);
            if (mMiniMapConn.ContainsKey(name))
            {
                List<string> maps = mMiniMapConn[name];
                // Contains keeps the list free of duplicates, so a repeated notice changes
                // nothing.
                if (!maps.Contains(destmapname))
                {
                    maps.Add(destmapname);
                }
            }
            else
            {
                List<string> maps = new List<string>();
                maps.Add(destmapname);
                mMiniMapConn.Add(name, maps);
            }
        }
        /// <summary>
        /// Stores a countdown keyed by its id and forwards the same dictionary to the event.
        /// Because the stored entry and the event argument are one object, a later change to either
        /// is visible through both.
        /// </summary>
        private void netNotifyCountDown(ByteArray mMsg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            // The read order is delay, then a string, then id. The id is read last even though it
            // is the storage key.
            int delay = mMsg.readInt();
            string msg = readString(mMsg);
            int id = mMsg.readInt();
            pDic.Add("delay", delay);
            // Ticks count 100-nanosecond units, so dividing by 10,000,000 gives whole seconds. For
            // example, 25,000,000 ticks becomes 2. The value is the UTC receive time in seconds,
            // truncated.
            pDic.Add("NowTime", (DateTime.Now.ToUniversalTime().Ticks) / 10000000);
            pDic.Add("msg", msg);
            pDic.Add("id", id);
            // The lock is held only for the insert or replace, and the event is raised after it is
            // released. A second notice with the same id replaces the first, so at most one
            // countdown exists per id.
            lock (mCountDownTime)
            {
                if (mCountDownTime.ContainsKey(id))
                    mCountDownTime[id] = pDic;
                else
                    mCountDownTime.Add(id, pDic);
            }
            InterClientEvent.Call_COUNT_DOWN(pDic);
        }
        /// <summary>
        /// Forwards the flag, the limit time and the message string without storing them, so only
        /// receivers of this event see them.
        /// </summary>
        private void netNotifyFBCountDown(ByteArray msg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("flag", msg.readInt());
            pDic.Add("limittime", msg.readInt());
            pDic.Add("msg", readString(msg));
            InterClientEvent.Call_FB_COUNT_DOWN(pDic);
        }
        /// <summary>
        /// Keeps the set of disabled or restored window ids in mEnable_Window, under its lock, and
        /// then raises an event with no argument. Receivers therefore have to read mEnable_Window
        /// itself. Every value in that dictionary is boxed, and the (int) casts below rely on
        /// "flag", "num" and "texiao" always being stored as int.
        /// </summary>
        private void netNotifyEnableWindow(ByteArray msg)
        {
            lock (mEnable_Window)
            {
                // Each of the three header ints is read whichever branch runs, so the reads happen
                // in the order flag, num, texiao.
                if (mEnable_Window.ContainsKey("flag"))
                {
                    mEnable_Window["flag"] = msg.readInt();
                }
                else
                {
                    mEnable_Window.Add("flag", msg.readInt());
                }
                if (mEnable_Window.ContainsKey("num"))
                {
                    mEnable_Window["num"] = msg.readInt();//禁用或恢复的功能ID数量
                }
                else
                {
                    mEnable_Window.Add("num", msg.readInt());
                }
                if (mEnable_Window.ContainsKey("texiao"))
                {
                    mEnable_Window["texiao"] = msg.readInt();//是否有动画效果
                }
                else
                {
                    mEnable_Window.Add("texiao", msg.readInt());
                }
                // A fresh empty list. If flag is neither 1 nor 0, it stays empty, no ids are read,
                // and it replaces the stored list at the end.
                List<int> windowid_list = new List<int>();
                // Flag 1 replaces the list: the num ids that follow become the whole new list,
                // including any duplicates. For example, ids 4, 4, 9 give [4, 4, 9].
                if ((int)mEnable_Window["flag"] == 1)
                {
                    // A num of zero or less reads no ids.
                    for (int i = 0; i < (int)mEnable_Window["num"]; i++)
                    {
                        int id = msg.readInt();
                        windowid_list.Add(id);
                    }
                }
                else if ((int)mEnable_Window["flag"] == 0)
                {
                    if (mEnable_Window.ContainsKey("windownid"))
                    {
                        // This is the stored list itself, not a copy, so the toggles below change
                        // mEnable_Window["windownid"] directly.
                        windowid_list = (List<int>)mEnable_Window["windownid"];
                        for (int i = 0; i < (int)mEnable_Window["num"]; i++)
                        {
                            int id = msg.readInt();
                            bool dis = false;
                            // The first pass only decides membership. The removal below is
                            // separate.
                            for (int j = 0; j < windowid_list.Count; j++)
                            {
                                if (windowid_list[j] == id)
                                {
                                    dis = true;
                                    break;
                                }
                            }
                            if (dis)
                            {
                                for (int j = 0; j < windowid_list.Count; j++)
                                {
                                    if (windowid_list[j] == id)
                                    {
                                        // List.Remove deletes only the first occurrence, so if the
                                        // list held an id twice, one copy stays.
                                        windowid_list.Remove(id);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                windowid_list.Add(id);
                            }
                        }
                    }
                    else
                    {
                        // No list is stored yet, so the empty list is stored first and the toggles
                        // start from it. Each id is then added, unless the same id already
                        // appeared earlier in this message, in which case it is removed again.
                        mEnable_Window.Add("windownid", windowid_list);
                        windowid_list = (List<int>)mEnable_Window["windownid"];
                        for (int i = 0; i < (int)mEnable_Window["num"]; i++)
                        {
                            int id = msg.readInt();
                            bool dis = false;
                            for (int j = 0; j < windowid_list.Count; j++)
                            {
                                if (windowid_list[j] == id)
                                {
                                    dis = true;
                                    break;
                                }
                            }
                            if (dis)
                            {
                                for (int j = 0; j < windowid_list.Count; j++)
                                {
                                    if (windowid_list[j] == id)
                                    {
                                        windowid_list.Remove(id);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                windowid_list.Add(id);
                            }
                        }
                    }
                }
                // Writes the list back under "windownid". For flag 0 this is the same object
                // already stored; for any other flag it replaces the stored list.
                if (mEnable_Window.ContainsKey("windownid"))
                {
                    mEnable_Window["windownid"] = windowid_list;
                }
                else
                {
                    mEnable_Window.Add("windownid", windowid_list);
                }
            }
            // Raised after the lock is released, with null, so receivers get nothing but the
            // signal.
            InterClientEvent.Call_ENABLE_WINDOW(null);
        }
        private void netNotifyPlayerAddInfo(ByteArray msg)//通知角色额外信息
        {
            // The read order is id, level, job, gender, max hp, then one more int.
            uint unid = msg.readUnsignedInt();
            int level = msg.readInt();
            int job = msg.readInt();
            int gender = msg.readInt();
            int max_hp = msg.readInt();
            // Read and discarded, so its value never reaches the ghost.
            msg.readInt();
            lock (mMap.mGhosts)
            {
                // Ghosts are keyed by the decimal text of the id, for example 1024u becomes
                // "1024". If no ghost with that key exists, the update is dropped and no event is
                // raised.
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    // 取得玩家对象
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    _ghost.mLevel = level;
                    _ghost.mGhostJob = job;
                    _ghost.mGhostGender = gender;
                    _ghost.mMaxHp = max_hp;
                    // When the ghost is the main character, job and gender are copied onto
                    // mMainCharacter as well, so both objects report the same values.
                    if (_ghost.mID == mMainCharacter.mID)
                    {
                        mMainCharacter.mJob = job;
                        mMainCharacter.mGender = gender;
                    }
                    // Raised while the mGhosts lock is still held.
                    InterClientEvent.Call_PLAYER_ADD_INFO(unid);
                }
            }
        }
        /// <summary>
        /// Forwards an item's talk text with its item id and seed, without storing anything.
        /// </summary>
        private void netNotifyItemTalk(ByteArray msg) 
        {
            int item_id = msg.readInt();
            int seed = msg.readInt();
            string title = readString(msg);
            string _msg = readString(msg);
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("item_id",item_id);
            pDic.Add("seed", seed);
            pDic.Add("title", title);
            pDic.Add("msg",_msg);
            InterClientEvent.Call_ITEM_TALK(pDic);
        }
        /// <summary>
        /// Forwards a talk text under the key "seed", with the value read first, before the string.
        /// </summary>
        private void netNotifyPlayerTalk(ByteArray msg) 
        {
            int sed = msg.readInt();
            string _msg = readString(msg);
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("seed", sed);
            pDic.Add("msg", _msg);
            InterClientEvent.Call_PLAYER_TALK(pDic);
        }
        private void netNotifyStatusChange(ByteArray msg)	// 状态改变 
        {
            // The read order is ghost id, status id, duration, param.
            uint unid = msg.readUnsignedInt();

            int id = msg.readInt();
            int dura = msg.readInt();
            int param = msg.readInt();

            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    InterStatus _status;
                    // Each ghost holds at most one status object per status id. A repeated id
                    // overwrites that object's fields instead of adding a second one.
                    if (_ghost.mStatus.ContainsKey(id))
                    {
                        // The 'as' cast yields null if the stored entry is not an InterStatus. In
                        // that case no field is set and no event is raised.
                        _status = _ghost.mStatus[id] as InterStatus;
                    }
                    else
                    {
                        // Creates the entry first and then reads it back, so the object updated
                        // below is the one held in mStatus.
                        _ghost.mStatus[id] = new InterStatus();
                        _status = (InterStatus)_ghost.mStatus[id];
                    }

                    if (_status != null)
                    {
                        _status.id = id;
                        _status.dura = dura;
                        _status.param = param;
                        // This event takes a Dictionary<string, object>, unlike the object-keyed
                        // dictionaries used elsewhere. "ID" holds the unsigned ghost id and
                        // "status" holds the shared InterStatus object.
                        Dictionary<string, object> pDic = new Dictionary<string, object>();
                        pDic.Add("ID", unid);
                        pDic.Add("status", _status);
                        InterClientEvent.Call_STATUS_CHANGE(pDic);
                    }
                }
            }
        }
        /// <summary>
        /// Sets only the level of an existing ghost and raises the event with the id. For an
        /// unknown id, nothing happens.
        /// </summary>
        private void netNotifyMonsterAddInfo(ByteArray msg)	// 通知怪物额外信息 
        {
            uint unid = msg.readUnsignedInt();

            int level = msg.readInt();

            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    _ghost.mLevel = level;
                    InterClientEvent.Call_MONSTER_ADD_INFO(unid);
                }
            }
        }
        /// <summary>
        /// Stores the AI string on an existing ghost. No event is raised, so nothing is signalled
        /// about the change.
        /// </summary>
        private void netNotifySlaveAddInfo(ByteArray msg) 
        {
            uint unid = msg.readUnsignedInt();
            string _ai = readString(msg);

            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    _ghost.mAI = _ai;
                }
            }
        }
        private void netNotifyPKStateChange(ByteArray msg)	// PK状态改变 
        {
            // The PK value is read before the PK state, which is the reverse of the order in which
            // they are assigned.
            uint unid = msg.readUnsignedInt();
            int pk_value = msg.readInt();
            int pk_state = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    _ghost.mPKState = pk_state;
                    _ghost.mPKValue = pk_value;
                    InterClientEvent.Call_PKSTATE_CHANGE(unid);
                }
            }
        }
        /// <summary>
        /// Map items share mGhosts with other ghosts and are keyed by the text of a signed int id.
        /// The owner and type are set only on an existing entry, and no event is raised.
        /// </summary>
        private void netNotifyMapItemOwner(ByteArray msg)	// 地图物品的拥有者改变 
        {
            int mapitem_id = msg.readInt();
            int owner_id = msg.readInt();
            int _type = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(mapitem_id.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[mapitem_id.ToString()];
                    _ghost.mMapItemOwner = owner_id;
                    _ghost.mMapItemType = _type;
                }
            }
        }//地图物品的拥有者改变 
        /// <summary>
        /// Reads 47 ints, the slot position and then 46 item fields, before looking at any state,
        /// so the message is fully consumed whichever branch runs. The position alone chooses the
        /// store: 3000 or more goes to the consign-buy items, 100 to 105 goes to the consign-sell
        /// items, and every other value goes to the main item dictionary. For example, 3005 goes to
        /// buy, 103 to sell, and 106 or -1 to the main items.
        /// </summary>
        private void netNotifyItemChange(ByteArray msg)  // 物品信息改变 
        {
            int position = -1;
            // The -1 above is overwritten here before any use.
            position = msg.readInt();
            InterItem _item;
            int type_id = msg.readInt();
            int sub_type = msg.readInt();
            int dura_max = msg.readInt();
            int durability = msg.readInt();
            int validation = msg.readInt();
            int remain_time = msg.readInt();
            int item_flags = msg.readInt();
            int _level = msg.readInt();
            int upgrade_count = msg.readInt();
            int addac = msg.readInt();
            int addmac = msg.readInt();
            int adddc = msg.readInt();
            int addmc = msg.readInt();
            int addsc = msg.readInt();
            int updac = msg.readInt();
            int updmac = msg.readInt();
            int upddc = msg.readInt();
            int updmc = msg.readInt();
            int updsc = msg.readInt();
            int luck_point = msg.readInt();
            int show_flags = msg.readInt();
            int protect = msg.readInt();
            int addhp = msg.readInt();
            int addmp = msg.readInt();
            int wash_pray_add = msg.readInt();
            int wash_pray_flags = msg.readInt();
            int crit_rate = msg.readInt();
            int zip_num = msg.readInt();
            int stone_1 = msg.readInt();
            int stone_2 = msg.readInt();
            int stone_3 = msg.readInt();
            int stone_4 = msg.readInt();
            int talisman_level = msg.readInt();
            int talisman_exp = msg.readInt();
            int talisman_hp = msg.readInt();
            int talisman_ac = msg.readInt();
            int talisman_acm = msg.readInt();
            int talisman_mac = msg.readInt();
            int talisman_macm = msg.readInt();
            int talisman_dc = msg.readInt();
            int talisman_dcm = msg.readInt();
            int talisman_sc = msg.readInt();
            int talisman_scm = msg.readInt();
            int talisman_mc = msg.readInt();
            int talisman_mcm = msg.readInt();
            int comat_effectiveness = msg.readInt();
            

            if (position >= 3000)//求购定制中
            {
                // An existing entry is updated in place and keeps its original mPosition. The cast
                // throws if the stored value is not an InterItem.
                if (mMainCharacter.mConsignBuyItems.ContainsKey(position))
                {
                    _item = (InterItem)mMainCharacter.mConsignBuyItems[position];
                    _item.mTypeID = type_id;
                    _item.mSubType = sub_type;
                    _item.mDuraMax = dura_max;
                    _item.mDuration = durability;
                    _item.mItemFlags = item_flags;
                    _item.mLevel = _level;
                    _item.mUpgradeCount = upgrade_count;
                    _item.mAddAC = addac;
                    _item.mAddMAC = addmac;
                    _item.mAddDC = adddc;
                    _item.mAddMC = addmc;
                    _item.mAddSC = addsc;
                    _item.mAddHp = addhp;
                    _item.mAddMp = addmp;
                    _item.mUpdAC = updac;
                    _item.mUpdMAC = updmac;
                    _item.mUpdDC = upddc;
                    _item.mUpdMC = updmc;
                    _item.mUpdSC = updsc;
                    _item.mLuck = luck_point;
                    _item.mProtect = protect;
                    _item.mValidation = validation;
                    _item.mRemainTime = remain_time;
                    _item.mWashPrayAdd = wash_pray_add;
                    _item.mWashPrayflags = wash_pray_flags;
                    _item.mCritRate = crit_rate;
                    _item.mZipNum = zip_num;
                    _item.mStone1 = stone_1;
                    _item.mStone2 = stone_2;
                    _item.mStone3 = stone_3;
                    _item.mStone4 = stone_4;
                    _item.mTalisman_level = talisman_level;
                    _item.mTalisman_exp = talisman_exp;
                    _item.mTalisman_hp = talisman_hp;
                    _item.mTalisman_ac = talisman_ac;
                    _item.mTalisman_acm = talisman_acm;
                    _item.mTalisman_mac = talisman_mac;
                    _item.mTalisman_macm = talisman_macm;
                    _item.mTalisman_dc = talisman_dc;
                    _item.mTalisman_dcm = talisman_dcm;
                    _item.mTalisman_sc = talisman_sc;
                    _item.mTalisman_scm = talisman_scm;
                    _item.mTalisman_mc = talisman_mc;
                    _item.mTalisman_mcm = talisman_mcm;
                    // In this branch an existing entry stays in the dictionary even when type_id
                    // is zero or less, unlike the sell and main-item branches.
                    _item.show_flags = show_flags;
                    _item.mComat_effectiveness = comat_effectiveness;
                }
                else
                {
                    // A new item is built for an unknown slot but is stored only when its type id
                    // is positive. A type id of zero or less therefore leaves the slot absent.
                    _item = new InterItem();
                    _item.mPosition = position;
                    _item.mTypeID = type_id;
                    _item.mSubType = sub_type;
                    _item.mDuraMax = dura_max;
                    _item.mDuration = durability;
                    _item.mItemFlags = item_flags;
                    _item.mLevel = _level;
                    _item.mUpgradeCount = upgrade_count;
                    _item.mAddAC = addac;
                    _item.mAddMAC = addmac;
                    _item.mAddDC = adddc;
                    _item.mAddMC = addmc;
                    _item.mAddSC = addsc;
                    _item.mAddHp = addhp;
                    _item.mAddMp = addmp;
                    _item.mUpdAC = updac;
                    _item.mUpdMAC = updmac;
                    _item.mUpdDC = upddc;
                    _item.mUpdMC = updmc;
                    _item.mUpdSC = updsc;
                    _item.mLuck = luck_point;
                    _item.mProtect = protect;
                    _item.mValidation = validation;
                    _item.mRemainTime = remain_time;
                    _item.mWashPrayAdd = wash_pray_add;
                    _item.mWashPrayflags = wash_pray_flags;
                    _item.mCritRate = crit_rate;
                    _item.mZipNum = zip_num;
                    _item.mStone1 = stone_1;
                    _item.mStone2 = stone_2;
                    _item.mStone3 = stone_3;
                    _item.mStone4 = stone_4;
                    _item.mTalisman_level = talisman_level;
                    _item.mTalisman_exp = talisman_exp;
                    _item.mTalisman_hp = talisman_hp;
                    _item.mTalisman_ac = talisman_ac;
                    _item.mTalisman_acm = talisman_acm;
                    _item.mTalisman_mac = talisman_mac;
                    _item.mTalisman_macm = talisman_macm;
                    _item.mTalisman_dc = talisman_dc;
                    _item.mTalisman_dcm = talisman_dcm;
                    _item.mTalisman_sc = talisman_sc;
                    _item.mTalisman_scm = talisman_scm;
                    _item.mTalisman_mc = talisman_mc;
                    _item.mTalisman_mcm = talisman_mcm;
                    _item.show_flags = show_flags;
                    _item.mComat_effectiveness = comat_effectiveness;
                    if (_item.mTypeID > 0)
                    {
                        mMainCharacter.mConsignBuyItems[_item.mPosition] = _item;
                    }
                }
                // Raised with null, so receivers have to read mConsignBuyItems for the change.
                // This branch takes no lock.
                InterClientEvent.Call_CONSIGN_BUY_ITEM_CHANGE(null);
            }
            else if (position >= 100 && position <= 105)//寄售的物品
            {
                // Taken only for positions 100 through 105. An existing item is refreshed in
                // place, and no lock is taken here.
                if (mMainCharacter.mConsignSellItems.ContainsKey(position))
                {
                    _item = (InterItem)mMainCharacter.mConsignSellItems[position];
                    _item.mTypeID = type_id;
                    _item.mSubType = sub_type;
                    _item.mDuraMax = dura_max;
                    _item.mDuration = durability;
                    _item.mItemFlags = item_flags;
                    _item.mLevel = _level;
                    _item.mUpgradeCount = upgrade_count;
                    _item.mAddAC = addac;
                    _item.mAddMAC = addmac;
                    _item.mAddDC = adddc;
                    _item.mAddMC = addmc;
                    _item.mAddSC = addsc;
                    _item.mAddHp = addhp;
                    _item.mAddMp = addmp;
                    _item.mUpdAC = updac;
                    _item.mUpdMAC = updmac;
                    _item.mUpdDC = upddc;
                    _item.mUpdMC = updmc;
                    _item.mUpdSC = updsc;
                    _item.mLuck = luck_point;
                    _item.mProtect = protect;
                    _item.mValidation = validation;
                    _item.mRemainTime = remain_time;
                    _item.mWashPrayAdd = wash_pray_add;
                    _item.mWashPrayflags = wash_pray_flags;
                    _item.mCritRate = crit_rate;
                    _item.mZipNum = zip_num;
                    _item.mStone1 = stone_1;
                    _item.mStone2 = stone_2;
                    _item.mStone3 = stone_3;
                    _item.mStone4 = stone_4;
                    _item.mTalisman_level = talisman_level;
                    _item.mTalisman_exp = talisman_exp;
                    _item.mTalisman_hp = talisman_hp;
                    _item.mTalisman_ac = talisman_ac;
                    _item.mTalisman_acm = talisman_acm;
                    _item.mTalisman_mac = talisman_mac;
                    _item.mTalisman_macm = talisman_macm;
                    _item.mTalisman_dc = talisman_dc;
                    _item.mTalisman_dcm = talisman_dcm;
                    _item.mTalisman_sc = talisman_sc;
                    _item.mTalisman_scm = talisman_scm;
                    _item.mTalisman_mc = talisman_mc;
                    _item.mTalisman_mcm = talisman_mcm;
                    _item.show_flags = show_flags;
                    _item.mComat_effectiveness = comat_effectiveness;
                    // A type id of zero or less clears the slot: the refreshed item is removed
                    // from mConsignSellItems.
                    if (_item.mTypeID <= 0)
                    {
                        mMainCharacter.mConsignSellItems.Remove(position);
                    }
                }
                else
                {
                    // An unknown slot gets a new item, which is kept only if its type id is
                    // positive.
                    _item = new InterItem();
                    _item.mPosition = position;
                    _item.mTypeID = type_id;
                    _item.mSubType = sub_type;
                    _item.mDuraMax = dura_max;
                    _item.mDuration = durability;
                    _item.mItemFlags = item_flags;
                    _item.mLevel = _level;
                    _item.mUpgradeCount = upgrade_count;
                    _item.mAddAC = addac;
                    _item.mAddMAC = addmac;
                    _item.mAddDC = adddc;
                    _item.mAddMC = addmc;
                    _item.mAddSC = addsc;
                    _item.mAddHp = addhp;
                    _item.mAddMp = addmp;
                    _item.mUpdAC = updac;
                    _item.mUpdMAC = updmac;
                    _item.mUpdDC = upddc;
                    _item.mUpdMC = updmc;
                    _item.mUpdSC = updsc;
                    _item.mLuck = luck_point;
                    _item.mProtect = protect;
                    _item.mValidation = validation;
                    _item.mRemainTime = remain_time;
                    _item.mWashPrayAdd = wash_pray_add;
                    _item.mWashPrayflags = wash_pray_flags;
                    _item.mCritRate = crit_rate;
                    _item.mZipNum = zip_num;
                    _item.mStone1 = stone_1;
                    _item.mStone2 = stone_2;
                    _item.mStone3 = stone_3;
                    _item.mStone4 = stone_4;
                    _item.mTalisman_level = talisman_level;
                    _item.mTalisman_exp = talisman_exp;
                    _item.mTalisman_hp = talisman_hp;
                    _item.mTalisman_ac = talisman_ac;
                    _item.mTalisman_acm = talisman_acm;
                    _item.mTalisman_mac = talisman_mac;
                    _item.mTalisman_macm = talisman_macm;
                    _item.mTalisman_dc = talisman_dc;
                    _item.mTalisman_dcm = talisman_dcm;
                    _item.mTalisman_sc = talisman_sc;
                    _item.mTalisman_scm = talisman_scm;
                    _item.mTalisman_mc = talisman_mc;
                    _item.mTalisman_mcm = talisman_mcm;
                    _item.show_flags = show_flags;
                    _item.mComat_effectiveness = comat_effectiveness;
                    if (_item.mTypeID > 0)
                    {
                        mMainCharacter.mConsignSellItems[_item.mPosition] = _item;
                    }
                }
                // Receivers get the slot and its show flags, not the item. Looking the slot up
                // again in mConsignSellItems finds nothing when the item was just removed or never
                // stored.
                Dictionary<string, int> pDic = new Dictionary<string, int>();
                pDic["position"] = position;
                pDic["show_flags"] = show_flags;
                InterClientEvent.Call_CONSIGN_ITEM_CHANGE(pDic);
            }
            else
            {
                // Only this branch locks, on mMainCharacter.mItems, and it releases the lock
                // before raising the event.
                lock (mMainCharacter.mItems)
                {
                    if (mMainCharacter.mItems.ContainsKey(position))
                    {
                        // The existing object is changed in place and keeps its mPosition, so any
                        // code still holding a reference to it sees the new values.
                        _item = (InterItem)mMainCharacter.mItems[position];
                        _item.mTypeID = type_id;
                        _item.mSubType = sub_type;
                        _item.mDuraMax = dura_max;
                        _item.mDuration = durability;
                        _item.mItemFlags = item_flags;
                        _item.mLevel = _level;
                        _item.mUpgradeCount = upgrade_count;
                        _item.mAddAC = addac;
                        _item.mAddMAC = addmac;
                        _item.mAddDC = adddc;
                        _item.mAddMC = addmc;
                        _item.mAddSC = addsc;
                        _item.mAddHp = addhp;
                        _item.mAddMp = addmp;
                        _item.mUpdAC = updac;
                        _item.mUpdMAC = updmac;
                        _item.mUpdDC = upddc;
                        _item.mUpdMC = updmc;
                        _item.mUpdSC = updsc;
                        _item.mLuck = luck_point;
                        _item.mProtect = protect;
                        _item.mValidation = validation;
                        _item.mRemainTime = remain_time;
                        _item.mWashPrayAdd = wash_pray_add;
                        _item.mWashPrayflags = wash_pray_flags;
                        _item.mCritRate = crit_rate;
                        _item.mZipNum = zip_num;
                        _item.mStone1 = stone_1;
                        _item.mStone2 = stone_2;
                        _item.mStone3 = stone_3;
                        _item.mStone4 = stone_4;
                        _item.mTalisman_level = talisman_level;
                        _item.mTalisman_exp = talisman_exp;
                        _item.mTalisman_hp = talisman_hp;
                        _item.mTalisman_ac = talisman_ac;
                        _item.mTalisman_acm = talisman_acm;
                        _item.mTalisman_mac = talisman_mac;
                        _item.mTalisman_macm = talisman_macm;
                        _item.mTalisman_dc = talisman_dc;
                        _item.mTalisman_dcm = talisman_dcm;
                        _item.mTalisman_sc = talisman_sc;
                        _item.mTalisman_scm = talisman_scm;
                        _item.mTalisman_mc = talisman_mc;
                        _item.mTalisman_mcm = talisman_mcm;
                        _item.show_flags = show_flags;
                        _item.mComat_effectiveness = comat_effectiveness;
                        // A type id of zero or less marks an emptied slot, so the item is removed
                        // after its fields have been overwritten.
                        if (_item.mTypeID <= 0)
                        {
                            mMainCharacter.mItems.Remove(position);
                        }
                    }
                    else
                    {
                        // A notice for an unknown slot with a type id of zero or less creates an
                        // item that is thrown away, leaving the slot absent.
                        _item = new InterItem();
                        _item.mPosition = position;
                        _item.mTypeID = type_id;
                        _item.mSubType = sub_type;
                        _item.mDuraMax = dura_max;
                        _item.mDuration = durability;
                        _item.mItemFlags = item_flags;
                        _item.mLevel = _level;
                        _item.mUpgradeCount = upgrade_count;
                        _item.mAddAC = addac;
                        _item.mAddMAC = addmac;
                        _item.mAddDC = adddc;
                        _item.mAddMC = addmc;
                        _item.mAddSC = addsc;
                        _item.mAddHp = addhp;
                        _item.mAddMp = addmp;
                        _item.mUpdAC = updac;
                        _item.mUpdMAC = updmac;
                        _item.mUpdDC = upddc;
                        _item.mUpdMC = updmc;
                        _item.mUpdSC = updsc;
                        _item.mLuck = luck_point;
                        _item.mProtect = protect;
                        _item.mValidation = validation;
                        _item.mRemainTime = remain_time;
                        _item.mWashPrayAdd = wash_pray_add;
                        _item.mWashPrayflags = wash_pray_flags;
                        _item.mCritRate = crit_rate;
                        _item.mZipNum = zip_num;
                        _item.mStone1 = stone_1;
                        _item.mStone2 = stone_2;
                        _item.mStone3 = stone_3;
                        _item.mStone4 = stone_4;
                        _item.mTalisman_level = talisman_level;
                        _item.mTalisman_exp = talisman_exp;
                        _item.mTalisman_hp = talisman_hp;
                        _item.mTalisman_ac = talisman_ac;
                        _item.mTalisman_acm = talisman_acm;
                        _item.mTalisman_mac = talisman_mac;
                        _item.mTalisman_macm = talisman_macm;
                        _item.mTalisman_dc = talisman_dc;
                        _item.mTalisman_dcm = talisman_dcm;
                        _item.mTalisman_sc = talisman_sc;
                        _item.mTalisman_scm = talisman_scm;
                        _item.mTalisman_mc = talisman_mc;
                        _item.mTalisman_mcm = talisman_mcm;
                        _item.show_flags = show_flags;
                        _item.mComat_effectiveness = comat_effectiveness;
                        if (_item.mTypeID > 0)
                        {
                            mMainCharacter.mItems[_item.mPosition] = _item;
                        }
                    }
                }
                // The event carries only the position and show_flags, so receivers look the item
                // up by position. When the slot was cleared, that lookup finds nothing.
                Dictionary<string, int> pDic = new Dictionary<string, int>();
                pDic["position"] = position;
                pDic["show_flags"] = show_flags;
                InterClientEvent.Call_ITEM_CHANGE(pDic);
            }
        }
        #endregion
    }
}
