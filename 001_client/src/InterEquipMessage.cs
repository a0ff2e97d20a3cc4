/*
 * Decodes server notifications about consignment, trade and inspected items, trade state, chat,
 * pathing, groups, achievements, equipment enhancement, item definitions and guild shop goods into
 * client state and UI events. Each handler reads its fields from a ByteArray in a fixed order, so
 * the sequence of readInt and readString calls is the message layout and must match what the
 * sender writes. The three item handlers share one pattern: update the InterItem already at the
 * given position in place, or build a new one, and drop it when its type id is not positive.
 * Results are stored on the InterClient or mMainCharacter in consignment, trade and guild tables,
 * ghost info items, equip windows, item definitions and chat history. All handlers but
 * netNotifyInfoItemChange and netNotifyTargetEquipWindow then raise an InterClientEvent callback
 * so the views can refresh.
 */
namespace InterMsg
{
	using System.Collections.Generic;

	public partial class InterClient
	{
		/// <summary>
		/// Applies one consignment slot update. It reads 46 ints, starting with the slot position.
		/// The field order here differs from the trade and info messages: there is no subtype,
		/// show_flags comes right after luck, and the wash fields come before crit rate.
		/// </summary>
		private void netNotifyConsignItemChange(ByteArray msg)
		{
			int position = msg.readInt();
			int mTypeID = msg.readInt();
			int mDuraMax = msg.readInt();
			int mDuration = msg.readInt();
			int mValidation = msg.readInt();
			int mRemainTime = msg.readInt();
			int mItemFlags = msg.readInt();
			int mLevel = msg.readInt();
			int mUpgradeCount = msg.readInt();
			int mAddAC = msg.readInt();
			int mAddMAC = msg.readInt();
			int mAddDC = msg.readInt();
			int mAddMC = msg.readInt();
			int mAddSC = msg.readInt();
			int mUpdAC = msg.readInt();
			int mUpdMAC = msg.readInt();
			int mUpdDC = msg.readInt();
			int mUpdMC = msg.readInt();
			int mUpdSC = msg.readInt();
			int mLuck = msg.readInt();
			int show_flags = msg.readInt();
			int mProtect = msg.readInt();
			int mAddHp = msg.readInt();
			int mAddMp = msg.readInt();
			int washprayadd = msg.readInt();
			int washprayflags = msg.readInt();
			int mCritRate = msg.readInt();
			int mZipNum = msg.readInt();
			int mStone1 = msg.readInt();
			int mStone2 = msg.readInt();
			int mStone3 = msg.readInt();
			int mStone4 = msg.readInt();
			int mTalisman_level = msg.readInt();
			int mTalisman_exp = msg.readInt();
			int mTalisman_hp = msg.readInt();
			int mTalisman_ac = msg.readInt();
			int mTalisman_acm = msg.readInt();
			int mTalisman_mac = msg.readInt();
			int mTalisman_macm = msg.readInt();
			int mTalisman_dc = msg.readInt();
			int mTalisman_dcm = msg.readInt();
			int mTalisman_sc = msg.readInt();
			int mTalisman_scm = msg.readInt();
			int mTalisman_mc = msg.readInt();
			int mTalisman_mcm = msg.readInt();
			int mComat_effectiveness = msg.readInt();
			// An existing slot is overwritten field by field, so any other reference to that
			// InterItem sees the new values without being replaced.
			if (this.mMainCharacter.mConsignSellItems.ContainsKey(position))
			{
				InterItem interItem = this.mMainCharacter.mConsignSellItems[position] as InterItem;
				interItem.mTypeID = mTypeID;
				interItem.mDuraMax = mDuraMax;
				interItem.mDuration = mDuration;
				interItem.mItemFlags = mItemFlags;
				interItem.mLevel = mLevel;
				interItem.mUpgradeCount = mUpgradeCount;
				interItem.mAddAC = mAddAC;
				interItem.mAddMAC = mAddMAC;
				interItem.mAddDC = mAddDC;
				interItem.mAddMC = mAddMC;
				interItem.mAddSC = mAddSC;
				interItem.mAddHp = mAddHp;
				interItem.mAddMp = mAddMp;
				interItem.mUpdAC = mUpdAC;
				interItem.mUpdMAC = mUpdMAC;
				interItem.mUpdDC = mUpdDC;
				interItem.mUpdMC = mUpdMC;
				interItem.mUpdSC = mUpdSC;
				interItem.mLuck = mLuck;
				interItem.mProtect = mProtect;
				interItem.mValidation = mValidation;
				interItem.mRemainTime = mRemainTime;
				interItem.washprayadd = washprayadd;
				interItem.washprayflags = washprayflags;
				interItem.mCritRate = mCritRate;
				interItem.mZipNum = mZipNum;
				interItem.mStone1 = mStone1;
				interItem.mStone2 = mStone2;
				interItem.mStone3 = mStone3;
				interItem.mStone4 = mStone4;
				interItem.mTalisman_level = mTalisman_level;
				interItem.mTalisman_exp = mTalisman_exp;
				interItem.mTalisman_hp = mTalisman_hp;
				interItem.mTalisman_ac = mTalisman_ac;
				interItem.mTalisman_acm = mTalisman_acm;
				interItem.mTalisman_mac = mTalisman_mac;
				interItem.mTalisman_macm = mTalisman_macm;
				interItem.mTalisman_dc = mTalisman_dc;
				interItem.mTalisman_dcm = mTalisman_dcm;
				interItem.mTalisman_sc = mTalisman_sc;
				interItem.mTalisman_scm = mTalisman_scm;
				interItem.mTalisman_mc = mTalisman_mc;
				interItem.mTalisman_mcm = mTalisman_mcm;
				interItem.mComat_effectiveness = mComat_effectiveness;
				interItem.show_flags = show_flags;
				// A type id of zero or less means the slot is now empty. The entry is removed
				// after its fields were already overwritten.
				if (interItem.mTypeID <= 0)
				{
					this.mMainCharacter.mConsignSellItems.Remove(position);
				}
			}
			else
			{
				// An unknown position gets a fresh item. mPosition is set only here, because an
				// existing entry already carries its own.
				InterItem interItem = new InterItem();
				interItem.mPosition = position;
				interItem.mTypeID = mTypeID;
				interItem.mDuraMax = mDuraMax;
				interItem.mDuration = mDuration;
				interItem.mItemFlags = mItemFlags;
				interItem.mLevel = mLevel;
				interItem.mUpgradeCount = mUpgradeCount;
				interItem.mAddAC = mAddAC;
				interItem.mAddMAC = mAddMAC;
				interItem.mAddDC = mAddDC;
				interItem.mAddMC = mAddMC;
				interItem.mAddSC = mAddSC;
				interItem.mAddHp = mAddHp;
				interItem.mAddMp = mAddMp;
				interItem.mUpdAC = mUpdAC;
				interItem.mUpdMAC = mUpdMAC;
				interItem.mUpdDC = mUpdDC;
				interItem.mUpdMC = mUpdMC;
				interItem.mUpdSC = mUpdSC;
				interItem.mLuck = mLuck;
				interItem.mProtect = mProtect;
				interItem.mValidation = mValidation;
				interItem.mRemainTime = mRemainTime;
				interItem.washprayadd = washprayadd;
				interItem.washprayflags = washprayflags;
				interItem.mCritRate = mCritRate;
				interItem.mZipNum = mZipNum;
				interItem.mStone1 = mStone1;
				interItem.mStone2 = mStone2;
				interItem.mStone3 = mStone3;
				interItem.mStone4 = mStone4;
				interItem.mTalisman_level = mTalisman_level;
				interItem.mTalisman_exp = mTalisman_exp;
				interItem.mTalisman_hp = mTalisman_hp;
				interItem.mTalisman_ac = mTalisman_ac;
				interItem.mTalisman_acm = mTalisman_acm;
				interItem.mTalisman_mac = mTalisman_mac;
				interItem.mTalisman_macm = mTalisman_macm;
				interItem.mTalisman_dc = mTalisman_dc;
				interItem.mTalisman_dcm = mTalisman_dcm;
				interItem.mTalisman_sc = mTalisman_sc;
				interItem.mTalisman_scm = mTalisman_scm;
				interItem.mTalisman_mc = mTalisman_mc;
				interItem.mTalisman_mcm = mTalisman_mcm;
				interItem.mComat_effectiveness = mComat_effectiveness;
				interItem.show_flags = show_flags;
				// A new item is stored only when it names a real type. For example, a message for
				// position 7 with type id 0 on an empty slot leaves the table unchanged.
				if (interItem.mTypeID > 0)
				{
					this.mMainCharacter.mConsignSellItems[interItem.mPosition] = interItem;
				}
			}
			// The event fires on every path, including removals and ignored empty slots, so
			// listeners must look up the position themselves to see whether it still holds an
			// item.
			InterClientEvent.Call_CONSIGN_ITEM_CHANGE(position);
		}

		/// <summary>
		/// Applies one item change to a trade window. It reads 48 ints: a side selector, the
		/// position, then the item fields including subtype. In this layout show_flags follows
		/// luck, and the wash fields precede crit rate.
		/// </summary>
		private void netNotifyTradeItemChange(ByteArray msg)
		{
			int position = -1;
			InterItem interItem;
			int tradeSide = 0;
			tradeSide = msg.readInt();
			position = msg.readInt();
			int mTypeID = msg.readInt();
			int mSubType = msg.readInt();
			int mDuraMax = msg.readInt();
			int mDuration = msg.readInt();
			int mValidation = msg.readInt();
			int mRemainTime = msg.readInt();
			int mItemFlags = msg.readInt();
			int mLevel = msg.readInt();
			int mUpgradeCount = msg.readInt();
			int mAddAC = msg.readInt();
			int mAddMAC = msg.readInt();
			int mAddDC = msg.readInt();
			int mAddMC = msg.readInt();
			int mAddSC = msg.readInt();
			int mUpdAC = msg.readInt();
			int mUpdMAC = msg.readInt();
			int mUpdDC = msg.readInt();
			int mUpdMC = msg.readInt();
			int mUpdSC = msg.readInt();
			int mLuck = msg.readInt();
			int show_flags = msg.readInt();
			int mProtect = msg.readInt();
			int mAddHp = msg.readInt();
			int mAddMp = msg.readInt();
			int washprayadd = msg.readInt();
			int washprayflags = msg.readInt();
			int mCritRate = msg.readInt();
			int mZipNum = msg.readInt();
			int mStone1 = msg.readInt();
			int mStone2 = msg.readInt();
			int mStone3 = msg.readInt();
			int mStone4 = msg.readInt();
			int mTalisman_level = msg.readInt();
			int mTalisman_exp = msg.readInt();
			int mTalisman_hp = msg.readInt();
			int mTalisman_ac = msg.readInt();
			int mTalisman_acm = msg.readInt();
			int mTalisman_mac = msg.readInt();
			int mTalisman_macm = msg.readInt();
			int mTalisman_dc = msg.readInt();
			int mTalisman_dcm = msg.readInt();
			int mTalisman_sc = msg.readInt();
			int mTalisman_scm = msg.readInt();
			int mTalisman_mc = msg.readInt();
			int mTalisman_mcm = msg.readInt();
			int mComat_effectiveness = msg.readInt();
			// The side code picks the table. 100 selects the player's own offered items and 101
			// selects the other party's. Any other value leaves items null, so the fields are read
			// and discarded, but the trade event still fires.
			System.Collections.Generic.Dictionary<object, object> items = null;
			if (tradeSide == 100)
			{
				items = this.mMainCharacter.mThisTradeItems;
			}
			if (tradeSide == 101)
			{
				items = this.mMainCharacter.mDesTradeItems;
			}
			if (items != null)
			{
				if (items.ContainsKey(position))
				{
					// The lock object is mDesTradeItems whichever side is being changed, so
					// updates to either table are serialized on that one dictionary.
					lock (this.mMainCharacter.mDesTradeItems)
					{
						interItem = (InterItem)items[position];
						interItem.mTypeID = mTypeID;
						interItem.mSubType = mSubType;
						interItem.mDuraMax = mDuraMax;
						interItem.mDuration = mDuration;
						interItem.mValidation = mValidation;
						interItem.mRemainTime = mRemainTime;
						interItem.mItemFlags = mItemFlags;
						interItem.mLevel = mLevel;
						interItem.mUpgradeCount = mUpgradeCount;
						interItem.mAddAC = mAddAC;
						interItem.mAddMAC = mAddMAC;
						interItem.mAddDC = mAddDC;
						interItem.mAddMC = mAddMC;
						interItem.mAddSC = mAddSC;
						interItem.mAddHp = mAddHp;
						interItem.mAddMp = mAddMp;
						interItem.mUpdAC = mUpdAC;
						interItem.mUpdMAC = mUpdMAC;
						interItem.mUpdDC = mUpdDC;
						interItem.mUpdMC = mUpdMC;
						interItem.mUpdSC = mUpdSC;
						interItem.show_flags = show_flags;
						interItem.mLuck = mLuck;
						interItem.mProtect = mProtect;
						interItem.mCritRate = mCritRate;
						interItem.washprayadd = washprayadd;
						interItem.washprayflags = washprayflags;
						interItem.mZipNum = mZipNum;
						interItem.mStone1 = mStone1;
						interItem.mStone2 = mStone2;
						interItem.mStone3 = mStone3;
						interItem.mStone4 = mStone4;
						interItem.mTalisman_level = mTalisman_level;
						interItem.mTalisman_exp = mTalisman_exp;
						interItem.mTalisman_hp = mTalisman_hp;
						interItem.mTalisman_ac = mTalisman_ac;
						interItem.mTalisman_acm = mTalisman_acm;
						interItem.mTalisman_mac = mTalisman_mac;
						interItem.mTalisman_macm = mTalisman_macm;
						interItem.mTalisman_dc = mTalisman_dc;
						interItem.mTalisman_dcm = mTalisman_dcm;
						interItem.mTalisman_sc = mTalisman_sc;
						interItem.mTalisman_scm = mTalisman_scm;
						interItem.mTalisman_mc = mTalisman_mc;
						interItem.mTalisman_mcm = mTalisman_mcm;
						interItem.mComat_effectiveness = mComat_effectiveness;
						// Clearing a trade slot is signalled by a non-positive type id, which
						// removes it after the in-place update.
						if (interItem.mTypeID <= 0)
						{
							items.Remove(position);
						}
					}
				}
				else
				{
					interItem = new InterItem();
					interItem.mPosition = position;
					interItem.mTypeID = mTypeID;
					interItem.mSubType = mSubType;
					interItem.mDuraMax = mDuraMax;
					interItem.mDuration = mDuration;
					interItem.mValidation = mValidation;
					interItem.mRemainTime = mRemainTime;
					interItem.mItemFlags = mItemFlags;
					interItem.mLevel = mLevel;
					interItem.mUpgradeCount = mUpgradeCount;
					interItem.mAddAC = mAddAC;
					interItem.mAddMAC = mAddMAC;
					interItem.mAddDC = mAddDC;
					interItem.mAddMC = mAddMC;
					interItem.mAddSC = mAddSC;
					interItem.mAddHp = mAddHp;
					interItem.mAddMp = mAddMp;
					interItem.mUpdAC = mUpdAC;
					interItem.mUpdMAC = mUpdMAC;
					interItem.mUpdDC = mUpdDC;
					interItem.mUpdMC = mUpdMC;
					interItem.mUpdSC = mUpdSC;
					interItem.mLuck = mLuck;
					interItem.show_flags = show_flags;
					interItem.mProtect = mProtect;
					interItem.mCritRate = mCritRate;
					interItem.washprayadd = washprayadd;
					interItem.washprayflags = washprayflags;
					interItem.mZipNum = mZipNum;
					interItem.mStone1 = mStone1;
					interItem.mStone2 = mStone2;
					interItem.mStone3 = mStone3;
					interItem.mStone4 = mStone4;
					interItem.mTalisman_level = mTalisman_level;
					interItem.mTalisman_exp = mTalisman_exp;
					interItem.mTalisman_hp = mTalisman_hp;
					interItem.mTalisman_ac = mTalisman_ac;
					interItem.mTalisman_acm = mTalisman_acm;
					interItem.mTalisman_mac = mTalisman_mac;
					interItem.mTalisman_macm = mTalisman_macm;
					interItem.mTalisman_dc = mTalisman_dc;
					interItem.mTalisman_dcm = mTalisman_dcm;
					interItem.mTalisman_sc = mTalisman_sc;
					interItem.mTalisman_scm = mTalisman_scm;
					interItem.mTalisman_mc = mTalisman_mc;
					interItem.mTalisman_mcm = mTalisman_mcm;
					interItem.mComat_effectiveness = mComat_effectiveness;
					// Only real items are inserted. A non-positive type id for an unknown slot is
					// ignored without taking the lock.
					if (interItem.mTypeID > 0)
					{
						lock (this.mMainCharacter.mDesTradeItems)
						{
							items[interItem.mPosition] = interItem;
						}
					}
				}
			}
			// A null payload tells listeners to rebuild the trade view from mThisTradeItems and
			// mDesTradeItems rather than from event data.
			InterClientEvent.Call_TRADE_INFO(null);
		}

		/// <summary>
		/// Records one equipped item of another character, keyed by that character's id, in the
		/// ghost's mInfoItems. This layout has no validation, remaining time or show_flags fields,
		/// and crit rate precedes the wash fields. No event is raised here.
		/// </summary>
		private void netNotifyInfoItemChange(ByteArray msg)
		{
			int position = -1;
			InterItem interItem;
			// The id arrives as a signed int and is reinterpreted as uint to match the mMiniGhosts
			// key type. For example, -1 becomes 4294967295.
			uint key = (uint)msg.readInt();
			position = msg.readInt();
			int mTypeID = msg.readInt();
			int mSubType = msg.readInt();
			int mDuraMax = msg.readInt();
			int mDuration = msg.readInt();
			int mItemFlags = msg.readInt();
			int mLevel = msg.readInt();
			int mUpgradeCount = msg.readInt();
			int mAddAC = msg.readInt();
			int mAddMAC = msg.readInt();
			int mAddDC = msg.readInt();
			int mAddMC = msg.readInt();
			int mAddSC = msg.readInt();
			int mUpdAC = msg.readInt();
			int mUpdMAC = msg.readInt();
			int mUpdDC = msg.readInt();
			int mUpdMC = msg.readInt();
			int mUpdSC = msg.readInt();
			int mLuck = msg.readInt();
			int mProtect = msg.readInt();
			int mAddHp = msg.readInt();
			int mAddMp = msg.readInt();
			int mCritRate = msg.readInt();
			int washprayadd = msg.readInt();
			int washprayflags = msg.readInt();
			int mZipNum = msg.readInt();
			int mStone1 = msg.readInt();
			int mStone2 = msg.readInt();
			int mStone3 = msg.readInt();
			int mStone4 = msg.readInt();
			int mTalisman_level = msg.readInt();
			int mTalisman_exp = msg.readInt();
			int mTalisman_hp = msg.readInt();
			int mTalisman_ac = msg.readInt();
			int mTalisman_acm = msg.readInt();
			int mTalisman_mac = msg.readInt();
			int mTalisman_macm = msg.readInt();
			int mTalisman_dc = msg.readInt();
			int mTalisman_dcm = msg.readInt();
			int mTalisman_sc = msg.readInt();
			int mTalisman_scm = msg.readInt();
			int mTalisman_mc = msg.readInt();
			int mTalisman_mcm = msg.readInt();
			int mComat_effectiveness = msg.readInt();
			InterGhost interGhost;
			// The lookup-or-create is done under the mMiniGhosts lock so two messages for the same
			// unseen id cannot each install their own InterGhost. Item info can therefore arrive
			// before any other data for that ghost and create a blank placeholder for it.
			lock (this.mMap.mMiniGhosts)
			{
				if (this.mMap.mMiniGhosts.ContainsKey(key))
				{
					interGhost = this.mMap.mMiniGhosts[key];
				}
				else
				{
					this.mMap.mMiniGhosts[key] = new InterGhost();
					interGhost = this.mMap.mMiniGhosts[key];
				}
			}
			if (interGhost != null)
			{
				if (interGhost.mInfoItems.ContainsKey(position))
				{
					interItem = (InterItem)interGhost.mInfoItems[position];
					interItem.mTypeID = mTypeID;
					interItem.mSubType = mSubType;
					interItem.mDuraMax = mDuraMax;
					interItem.mDuration = mDuration;
					interItem.mItemFlags = mItemFlags;
					interItem.mLevel = mLevel;
					interItem.mUpgradeCount = mUpgradeCount;
					interItem.mAddAC = mAddAC;
					interItem.mAddMAC = mAddMAC;
					interItem.mAddDC = mAddDC;
					interItem.mAddMC = mAddMC;
					interItem.mAddSC = mAddSC;
					interItem.mAddHp = mAddHp;
					interItem.mAddMp = mAddMp;
					interItem.mUpdAC = mUpdAC;
					interItem.mUpdMAC = mUpdMAC;
					interItem.mUpdDC = mUpdDC;
					interItem.mUpdMC = mUpdMC;
					interItem.mUpdSC = mUpdSC;
					interItem.mLuck = mLuck;
					interItem.mProtect = mProtect;
					interItem.mCritRate = mCritRate;
					interItem.washprayadd = washprayadd;
					interItem.washprayflags = washprayflags;
					interItem.mZipNum = mZipNum;
					interItem.mStone1 = mStone1;
					interItem.mStone2 = mStone2;
					interItem.mStone3 = mStone3;
					interItem.mStone4 = mStone4;
					interItem.mTalisman_level = mTalisman_level;
					interItem.mTalisman_exp = mTalisman_exp;
					interItem.mTalisman_hp = mTalisman_hp;
					interItem.mTalisman_ac = mTalisman_ac;
					interItem.mTalisman_acm = mTalisman_acm;
					interItem.mTalisman_mac = mTalisman_mac;
					interItem.mTalisman_macm = mTalisman_macm;
					interItem.mTalisman_dc = mTalisman_dc;
					interItem.mTalisman_dcm = mTalisman_dcm;
					interItem.mTalisman_sc = mTalisman_sc;
					interItem.mTalisman_scm = mTalisman_scm;
					interItem.mTalisman_mc = mTalisman_mc;
					interItem.mTalisman_mcm = mTalisman_mcm;
					interItem.mComat_effectiveness = mComat_effectiveness;
					// Emptying a slot removes it and returns immediately. Nothing after this point
					// runs for removals.
					if (interItem.mTypeID <= 0)
					{
						interGhost.mInfoItems.Remove(position);
						return;
					}
				}
				else
				{
					interItem = new InterItem();
					interItem.mPosition = position;
					interItem.mTypeID = mTypeID;
					interItem.mSubType = mSubType;
					interItem.mDuraMax = mDuraMax;
					interItem.mDuration = mDuration;
					interItem.mItemFlags = mItemFlags;
					interItem.mLevel = mLevel;
					interItem.mUpgradeCount = mUpgradeCount;
					interItem.mAddAC = mAddAC;
					interItem.mAddMAC = mAddMAC;
					interItem.mAddDC = mAddDC;
					interItem.mAddMC = mAddMC;
					interItem.mAddSC = mAddSC;
					interItem.mAddHp = mAddHp;
					interItem.mAddMp = mAddMp;
					interItem.mUpdAC = mUpdAC;
					interItem.mUpdMAC = mUpdMAC;
					interItem.mUpdDC = mUpdDC;
					interItem.mUpdMC = mUpdMC;
					interItem.mUpdSC = mUpdSC;
					interItem.mLuck = mLuck;
					interItem.mProtect = mProtect;
					interItem.mCritRate = mCritRate;
					interItem.washprayadd = washprayadd;
					interItem.washprayflags = washprayflags;
					interItem.mZipNum = mZipNum;
					interItem.mStone1 = mStone1;
					interItem.mStone2 = mStone2;
					interItem.mStone3 = mStone3;
					interItem.mStone4 = mStone4;
					interItem.mTalisman_level = mTalisman_level;
					interItem.mTalisman_exp = mTalisman_exp;
					interItem.mTalisman_hp = mTalisman_hp;
					interItem.mTalisman_ac = mTalisman_ac;
					interItem.mTalisman_acm = mTalisman_acm;
					interItem.mTalisman_mac = mTalisman_mac;
					interItem.mTalisman_macm = mTalisman_macm;
					interItem.mTalisman_dc = mTalisman_dc;
					interItem.mTalisman_dcm = mTalisman_dcm;
					interItem.mTalisman_sc = mTalisman_sc;
					interItem.mTalisman_scm = mTalisman_scm;
					interItem.mTalisman_mc = mTalisman_mc;
					interItem.mTalisman_mcm = mTalisman_mcm;
					interItem.mComat_effectiveness = mComat_effectiveness;
					// A new slot is added only for a positive type id. The item table itself is
					// updated without any lock.
					if (interItem.mTypeID > 0)
					{
						interGhost.mInfoItems[interItem.mPosition] = interItem;
					}
				}
			}
		}

		/// <summary>
		/// Refreshes the trade header: own money, vcoin and submit state, then the partner name and
		/// the partner's money, vcoin, submit state and level, in that order.
		/// </summary>
		private void netNotifyTradeInfo(ByteArray msg)
		{
			this.mMainCharacter.mTradeGameMoney = msg.readInt();
			this.mMainCharacter.mTradeVcoin = msg.readInt();
			this.mMainCharacter.mTradeSubmit = msg.readInt();
			this.mMainCharacter.mTradeTarget = this.readString(msg);
			this.mMainCharacter.mTradeDesGameMoney = msg.readInt();
			this.mMainCharacter.mTradeDesVcoin = msg.readInt();
			this.mMainCharacter.mTradeDesSubmit = msg.readInt();
			this.mMainCharacter.mTradeDesLevel = msg.readInt();
			// An empty partner name means no trade is active. Both item tables are replaced with
			// new empty dictionaries, so any code still holding the old dictionaries, or locking
			// on the old mDesTradeItems, no longer sees the current tables.
			if (this.mMainCharacter.mTradeTarget.Length <= 0)
			{
				this.mMainCharacter.mThisTradeItems = new System.Collections.Generic.Dictionary<object, object>();
				this.mMainCharacter.mDesTradeItems = new System.Collections.Generic.Dictionary<object, object>();
			}
			InterClientEvent.Call_TRADE_INFO(null);
		}

		/// <summary>
		/// Passes the inviter's name straight to the invite event. No trade state changes until
		/// later trade messages arrive.
		/// </summary>
		private void netNotifyTradeInvite(ByteArray msg)
		{
			string inviter = this.readString(msg);
			InterClientEvent.Call_TRADE_INVITE(inviter);
		}

		/// <summary>
		/// Forwards a skill result as a dictionary. The parameter comes before the type on the
		/// wire, even though the keys read the other way round.
		/// </summary>
		private void netResUseSkill(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("skill_param", msg.readInt());
			dictionary.Add("skill_type", msg.readInt());
			InterClientEvent.Call_RSE_SKILL(dictionary);
		}

		/// <summary>
		/// Decodes a normal chat line, wraps the sender name in square brackets for display, tags
		/// it with the normal chat type, and appends it to the shared chat history before notifying
		/// listeners.
		/// </summary>
		private void netNotifyNormalChat(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			// The vip flag is read through the mMsg field, while the name and text that follow are
			// read through the msg argument.
			dictionary.Add("vipflag", this.mMsg.readInt());
			dictionary.Add("name", "[" + this.readString(msg) + "]");
			dictionary.Add("msg", this.readString(msg));
			dictionary.Add("type", PromptString.cChatNormal);
			this.mChatHistroy.Add(dictionary);
			InterClientEvent.Call_NORMAL_CHAT(dictionary);
			// The history is trimmed after the event fires, by one entry at a time from the oldest
			// end. When the count reaches 1001, index 0 is dropped, leaving 1000, so listeners can
			// briefly see 1001 entries.
			if (this.mChatHistroy.Count > 1000)
			{
				this.mChatHistroy.RemoveRange(0, 1);
			}
		}

		/// <summary>
		/// Group chat uses the same history and cap as normal chat. The sender name is stored
		/// without brackets, and there is no vip flag.
		/// </summary>
		private void netNotifyGroupChat(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("name", this.readString(mMsg));
			dictionary.Add("msg", this.readString(mMsg));
			dictionary.Add("type", PromptString.cChatGroup);
			this.mChatHistroy.Add(dictionary);
			InterClientEvent.Call_GROUP_CHAT(dictionary);
			if (this.mChatHistroy.Count > 1000)
			{
				this.mChatHistroy.RemoveRange(0, 1);
			}
		}

		/// <summary>
		/// Forwards a pathing request: map name, x and y coordinates, target name and a walk mode
		/// int, read in that order.
		/// </summary>
		private void netNotifyFindRoadGoto(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("map", this.readString(mMsg));
			dictionary.Add("x", mMsg.readInt());
			dictionary.Add("y", mMsg.readInt());
			dictionary.Add("target", this.readString(mMsg));
			dictionary.Add("walk", mMsg.readInt());
			InterClientEvent.Call_FIND_ROAD_GOTO(dictionary);
		}

		/// <summary>
		/// Forwards a group invitation from a leader, with the group id needed to answer it.
		/// </summary>
		private void netNotifyInviteGroupToMember(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("leader_name", this.readString(mMsg));
			dictionary.Add("group_id", mMsg.readInt());
			InterClientEvent.Call_INVITE_GROUP_TO_MEMBER(dictionary);
		}

		/// <summary>
		/// Forwards a direct move of a group member, identified by the string srcid, to a new x, y
		/// position and facing.
		/// </summary>
		private void netNotifyGroupOneWorld(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("srcid", this.readString(mMsg));
			dictionary.Add("newx", mMsg.readInt());
			dictionary.Add("newy", mMsg.readInt());
			dictionary.Add("dir", mMsg.readInt());
			InterClientEvent.Call_NOTIFY_ONEWORLD_DIRECTFLY(dictionary);
		}

		/// <summary>
		/// Tells the group leader which member asked to join, by name only.
		/// </summary>
		private void netNotifyJoinGroupToLeader(ByteArray mMsg)
		{
			string memberName = this.readString(mMsg);
			InterClientEvent.Call_JOIN_GROUP_TO_LEADER(memberName);
		}

		/// <summary>
		/// Carries no payload. The message body is not read, and listeners receive an empty
		/// dictionary.
		/// </summary>
		private void netNotifyAutoFight(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			InterClientEvent.Call_NOTIFY_AUTO_FIGHT(dictionary);
		}

		/// <summary>
		/// Decodes an achievement page. Eight header ints are read, one of which is num, followed
		/// by num records of three ints each. For example, num 2 consumes 6 more ints, and num 0 or
		/// less yields an empty listres. All reads go through the mMsg field.
		/// </summary>
		private void netAchListRes(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			System.Collections.Generic.Dictionary<object, object> entry;
			System.Collections.Generic.List<object> list = new System.Collections.Generic.List<object>();
			dictionary.Add("type", this.mMsg.readInt());
			dictionary.Add("num", this.mMsg.readInt());
			dictionary.Add("totalpoint", this.mMsg.readInt());
			dictionary.Add("countnum", this.mMsg.readInt());
			dictionary.Add("pa", this.mMsg.readInt());
			dictionary.Add("pb", this.mMsg.readInt());
			dictionary.Add("pc", this.mMsg.readInt());
			dictionary.Add("pd", this.mMsg.readInt());
			// The bound is unboxed from the dictionary on each pass, so num must stay an int. If
			// it is negative, the loop does not run.
			for (int i = 0; i < (int)dictionary["num"]; i++)
			{
				entry = new System.Collections.Generic.Dictionary<object, object>();
				entry.Add("mId", this.mMsg.readInt());
				entry.Add("mState", this.mMsg.readInt());
				entry.Add("mParam", this.mMsg.readInt());
				list.Add(entry);
			}
			dictionary.Add("listres", list);
			InterClientEvent.Call_RES_ACH_RES(dictionary);
		}

		/// <summary>
		/// Forwards the achievement count alone, read through the mMsg field.
		/// </summary>
		private void netNotifyAchCount(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("countnum", this.mMsg.readInt());
			InterClientEvent.Call_NOTIFY_ACH_COUNT(dictionary);
		}

		/// <summary>
		/// Decodes an equipment enhancement preview. It reads position, level, an attribute string
		/// stored under the key arrtib, gold, point, probability and stone, in that order.
		/// </summary>
		private void netNotifyEquipData(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("position", this.mMsg.readInt());
			dictionary.Add("level", this.mMsg.readInt());
			dictionary.Add("arrtib", this.readString(this.mMsg));
			dictionary.Add("gold", this.mMsg.readInt());
			dictionary.Add("point", this.mMsg.readInt());
			dictionary.Add("prob", this.mMsg.readInt());
			// Probability is capped at 100 for display. For example, 130 becomes 100, while
			// negative values pass through unchanged. The cap is applied before stone is read,
			// which does not affect read order because it only touches the dictionary.
			if ((int)dictionary["prob"] > 100)
			{
				dictionary["prob"] = 100;
			}
			dictionary.Add("stone", this.mMsg.readInt());
			InterClientEvent.Call_NOTIFY_EQUIP_RES(dictionary);
		}

		/// <summary>
		/// Forwards a wash result: an attribute name string and the amount added.
		/// </summary>
		private void netNotifyWashAdd(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("attr", this.readString(this.mMsg));
			dictionary.Add("add", this.mMsg.readInt());
			InterClientEvent.Call_NOTIFY_WASH_RES(dictionary);
		}

		/// <summary>
		/// Builds the player's equip window summary for one slot from 15 ints. The summary holds
		/// luck, level, min and max pairs for the five stats, and flat hp and mp.
		/// </summary>
		private void netNotifyEquipWindow(ByteArray msg)
		{
			InterEquipWindow interEquipWindow = new InterEquipWindow();
			interEquipWindow.mPosition = this.mMsg.readInt();
			interEquipWindow.mLuck = this.mMsg.readInt();
			interEquipWindow.mLevel = this.mMsg.readInt();
			interEquipWindow.mAddAC = this.mMsg.readInt();
			interEquipWindow.mAddACMax = this.mMsg.readInt();
			interEquipWindow.mAddMAC = this.mMsg.readInt();
			interEquipWindow.mAddMACMax = this.mMsg.readInt();
			interEquipWindow.mAddDC = this.mMsg.readInt();
			interEquipWindow.mAddDCMax = this.mMsg.readInt();
			interEquipWindow.mAddMC = this.mMsg.readInt();
			interEquipWindow.mAddMCMax = this.mMsg.readInt();
			interEquipWindow.mAddSC = this.mMsg.readInt();
			interEquipWindow.mAddSCMax = this.mMsg.readInt();
			interEquipWindow.mAddHp = this.mMsg.readInt();
			interEquipWindow.mAddMp = this.mMsg.readInt();
			// The slot entry is replaced wholesale under the mEquipWindow lock, so a reader
			// holding that lock never sees a half-built window. A repeated position simply
			// replaces the earlier entry.
			lock (this.mEquipWindow)
			{
				this.mEquipWindow[interEquipWindow.mPosition] = interEquipWindow;
			}
			InterClientEvent.Call_NOTIFY_EQUIP_CHANGE(null);
		}

		/// <summary>
		/// Same 15-int layout as the player's equip window, followed by the id of the inspected
		/// target. Windows are stored per target and then per slot, without a lock and without
		/// raising an event.
		/// </summary>
		private void netNotifyTargetEquipWindow(ByteArray msg)
		{
			InterEquipWindow interEquipWindow = new InterEquipWindow();
			interEquipWindow.mPosition = this.mMsg.readInt();
			interEquipWindow.mLuck = this.mMsg.readInt();
			interEquipWindow.mLevel = this.mMsg.readInt();
			interEquipWindow.mAddAC = this.mMsg.readInt();
			interEquipWindow.mAddACMax = this.mMsg.readInt();
			interEquipWindow.mAddMAC = this.mMsg.readInt();
			interEquipWindow.mAddMACMax = this.mMsg.readInt();
			interEquipWindow.mAddDC = this.mMsg.readInt();
			interEquipWindow.mAddDCMax = this.mMsg.readInt();
			interEquipWindow.mAddMC = this.mMsg.readInt();
			interEquipWindow.mAddMCMax = this.mMsg.readInt();
			interEquipWindow.mAddSC = this.mMsg.readInt();
			interEquipWindow.mAddSCMax = this.mMsg.readInt();
			interEquipWindow.mAddHp = this.mMsg.readInt();
			interEquipWindow.mAddMp = this.mMsg.readInt();
			int targetId = this.mMsg.readInt();
			// If this target already has a table, only its slot is replaced. The early return
			// keeps its other slots from being discarded by the fresh-table path below.
			if (this.mTargetEquipWindow.ContainsKey(targetId))
			{
				this.mTargetEquipWindow[targetId][interEquipWindow.mPosition] = interEquipWindow;
				return;
			}
			// The first window seen for a target starts that target's table with just this slot.
			System.Collections.Generic.Dictionary<int, InterEquipWindow> dictionary = new System.Collections.Generic.Dictionary<int, InterEquipWindow>();
			dictionary[interEquipWindow.mPosition] = interEquipWindow;
			this.mTargetEquipWindow[targetId] = dictionary;
		}

		/// <summary>
		/// The new vip level is saved on the main character before the event fires, so listeners
		/// can read it from either place.
		/// </summary>
		private void netNotifyVipChange(ByteArray msg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			this.mMainCharacter.mVip = this.mMsg.readInt();
			dictionary.Add("level", this.mMainCharacter.mVip);
			InterClientEvent.Call_NOTIFY_VIP_CHANGE(dictionary);
		}

		/// <summary>
		/// Forwards a screen countdown. On the wire, x is a string and y is an int, and the order
		/// is id, time, x, y, path, talk id and text.
		/// </summary>
		private void netResScreenCountDown(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, object> dictionary = new System.Collections.Generic.Dictionary<object, object>();
			dictionary.Add("id", mMsg.readInt());
			dictionary.Add("time", mMsg.readInt());
			dictionary.Add("x", this.readString(mMsg));
			dictionary.Add("y", mMsg.readInt());
			dictionary.Add("path", this.readString(mMsg));
			dictionary.Add("talkid", this.readString(mMsg));
			dictionary.Add("str", this.readString(mMsg));
			InterClientEvent.Call_RES_SCREEN_COUNT_DOWN(dictionary);
		}

		/// <summary>
		/// Unlike the other handlers, this one passes a strongly typed string-to-int dictionary,
		/// holding the window id and a flag value.
		/// </summary>
		private void netNotifyDisposeFlag(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<string, int> dictionary = new System.Collections.Generic.Dictionary<string, int>();
			int windowId = mMsg.readInt();
			int flag = mMsg.readInt();
			dictionary.Add("windowid", windowId);
			dictionary.Add("flag", flag);
			InterClientEvent.Call_RES_DISPOSE_FLAG(dictionary);
		}

		/// <summary>
		/// Decodes a full item definition from two strings followed by int fields in a fixed order.
		/// The order has to match the sender field for field, because a single missing read shifts
		/// every later value.
		/// </summary>
		private void netNotifyItemDesp(ByteArray mMsg)
		{
			InterItemDef interItemDef = new InterItemDef();
			interItemDef.mName = this.readString(mMsg);
			interItemDef.mDesp = this.readString(mMsg);
			interItemDef.mTypeID = mMsg.readInt();
			interItemDef.mIconID = mMsg.readInt();
			interItemDef.mPrice = mMsg.readInt();
			interItemDef.mTeXiao = mMsg.readInt();
			interItemDef.mWeight = mMsg.readInt();
			interItemDef.mDurationMax = mMsg.readInt();
			interItemDef.mNeedType = mMsg.readInt();
			interItemDef.mNeedParam = mMsg.readInt();
			interItemDef.mNeedParam2 = mMsg.readInt();
			interItemDef.mColor = mMsg.readInt();
			interItemDef.mResourceID = mMsg.readInt();
			interItemDef.mAC = mMsg.readInt();
			interItemDef.mACMax = mMsg.readInt();
			interItemDef.mMAC = mMsg.readInt();
			interItemDef.mMACMax = mMsg.readInt();
			interItemDef.mDC = mMsg.readInt();
			interItemDef.mDCMax = mMsg.readInt();
			interItemDef.mMC = mMsg.readInt();
			interItemDef.mMCMax = mMsg.readInt();
			interItemDef.mSC = mMsg.readInt();
			interItemDef.mSCMax = mMsg.readInt();
			interItemDef.mLuck = mMsg.readInt();
			interItemDef.mCurse = mMsg.readInt();
			interItemDef.mAccuracy = mMsg.readInt();
			interItemDef.mDodge = mMsg.readInt();
			interItemDef.mAntiMagic = mMsg.readInt();
			interItemDef.mAntiPoison = mMsg.readInt();
			interItemDef.mHpRecover = mMsg.readInt();
			interItemDef.mMpRecover = mMsg.readInt();
			interItemDef.mPoisonRecover = mMsg.readInt();
			interItemDef.SubType = mMsg.readInt();
			interItemDef.HPChange = mMsg.readInt();
			interItemDef.MPChange = mMsg.readInt();
			interItemDef.ZipType = mMsg.readInt();
			interItemDef.ZipNumber = mMsg.readInt();
			interItemDef.mXixueProb = mMsg.readInt();
			interItemDef.mXixuePres = mMsg.readInt();
			interItemDef.mFantanProb = mMsg.readInt();
			interItemDef.mFantanPres = mMsg.readInt();
			interItemDef.mMaxHp = mMsg.readInt();
			interItemDef.mMaxMp = mMsg.readInt();
			interItemDef.mMaxHpPres = mMsg.readInt();
			interItemDef.mMaxMpPres = mMsg.readInt();
			interItemDef.mOverLay = mMsg.readInt();
			interItemDef.mComatEffectiveness = mMsg.readInt();
			interItemDef.mQuality = mMsg.readInt();
			interItemDef.mCompositeId = mMsg.readInt();
			interItemDef.mDoActionType = mMsg.readInt();
			// Definitions are cached by type id under the mItemDesp2 lock. A later description for
			// the same type replaces the earlier one, and the event carries no data, so listeners
			// must re-read the cache.
			lock (this.mItemDesp2)
			{
				this.mItemDesp2[interItemDef.mTypeID] = interItemDef;
			}
			InterClientEvent.Call_NOTIFY_ITEM_DESP(null);
		}

		/// <summary>
		/// Decodes a batch of guild shop goods. The first int is read and discarded, then a count,
		/// then count records of seven ints each. For example, count 3 consumes 21 ints.
		/// </summary>
		public void netNotifyGuildShop(ByteArray mMsg)
		{
			System.Collections.Generic.Dictionary<object, InterGoods> dictionary = new System.Collections.Generic.Dictionary<object, InterGoods>();
			mMsg.readInt();
			int count = mMsg.readInt();
			for (int i = 0; i < count; i++)
			{
				InterGoods interGoods = new InterGoods();
				interGoods.pos = mMsg.readInt();
				interGoods.type_id = mMsg.readInt();
				interGoods.price = mMsg.readInt();
				interGoods.price_type = mMsg.readInt();
				interGoods.limit_type = mMsg.readInt();
				interGoods.limit_param = mMsg.readInt();
				interGoods.need_param = mMsg.readInt();
				// Dictionary.Add throws if the same pos appears twice in one message. The
				// persistent table below uses an upsert instead.
				dictionary.Add(interGoods.pos, interGoods);
				// The character's guild goods are merged rather than rebuilt: listed positions are
				// added or replaced, and positions missing from this message keep their old
				// entries.
				if (this.mMainCharacter.mGuildGoods.ContainsKey(interGoods.pos))
				{
					this.mMainCharacter.mGuildGoods[interGoods.pos] = interGoods;
				}
				else
				{
					this.mMainCharacter.mGuildGoods.Add(interGoods.pos, interGoods);
				}
			}
			// Listeners get only this message's goods, while mGuildGoods keeps the merged view.
			InterClientEvent.Call_NOTIFY_GUILD_SHOP(dictionary);
		}

		/// <summary>
		/// Reads no message body and only asks listeners to refresh the guild shop.
		/// </summary>
		private void netNotifyRefreshGuildShop()
		{
			InterClientEvent.Call_NOTIFY_REFRESH_GUILD_SHOP(null);
		}
	}
}
