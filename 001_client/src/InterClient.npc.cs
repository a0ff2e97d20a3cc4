/*
 * Handles NPC-related server messages. Each handler reads its fields from the ByteArray in the
 * fixed order the server writes them and passes the result to one InterClientEvent call. Both shop
 * handlers share readNpcGoods. It parses the goods and also stores the page and list on an NPC
 * ghost, which is either the one passed in or one looked up in mMap.mGhosts under that
 * dictionary's lock. The show-flags handler takes the same lock before it writes to a ghost.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        #region NPC 对话、脚本窗口、任务
        private void netNotifyNpcTalk(ByteArray msg)
        {
            // The reads follow wire order, so reordering any line would shift every later field;
            // the key names are what the NPC_TALK listener reads.
            Dictionary<object, object> param = new Dictionary<object, object>();
            param["srcid"] = msg.readUnsignedInt();
            param["flags"] = msg.readInt();
            param["param"] = msg.readInt();
            param["title"] = readString(msg);
            param["msg"] = readString(msg);
            InterClientEvent.Call_NPC_TALK(param);
        }

        // NPC 头顶的标记（对主角而言）：NPC 编号和标记（NpcShowFlagMask：1 感叹号，2 问号，0 没有）；
        // GameMsgReceive.processNpcShowFlags 读这个 NPC 对象的 mNpcShowFlags
        private void netNotifyNpcShowFlags(ByteArray msg)
        {
            // The map stores ghosts under the decimal string of this server id, hence the ToString
            // lookup.
            uint unid = msg.readUnsignedInt();
            int flags = msg.readInt();
            InterGhost ghost;
            lock (mMap.mGhosts)
            {
                // For an NPC not on the map, the flags are dropped and no event is raised.
                if (!mMap.mGhosts.TryGetValue(unid.ToString(), out ghost))
                {
                    return;
                }
                ghost.mNpcShowFlags = flags;
            }
            // The event is raised after the lock is released and carries the ghost object itself
            // rather than a copy of the flags.
            InterClientEvent.Call_NPC_SHOW_FLAGS(ghost);
        }

        private void netNotifyNpcTalkWindow(ByteArray msg)
        {
            Dictionary<object, object> param = new Dictionary<object, object>();
            param["srcid"] = msg.readUnsignedInt();
            param["windowid"] = msg.readInt();
            param["talkid"] = msg.readInt();
            param["msg"] = readString(msg);
            InterClientEvent.Call_NPC_TALKWINDOW(param);
        }

        private void netNotifyTaskChange(ByteArray msg)
        {
            // Every task message builds a fresh InterTask, so the listener receives a full
            // snapshot and not a partial update.
            InterTask task = new InterTask();
            task.mTaskID = msg.readInt();
            task.mState = msg.readInt();
            task.mParam_1 = msg.readInt();
            task.mParam_2 = msg.readInt();
            task.mParam_3 = msg.readInt();
            task.mParam_4 = msg.readInt();
            task.mName = readString(msg);
            task.mShortDesp = readString(msg);//空描述: 任务已完成
            InterClientEvent.Call_TASK_CHANGE(task);
        }
        #endregion

        #region NPC 商店、商城
        // 商店的货物: 商店 NPC, 页 (商城为分类), 货物; 交给 OPENNPCSHOP 的是 srcid 和 data
        private Dictionary<object, object> readNpcGoods(ByteArray msg, InterGhost npc)
        {
            uint srcid = msg.readUnsignedInt();
            int page = msg.readInt();
            // A count of zero or less skips the loop, and OPENNPCSHOP still fires, with an empty
            // list.
            int count = msg.readInt();
            List<InterGoods> goods = new List<InterGoods>();
            for (int i = 0; i < count; i++)
            {
                // Each good is exactly ten ints in this order. A miscount here misaligns every
                // good after it.
                InterGoods good = new InterGoods();
                good.pos = msg.readInt();
                good.good_id = msg.readInt();
                good.type_id = msg.readInt();
                good.number = msg.readInt();
                good.price_type = msg.readInt();//0 金币 1 元宝 2 绑定元宝 3 绑定金币
                good.price = msg.readInt();
                good.oldprice = msg.readInt();
                good.limit_type = msg.readInt();
                good.limit_param = msg.readInt();
                good.need_param = msg.readInt();
                goods.Add(good);
            }
            // A null npc means the caller has no ghost object, so the goods are tied to the map
            // ghost with this srcid; if none exists they only reach the returned dictionary.
            if (npc == null)
            {
                lock (mMap.mGhosts)
                {
                    mMap.mGhosts.TryGetValue(srcid.ToString(), out npc);
                }
            }
            if (npc != null)
            {
                // The passed object's mID is overwritten with the id from the message. This is how
                // the vcoin shop object takes on the server's id.
                npc.mID = srcid;
                npc.mNpcGoodPage = page;
                // The page and list replace any earlier ones rather than merging; paging through
                // shop pages keeps only the latest.
                npc.mNpcGoods = goods;
            }
            Dictionary<object, object> param = new Dictionary<object, object>();
            // This is stored as a boxed uint, and netResVcoinShopList unboxes it with (uint), so
            // the type must not change.
            param["srcid"] = srcid;
            param["data"] = goods;
            return param;
        }

        private void netNotifyNpcShop(ByteArray msg)
        {
            InterClientEvent.Call_OPENNPCSHOP(readNpcGoods(msg, null));
        }

        private void netResVcoinShopList(ByteArray msg)
        {
            // Passing mVcoinShopNpc skips the map lookup; if that field is null, readNpcGoods
            // falls back to looking up srcid in the map.
            Dictionary<object, object> param = readNpcGoods(msg, mVcoinShopNpc);
            mVcoinShopNpcID = (uint)param["srcid"];
            InterClientEvent.Call_OPENNPCSHOP(param);
        }
        #endregion
    }
}
