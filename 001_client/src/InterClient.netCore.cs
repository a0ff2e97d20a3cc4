/*
 * Handles login, character-select, map and movement messages. It mirrors the server's world in
 * mMainCharacter, mMap and mCharList and announces each change through InterClientEvent. Ghosts on
 * the current map live in mMap.mGhosts, keyed by the decimal string of their uint id; handlers
 * that touch that table lock it, and the main character is also one of its entries. Map
 * notifications depend on order: NOTIFY_MAP_ENTER replaces mMap first, and connection and
 * safe-area messages then append to whichever map is current.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        #region 登录、选角、进入游戏
        private void netResAuthenticate(ByteArray msg)
        {
            int result = msg.readInt();//100 成功 101-105 验证失败 106 服务器已满
            InterClientEvent.Call_AUTHENTICATED(result);
        }

        private void netResListCharacter(ByteArray msg)
        {
            // A count of zero or less skips the loop and leaves the list empty.
            int count = msg.readInt();
            List<InterChar> chars = new List<InterChar>();
            for (int i = 0; i < count; i++)
            {
                InterChar chr = new InterChar();
                chr.mName = readString(msg);
                chr.mJob = msg.readInt();
                chr.mGender = msg.readInt();
                chr.mLevel = msg.readInt();//高 16 位是转生次数
                chars.Add(chr);
            }
            // The list is parsed into a local list first, so a truncated message throws before
            // mCharList is touched and readers holding the lock never see it half filled. The
            // event receives the shared list itself, not a copy.
            lock (mCharList)
            {
                mCharList.Clear();
                mCharList.AddRange(chars);
            }
            InterClientEvent.Call_LIST_CHARACTER(mCharList);
        }

        private void netResCreateCharacter(ByteArray msg)
        {
            int result = msg.readInt();//100 成功，其它为失败原因
            InterClientEvent.Call_CHARACTER_CREATE(result);
        }

        private void netResDeleteCharacter(ByteArray msg)
        {
            int result = msg.readInt();//100 成功
            InterClientEvent.Call_CHARACTER_DELETE(result);
        }

        private void netResEnterGame(ByteArray msg)
        {
            int result = msg.readInt();//100 成功 103 重连
            // Only result 100 restarts ping tracking; every other result just reaches the event.
            if (result == 100)
            {
                mPingWatchDog = 0;
                pingTimer.Start();
            }
            InterClientEvent.Call_ENTER_GAME(result);
        }

        private void netNotifyMainCharacter(ByteArray msg)
        {
            // A new object replaces the old main character rather than updating it, so fields not
            // in this message start at their defaults.
            InterCharacter chr = new InterCharacter();
            chr.mID = msg.readUnsignedInt();
            chr.mType = msg.readInt();
            chr.mName = readString(msg);
            chr.mJob = msg.readInt();
            chr.mGender = msg.readInt();
            // The ghost-side job and gender mirror the character's, so code reading any ghost sees
            // them.
            chr.mGhostJob = chr.mJob;
            chr.mGhostGender = chr.mGender;
            chr.mLevel = msg.readInt();
            chr.mRebornLevel = msg.readInt();
            chr.mX = msg.readInt();
            chr.mY = msg.readInt();
            chr.mDir = msg.readInt();
            readAttributes(msg, chr);
            chr.mCloth = msg.readInt();
            chr.mWeapon = msg.readInt();
            chr.mWing = msg.readInt();
            chr.mMount = msg.readInt();
            chr.mTeXiao = msg.readInt();
            chr.mEquipEffect = msg.readInt();
            chr.mVip = msg.readInt();
            chr.mAttackMode = msg.readInt();
            chr.mPKValue = msg.readInt();
            chr.mBagSlotAdd = msg.readInt();
            chr.mDepotSlotAdd = msg.readInt();
            chr.mLoadtime = msg.readInt();
            chr.mGuildName = readString(msg);
            int count = msg.readInt();
            for (int i = 0; i < count; i++)
            {
                InterSkill skill = new InterSkill();
                skill.mTypeID = msg.readInt();
                skill.mLevel = msg.readInt();
                skill.mExp = msg.readInt();
                skill.mParam1 = msg.readInt();
                // Skills are keyed by the boxed int type id; a repeated id keeps the later skill.
                chr.mSkills[skill.mTypeID] = skill;
            }

            // Read from the previous main character, so mMainCharacter must already be non-null
            // when this message arrives.
            int oldAllce = mMainCharacter.mAllce;
            mMainCharacter = chr;
            lock (mMap.mGhosts)
            {
                // The key is the decimal id, so id 1234 sits under "1234"; an earlier entry with a
                // different id is not removed.
                mMap.mGhosts[chr.mID.ToString()] = chr;
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("oldAllce", oldAllce);
            pDic.Add("newAllce", chr.mAllce);
            InterClientEvent.Call_UPDATE_ATTRIBUTE(pDic);
        }
        #endregion

        #region 地图
        private void netNotifyMapEnter(ByteArray msg)
        {
            InterMap map = new InterMap();
            // Only the outgoing map id is carried over; its ghosts, connections and safe areas are
            // not copied.
            map.mLastMap_ID = mMap.mMap_ID;
            map.mMap_ID = readString(msg);
            map.mMapFile = readString(msg);
            map.mName = readString(msg);
            map.mMiniMapID = msg.readInt();
            map.mMaskType = msg.readInt();
            map.mWeather = msg.readInt();
            // Any nonzero value means true.
            map.mRunMonster = msg.readInt() != 0;
            map.mRunPlayer = msg.readInt() != 0;
            map.mOptionPKProhibit = msg.readInt();
            map.mOptionPKAllow = msg.readInt();
            map.mOptionAutoAlive = msg.readInt();
            map.mNotmount = msg.readInt();
            int x = msg.readInt();//主角在新地图上的位置
            int y = msg.readInt();
            int dir = msg.readInt();
            // These lists start empty; the NOTIFY_MAP_CONN and NOTIFY_MAP_SAFEAREA messages that
            // follow append to them.
            map.mConn = new List<object>();
            map.mSafeArea = new List<InterMapSafeArea>();
            map.mMiniNpc = new List<InterMapMiniNpc>();
            int count = msg.readInt();
            for (int i = 0; i < count; i++)
            {
                InterMapMiniNpc npc = new InterMapMiniNpc();
                npc.mMapID = map.mMap_ID;
                npc.mNpcName = readString(msg);
                npc.mAliasName = readString(msg);
                npc.mNpcAddName = readString(msg);
                npc.mX = msg.readInt();
                npc.mY = msg.readInt();
                map.mMiniNpc.Add(npc);
            }

            // The position is read before the NPC list but applied only here, after the whole
            // message is parsed, so a short message leaves the old map and position untouched.
            InterCharacter chr = mMainCharacter;
            chr.mX = x;
            chr.mY = y;
            chr.mDir = dir;
            map.mGhosts[chr.mID.ToString()] = chr;
            // The main character is the only ghost added to the new map here; others arrive by
            // NOTIFY_MAP_MEET.
            mMap = map;
            InterClientEvent.Call_MAP_ENTER(map);
        }

        private void netNotifyMapConn(ByteArray msg)
        {
            InterMapConn conn = new InterMapConn();
            // The connection is tagged with the current map, so this message must come after the
            // NOTIFY_MAP_ENTER it belongs to.
            conn.mMapID = mMap.mMap_ID;
            conn.mFromX = msg.readInt();
            conn.mFromY = msg.readInt();
            conn.mDesMapID = readString(msg);
            conn.mDesMapName = readString(msg);
            conn.mDesX = msg.readInt();
            conn.mDesY = msg.readInt();
            conn.mSize = msg.readInt();
            lock (mMap.mConn)
            {
                mMap.mConn.Add(conn);
            }
            InterClientEvent.Call_MAP_CONN(conn);
        }

        private void netNotifyMapSafeArea(ByteArray msg)
        {
            InterMapSafeArea area = new InterMapSafeArea();
            area.mMapID = mMap.mMap_ID;
            area.mX = msg.readInt();
            area.mY = msg.readInt();
            area.mSize = msg.readInt();
            lock (mMap.mSafeArea)
            {
                mMap.mSafeArea.Add(area);
            }
            InterClientEvent.Call_MAP_SAFEAREA(area);
        }

        private void netNotifyMapMeet(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            InterGhost _ghost;
            lock (mMap.mGhosts)
            {
                // An id already present, including the main character's, is updated in place,
                // keeping fields this message omits such as mRebornLevel and mNamePre.
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    _ghost = mMap.mGhosts[unid.ToString()];
                }
                else
                {
                    _ghost = new InterGhost();
                    _ghost.mID = unid;
                    mMap.mGhosts.Add(unid.ToString(), _ghost);
                }
                // Fields are read while the lock is held and after a new ghost is added, so a
                // truncated message leaves that ghost in the table partly filled.
                _ghost.mType = msg.readInt();
                _ghost.mName = readString(msg);
                _ghost.mX = msg.readInt();
                _ghost.mY = msg.readInt();
                _ghost.mDir = msg.readInt();
                _ghost.mDead = msg.readInt();
                _ghost.mLevel = msg.readInt();
                _ghost.mGhostJob = msg.readInt();
                _ghost.mGhostGender = msg.readInt();
                _ghost.mHp = msg.readInt();
                _ghost.mMaxHp = msg.readInt();
                _ghost.mMp = msg.readInt();
                _ghost.mMaxMp = msg.readInt();
                _ghost.mCloth = msg.readInt();
                _ghost.mWeapon = msg.readInt();
                _ghost.mWing = msg.readInt();
                _ghost.mMount = msg.readInt();
                _ghost.mTeXiao = msg.readInt();
                _ghost.mNameColor = msg.readInt();
                _ghost.mGuildName = readString(msg);
            }
            InterClientEvent.Call_MAP_MEET(_ghost);
        }

        private void netNotifyMapBye(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            lock (mMap.mGhosts)
            {
                // Removing an absent id does nothing, and MAP_BYE fires either way.
                mMap.mGhosts.Remove(unid.ToString());
            }
            InterClientEvent.Call_MAP_BYE(unid);
        }

        // 名字的附加：对象编号、名字前的称号（mNamePre，html 的 font 颜色）、名字后的活动称号（mNamePro）。
        // UIMsgReceive.processNameAdd 只读编号（uint）再由 DisplayMap.SetGhostName 画名字：附加取最直白的读法，即名字前后这两项
        private void netNotifyNameAdd(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            // Both strings are read before the lock, so a short message changes no ghost.
            string pre = readString(msg);
            string pro = readString(msg);
            InterGhost ghost;
            lock (mMap.mGhosts)
            {
                if (!mMap.mGhosts.TryGetValue(unid.ToString(), out ghost))
                {
                    // Unknown ids are dropped without raising NAME_ADD.
                    return;
                }
                ghost.mNamePre = pre;
                ghost.mNamePro = pro;
            }
            InterClientEvent.Call_NAME_ADD(unid);
        }

        // 转生成功：角色编号和他的转生次数；UIMsgReceive 的 32776 读编号（int）：主角时左上角的名字和提示，别人时头顶的名字
        private void netNotifyZhuanshengSuccess(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int rebornLevel = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    mMap.mGhosts[unid.ToString()].mRebornLevel = rebornLevel;
                }
            }
            // The cast keeps the bits, so id 0x80000001 becomes -2147483647. The event fires even
            // for ids not on the map.
            InterClientEvent.Call_ZHUANSHENGSUCCESS((int)unid);
        }

        // 战神称号：拿着它的角色的名字（空：没有人）；GameMsgReceive.processPlayerTitle 读 name
        private void netNotifyPlayerTitle(ByteArray msg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("name", readString(msg));
            InterClientEvent.Call_PLAYER_TITLE(pDic);
        }
        #endregion

        #region 移动、血蓝、心跳
        // 主角走、跑的回应：被拒绝时把主角拉回服务器上的位置
        private void netResWalk(ByteArray msg)
        {
            Dictionary<object, object> pDic = readMoveRes(msg);
            // Success raises no event, though readMoveRes has already moved the main character to
            // the server's position.
            if ((int)pDic["result"] != 0)
            {
                InterClientEvent.Call_WALK_RES(pDic);
            }
        }

        private void netResRun(ByteArray msg)
        {
            Dictionary<object, object> pDic = readMoveRes(msg);
            if ((int)pDic["result"] != 0)
            {
                InterClientEvent.Call_RUN_RES(pDic);
            }
        }

        private Dictionary<object, object> readMoveRes(ByteArray msg)
        {
            int result = msg.readInt();//0 成功，其它为被拒绝
            int step = msg.readInt();
            int x = msg.readInt();
            int y = msg.readInt();
            int dir = msg.readInt();
            mMoveStepRes = step;//只记下步数：定时器由 processMoveCheckTimer 在它自己的线程上停（跨线程停会和主线程的 Start 撞上）
            lock (mMap.mGhosts)
            {
                // Applied on success and rejection alike.
                mMainCharacter.mX = x;
                mMainCharacter.mY = y;
                mMainCharacter.mDir = dir;
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("result", result);
            // srcid is a boxed uint, so a listener must unbox it as uint; unboxing it as int
            // throws InvalidCastException.
            pDic.Add("srcid", mMainCharacter.mID);
            pDic.Add("newx", x);
            pDic.Add("newy", y);
            pDic.Add("dir", dir);
            return pDic;
        }

        private void netResTurn(ByteArray msg)
        {
            int dir = msg.readInt();
            // The same TURN event serves other players' turns, which are told apart by srcid.
            mMainCharacter.mDir = dir;
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", mMainCharacter.mID);
            pDic.Add("dir", dir);
            InterClientEvent.Call_TURN(pDic);
        }

        private void netNotifyWalk(ByteArray msg)
        {
            InterClientEvent.Call_WALK(readGhostMove(msg));
        }

        private void netNotifyRun(ByteArray msg)
        {
            InterClientEvent.Call_RUN(readGhostMove(msg));
        }

        private Dictionary<object, object> readGhostMove(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int x = msg.readInt();
            int y = msg.readInt();
            int dir = msg.readInt();
            lock (mMap.mGhosts)
            {
                // Unknown ids still produce a WALK or RUN event with the new coordinates.
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    InterGhost _ghost = mMap.mGhosts[unid.ToString()];
                    _ghost.mX = x;
                    _ghost.mY = y;
                    _ghost.mDir = dir;
                }
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", unid);
            pDic.Add("newx", x);
            pDic.Add("newy", y);
            pDic.Add("dir", dir);
            return pDic;
        }

        private void netNotifyTurn(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int dir = msg.readInt();
            lock (mMap.mGhosts)
            {
                if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    mMap.mGhosts[unid.ToString()].mDir = dir;
                }
            }
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("srcid", unid);
            pDic.Add("dir", dir);
            InterClientEvent.Call_TURN(pDic);
        }

        private void netNotifyHPMPChange(ByteArray msg)
        {
            uint unid = msg.readUnsignedInt();
            int hp = msg.readInt();
            int max_hp = msg.readInt();
            int mp = msg.readInt();
            int max_mp = msg.readInt();
            int hp_change = msg.readInt();
            lock (mMap.mGhosts)
            {
                InterGhost _ghost = null;
                // The main character is matched by id first, so its values update even when it is
                // missing from the ghost table.
                if (unid == mMainCharacter.mID)
                {
                    _ghost = mMainCharacter;
                }
                else if (mMap.mGhosts.ContainsKey(unid.ToString()))
                {
                    _ghost = mMap.mGhosts[unid.ToString()];
                }
                if (_ghost != null)
                {
                    _ghost.mHp = hp;
                    _ghost.mMaxHp = max_hp;
                    _ghost.mMp = mp;
                    _ghost.mMaxMp = max_mp;
                }
            }
            // Only hp and hp_change reach the event; the MP and maximum values are stored but not
            // passed on.
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("id", unid);
            pDic.Add("hp", hp);
            pDic.Add("hp_change", hp_change);
            InterClientEvent.Call_HPMP_CHANGE(pDic);
        }

        private void netResPing(ByteArray msg)
        {
            // Elapsed time since mPingTick, in getcurtime units; the watchdog counter then goes
            // back to 0.
            mPingTime = getcurtime() - mPingTick;
            mPingWatchDog = 0;
        }
        #endregion
    }
}
