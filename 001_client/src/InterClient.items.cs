/*
 * Applies main-character stat messages. netNotifyAttributeChange and netNotifyMainCharacter both
 * parse the shared readAttributes block into the character object. The experience and money
 * handlers only forward change amounts to the UI without touching the character. The read order is
 * the wire layout, so moving or adding a read shifts every later field.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        // 主角的属性改变（等级、HP MP、经验、金币元宝、攻防、战斗力、加格、转生）：属性面板和主界面的战斗力（UPDATE_ATTRIBUTE）
        private void netNotifyAttributeChange(ByteArray msg)
        {
            InterCharacter chr = mMainCharacter;
            // Saved before readAttributes overwrites mAllce, so the event can show the
            // combat-power change, for example old 1200 and new 1350.
            int oldAllce = chr.mAllce;
            chr.mLevel = msg.readInt();
            chr.mRebornLevel = msg.readInt();
            readAttributes(msg, chr);
            // From here on, 28 more ints follow, making the body 2 + 23 + 28 = 53 ints, which is
            // 212 bytes after the command.
            chr.mBagSlotAdd = msg.readInt();
            chr.mDepotSlotAdd = msg.readInt();
            chr.mAddAttrPoint = msg.readInt();
            chr.mRebornPropsPoint = msg.readInt();
            chr.mNeedLevel = msg.readInt();
            chr.mDownLevel = msg.readInt();
            chr.mRebornNeedGameMoney = msg.readInt();
            chr.mRebornSuccessProb = msg.readInt();
            chr.mRemainRebornTimes = msg.readInt();
            chr.mGiftRebornTimes = msg.readInt();
            chr.IncrDCPoint = msg.readInt();
            chr.IncrMCPoint = msg.readInt();
            chr.IncrSCPoint = msg.readInt();
            chr.IncrACPoint = msg.readInt();
            chr.IncrMACPoint = msg.readInt();
            chr.IncrAccuracyPoint = msg.readInt();
            chr.IncrDodgePoint = msg.readInt();
            chr.IncrHPMAXPoint = msg.readInt();
            chr.IncrMPMAXPoint = msg.readInt();
            chr.mDCReb = msg.readInt();
            chr.mMCReb = msg.readInt();
            chr.mSCReb = msg.readInt();
            chr.mACReb = msg.readInt();
            chr.mMACReb = msg.readInt();
            chr.mAccuracyReb = msg.readInt();
            chr.mDodgeReb = msg.readInt();
            chr.mHPMAXReb = msg.readInt();
            chr.mMPMAXReb = msg.readInt();
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            pDic.Add("oldAllce", oldAllce);
            pDic.Add("newAllce", chr.mAllce);
            // The event fires even when the value did not change; listeners compare oldAllce with
            // newAllce themselves.
            InterClientEvent.Call_UPDATE_ATTRIBUTE(pDic);
        }

        // 主角得到（或失去）的经验：主界面的经验条和头上的 +经验（TIPS_CHAT：ChatMessage.RecieveEXPMessage 读 ExperienceChangeValue）
        private void netNotifyExpChange(ByteArray msg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            // The amount is only forwarded; mExperience stays as it is until the next attribute
            // message.
            pDic.Add("ExperienceChangeValue", msg.readInt());
            InterClientEvent.Call_TIPS_CHAT(pDic);
        }

        // 金币、元宝、绑定金币、绑定元宝、寄售金币、寄售元宝的变化量，按 ChatMessage.GetMoneyMessage 读的顺序（MONEY_MESS）
        private void netNotifyMoneyChange(ByteArray msg)
        {
            Dictionary<object, object> pDic = new Dictionary<object, object>();
            // Six deltas in a fixed order; mGameMoney and the other balances are not updated here.
            pDic.Add("gm_change", msg.readInt());
            pDic.Add("vc_change", msg.readInt());
            pDic.Add("gmb_change", msg.readInt());
            pDic.Add("vcb_change", msg.readInt());
            pDic.Add("consign_gm_change", msg.readInt());
            pDic.Add("consign_vc_change", msg.readInt());
            InterClientEvent.Call_MONEY_MESS(pDic);
        }

        // HP MP、经验、金币元宝、攻防、准确敏捷、战斗力：主角和属性改变的消息里同一段
        private void readAttributes(ByteArray msg, InterCharacter chr)
        {
            // 23 ints, 92 bytes, in this fixed order; callers read the fields before and after
            // this block themselves.
            chr.mHp = msg.readInt();
            chr.mMaxHp = msg.readInt();
            chr.mMp = msg.readInt();
            chr.mMaxMp = msg.readInt();
            chr.mExperience = msg.readInt();
            chr.mExperienceNext = msg.readInt();
            chr.mGameMoney = msg.readInt();
            chr.mGameMoneyBind = msg.readInt();
            chr.mVCoin = msg.readInt();
            chr.mVCoinBind = msg.readInt();
            chr.mAC = msg.readInt();
            chr.mMaxAC = msg.readInt();
            chr.mMAC = msg.readInt();
            chr.mMaxMAC = msg.readInt();
            chr.mDC = msg.readInt();
            chr.mMaxDC = msg.readInt();
            chr.mMC = msg.readInt();
            chr.mMaxMC = msg.readInt();
            chr.mSC = msg.readInt();
            chr.mMaxSC = msg.readInt();
            chr.mAccuracy = msg.readInt();
            chr.mDodge = msg.readInt();
            chr.mAllce = msg.readInt();//战斗力
        }
    }
}
