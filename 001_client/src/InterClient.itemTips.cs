/*
 * Builds the rich-text tooltip strings for items and sends a set of client requests to the server.
 * ItemTip and ItemTip1 are the entry points: they pick a builder by item type. The builders join
 * sections from tip_make_* helpers, keeping only non-empty pieces and separating them with <br>,
 * so a helper that returns an empty string drops its whole section. Equipment tooltips can read a
 * slot's bonus table from mEquipWindow or, for another character, from mTargetEquipWindow. Each
 * request method writes its arguments into one BuildBA message in a fixed order, and the two
 * netNotify handlers split a delimited server string and forward it through InterClientEvent.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Builds the activation lines for one upgrade bonus definition. It compares the item's
        /// current level with the threshold the bonus needs (ipd.mNeedParam1), picks a reached or
        /// unreached style, and lists every non-empty stat of the bonus in that style. It returns
        /// an empty string when the item's level bracket gives no rule for this threshold.
        /// </summary>
        private string tip_make_upgrade_activate(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            string text = "";
            // Passed as the flag argument to every tip_make_equip_plus_attr call. It becomes 1
            // only when the threshold has been reached, so the attribute helpers can tell reached
            // bonuses from unreached ones.
            int num = 0;
            string pre = "";
            string ext = "";
            // Set once a bracket below has matched this threshold. If it stays false, no attribute
            // lines are built and the method returns an empty string.
            bool flag = false;
            string pre2 = "";
            // pre2 is the crit-rate suffix and pre is the threshold prefix. Both are repeated on
            // every attribute line, and the branches below wrap them in a styled span.
            pre2 = "(暴击+" + ipd.mCriteRate + ")";
            pre = "强化+" + ipd.mNeedParam1 + ":";
            // Levels 0 to 5 have reached no threshold, so any threshold of 6 or more is shown as
            // unreached. A threshold below 6 matches no rule, and negative levels match no bracket
            // at all.
            if (item.mLevel >= 0 && item.mLevel < 6)
            {
                if (6 <= ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_fail", pre);
                    pre2 = makespan("i_title_plus_fail", pre2);
                    flag = true;
                }
            }
            else if (item.mLevel >= 6 && item.mLevel < 8)
            {
                // At levels 6 and 7 the threshold 6 counts as reached. A higher threshold such as
                // 8 or 10 is caught by the check that follows and shown as unreached, so at most
                // one of the two checks fires.
                if (6 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_fail", pre);
                    pre2 = makespan("i_title_plus_fail", pre2);
                    flag = true;
                }
            }
            else if (item.mLevel >= 8 && item.mLevel < 10)
            {
                // At levels 8 and 9 the thresholds 6 and 8 count as reached, and a threshold of 10
                // is unreached. For example, level 9 with mNeedParam1 = 10 skips both success
                // checks, and 9 < 10 styles the line as failed.
                if (6 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_fail", pre);
                    pre2 = makespan("i_title_plus_fail", pre2);
                    flag = true;
                }
            }
            else if (item.mLevel >= 10)
            {
                // At level 10 and above the thresholds 6, 8 and 10 count as reached. There is no
                // failure check here, so any other threshold value produces no lines.
                if (6 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
                if (10 == ipd.mNeedParam1)
                {
                    ext += makespan("i_title_plus_succ", pre);
                    pre2 = makespan("i_title_plus_succ", pre2);
                    num = 1;
                    flag = true;
                }
            }
            if (flag)
            {
                // Every non-empty attribute becomes its own line: a leading <br>, the styled
                // threshold prefix, the attribute text, then the styled crit suffix. Because each
                // line starts with <br>, a non-empty result always begins with a line break.
                string text2 = tip_make_equip_plus_attr2(PromptString.cItemTipActivateAC, ipd.mAC, ipd.mACMax, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr2(PromptString.cItemTipActivateMAC, ipd.mMAC, ipd.mMACMax, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr2(PromptString.cItemTipActivateDC, ipd.mDC, ipd.mDCMax, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr2(PromptString.cItemTipActivateMC, ipd.mMC, ipd.mMCMax, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr2(PromptString.cItemTipActivateSC, ipd.mSC, ipd.mSCMax, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipLuck, ipd.mLuck, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipUnluck, ipd.mCurse, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipAcc, ipd.Accuracy, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipDodge, ipd.Dodge, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                // Anti-magic is shown as a percentage of mMaxMagicAnti. Poison resistance and the
                // recovery stats below are multiplied by 10 and shown with a % sign.
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMDodge, ipd.AntiMagic / mMaxMagicAnti * 100, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge, ipd.AntiPosion * 10, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipHpRecover, ipd.HpRecover * 10, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMPRecover, ipd.MpRecover * 10, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipPosionRecover, ipd.PosionRecover * 10, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHP, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMP, num, "");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHPPres, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
                text2 = tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMPPres, num, "%");
                if (text2.Length > 0)
                {
                    text = ((text + "<br>") + ext) + text2 + pre2;
                }
            }
            return text;
        }

        /// <summary>
        /// Lists the item's upgrade gains for the AC, MAC, DC, MC and SC stats, one per line with
        /// no leading break. When at least one line exists, it prepends a header that shows the
        /// upgrades left.
        /// </summary>
        private string tip_make_equip_upgrade(InterItem item, InterItemDef item_define)
        {
            string str = "";
            string str2 = "";
            // A stat whose helper returns an empty string adds nothing. The <br> goes in only
            // between lines, so the list neither starts nor ends with a break.
            str2 = tip_make_equip_upgrade_base(PromptString.cItemTipMaxAC, item.mUpdAC);
            if (str2.Length > 0)
            {
                if (str.Length > 0)
                {
                    str = str + "<br>";
                }
                str = str + str2;
            }
            str2 = tip_make_equip_upgrade_base(PromptString.cItemTipMaxMAC, item.mUpdMAC);
            if (str2.Length > 0)
            {
                if (str.Length > 0)
                {
                    str = str + "<br>";
                }
                str = str + str2;
            }
            str2 = tip_make_equip_upgrade_base(PromptString.cItemTipMaxDC, item.mUpdDC);
            if (str2.Length > 0)
            {
                if (str.Length > 0)
                {
                    str = str + "<br>";
                }
                str = str + str2;
            }
            str2 = tip_make_equip_upgrade_base(PromptString.cItemTipMaxMC, item.mUpdMC);
            if (str2.Length > 0)
            {
                if (str.Length > 0)
                {
                    str = str + "<br>";
                }
                str = str + str2;
            }
            str2 = tip_make_equip_upgrade_base(PromptString.cItemTipMaxSC, item.mUpdSC);
            if (str2.Length > 0)
            {
                if (str.Length > 0)
                {
                    str = str + "<br>";
                }
                str = str + str2;
            }
            if (str.Length > 0)
            {
                // The remaining upgrade count is 10 minus mUpgradeCount. For example, an item
                // upgraded 3 times shows 7 remaining. The header is added only when some stat line
                // exists, so an item with no upgrade gains returns an empty string.
                str = (makespan("i_title_upgrade", PromptString.cItemTipUpdProp) + makespan("i_desp", "(剩余强化次数" + (10 - item.mUpgradeCount) + ")")) + "<br>" + str;
            }
            return str;
        }

        /// <summary>
        /// Returns a styled crit-rate line, or an empty string when mCritRate is zero or negative.
        /// </summary>
        private string tip_make_crite(InterItem item)
        {
            string str = "";
            if (item.mCritRate > 0)
            {
                str = makespan("i_title_upgrade", PromptString.cItemCriteRate + item.mCritRate);
            }
            return str;
        }

        /// <summary>
        /// Assembles the full equipment tooltip in a fixed order. The header holds name,
        /// durability, requirements, stars and weight. Combat rating, base, suit, slot and
        /// activation sections follow, then sell price, gem inlay, description and validity. Each
        /// section heading from PromptString is added only when its helper returns text, and the
        /// result always ends with &lt;br&gt;.
        /// </summary>
        private string ItemTipEquipment(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, bool sell_price, bool dura, int Strengthenlevel, int target = 0, int targetID = -1)
        {
            string str = "";
            string str2 = "";
            string str3 = "";
            string str4 = "";
            str = str + tip_make_name(item, item_define);
            str2 = tip_make_duration(item);
            if (str2.Length > 0)
            {
                // The durability and requirement lines use a <br> followed by spaces, which
                // indents them under the name.
                str = ((str + "<br>            " + str2) + str4) + "";
            }
            str2 = tip_make_need(item_define);
            if (str2.Length > 0)
            {
                str = str + "<br>            " + str2;
            }
            str2 = tip_make_upgrade_star(item);
            if (str2.Length > 0)
            {
                str = str + "<br>" + str2;
            }
            str = str + "<br>" + str4 + "  ";
            str2 = tip_make_weight(item_define.mWeight);
            if (str2.Length > 0)
            {
                str = str + "<br>" + str2;
            }
            // The contrast item and definition are passed through so the combat and base sections
            // can compare this item against another, with ChangeColor forwarded to control
            // colouring.
            str2 = tip_make_equip_ComatEffectiveness(item, item_define, item_Icontrast, item_contrast, ChangeColor);
            if (str2.Length > 0)
            {
                str = (str + "<br>" + str2) + "<br>";
            }
            str3 = "";
            str2 = tip_make_equip_base(item, item_define, item_Icontrast, item_contrast, ChangeColor, target);
            if (str2.Length > 0)
            {
                str = (str + PromptString.cTipBaseAttribute + str2) + str4;
            }
            str2 = tip_make_equip_suit(item_define, targetID);
            if (str2.Length > 0)
            {
                str = (str + PromptString.cTipSuitAttribute + str2) + str4;
            }
            // Adds the bonuses of the equip slot this item sits in. That section is empty for
            // items at non-negative positions, or when no matching slot entry exists.
            str2 = make_equipment_tips(item, targetID, target);
            if (str2.Length > 0)
            {
                str = (str + PromptString.cTipEquipMent + str2) + str4;
            }
            str2 = tip_make_equip_plus_all(item, item_define);
            if (str2.Length > 0)
            {
                // The activation heading carries the same remaining-upgrade count as the upgrade
                // header, 10 minus mUpgradeCount.
                str = (((str + PromptString.cTipActivateAtrribute) + makespan("i_desp", "(剩余强化次数" + (10 - item.mUpgradeCount) + ")")) + str2) + str4;
            }
            str3 = "";
            // The sell price is shown only when the caller asks for it.
            if (sell_price)
            {
                str2 = tip_make_sell_price(item, item_define);
                if (str2.Length > 0)
                {
                    str3 = str3 + "<br>" + str2;
                }
            }
            if (str3.Length > 0)
            {
                str = str + "<br>" + str3;
            }
            str2 = tip_make_gem_star(item);
            if (str2.Length > 0)
            {
                str = str + PromptString.cTipGemInaly + str2;
            }
            str2 = tip_make_desp(item_define);
            if (str2.Length > 0)
            {
                str = str + PromptString.cTipItemDescription + str2 + "  ";
            }
            str2 = tip_make_validation(item);
            if (str2.Length > 0)
            {
                str = str + "<br>" + str2 + "    ";
            }
            return (str + "<br>");
        }

        /// <summary>
        /// Looks up the slot bonus record for an equipped item and formats its AC, MAC, DC, MC, SC,
        /// HP and MP additions. Items at non-negative positions get an empty string. The lookup key
        /// is a job-based base plus a slot offset derived from the item's negative position.
        /// </summary>
        private string make_equipment_tips(InterItem item, int targetID, int target = 0)
        {
            if (item.mPosition < 0)
            {
                int position = 0;
                int num2 = 0;
                int num3 = 100;
                // target 0 takes the main character's job. Any other value is used directly as the
                // job code, including -1, which leaves the base at 0.
                if (target == 0)
                {
                    num3 = mMainCharacter.mJob;
                }
                else
                {
                    num3 = target;
                }
                // Job codes 100, 0x65 and 0x66 set the key base to 100, 200 and 300. For any other
                // code the base stays 0.
                if (num3 == 100)
                {
                    num2 = 100;
                }
                else if (num3 == 0x65)
                {
                    num2 = 200;
                }
                else if (num3 == 0x66)
                {
                    num2 = 300;
                }
                // Each known negative position maps to a fixed offset added to the base. For
                // example, with job code 0x65 an item at -6 gets key 200 + 2 = 202. The offsets
                // run 0 to 10, and -8 maps to 12, so offset 11 is not produced here.
                if (item.mPosition == -4)
                {
                    position = num2;
                }
                else if (item.mPosition == -14)
                {
                    position = num2 + 1;
                }
                else if (item.mPosition == -6)
                {
                    position = num2 + 2;
                }
                else if (item.mPosition == -10)
                {
                    position = num2 + 3;
                }
                else if (item.mPosition == -11)
                {
                    position = num2 + 4;
                }
                else if (item.mPosition == -12)
                {
                    position = num2 + 5;
                }
                else if (item.mPosition == -13)
                {
                    position = num2 + 6;
                }
                else if (item.mPosition == -16)
                {
                    position = num2 + 7;
                }
                else if (item.mPosition == -18)
                {
                    position = num2 + 8;
                }
                else if (item.mPosition == -20)
                {
                    position = num2 + 9;
                }
                else if (item.mPosition == -22)
                {
                    position = num2 + 10;
                }
                else if (item.mPosition == -8)
                {
                    position = num2 + 12;
                }
                // The dictionary holds the single slot record found below, under the computed key,
                // so the formatting code can read it the same way for either source.
                Dictionary<object, object> dictionary = new Dictionary<object, object>();
                // target -1 reads the local player's mEquipWindow. Any other target reads the
                // window of character targetID in mTargetEquipWindow. A missing window, character
                // or key returns an empty string.
                if (target == -1)
                {
                    if (!mEquipWindow.ContainsKey(position))
                    {
                        return "";
                    }
                    // The read is done inside a lock on mEquipWindow, which other code may also
                    // lock while it changes the dictionary.
                    lock (mEquipWindow)
                    {
                        dictionary[position] = mEquipWindow[position];
                    }
                }
                else
                {
                    if (mTargetEquipWindow == null || !mTargetEquipWindow.ContainsKey(targetID) || !mTargetEquipWindow[targetID].ContainsKey(position))
                    {
                        return "";
                    }
                    dictionary[position] = mTargetEquipWindow[targetID][position];
                }
                string str = "";
                string str2 = "";
                // The record's minimum and maximum additions are passed with zero for the other
                // arguments, so only this slot's own bonus is shown.
                str = tip_make_equip_base_base(PromptString.cItemTipAC, ((InterEquipWindow)dictionary[position]).mAddAC, 0, ((InterEquipWindow)dictionary[position]).mAddACMax, 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMAC, ((InterEquipWindow)dictionary[position]).mAddMAC, 0, ((InterEquipWindow)dictionary[position]).mAddMACMax, 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipDC, ((InterEquipWindow)dictionary[position]).mAddDC, 0, ((InterEquipWindow)dictionary[position]).mAddDCMax, 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipMC, ((InterEquipWindow)dictionary[position]).mAddMC, 0, ((InterEquipWindow)dictionary[position]).mAddMCMax, 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_base(PromptString.cItemTipSC, ((InterEquipWindow)dictionary[position]).mAddSC, 0, ((InterEquipWindow)dictionary[position]).mAddSCMax, 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxHp, ((InterEquipWindow)dictionary[position]).mAddHp, 0, "", 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                str = tip_make_equip_base_adv(PromptString.cItemTipMaxMp, ((InterEquipWindow)dictionary[position]).mAddMp, 0, "", 0, 0);
                if (str.Length > 0)
                {
                    if (str2.Length > 0)
                    {
                        str2 = str2 + "<br>";
                    }
                    str2 = str2 + str;
                }
                // Lines are joined with <br> only between entries, so an empty result means the
                // slot adds none of these stats.
                return str2;
            }
            return "";
        }

        /// <summary>
        /// Builds a tooltip from an item definition alone. It is used when there is no item
        /// instance, so durability and stats come from the definition's maximums and base values.
        /// </summary>
        private string ItemTipGem(InterItemDef item_define, bool sell_price, bool dura)
        {
            string str = "";
            string str2 = "";
            string str3 = "";
            string str4 = "";
            str = str + item_define.mName;
            int mQuality = item_define.mQuality;
            // Quality 1 to 5 wraps the name in a bracketed hex colour tag closed by [-]. Quality 0
            // is indented without a colour, and any other value leaves the name unindented and
            // uncoloured.
            switch (mQuality)
            {
                case 0:
                    str = "            " + str;
                    break;

                case 1:
                    str = "            [00b1ff]" + str + "[-]";
                    break;

                case 2:
                    str = "            [f100ff]" + str + "[-]";
                    break;

                case 3:
                    str = "            [fffa00]" + str + "[-]";
                    break;

                case 4:
                    str = "            [ff8400]" + str + "[-]";
                    break;

                case 5:
                    str = "            [ff0000]" + str + "[-]";
                    break;
            }
            // Durability is shown as mDurationMax / 1000 + 1 for both current and maximum. For
            // example, 5000 becomes 6/6, and 0 becomes 1/1 because of integer division plus one.
            str3 = makespan("i_duration", PromptString.cItemDura + ((item_define.mDurationMax / 0x3e8) + 1) + "/" + ((item_define.mDurationMax / 0x3e8) + 1));
            if (str3.Length > 0)
            {
                str = ((str + "<br>            " + str3) + str2) + "";
            }
            str3 = tip_make_dissipative1(item_define);
            if (str3.Length > 0)
            {
                str = str + "<br><br>" + str3;
            }
            if (str4.Length > 0)
            {
                str = str + str4;
            }
            str3 = tip_make_need(item_define);
            if (str3.Length > 0)
            {
                str = str + "<br>            " + str3;
            }
            // The power line appears only for a positive combat rating. Otherwise a spaced <br>
            // keeps the gap before the attribute section.
            if (item_define.mComatEffectiveness > 0)
            {
                str3 = makespan("i_power", PromptString.cItemTipPower + ":" + item_define.mComatEffectiveness);
                if (str3.Length > 0)
                {
                    str = (str + "<br><br>" + str3) + "<br>";
                }
            }
            else
            {
                str = str + "            <br>";
            }
            str3 = make_gem_base_tip(item_define);
            if (str3.Length > 0)
            {
                str = (str + PromptString.cTipBaseAttribute + str3) + str2;
            }
            str3 = tip_make_desp(item_define);
            if (str3.Length > 0)
            {
                str = str + PromptString.cTipItemDescription + str3 + "  ";
            }
            return (str + "<br>");
        }

        /// <summary>
        /// Formats the base stats of an equipment or shenqi definition. Magic equipment and every
        /// other type return an empty string.
        /// </summary>
        private string make_gem_base_tip(InterItemDef item_define)
        {
            string str = "";
            string str2 = "";
            if (InterItemDef.IsEquipment(item_define.mTypeID) || InterItemDef.Isshenqi(item_define.mTypeID))
            {
                if (!InterItemDef.IsMagicEquipment(item_define.mTypeID))
                {
                    // Each stat line comes from the definition's own minimum and maximum, with
                    // zero for the remaining arguments. Lines are joined with <br> only between
                    // non-empty entries.
                    str = tip_make_equip_base_base(PromptString.cItemTipAC, item_define.mAC, 0, item_define.mACMax, 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_base(PromptString.cItemTipMAC, item_define.mMAC, 0, item_define.mMACMax, 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_base(PromptString.cItemTipDC, item_define.mDC, 0, item_define.mDCMax, 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_base(PromptString.cItemTipMC, item_define.mMC, 0, item_define.mMCMax, 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_base(PromptString.cItemTipSC, item_define.mSC, 0, item_define.mSCMax, 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_adv(PromptString.cItemTipDodge, item_define.mDodge, 0, "", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    // Recovery values are multiplied by 10 and shown as percentages. For example,
                    // mHpRecover = 3 is displayed as 30%.
                    str = tip_make_equip_base_adv(PromptString.cItemTipHpRecover, item_define.mHpRecover * 10, 0, "%", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_adv(PromptString.cItemTipMPRecover, item_define.mMpRecover * 10, 0, "%", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_adv(PromptString.cItemTipPosionRecover, item_define.mPoisonRecover * 10, 0, "%", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_adv(PromptString.cItemTipMaxHp, item_define.mMaxHp, 0, "", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                    str = tip_make_equip_base_adv(PromptString.cItemTipMaxMp, item_define.mMaxMp, 0, "", 0, 0);
                    if (str.Length > 0)
                    {
                        if (str2.Length > 0)
                        {
                            str2 = str2 + "<br>";
                        }
                        str2 = str2 + str;
                    }
                }
            }
            return str2;
        }

        /// <summary>
        /// Picks the tooltip builder by item type, checking in this order: no item, dissipative,
        /// gemstone, equipment, wing. Gemstones, equipment and wings all use the equipment layout,
        /// and any other type returns an empty string.
        /// </summary>
        public string ItemTip(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor, bool sell_price, bool dura, int Strengthenlevel, int target = -1, int targetID = -1)
        {
            string str = "";
            // With no item instance, only the definition is used, through the gem-style layout.
            if (item == null)
            {
                return this.ItemTipGem(item_define, sell_price, dura);
            }
            if (InterItemDef.IsDissipative(item.mTypeID))
            {
                return this.ItemTipDissipative(item, item_define, sell_price, dura);
            }
            if (InterItemDef.IsGemStone(item.mTypeID))
            {
                // target defaults to -1 here, so a caller that omits it makes make_equipment_tips
                // read the local mEquipWindow. Passing 0 instead switches it to mTargetEquipWindow
                // with the main character's job.
                return (this.ItemTipEquipment(item, item_define, item_Icontrast, item_contrast, ChangeColor, sell_price, dura, Strengthenlevel, target, targetID) + str);
            }
            if (InterItemDef.IsEquipment(item.mTypeID))
            {
                return this.ItemTipEquipment(item, item_define, item_Icontrast, item_contrast, ChangeColor, sell_price, dura, Strengthenlevel, target, targetID);
            }
            if (InterItemDef.IsWingEquip(item.mTypeID))
            {
                return this.ItemTipEquipment(item, item_define, item_Icontrast, item_contrast, ChangeColor, sell_price, dura, Strengthenlevel, target, targetID);
            }
            return "";
        }

        /// <summary>
        /// Variant entry point that sends any real item to ItemTipDissipative1, passing the two
        /// extra dictionaries through unchanged. A null item still uses the definition-only gem
        /// layout.
        /// </summary>
        public string ItemTip1(InterItem item, InterItemDef item_define, bool sell_price, bool dura, Dictionary<object, object> o, Dictionary<object, object> dds)
        {
            if (item == null)
            {
                return this.ItemTipGem(item_define, sell_price, dura);
            }
            return this.ItemTipDissipative1(item, item_define, sell_price, dura, o, dds);
        }

        /// <summary>
        /// Each request method below builds a message with BuildBA and its own opcode, writes its
        /// arguments in parameter order, and sends it. Changing the write order changes the message
        /// the server reads.
        /// </summary>
        public void ActGuildMasterAuth(int type_id)
        {
            ByteArray ba = BuildBA(0x3772);
            ba.writeInt(type_id);
            SendMsg(ba);
        }

        public void Donate(int type_id)
        {
            ByteArray ba = BuildBA(0x3f83);
            ba.writeInt(type_id);
            SendMsg(ba);
        }

        public void GetVipinfo(int level)
        {
            ByteArray ba = BuildBA(0x3f86);
            ba.writeInt(level);
            SendMsg(ba);
        }

        /// <summary>
        /// This request carries no payload, only the opcode.
        /// </summary>
        public void GetVipGift()
        {
            ByteArray ba = BuildBA(0x3f88);
            SendMsg(ba);
        }

        public void ReqUseItemGetBind()
        {
            ByteArray ba = BuildBA(0x3a17);
            SendMsg(ba);
        }

        public void ReqOpenPanel(int id)
        {
            ByteArray ba = BuildBA(0x3f6a);
            ba.writeInt(id);
            SendMsg(ba);
        }

        public void GetDailySignGift()
        {
            ByteArray ba = BuildBA(0x3fa4);
            SendMsg(ba);
        }

        /// <summary>
        /// The four ints are written in the order type, position, price type, price amount.
        /// </summary>
        public void ChangeConsignSellStatus(int type, int pos, int priceType, int priceNum)
        {
            ByteArray ba = BuildBA(0x3fa5);
            ba.writeInt(type);
            ba.writeInt(pos);
            ba.writeInt(priceType);
            ba.writeInt(priceNum);
            SendMsg(ba);
        }

        public void ReqConsignBuyItem(int itemid1, int itemid2)
        {
            ByteArray ba = BuildBA(0x3fa9);
            ba.writeInt(itemid1);
            ba.writeInt(itemid2);
            SendMsg(ba);
        }

        public void ReqGetConsignMoney()
        {
            ByteArray ba = BuildBA(0x3fab);
            SendMsg(ba);
        }

        /// <summary>
        /// The two strings are written with writeString between the integer fields. The layout is
        /// search type, page, item name, consigner name, money type, sort type.
        /// </summary>
        public void ReqGetConsignBuyInfo(int search_type, int page, string itemName, string consignerName, int moneyType, int sortType)
        {
            ByteArray ba = BuildBA(0x3fa7);
            ba.writeInt(search_type);
            ba.writeInt(page);
            writeString(ba, itemName);
            writeString(ba, consignerName);
            ba.writeInt(moneyType);
            ba.writeInt(sortType);
            SendMsg(ba);
        }

        public void OneWorldDirectFly(int srcid, int x, int y, int dir)
        {
            ByteArray ba = BuildBA(0x3f84);
            ba.writeInt(srcid);
            ba.writeInt(x);
            ba.writeInt(y);
            ba.writeInt(dir);
            SendMsg(ba);
        }

        public void ReqGuildShop(int page)
        {
            // The cached guild goods are cleared under a lock before the request goes out, so
            // entries from an earlier page are dropped before the new page is asked for.
            lock (this.mMainCharacter.mGuildGoods)
            {
                this.mMainCharacter.mGuildGoods.Clear();
            }
            ByteArray ba = BuildBA(0x3fd1);
            ba.writeInt(page);
            SendMsg(ba);
        }

        /// <summary>
        /// Eight ints are written in the order of the parameters: the position first, then the
        /// protection chances, the upgrade count and the four usage limits.
        /// </summary>
        public void ReqFast(int postion, int autoUseProtectionProb, int autoBuyProtectionProb, int UpgradeTime, int limitUseGold, int limitUseVcoin, int limitUseUpgradeItem, int limitUseProtectionItem)
        {
            ByteArray ba = BuildBA(0x3fd6);
            ba.writeInt(postion);
            ba.writeInt(autoUseProtectionProb);
            ba.writeInt(autoBuyProtectionProb);
            ba.writeInt(UpgradeTime);
            ba.writeInt(limitUseGold);
            ba.writeInt(limitUseVcoin);
            ba.writeInt(limitUseUpgradeItem);
            ba.writeInt(limitUseProtectionItem);
            SendMsg(ba);
        }

        public void GuildBuy(int page, int index, int num)
        {
            ByteArray ba = BuildBA(0x3fd5);
            ba.writeInt(page);
            ba.writeInt(index);
            ba.writeInt(num);
            SendMsg(ba);
        }

        public void MainPlayerLocalPosition(int pos_x, int pos_y, int dir)
        {
            ByteArray ba = BuildBA(0x3fe6);
            ba.writeInt(pos_x);
            ba.writeInt(pos_y);
            ba.writeInt(dir);
            SendMsg(ba);
        }

        public void DivideItem(int Pos, int divide_num)
        {
            ByteArray ba = BuildBA(0x3fe8);
            ba.writeInt(Pos);
            ba.writeInt(divide_num);
            SendMsg(ba);
        }

        public void OpenMail()
        {
            ByteArray ba = BuildBA(0x3feb);
            SendMsg(ba);
        }

        public void GetMailTitle(int index)
        {
            ByteArray ba = BuildBA(0x3fed);
            ba.writeInt(index);
            SendMsg(ba);
        }

        public void GetMailData(int index)
        {
            ByteArray ba = BuildBA(0x3fef);
            ba.writeInt(index);
            SendMsg(ba);
        }

        public void GetMailItem(int index)
        {
            ByteArray ba = BuildBA(0x3ff1);
            ba.writeInt(index);
            SendMsg(ba);
        }

        public void OperatorMount(int Operator, int IndexId, int TypeId)
        {
            ByteArray ba = BuildBA(0x3ff7);
            ba.writeInt(Operator);
            ba.writeInt(IndexId);
            ba.writeInt(TypeId);
            SendMsg(ba);
        }

        public void GetMountDesp(int TypeId)
        {
            ByteArray ba = BuildBA(0x3ffa);
            ba.writeInt(TypeId);
            SendMsg(ba);
        }

        /// <summary>
        /// Sends the target name as a string payload with no integer fields.
        /// </summary>
        public void FastTeam(string target_name)
        {
            ByteArray msg = BuildBA(0x3ff3);
            writeString(msg, target_name);
            SendMsg(msg);
        }

        /// <summary>
        /// The four item positions are written first, then the protector position and then the
        /// request type.
        /// </summary>
        public void SuperEquipComposite(int item1Pos, int item2Pos, int item3Pos, int item4Pos, int protectorPos, int reqType)
        {
            ByteArray ba = BuildBA(0x3ffe);
            ba.writeInt(item1Pos);
            ba.writeInt(item2Pos);
            ba.writeInt(item3Pos);
            ba.writeInt(item4Pos);
            ba.writeInt(protectorPos);
            ba.writeInt(reqType);
            SendMsg(ba);
        }

        /// <summary>
        /// Parses a string made of ';'-separated records, each split on ','. For example, "1,2;3,4"
        /// becomes a list of two string arrays ["1","2"] and ["3","4"]. An empty string still
        /// yields one record holding one empty field, and a trailing ';' adds a final empty record.
        /// The list is handed to the event under the key "info".
        /// </summary>
        public void netNotifyItemStrongInfo(ByteArray msg)
        {
            string str = readString(msg);
            string[] strArray = str.Split(new char[] { ';' });
            List<object> list = new List<object>();
            for (int i = 0; i < strArray.Length; i++)
            {
                list.Add(strArray[i].Split(new char[] { ',' }));
            }
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            dictionary.Add("info", list);
            InterClientEvent.Call_NOTIFY_ITEM_STRONG_INFO(dictionary);
        }

        /// <summary>
        /// Uses the same ';' and ',' parsing and the same "info" key as the strong-info handler,
        /// but raises the gem fusion event.
        /// </summary>
        public void netNotifyGemFusionInfo(ByteArray msg)
        {
            string str = readString(msg);
            string[] strArray = str.Split(new char[] { ';' });
            List<object> list = new List<object>();
            for (int i = 0; i < strArray.Length; i++)
            {
                list.Add(strArray[i].Split(new char[] { ',' }));
            }
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            dictionary.Add("info", list);
            InterClientEvent.Call_NOTIFY_GEM_FUSION_INFO(dictionary);
        }
    }
}
