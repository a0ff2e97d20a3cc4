/*
 * Routes each complete server message to its handler. dispatchMsg copies the bytes into the shared
 * mMsg, reads a 16-bit command number and looks it up in the static mDispatch table, whose lambdas
 * call instance methods on the InterClient passed in. Every key in the table must be distinct,
 * because the collection initializer adds them one by one and a repeat would throw when the type
 * is first used. Some commands share a handler (the slow-walk response reuses netResWalk), and the
 * guild-shop refresh handler ignores the message. Unknown commands and handler exceptions are only
 * logged and do not propagate.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        // 服务器命令号 → 处理函数。编号见 InterCommand：回应 = 请求号 + 0x1000，通知从 0x5000 起顺序编号。
        private static readonly Dictionary<int, Action<InterClient, ByteArray>> mDispatch = new Dictionary<int, Action<InterClient, ByteArray>>
        {
            { InterCommand.RES_AUTHENTICATE, (c, m) => c.netResAuthenticate(m) },
            { InterCommand.RES_LIST_CHARACTER, (c, m) => c.netResListCharacter(m) },
            { InterCommand.RES_CREATE_CHARACTER, (c, m) => c.netResCreateCharacter(m) },
            { InterCommand.RES_DELETE_CHARACTER, (c, m) => c.netResDeleteCharacter(m) },
            { InterCommand.RES_ENTER_GAME, (c, m) => c.netResEnterGame(m) },
            { InterCommand.RES_MAP_CHAT, (c, m) => c.netResMapChat(m) },
            { InterCommand.RES_PRIVATE_CHAT, (c, m) => c.netResPrivateChat(m) },
            { InterCommand.RES_GUILD_CHAT, (c, m) => c.netResGuildChat(m) },
            { InterCommand.RES_GROUP_CHAT, (c, m) => c.netResGroupChat(m) },
            { InterCommand.RES_NORMAL_CHAT, (c, m) => c.netResNormalChat(m) },
            { InterCommand.RES_HORN_CHAT, (c, m) => c.netResHornChat(m) },
            { InterCommand.RES_WORLD_CHAT, (c, m) => c.netResWorldChat(m) },
            { InterCommand.RES_WALK, (c, m) => c.netResWalk(m) },
            { InterCommand.RES_RUN, (c, m) => c.netResRun(m) },
            { InterCommand.RES_TURN, (c, m) => c.netResTurn(m) },
            { InterCommand.RES_USE_SKILL, (c, m) => c.netResUseSkill(m) },
            { InterCommand.RES_INFO_PLAYER, (c, m) => c.netResInfoPlayer(m) },
            { InterCommand.RES_ACH_LIST, (c, m) => c.netAchListRes(m) },
            { InterCommand.RES_SLOW_WALK, (c, m) => c.netResWalk(m) },
            { InterCommand.RES_INFO_ITEM_EXCHANGE, (c, m) => c.netResInfoItemExchange(m) },
            { InterCommand.RES_ITEM_EXCHANGE, (c, m) => c.netResItemExchange(m) },
            { InterCommand.RES_PROTECT_ITEM, (c, m) => c.netResProtectItem(m) },
            { InterCommand.RES_MERGE_STEEL, (c, m) => c.netResMergeSteel(m) },
            { InterCommand.RES_UPGRADE_EQUIP, (c, m) => c.netResUpgradeEquip(m) },
            { InterCommand.RES_GEM_STONE_FUSION, (c, m) => c.netResGemStoneFusion(m) },
            { InterCommand.RES_GEM_STONE_INLAY, (c, m) => c.netResGemStoneInlay(m) },
            { InterCommand.RES_RERANDADD, (c, m) => c.netResReRandAdd(m) },
            { InterCommand.RES_EXCHANGE_UPGRADE, (c, m) => c.netResExchangeUpgrade(m) },
            { InterCommand.RES_CLEAN, (c, m) => c.netResClean(m) },
            { InterCommand.RES_LIST_GUILD, (c, m) => c.netResListGuild(m) },
            { InterCommand.RES_GET_GUILD_INFO, (c, m) => c.netResGetGuildInfo(m) },
            { InterCommand.RES_LIST_GUILD_MEMBER, (c, m) => c.netResListGuildMember(m) },
            { InterCommand.RES_PING, (c, m) => c.netResPing(m) },
            { InterCommand.RES_UPDATE_TICKET, (c, m) => c.netResUpdateTicket(m) },
            { InterCommand.RES_GET_CHART_INFO, (c, m) => c.netResGetChartInfo(m) },
            { InterCommand.RES_GET_HUNT_LIFE_INFO, (c, m) => c.netResGetHuntLifeInfo(m) },
            { InterCommand.RES_CONSIGN_SELL_STATUS_CHANGE, (c, m) => c.netResConsignSellStatusChange(m) },
            { InterCommand.RES_GET_CONSIGN_BUY_INFO, (c, m) => c.netResGetConsignBuyInfo(m) },
            { InterCommand.NOTIFY_MAIN_CHARACTER, (c, m) => c.netNotifyMainCharacter(m) },
            { InterCommand.NOTIFY_MAP_ENTER, (c, m) => c.netNotifyMapEnter(m) },
            { InterCommand.NOTIFY_MAP_CONN, (c, m) => c.netNotifyMapConn(m) },
            { InterCommand.NOTIFY_MAP_SAFEAREA, (c, m) => c.netNotifyMapSafeArea(m) },
            { InterCommand.NOTIFY_MAP_MEET, (c, m) => c.netNotifyMapMeet(m) },
            { InterCommand.NOTIFY_MAP_BYE, (c, m) => c.netNotifyMapBye(m) },
            { InterCommand.NOTIFY_WALK, (c, m) => c.netNotifyWalk(m) },
            { InterCommand.NOTIFY_RUN, (c, m) => c.netNotifyRun(m) },
            { InterCommand.NOTIFY_TURN, (c, m) => c.netNotifyTurn(m) },
            { InterCommand.NOTIFY_HPMP_CHANGE, (c, m) => c.netNotifyHPMPChange(m) },
            { InterCommand.NOTIFY_SHOW_GIFT_LIST, (c, m) => c.netNotifyShowGiftList(m) },
            { InterCommand.NOTIFY_GUILD_SHOP_UPDATE, (c, m) => c.netNotifyGuildShop_Update(m) },
            { InterCommand.NOTIFY_STRENGTHEN_PARAM, (c, m) => c.netNotifyStrengthenParam(m) },
            { InterCommand.NOTIFY_FAST_STRENGTHEN, (c, m) => c.netNotifyFastStrengthen(m) },
            { InterCommand.NOTIFY_NEW_FUNCTION, (c, m) => c.netNotifyNewFunction(m) },
            { InterCommand.NOTIFY_ACTIVITY_LEVEL, (c, m) => c.netNotifyActivityLevel(m) },
            { InterCommand.NOTIFY_SECRET_PARAM, (c, m) => c.netNotifySecretParam(m) },
            { InterCommand.NOTIFY_SECRET_RESULT, (c, m) => c.netNotifySecretResult(m) },
            { InterCommand.NOTIFY_SECRET_TYPE, (c, m) => c.netNotifySecretType(m) },
            { InterCommand.NOTIFY_GUILD_LEVEL, (c, m) => c.netNotifyGuildLevel(m) },
            { InterCommand.NOTIFY_EVERY_DAY_WINDOWID, (c, m) => c.cNotifyEveryDayWindowid(m) },
            { InterCommand.NOTIFY_MAIN_PLAYER_LOCAL_POSITION, (c, m) => c.netNotifyMainPlayerLocalPosition(m) },
            { InterCommand.NOTIFY_NEW_MAIL, (c, m) => c.netNotifyNewMail(m) },
            { InterCommand.NOTIFY_DELETE_MESSAGES, (c, m) => c.netNotifyDeleteMessages(m) },
            { InterCommand.NOTIFY_MAIL, (c, m) => c.netNotifyMail(m) },
            { InterCommand.NOTIFY_MAIL_TITLE, (c, m) => c.netNotifyMailTitle(m) },
            { InterCommand.NOTIFY_MAIL_DATA, (c, m) => c.netNotifyMailData(m) },
            { InterCommand.NOTIFY_MAIL_ITEM, (c, m) => c.netNotifyMailItem(m) },
            { InterCommand.NOTIFY_MOUNT_DESP, (c, m) => c.netNotifyMountDesp(m) },
            { InterCommand.NOTIFY_MOUNT_CHANGE, (c, m) => c.netNotifyMountChange(m) },
            { InterCommand.NOTIFY_ACTIVATED_MOUNT, (c, m) => c.netNotifyActivatedMount(m) },
            { InterCommand.NOTIFY_OPERATOR_MOUNT, (c, m) => c.netNotifyOperatorMount(m) },
            { InterCommand.NOTIFY_INFO_MOUNT_CHANGE, (c, m) => c.netNotifyInfoMountChange(m) },
            { InterCommand.NOTIFY_MOUNT_EXP_CHANGE, (c, m) => c.netNotifyMountExpChange(m) },
            { InterCommand.NOTIFY_MOUNT_EQUIP_CHANGE, (c, m) => c.netNotifyMountEquipChange(m) },
            { InterCommand.NOTIFY_SUIT_SET_DESP, (c, m) => c.netNotifySuitSetDesp(m) },
            { InterCommand.NOTIFY_REARM_RESUTL, (c, m) => c.netNotifyRearmResutl(m) },
            { InterCommand.NOTIFY_ITEM_STRONG_INFO, (c, m) => c.netNotifyItemStrongInfo(m) },
            { InterCommand.NOTIFY_GEM_FUSION_INFO, (c, m) => c.netNotifyGemFusionInfo(m) },
            { InterCommand.NOTIFY_VIP_INFO, (c, m) => c.netNotifyVipInfo(m) },
            { InterCommand.NOTIFY_VIP_DRAW_STATUS, (c, m) => c.netNotifyVipDrawStatus(m) },
            { InterCommand.NOTIFY_IF_VIP, (c, m) => c.netNotifyIfVip(m) },
            { InterCommand.NOTIFY_HAVE_NO_VIP_PROPS, (c, m) => c.netNotifyHaveNoVipProps(m) },
            { InterCommand.NOTIFY_GOTO_END, (c, m) => c.netNotifyGotoEnd(m) },
            { InterCommand.NOTIFY_FREE_DIRECT_FLY, (c, m) => c.netNotifyFreeDirectFly(m) },
            { InterCommand.NOTIFY_ACHIEVE_DONE, (c, m) => c.netNotifyAchieveDone(m) },
            { InterCommand.NOTIFY_LIST_TALK_LIST, (c, m) => c.netNotifyListTalkList(m) },
            { InterCommand.NOTIFY_LIST_TALK_CONTENT, (c, m) => c.netNotifyListTalkContent(m) },
            { InterCommand.NOTIFY_LIST_TALK_TITLE, (c, m) => c.netNotifyListTalkTitle(m) },
            { InterCommand.NOTIFY_GUI_SHOW_MERGE_EQUIP, (c, m) => c.netNotifyGuiShowMergeEquip(m) },
            { InterCommand.NOTIFY_HIGH_FOCUS, (c, m) => c.netNotifyHighFocus(m) },
            { InterCommand.NOTIFY_ITEM_PLUS_DESP, (c, m) => c.netNotifyItemPlusDesp(m) },
            { InterCommand.NOTIFY_TREASURES_LIST, (c, m) => c.netNotifyTreasuresList(m) },
            { InterCommand.NOTIFY_BLACK_BOARD, (c, m) => c.netNotifyBlackBoard(m) },
            { InterCommand.NOTIFY_FRIEND_CHANGE, (c, m) => c.netNotifyFriendChange(m) },
            { InterCommand.NOTIFY_FRIEND_FRESH, (c, m) => c.netNotifyFriendFresh(m) },
            { InterCommand.NOTIFY_GUI_OPEN_PANEL, (c, m) => c.netNotifyGuiOpenPanel(m) },
            { InterCommand.RES_UPGRADE_NOGOLD, (c, m) => c.netResUpgradeNoGold(m) },
            { InterCommand.NOTIFY_PROSPERITY_CHANGE, (c, m) => c.netNotifyProsperityChange(m) },
            { InterCommand.NOTIFY_TEAM_INFO, (c, m) => c.netNotifyTeamInfo(m) },
            { InterCommand.NOTIFY_OFFLINE_EXP_INFO, (c, m) => c.netNotifyOfflineExpInfo(m) },
            { InterCommand.NOTIFY_PLAYER_CHANGE, (c, m) => c.netNotifyPlayerChange(m) },
            { InterCommand.NOTIFY_MONSTER_CHAT, (c, m) => c.netNotifyMonsterChat(m) },
            { InterCommand.NOTIFY_CHINA_LIMIT_LV, (c, m) => c.netNotifyChinaLimitLv(m) },
            { InterCommand.NOTIFY_SIGN_TIME, (c, m) => c.netNotifySignTime(m) },
            { InterCommand.NOTIFY_SET_MODEL, (c, m) => c.netNotifySetModel(m) },
            { InterCommand.NOTIFY_GUI_SHOW_TAG, (c, m) => c.netNotifyGUIShowTag(m) },
            { InterCommand.NOTIFY_FREE_RELIVE_LEVEL, (c, m) => c.netNotifyFreeReliveLevel(m) },
            { InterCommand.NOTIFY_URL, (c, m) => c.netNotifyURL(m) },
            { InterCommand.NOTIFY_SLOT_ADD, (c, m) => c.netNotifySlotAdd(m) },
            { InterCommand.NOTIFY_GUILD_CONDITION, (c, m) => c.netNotifyGuildCondition(m) },
            { InterCommand.NOTIFY_MAP_OPTION, (c, m) => c.netNotifyMapOption(m) },
            { InterCommand.NOTIFY_WAR_INFO, (c, m) => c.netNotifyWarInfo(m) },
            { InterCommand.NOTIFY_SESSION_CLOSED, (c, m) => c.netNotifySessionClosed(m) },
            { InterCommand.NOTIFY_CONSIGN_ITEM_CHANGE, (c, m) => c.netNotifyConsignItemChange(m) },
            { InterCommand.NOTIFY_TRADE_ITEM_CHANGE, (c, m) => c.netNotifyTradeItemChange(m) },
            { InterCommand.NOTIFY_INFO_ITEM_CHANGE, (c, m) => c.netNotifyInfoItemChange(m) },
            { InterCommand.NOTIFY_TRADE_INFO, (c, m) => c.netNotifyTradeInfo(m) },
            { InterCommand.NOTIFY_TRADE_INVITE, (c, m) => c.netNotifyTradeInvite(m) },
            { InterCommand.NOTIFY_NORMAL_CHAT, (c, m) => c.netNotifyNormalChat(m) },
            { InterCommand.NOTIFY_GROUP_CHAT, (c, m) => c.netNotifyGroupChat(m) },
            { InterCommand.NOTIFY_FIND_ROAD_GOTO, (c, m) => c.netNotifyFindRoadGoto(m) },
            { InterCommand.NOTIFY_INVITE_GROUP_TO_MEMBER, (c, m) => c.netNotifyInviteGroupToMember(m) },
            { InterCommand.NOTIFY_GROUP_ONE_WORLD, (c, m) => c.netNotifyGroupOneWorld(m) },
            { InterCommand.NOTIFY_JOIN_GROUP_TO_LEADER, (c, m) => c.netNotifyJoinGroupToLeader(m) },
            { InterCommand.NOTIFY_AUTO_FIGHT, (c, m) => c.netNotifyAutoFight(m) },
            { InterCommand.NOTIFY_ACH_COUNT, (c, m) => c.netNotifyAchCount(m) },
            { InterCommand.NOTIFY_EQUIP_DATA, (c, m) => c.netNotifyEquipData(m) },
            { InterCommand.NOTIFY_WASH_ADD, (c, m) => c.netNotifyWashAdd(m) },
            { InterCommand.NOTIFY_EQUIP_WINDOW, (c, m) => c.netNotifyEquipWindow(m) },
            { InterCommand.NOTIFY_TARGET_EQUIP_WINDOW, (c, m) => c.netNotifyTargetEquipWindow(m) },
            { InterCommand.NOTIFY_VIP_CHANGE, (c, m) => c.netNotifyVipChange(m) },
            { InterCommand.RES_SCREEN_COUNT_DOWN, (c, m) => c.netResScreenCountDown(m) },
            { InterCommand.NOTIFY_DISPOSE_FLAG, (c, m) => c.netNotifyDisposeFlag(m) },
            { InterCommand.NOTIFY_ITEM_DESP, (c, m) => c.netNotifyItemDesp(m) },
            { InterCommand.NOTIFY_GUILD_SHOP, (c, m) => c.netNotifyGuildShop(m) },
            { InterCommand.NOTIFY_REFRESH_GUILD_SHOP, (c, m) => c.netNotifyRefreshGuildShop() },
            { InterCommand.NOTIFY_GAME_PARAM, (c, m) => c.netNotifyGameParam(m) },
            { InterCommand.NOTIFY_PLAY_EFFECT, (c, m) => c.netNotifyPlayEffect(m) },
            { InterCommand.NOTIFY_USE_SKILL_EX, (c, m) => c.netNotifyUseSkillEx(m) },
            { InterCommand.NOTIFY_MINI_MAP_CONN, (c, m) => c.netNotifyMiniMapConn(m) },
            { InterCommand.NOTIFY_COUNT_DOWN, (c, m) => c.netNotifyCountDown(m) },
            { InterCommand.NOTIFY_FB_COUNT_DOWN, (c, m) => c.netNotifyFBCountDown(m) },
            { InterCommand.NOTIFY_ENABLE_WINDOW, (c, m) => c.netNotifyEnableWindow(m) },
            { InterCommand.NOTIFY_PLAYER_ADD_INFO, (c, m) => c.netNotifyPlayerAddInfo(m) },
            { InterCommand.NOTIFY_ITEM_TALK, (c, m) => c.netNotifyItemTalk(m) },
            { InterCommand.NOTIFY_PLAYER_TALK, (c, m) => c.netNotifyPlayerTalk(m) },
            { InterCommand.NOTIFY_STATUS_CHANGE, (c, m) => c.netNotifyStatusChange(m) },
            { InterCommand.NOTIFY_MONSTER_ADD_INFO, (c, m) => c.netNotifyMonsterAddInfo(m) },
            { InterCommand.NOTIFY_SLAVE_ADD_INFO, (c, m) => c.netNotifySlaveAddInfo(m) },
            { InterCommand.NOTIFY_PKSTATE_CHANGE, (c, m) => c.netNotifyPKStateChange(m) },
            { InterCommand.NOTIFY_MAP_ITEM_OWNER, (c, m) => c.netNotifyMapItemOwner(m) },
            { InterCommand.NOTIFY_ITEM_CHANGE, (c, m) => c.netNotifyItemChange(m) },
            { InterCommand.NOTIFY_ATTRIBUTE_CHANGE, (c, m) => c.netNotifyAttributeChange(m) },
            { InterCommand.RES_VCOIN_SHOP_LIST, (c, m) => c.netResVcoinShopList(m) },
            { InterCommand.NOTIFY_NPC_TALK, (c, m) => c.netNotifyNpcTalk(m) },
            { InterCommand.NOTIFY_NPC_TALKWINDOW, (c, m) => c.netNotifyNpcTalkWindow(m) },
            { InterCommand.NOTIFY_TASK_CHANGE, (c, m) => c.netNotifyTaskChange(m) },
            { InterCommand.NOTIFY_NPC_SHOP, (c, m) => c.netNotifyNpcShop(m) },
            { InterCommand.NOTIFY_ALERT, (c, m) => c.netNotifyAlert(m) },
            { InterCommand.NOTIFY_GUILD_INFO, (c, m) => c.netNotifyGuildInfo(m) },
            { InterCommand.NOTIFY_GROUP_INFO, (c, m) => c.netNotifyGroupInfo(m) },
            { InterCommand.NOTIFY_WORLD_CHAT, (c, m) => c.netNotifyWorldChat(m) },
            { InterCommand.NOTIFY_PRIVATE_CHAT, (c, m) => c.netNotifyPrivateChat(m) },
            { InterCommand.NOTIFY_GUILD_CHAT, (c, m) => c.netNotifyGuildChat(m) },
            { InterCommand.NOTIFY_HORN_CHAT, (c, m) => c.netNotifyHornChat(m) },
            { InterCommand.NOTIFY_SYSTEM_CHAT, (c, m) => c.netNotifySystemChat(m) },
            { InterCommand.NOTIFY_SKILL_DESP, (c, m) => c.netNotifySkillDesp(m) },
            { InterCommand.NOTIFY_USE_SKILL, (c, m) => c.netNotifyUseSkill(m) },
            { InterCommand.NOTIFY_INJURY, (c, m) => c.netNotifyInjury(m) },
            { InterCommand.NOTIFY_DIE, (c, m) => c.netNotifyDie(m) },
            { InterCommand.NOTIFY_RELIVE, (c, m) => c.netNotifyRelive(m) },
            { InterCommand.NOTIFY_FORCE_MOVE, (c, m) => c.netNotifyForceMove(m) },
            { InterCommand.RES_CHANGE_ATTACK_MODE, (c, m) => c.netResChangeAttackMode(m) },
            { InterCommand.NOTIFY_EXP_CHANGE, (c, m) => c.netNotifyExpChange(m) },
            { InterCommand.NOTIFY_MONEY_CHANGE, (c, m) => c.netNotifyMoneyChange(m) },
            { InterCommand.NOTIFY_SKILL_ACTIVE, (c, m) => c.netNotifySkillActive(m) },
            { InterCommand.NOTIFY_ZHUANSHENG_SUCCESS, (c, m) => c.netNotifyZhuanshengSuccess(m) },
            { InterCommand.NOTIFY_GROUP_INFO_STATE, (c, m) => c.netNotifyGroupInfoState(m) },
            { InterCommand.NOTIFY_NAME_ADD, (c, m) => c.netNotifyNameAdd(m) },
            { InterCommand.NOTIFY_NPC_SHOW_FLAGS, (c, m) => c.netNotifyNpcShowFlags(m) },
            { InterCommand.NOTIFY_PLAYER_TITLE, (c, m) => c.netNotifyPlayerTitle(m) },
        };

        /// <summary>
        /// Instance lock held for the whole copy, lookup and handler run. mMsg is one buffer per
        /// client, so without it two threads dispatching at once would overwrite each other's bytes
        /// mid-read. The lock is reentrant, so a handler that called dispatchMsg on the same thread
        /// would still replace mMsg under the outer handler.
        /// </summary>
        private readonly object mDispatchLock = new object();

        // 一条完整的消息（命令号 + 正文）放进 mMsg 交给它的处理函数：处理函数既读参数也读 mMsg
        private void dispatchMsg(byte[] data)
        {
            lock (mDispatchLock)
            {
                // Reuses the buffer without freeing it. Length 0 also clamps position to 0, and
                // the writes that follow grow it again by doubling: a 64-byte buffer grows to 128,
                // 256 and then 512 for a 300-byte message.
                mMsg.length = 0;
                // Each writeByte puts one byte at position and advances it; byte order here does
                // not depend on endian.
                for (int i = 0; i < data.Length; i++)
                {
                    mMsg.writeByte(data[i]);
                }
                // Rewinds so the first read gets the command number instead of hitting the end.
                mMsg.position = 0;
                // The try covers both the command read and the handler, so an EndOfStreamException
                // from a body shorter than the handler expects, or any other exception raised
                // inside the handler, ends in the catch, and the lock is still released.
                try
                {
                    // The first two bytes, read in mMsg.endian (big-endian unless changed), are
                    // the command: bytes 0x50 0x01 give 0x5001. The value is kept in a field so
                    // the catch can name it. A message under two bytes throws here instead.
                    mLastCommand = (int)mMsg.readUnsignedShort();
                    Action<InterClient, ByteArray> handler;
                    // The handler starts reading at position 2, just past the command. Bytes it
                    // leaves unread are ignored and erased by the next dispatch.
                    if (mDispatch.TryGetValue(mLastCommand, out handler))
                    {
                        // A handler that throws part way keeps every field it already set. For
                        // example, netNotifyAttributeChange cut short after mLevel leaves the new
                        // level in place and fires no UPDATE_ATTRIBUTE.
                        handler(this, mMsg);
                    }
                    else
                    {
                        // X4 prints four uppercase hex digits: command 20481 prints as 5001.
                        Console.Error.WriteLine("InterClient: no handler for 0x" + mLastCommand.ToString("X4"));
                    }
                }
                catch (Exception e)
                {
                    // 读过了头的消息只丢掉这一条，接收线程继续
                    Console.Error.WriteLine("InterClient: message 0x" + mLastCommand.ToString("X4") + ": " + e.Message);
                }
            }
        }
    }
}
