/*
 * Builds the tooltip text for an equipment item's base stats as one string, with the lines joined
 * by "<br>". It first finds the item's wash-pray bonus. The bonus comes from one of two pairs of
 * item fields, chosen by targetId, and a flag sends it to at most one of eleven stat slots. It
 * then takes either a comparison path or a plain path. The comparison path feeds a second item and
 * its definition to the *_contrastColor helpers. The plain path uses tip_make_equip_base_base and
 * tip_make_equip_base_adv. In both paths, mount equipment feeds the defense and attack ranges
 * differently from other equipment, and the remaining stat lines follow in one fixed order. Each
 * helper's output is added only when it is non-empty.
 */
using System.Runtime;
using System.Net.Sockets;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// 生成装备基础信息
        /// </summary>
        private string tip_make_equip_base(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, int targetId)
        {
            // Collects the finished tooltip and is returned unchanged. It starts empty so the
            // first piece added gets no leading "<br>". If every helper returns empty text, the
            // method returns an empty string.
            string tip = "";
            // Holds each helper's output in turn and is overwritten before each check. It is added
            // to tip only after a length test, so empty results leave no trace.
            string temp = "";
            // Net luck: definition luck plus instance luck minus definition curse. Each path
            // computes it separately, and only the comparison path also fills luck_contrast for
            // the compared pair.
            int luck = 0;
            int luck_contrast = 0;
            // All eleven wash-pray slots start at zero. Any stat the flag does not select
            // therefore adds nothing when these values are passed or summed below, and at most one
            // slot takes the bonus in a call.
            int wash_pray_DC = 0; //装备上次游戏祈祷增加的攻击力
            int wash_pray_DCMax = 0;
            int wash_pray_MC = 0;
            int wash_pray_MCMax = 0;
            int wash_pray_SC = 0;
            int wash_pray_SCMax = 0;
            int wash_pray_AC = 0;
            int wash_pray_ACMax = 0;
            int wash_pray_MAC = 0;
            int wash_pray_MACMax = 0;
            int wash_pray_MaxHp = 0;
            // A targetId equal to the main character's id, or -1, reads the
            // mWashPrayflags/mWashPrayAdd pair. Any other target reads washprayflags/washprayadd.
            // The source depends only on targetId, not on which item is passed in.
            if (targetId == mMainCharacter.mID || targetId == -1)
            {
                // Flags 0 to 10 each pick one slot, in this order: DC, DCMax, MC, MCMax, SC,
                // SCMax, AC, ACMax, MAC, MACMax, MaxHp. For example, flag 7 with an add of 4 sets
                // wash_pray_ACMax to 4 and leaves the rest at zero. A flag outside 0 to 10 matches
                // no case, so no wash-pray bonus reaches any line.
                switch (item.mWashPrayflags)
                {
                    case 0: wash_pray_DC = item.mWashPrayAdd; break;
                    case 1: wash_pray_DCMax = item.mWashPrayAdd; break;
                    case 2: wash_pray_MC = item.mWashPrayAdd; break;
                    case 3: wash_pray_MCMax = item.mWashPrayAdd; break;
                    case 4: wash_pray_SC = item.mWashPrayAdd; break;
                    case 5: wash_pray_SCMax = item.mWashPrayAdd; break;
                    case 6: wash_pray_AC = item.mWashPrayAdd; break;
                    case 7: wash_pray_ACMax = item.mWashPrayAdd; break;
                    case 8: wash_pray_MAC = item.mWashPrayAdd; break;
                    case 9: wash_pray_MACMax = item.mWashPrayAdd; break;
                    case 10: wash_pray_MaxHp = item.mWashPrayAdd; break;
                }
            }
            else
            {
                // Same flag-to-slot mapping as the switch above, but it reads the lowercase
                // fields. When a stat is added or moved, change both switches, or the stat will
                // show for one kind of target and not the other.
                switch (item.washprayflags)
                {
                    case 0: wash_pray_DC = item.washprayadd; break;
                    case 1: wash_pray_DCMax = item.washprayadd; break;
                    case 2: wash_pray_MC = item.washprayadd; break;
                    case 3: wash_pray_MCMax = item.washprayadd; break;
                    case 4: wash_pray_SC = item.washprayadd; break;
                    case 5: wash_pray_SCMax = item.washprayadd; break;
                    case 6: wash_pray_AC = item.washprayadd; break;
                    case 7: wash_pray_ACMax = item.washprayadd; break;
                    case 8: wash_pray_MAC = item.washprayadd; break;
                    case 9: wash_pray_MACMax = item.washprayadd; break;
                    case 10: wash_pray_MaxHp = item.washprayadd; break;
                }
            }

            // The comparison path runs only when ChangeColor is set and both the compared instance
            // and its definition are non-null. If ChangeColor is true but either one is null,
            // control falls to the plain path, because this branch reads fields from both objects.
            if (ChangeColor && item_Icontrast != null && item_contrast != null)
            {
                // The mount test uses only the definition's type id. Mount gear passes the
                // instance's mAdd values straight through for both the low and the high figure,
                // and it ignores both the wash-pray slots and the mUpd upgrade values.
                if (InterItemDef.IsMounstEquip(item_define.mTypeID))//坐骑的格式
                {
                    // Argument order: label, definition low value, added low value, definition
                    // high value, added high value, extra from get_equip_plus_attr, and the
                    // compared definition's high value. The extra is looked up by a plain string
                    // key, so a misspelled key still compiles.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipAC,
                                                        item_define.mAC,
                                                        item.mAddAC,
                                                        item_define.mACMax,
                                                        item.mAddACMax,
                                                        get_equip_plus_attr(item, item_define, "mACMax"),
                                                        item_contrast.mACMax);
                    // The "<br>" goes in only when something is already in tip and the new piece
                    // is non-empty. This keeps separators strictly between lines, with none
                    // leading, trailing or doubled when a helper returns nothing. Every append
                    // below follows this pattern.
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Magic defense follows defense and uses the same argument layout. The
                    // compared value is only the compared definition's mMACMax, without that
                    // instance's additions.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipMAC,
                                            item_define.mMAC,
                                            item.mAddMAC,
                                            item_define.mMACMax,
                                            item.mAddMACMax,
                                            get_equip_plus_attr(item, item_define, "mMACMax"),
                                            item_contrast.mMACMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Attack comes third in the fixed order AC, MAC, DC, MC, SC. The same order is
                    // repeated in every branch, so tooltip lines come out in the same sequence for
                    // all item kinds.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipDC,
                                                        item_define.mDC,
                                                        item.mAddDC,
                                                        item_define.mDCMax,
                                                        item.mAddDCMax,
                                                        get_equip_plus_attr(item, item_define, "mDCMax"),
                                                        item_contrast.mDCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Same layout for the MC range. Its extra is looked up with the "mMCMax" key.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipMC,
                                            item_define.mMC,
                                            item.mAddMC,
                                            item_define.mMCMax,
                                            item.mAddMCMax,
                                            get_equip_plus_attr(item, item_define, "mMCMax"),
                                            item_contrast.mMCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }

                    // SC closes the range block for mounts. After this, the mount and non-mount
                    // paths join again at the luck calculation.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipSC,
                                           item_define.mSC,
                                           item.mAddSC,
                                           item_define.mSCMax,
                                           item.mAddSCMax,
                                           get_equip_plus_attr(item, item_define, "mSCMax"),
                                           item_contrast.mSCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }
                }
                else
                {
                    // Non-mount layout. The second argument is the wash-pray low bonus, the fourth
                    // is item.mAddAC plus the wash-pray high bonus, and the fifth is the upgrade
                    // value plus the extra. For example, a definition of 2-5, mAddAC 1, flag 7
                    // with add 3, mUpdAC 2 and an extra of 1 gives the arguments 2, 0, 5, 4, 3.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipAC,
                                                        item_define.mAC,
                                                        wash_pray_AC,
                                                        item_define.mACMax,
                                                        item.mAddAC + wash_pray_ACMax,
                                                        item.mUpdAC + get_equip_plus_attr(item, item_define, "mACMax"),
                                                        item_contrast.mACMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Magic defense, built the same way: the wash-pray MAC low value goes second,
                    // and mAddMAC plus wash_pray_MACMax goes fourth.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipMAC,
                                            item_define.mMAC,
                                            wash_pray_MAC,
                                            item_define.mMACMax,
                                            item.mAddMAC + wash_pray_MACMax,
                                            item.mUpdMAC + get_equip_plus_attr(item, item_define, "mMACMax"),
                                            item_contrast.mMACMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Attack range. Wash-pray flags 0 and 1 land here as the low and high
                    // additions.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipDC,
                                                        item_define.mDC,
                                                        wash_pray_DC,
                                                        item_define.mDCMax,
                                                        item.mAddDC + wash_pray_DCMax,
                                                        item.mUpdDC + get_equip_plus_attr(item, item_define, "mDCMax"),
                                                        item_contrast.mDCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // MC range, fed by wash-pray flags 2 and 3.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipMC,
                                            item_define.mMC,
                                            wash_pray_MC,
                                            item_define.mMCMax,
                                            item.mAddMC + wash_pray_MCMax,
                                            item.mUpdMC + get_equip_plus_attr(item, item_define, "mMCMax"),
                                            item_contrast.mMCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }

                    // SC range, fed by wash-pray flags 4 and 5. It ends the non-mount range block.
                    temp = tip_make_equip_contrastColor(PromptString.cItemTipSC,
                                           item_define.mSC,
                                           wash_pray_SC,
                                           item_define.mSCMax,
                                           item.mAddSC + wash_pray_SCMax,
                                           item.mUpdSC + get_equip_plus_attr(item, item_define, "mSCMax"),
                                           item_contrast.mSCMax);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }
                }

                // Example: definition mLuck 2, instance mLuck 1 and mCurse 0 give 3, which makes a
                // luck line. Definition 0, instance 0 and mCurse 2 give -2, which makes an unluck
                // line.
                luck = item_define.mLuck + item.mLuck - item_define.mCurse;
                // The same formula applied to the compared definition and the compared instance.
                // Only the unluck call below uses it.
                luck_contrast = item_contrast.mLuck + item_Icontrast.mLuck - item_contrast.mCurse;

                //幸运和诅咒
                if (luck > 0)
                {
                    // Only a non-zero net luck produces a line; a value of zero skips both the
                    // luck and the unluck branch. The positive case passes item_Icontrast.mLuck as
                    // the compared value and looks up the extra with the "mLuck" key.
                    temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipLuck,
                                                                    luck,
                                                                    0,
                                                                    item_Icontrast.mLuck,
                                                                    "",
                                                                    get_equip_plus_attr(item, item_define, "mLuck"),
                                                                    0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }
                else if (luck < 0)
                {
                    // For the unluck line, both the net value and the compared net value are
                    // negated, so the helper gets a magnitude under the unluck label. For example,
                    // luck -2 is passed as 2, and a luck_contrast of 1 is passed as -1.
                    temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipUnluck,
                                                                     -luck,
                                                                     0,
                                                                     -luck_contrast,
                                                                     "",
                                                                     get_equip_plus_attr(item, item_define, "mLuck"),
                                                                     0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }


                //命中、躲避、暴击率
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipAcc,
                                                                item_define.mAccuracy + item.mPAccuracy,
                                                                0,
                                                                item_contrast.mAccuracy + item_Icontrast.mPAccuracy,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "Accuracy"),
                                                                0);
                // Accuracy adds the definition's mAccuracy to the instance's mPAccuracy, and the
                // compared side does the same with its own pair. No "%" suffix is passed, and the
                // line is added like the others.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // Dodge is built exactly like accuracy: definition mDodge plus instance mPDodge,
                // and the extra comes from the "Dodge" key.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipDodge,
                                                                item_define.mDodge + item.mPDodge,
                                                                0,
                                                                item_contrast.mDodge + item_Icontrast.mPDodge,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "Dodge"),
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // The crit line depends only on the instance's mCritRate and appears only when
                // that value is positive. The definition is not read, and the extra is fixed at 0.
                // The compared value comes from the compared instance.
                if (item.mCritRate > 0)
                {
                    temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemCriteRate,
                                                                    item.mCritRate,
                                                                    0,
                                                                    item_Icontrast.mCritRate,
                                                                    "",
                                                                    0,
                                                                    0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }

                //魔防抗毒中毒恢复魔法恢复中毒恢复
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMDodge,
                                                                item_define.mAntiMagic / mMaxMagicAnti * 100,
                                                                0,
                                                                item_contrast.mAntiMagic / mMaxMagicAnti * 100,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "AntiMagic") / mMaxMagicAnti * 100,
                                                                0);
                // Anti-magic is shown relative to mMaxMagicAnti: the value is divided by it and
                // then multiplied by 100, with "%". The extra goes through the same scaling so
                // both are in the same units. The compared definition's mAntiMagic is scaled the
                // same way.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // Poison resistance is multiplied by 10 and shown with "%". For example,
                // mAntiPoison 3 becomes 30, and the extra and the compared value get the same
                // factor.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipPosionDodge,
                                                                item_define.mAntiPoison * 10,
                                                                0,
                                                                item_contrast.mAntiPoison * 10,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "AntiPosion") * 10,
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // HP recovery uses the same ×10 percentage scaling as poison resistance, for the
                // item, its extra and the compared definition.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipHpRecover,
                                                                item_define.mHpRecover * 10,
                                                                0,
                                                                item_contrast.mHpRecover * 10,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "HpRecover") * 10,
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // MP recovery, scaled by 10 with "%" like the lines before it.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMPRecover,
                                                                item_define.mMpRecover * 10,
                                                                0,
                                                                item_contrast.mMpRecover * 10,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MpRecover") * 10,
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }
                    tip += temp;
                }

                // Poison recovery, the last of the ×10 percentage lines.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipPosionRecover,
                                                                item_define.mPoisonRecover * 10,
                                                                0,
                                                                item_contrast.mPoisonRecover * 10,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "PosionRecover") * 10,
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }
                    tip += temp;
                }

                // Max HP passes the definition value, the instance's mAddHp, the compared
                // definition's value and the "MaxHP" extra. The wash-pray HP bonus (flag 10) goes
                // in the last parameter, and this is the only adv call that gets a non-zero final
                // argument.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxHp,
                                                                item_define.mMaxHp,
                                                                item.mAddHp,
                                                                item_contrast.mMaxHp,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "MaxHP"),
                                                                wash_pray_MaxHp);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // Max MP has the same layout as max HP. Its final argument is 0 because no
                // wash-pray flag maps to MP.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxMp,
                                                                item_define.mMaxMp,
                                                                item.mAddMp,
                                                                item_contrast.mMaxMp,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "MaxMP"),
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // The percentage HP line reuses the cItemTipMaxHp label. The "%" suffix and the
                // mMaxHpPres source are what set it apart from the flat max HP line.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxHp,
                                                                item_define.mMaxHpPres,
                                                                0,
                                                                item_contrast.mMaxHpPres,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MaxHPPres"),
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // The percentage MP line likewise reuses cItemTipMaxMp with "%" and the mMaxMpPres
                // fields.
                temp = tip_make_equip_base_adv_contrastColor(PromptString.cItemTipMaxMp,
                                                                item_define.mMaxMpPres,
                                                                0,
                                                                item_contrast.mMaxMpPres,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MaxMPPres"),
                                                                0);
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }


            }
            else
            {
                // The plain path matches the comparison path step for step but calls helpers that
                // take no compared value. Keep both paths in the same order so tooltip lines
                // appear in the same sequence whether or not comparison is on.
                if (InterItemDef.IsMounstEquip(item_define.mTypeID))
                {
                    // Mount defense without comparison. Definition low value, instance mAddAC,
                    // definition high value, instance mAddACMax and the "mACMax" extra are passed
                    // in that order.
                    temp = tip_make_equip_base_base(PromptString.cItemTipAC,
                                                     item_define.mAC,
                                                     item.mAddAC,
                                                     item_define.mACMax,
                                                     item.mAddACMax,
                                                     get_equip_plus_attr(item, item_define, "mACMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Mount magic defense, using the instance's mAdd values directly as in the
                    // comparison path.
                    temp = tip_make_equip_base_base(PromptString.cItemTipMAC,
                                            item_define.mMAC,
                                            item.mAddMAC,
                                            item_define.mMACMax,
                                            item.mAddMACMax,
                                            get_equip_plus_attr(item, item_define, "mMACMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Mount attack range, with no wash-pray or upgrade values involved.
                    temp = tip_make_equip_base_base(PromptString.cItemTipDC,
                                                        item_define.mDC,
                                                        item.mAddDC,
                                                        item_define.mDCMax,
                                                        item.mAddDCMax,
                                                        get_equip_plus_attr(item, item_define, "mDCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Mount MC range, same argument layout.
                    temp = tip_make_equip_base_base(PromptString.cItemTipMC,
                                            item_define.mMC,
                                            item.mAddMC,
                                            item_define.mMCMax,
                                            item.mAddMCMax,
                                            get_equip_plus_attr(item, item_define, "mMCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }

                    // Mount SC range, the last of the mount range lines.
                    temp = tip_make_equip_base_base(PromptString.cItemTipSC,
                                           item_define.mSC,
                                           item.mAddSC,
                                           item_define.mSCMax,
                                           item.mAddSCMax,
                                           get_equip_plus_attr(item, item_define, "mSCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }
                }
                else
                {
                    // Non-mount defense mirrors the comparison layout: the wash-pray low value
                    // second, mAddAC plus the wash-pray high value fourth, and mUpdAC plus the
                    // extra fifth.
                    temp = tip_make_equip_base_base(PromptString.cItemTipAC,
                                                     item_define.mAC,
                                                     wash_pray_AC,
                                                     item_define.mACMax,
                                                     item.mAddAC + wash_pray_ACMax,
                                                     item.mUpdAC + get_equip_plus_attr(item, item_define, "mACMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Non-mount magic defense, with wash-pray flags 8 and 9 folded in.
                    temp = tip_make_equip_base_base(PromptString.cItemTipMAC,
                                            item_define.mMAC,
                                            wash_pray_MAC,
                                            item_define.mMACMax,
                                            item.mAddMAC + wash_pray_MACMax,
                                            item.mUpdMAC + get_equip_plus_attr(item, item_define, "mMACMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Non-mount attack range, with wash-pray flags 0 and 1 folded in.
                    temp = tip_make_equip_base_base(PromptString.cItemTipDC,
                                                        item_define.mDC,
                                                        wash_pray_DC,
                                                        item_define.mDCMax,
                                                        item.mAddDC + wash_pray_DCMax,
                                                        item.mUpdDC + get_equip_plus_attr(item, item_define, "mDCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }

                    // Non-mount MC range, with wash-pray flags 2 and 3 folded in.
                    temp = tip_make_equip_base_base(PromptString.cItemTipMC,
                                            item_define.mMC,
                                            wash_pray_MC,
                                            item_define.mMCMax,
                                            item.mAddMC + wash_pray_MCMax,
                                            item.mUpdMC + get_equip_plus_attr(item, item_define, "mMCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }

                    // Non-mount SC range, with wash-pray flags 4 and 5 folded in.
                    temp = tip_make_equip_base_base(PromptString.cItemTipSC,
                                           item_define.mSC,
                                           wash_pray_SC,
                                           item_define.mSCMax,
                                           item.mAddSC + wash_pray_SCMax,
                                           item.mUpdSC + get_equip_plus_attr(item, item_define, "mSCMax"));
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }
                        tip += temp;
                    }
                }



                // Net luck is recomputed here for the plain path. No compared luck is needed
                // because these helpers take no compared value.
                luck = item_define.mLuck + item.mLuck - item_define.mCurse;

                //幸运和诅咒
                if (luck > 0)
                {
                    // A positive net luck shows under the luck label, with the extra from the
                    // "mLuck" key. Zero produces neither line.
                    temp = tip_make_equip_base_adv(PromptString.cItemTipLuck,
                                                                    luck,
                                                                    0,
                                                                    "",
                                                                    get_equip_plus_attr(item, item_define, "mLuck"),
                                                                    0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }
                else if (luck < 0)
                {
                    // A negative net luck is negated and shown under the unluck label, so -3
                    // appears as 3.
                    temp = tip_make_equip_base_adv(PromptString.cItemTipUnluck,
                                                                     -luck,
                                                                     0,
                                                                     "",
                                                                     get_equip_plus_attr(item, item_define, "mLuck"),
                                                                     0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }


                //命中、躲避、暴击率
                temp = tip_make_equip_base_adv(PromptString.cItemTipAcc,
                                                                item_define.mAccuracy + item.mPAccuracy,
                                                                0,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "Accuracy"),
                                                                0);
                // Accuracy is the definition's mAccuracy plus the instance's mPAccuracy, plus the
                // "Accuracy" extra, with no suffix.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipDodge,
                                                                item_define.mDodge + item.mPDodge,
                                                                0,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "Dodge"),
                                                                0);
                // Dodge, summed the same way from the definition and the instance.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                // Crit is shown only when the instance's mCritRate is positive, with the extra
                // fixed at 0. This matches the comparison path.
                if (item.mCritRate > 0)
                {
                    temp = tip_make_equip_base_adv(PromptString.cItemCriteRate,
                                                                    item.mCritRate,
                                                                    0,
                                                                    "",
                                                                    0,
                                                                    0);
                    if (temp.Length > 0)
                    {
                        if (tip.Length > 0)
                        {
                            tip += "<br>";
                        }

                        tip += temp;
                    }
                }

                //魔防抗毒中毒恢复魔法恢复中毒恢复
                temp = tip_make_equip_base_adv(PromptString.cItemTipMDodge,
                                                                item_define.mAntiMagic / mMaxMagicAnti * 100,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "AntiMagic") / mMaxMagicAnti * 100,
                                                                0);
                // Anti-magic is divided by mMaxMagicAnti and multiplied by 100, with its extra
                // scaled the same way and shown with "%".
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipPosionDodge,
                                                                item_define.mAntiPoison * 10,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "AntiPosion") * 10,
                                                                0);
                // Poison resistance multiplied by 10 with "%". For example, 3 becomes 30.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipHpRecover,
                                                                item_define.mHpRecover * 10,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "HpRecover") * 10,
                                                                0);
                // HP recovery, multiplied by 10 with "%".
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipMPRecover,
                                                                item_define.mMpRecover * 10,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MpRecover") * 10,
                                                                0);
                // MP recovery, multiplied by 10 with "%".
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }
                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipPosionRecover,
                                                                item_define.mPoisonRecover * 10,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "PosionRecover") * 10,
                                                                0);
                // Poison recovery, multiplied by 10 with "%".
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }
                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipMaxHp,
                                                                item_define.mMaxHp,
                                                                item.mAddHp,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "MaxHP"),
                                                                wash_pray_MaxHp);
                // Max HP takes the instance's mAddHp as its addition and the wash-pray HP slot as
                // its final argument. The wash-pray value is non-zero only when the flag was 10.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipMaxMp,
                                                                item_define.mMaxMp,
                                                                item.mAddMp,
                                                                "",
                                                                get_equip_plus_attr(item, item_define, "MaxMP"),
                                                                0);
                // Max MP, with a final argument of 0 because no wash-pray flag feeds MP.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipMaxHp,
                                                                item_define.mMaxHpPres,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MaxHPPres"),
                                                                0);
                // Percentage HP, which reuses the max HP label and is set apart by the "%" suffix.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

                temp = tip_make_equip_base_adv(PromptString.cItemTipMaxMp,
                                                                item_define.mMaxMpPres,
                                                                0,
                                                                "%",
                                                                get_equip_plus_attr(item, item_define, "MaxMPPres"),
                                                                0);
                // Percentage MP, the last line added in either path.
                if (temp.Length > 0)
                {
                    if (tip.Length > 0)
                    {
                        tip += "<br>";
                    }

                    tip += temp;
                }

            }

            // The result may be empty, and it contains only "<br>" separators between the
            // non-empty helper outputs, in the order built above.
            return tip;
        }
    }
}
