/*
 * Builds the rich-text tooltip for an inventory item from its instance (InterItem) and its
 * definition (InterItemDef), as a string that mixes HTML-like tags, [rrggbb]…[-] colour codes and
 * makespan calls keyed by style names. The two ItemTip… assemblers call the tip_make_* helpers in
 * a fixed order: name, weight, effects, requirements, price, description and validity. A section
 * and its separator are appended only when its helper returned a non-empty string. The requirement
 * and price helpers compare definition values with fields of mMainCharacter, so their ok/fail
 * styling reflects the current character at call time. Lookups of other definitions go through
 * mItemDesp2 under a lock on that dictionary.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace InterMsg
{
    public partial class InterClient
    {


        //首行信息。返回文本
        private string tip_make_name(InterItem item, InterItemDef item_define)
        {
            // Starts from the definition name. For type IDs that IsMounstEquip accepts, the
            // instance name is used instead, suffixed with "+" and mUpdMAC when that is nonzero;
            // for example, name "X" with mUpdMAC 3 gives "X+3".
            string item_def_name = item_define.mName;
            if( InterItemDef.IsMounstEquip( item_define.mTypeID ) ) {
                if( item.mUpdMAC != 0 ) {
                    item_def_name = item.mName + "+" + item.mUpdMAC;
                } else {
                    item_def_name = item.mName ;
                }
            }
            // mLevel is read here but only shown after the name and flag text, as a " +N" suffix
            // when it is positive.
            int num_upgrade = item.mLevel;
            // The regex removal runs only on names that contain neither "(" nor "["; names with
            // either bracket keep their text unchanged.
            if(item_def_name.IndexOf("(") < 0 && item_def_name.IndexOf("[") < 0) {
                //去掉阶成、级成
                string regex = @"/[0-9]/g";
                item_def_name = Regex.Replace(item_def_name, regex, "");
            }
			// Twelve spaces lead the line; the same run of spaces is used throughout these helpers
			// to indent tooltip lines.
			string info = "            ";
            // Bit 1 of mItemFlags marks the item as bound and adds the "(绑)" tag after the name;
            // without that bit the plain name is appended.
            if( 0 != (1 & item.mItemFlags) ){
                if( 0 != (1 & item.mItemFlags) ) {
                    info += item_def_name + "(绑) ";
                } else if( 0 != (2 & item.mItemFlags) ) {
                    info += item_def_name + "(使用绑定) ";
                } else {
                    info+=item_def_name;
                }
            } else {
                info += item_def_name ;
            }

            // Example: mLevel 2 appends " +2" styled as i_name_upgrade_lv.
            if( num_upgrade > 0 ) {
                info += makespan1( "i_name_upgrade_lv", " +" + num_upgrade);
            }
            // Quality 1 to 5 wraps the whole line, including the leading spaces and the upgrade
            // suffix, in a colour tag closed by "[-]". Any other quality, including 0, leaves the
            // text uncoloured.
            switch( item_define.mQuality ) {
                case 1:
                    info = "[00b1ff]" + info + "[-]";
                    break;
                case 2:
                    info = "[f100ff]" + info + "[-]";
                    break;
                case 3:
                    info = "[fffa00]" + info + "[-]";
                    break;
                case 4:
                    info = "[ff8400]" + info + "[-]";
                    break;
                case 5:
                    info = "[ff0000]" + info + "[-]";
                    break;
            }
            return info;
        }
        //重量信息
        private string tip_make_weight(int	w)
        {
            // A weight of 0 or below yields an empty string, which the assemblers treat as having
            // no weight section.
            if( w > 0 ) {
                return makespan( "i_weight", PromptString.cItemTipWeight+w);
            }
            return "";
        }
        //物品特性信息
        private string tip_make_flag(int   typeid, int flag)
        {
            // Flag bit 1 adds the bound text. Bit 2 adds the use-bind text, but only for types
            // that IsDissipative rejects. When both appear they are separated by one space, and
            // the result is styled only when something was added.
            string info = "";
            if( 0!=(1 & flag) ) {
                if( info.Length > 0 ) {
                    info+=" ";
                }
                info += PromptString.cItemTipBind;
            }
            if( !InterItemDef.IsDissipative( typeid ) ) {
                if( 0!=(2 & flag) ) {
                    if( info.Length > 0 ) {
                        info+=" ";
                    }
                    info += PromptString.cItemTipUseBind;
                }
            }
            if( info.Length > 0 ) {
                info = makespan( "i_flag", info );
            }
            return info;
        }

        //价格
        private string tip_make_sell_price( InterItem item, InterItemDef item_define )
        {
            // The base sell price is one third of the definition price using integer division; for
            // example, mPrice 100 gives 33.
            string info = "";
            int price = item_define.mPrice / 3 ;
            // Equipment scales that third by remaining durability: mPrice 300, mDuration 50 and
            // mDuraMax 100 give 300/3*50/100 = 50, with the double result truncated by the int
            // cast.
            if( InterItemDef.IsEquipment( item.mTypeID ) ) {
                price = (int)(item_define.mPrice / 3d * item.mDuration / item.mDuraMax);
            }

            // Any result of 0 or below, such as mPrice 2 giving 0, is shown as 1.
            if( price<=0 ) {
                price = 1;
            }
            // Bound items (flag bit 1) use the bound-currency suffix; all others use the plain
            // game-money suffix.
            if( 0!=(1 & item.mItemFlags) ) {
                info = makespan( "i_sell_price", PromptString.cItemTipShopSell+price+PromptString.cItemTipBindGM  );
            } else {
                info = makespan( "i_sell_price", PromptString.cItemTipShopSell+price+PromptString.cItemTipGM  );
            }
            return info;
        }
        //购买价格
        private string tip_make_sell_price1(InterItem item, InterItemDef item_define, Dictionary<object, object> o, Dictionary<object, object> dds)
        {
            // Builds the shop purchase price. o must hold "price_type" and "price" as boxed ints,
            // because the (int) casts unbox them and throw on a missing key or a different boxed
            // type. Price type 0 checks mGameMoney, 1 checks mVCoin, 2 checks mVCoinBind and 3
            // checks mGameMoneyBind. The matching branch picks the limitok or limitfail class and
            // writes the same outcome into dds["DDcanbuy"].
            string info = "";

            if ((int)o["price_type"] == 3) {
                // The affordability check is inclusive: a balance equal to the price counts as
                // enough.
                if (mMainCharacter.mGameMoneyBind >= (int)o["price"]) {
                    info = "<br><span class='limitok'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipBindGM+"</span>";
                    dds["DDcanbuy"] = true;
                } else {
                    info = "<br><span class='limitfail'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipBindGM+"</span>";
                    dds["DDcanbuy"] = false;
                }
            }
            
            
            if ((int)o["price_type"] == 2) {
                if (mMainCharacter.mVCoinBind >= (int)o["price"]) {
                    info = "<br><span class='limitok'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipVcoinBind+"</span>";
                    dds["DDcanbuy"] = true;
                } else {
                    info = "<br><span class='limitfail'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipVcoinBind+"</span>";
                    dds["DDcanbuy"] = false;
                }
            }

            
            if ((int)o["price_type"] == 1) {
                if (mMainCharacter.mVCoin >= (int)o["price"]) {
                    
                    info = "<br><span class='limitok'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipVcoin+"</span>";
                    dds["DDcanbuy"] = true;
                } else {
                    info = "<br><span class='limitfail'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipVcoin+"</span>";
                    dds["DDcanbuy"] = false;
                }
            }
            
            
            if ((int)o["price_type"] == 0) {
                if (mMainCharacter.mGameMoney >= (int)o["price"]) {
                    
                    info = "<br><span class='limitok'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipGM+"</span>";
                    dds["DDcanbuy"] = true;
                } else {
                    
                    info = "<br><span class='limitfail'>"+PromptString.cShopPrice+":" + o["price"] + PromptString.cItemTipGM+"</span>";
                    dds["DDcanbuy"] = false;
                }
            }
            // A price_type other than 0 to 3 returns an empty string and leaves dds without a
            // DDcanbuy entry from this call.
            return info;
        }
        //描述信息
        private string tip_make_desp(InterItemDef item_define)
        {
            string info = "";
            // A definition with an empty mDesp produces no description section.
            if( item_define.mDesp.Length > 0 ) {
                info += makespan( "i_desp",item_define.mDesp );
            }
            return info;
        }
        //物品需求信息
        private string tip_make_need(InterItemDef item_define)
        {
            string info = "";

			bool rebornLevel = false;	//只要转生大于0，下面显示的等级就左加位置3个空格
			// mNeedParam2 is the reborn-level requirement. It is shown only when positive, styled
			// ok once the character's mRebornLevel reaches it, and followed by a line break.
			if(item_define.mNeedParam2 > 0){
				if(item_define.mNeedParam2 <= mMainCharacter.mRebornLevel){
					info += makespan( "i_need_ok", PromptString.cItemNeedRebornLevel+item_define.mNeedParam2 );
				}else{
					info += makespan( "i_need_fail", PromptString.cItemNeedRebornLevel+item_define.mNeedParam2);
				}
				rebornLevel = true;
				// info is never empty at this point, so the break is always added once a reborn
				// requirement has been written.
				if( info.Length > 0 ) {
                    info += "<br>";
                }
			}
			
            // Type IDs from 150000 to 310000 inclusive compare mNeedParam against yuanshenlevel;
            // all other type IDs compare it against mLevel.
            if(item_define.mTypeID < 150000 || item_define.mTypeID > 310000 ){
                string space3 = "            ";
				if(!rebornLevel){
					space3 = "";
				}
                
                // A met requirement of 0 prints nothing, so items with no level requirement show
                // no level line.
                if( item_define.mNeedParam <= mMainCharacter.mLevel ) {
					if(item_define.mNeedParam != 0){
						info += makespan( "i_need_ok", space3+PromptString.cItemNeedLevel+item_define.mNeedParam );
					}
                } else {
                    // An unmet level still shows as ok when the character's reborn level is
                    // strictly above the item's reborn requirement. For example: required level
                    // 80, character level 60, mNeedParam2 0 and mRebornLevel 1.
                    if( mMainCharacter.mRebornLevel > item_define.mNeedParam2 ) {
                        info += makespan( "i_need_ok", space3+PromptString.cItemNeedLevel+item_define.mNeedParam );
                    } else {
                        info += makespan( "i_need_fail", space3+PromptString.cItemNeedLevel+item_define.mNeedParam );
                    }
                }
			}else{
				// Inside that type range the same rule applies to yuanshenlevel, but without the
				// reborn override or the padded indent.
				if( item_define.mNeedParam <= mMainCharacter.yuanshenlevel ) {
					if(item_define.mNeedParam != 0){
						info += makespan( "i_need_ok", PromptString.cItemNeedYuanshenLevel+item_define.mNeedParam );
					}
				} else {
					 info += makespan( "i_need_fail", PromptString.cItemNeedYuanshenLevel+item_define.mNeedParam );
				}
				
			}
			
            // Job requirement codes 100, 101 and 102 each map to one prompt string. A matching
            // mJob shows it as ok and a different job shows it as fail; mNeedType 0 or any other
            // code adds nothing.
            if( item_define.mNeedType == mMainCharacter.mJob ) {
                if( item_define.mNeedType == 100 ) {
                    info += makespan( "i_need_ok", "<br/>            职业需求:"+PromptString.cItemNeedDC );
                } else if( item_define.mNeedType == 101 ) {
                    info += makespan( "i_need_ok", "<br/>            职业需求:"+PromptString.cItemNeedMC );
                } else if( item_define.mNeedType == 102 ) {
                    info += makespan( "i_need_ok", "<br/>            职业需求:"+PromptString.cItemNeedSC );
                }
            } else {
                if( item_define.mNeedType != 0 ) {
                    if( item_define.mNeedType == 100 ) {
                        info += makespan( "i_need_fail", "<br/>            职业需求:"+PromptString.cItemNeedDC );
                    } else if( item_define.mNeedType == 101 ) {
                        info += makespan( "i_need_fail",  "<br/>            职业需求:"+PromptString.cItemNeedMC );
                    } else if( item_define.mNeedType == 102 ) {
                        info += makespan( "i_need_fail",  "<br/>            职业需求:"+PromptString.cItemNeedSC );
                    }
                }
            }
			
            // Resource IDs 1 to 999 require the character's mGender to be 200, and IDs above 1000
            // require 201. A resource ID of exactly 0 or 1000 adds no gender line.
            if(InterItemDef.IsCloth(item_define.mTypeID)){
                //布料,1000以下是男性布料，1000以上是女性布料
                if(item_define.mResourceID < 1000 && item_define.mResourceID != 0){
                    if(mMainCharacter.mGender == 200){
                        // The double break is added only when earlier requirement text precedes
                        // the gender line.
                        if( info.Length > 0 ) {
                            info+="<br><br>";
                        }
                        info += makespan( "i_need_ok", PromptString.cItemNeedGenderMale );
                    }
                    else{
                        if( info.Length > 0 ) {
                            info+="<br><br>";
                        }
                        info += makespan( "i_need_fail", PromptString.cItemNeedGenderMale );
                    }
                }else if(item_define.mResourceID > 1000){
                    if(mMainCharacter.mGender == 201){
                        if( info.Length > 0 ) {
                            info+="<br><br>";
                        }
                        info += makespan( "i_need_ok", PromptString.cItemNeedGenderFamale );
                    }
                    else{
                        if( info.Length > 0 ) {
                            info+="<br><br>";
                        }
                        info += makespan( "i_need_fail", PromptString.cItemNeedGenderFamale );
                    }
                }
            }
            return info;
        }
        //耐久信息
        private string tip_make_duration(InterItem item)
        {
            //需要除以1000,策划要求
            float drb = item.mDuration/1000+1;
            // Durability is shown in thousandths plus one, with integer division done before the
            // float conversion; mDuration 5500 and mDuraMax 10000 display as "6/11". A zero or
            // negative mDuration shows the broken text in the fail style instead.
            float dmax = item.mDuraMax/1000+1;
            if( item.mDuration > 0 ) {
                return makespan( "i_duration", PromptString.cItemDura+drb.ToString("0")+"/"+dmax.ToString("0") );
            } else{//显示损坏红色文字
                return makespan( "i_need_fail", PromptString.cItemBreak );
            }
        }
        //生效信息
        private string tip_make_validation(InterItem item)
        {
            // mValidation 0 yields the not-yet-valid text. Otherwise a positive mRemainTime is
            // formatted as a countdown, and a zero or negative remaining time gives an empty
            // string.
            if( item.mValidation == 0) {
                return makespan( "i_invalidate", PromptString.cItemInvidation );
            }else{
                if(item.mRemainTime > 0){//小于0表示永久生效，不输出
                    string remainTimeStr = null;
                    remainTimeStr = GetRemainTime(item.mRemainTime);
                    return makespan( "i_validate", remainTimeStr );
                }
            }
            return "";
        }
        //计算物品剩余时间
        private string GetRemainTime(int remainTime)
        {
			// Splits seconds into days, hours, minutes and seconds by successive division and
			// remainder; for example, 90061 gives 1 day, 1 hour, 1 minute and 1 second.
			int		l_time = remainTime;//已换算成秒
			string r_time ;
			
			int day = (int)((double)l_time / (60 * 60 * 24));			
			l_time = (int)((double)l_time % (60 * 60 * 24));
			int hour= (int)((double)l_time / (60 * 60));
			l_time = (int)((double)l_time % (60 * 60));
			int min = (int)((double)l_time / 60);
			l_time = (int)((double)l_time % 60);
			int sec = l_time;
			
			// A negative input leaves a negative remainder after the % steps, so the method
			// returns an empty string for it.
			if(l_time >= 0){
				string time = PromptString.cMSCRemainTime;
				// Day, hour and minute parts are omitted when zero, while seconds always appear.
				// Seconds from 0 to 9 get a leading "0", so 90061 renders its seconds part as
				// "01".
				if(day>=1){
					time += day+PromptString.cMSCDay;
				}
				if(hour>=1){
					time += hour+PromptString.cMSCHour;
				}
				if(min>=1){
					time += min+PromptString.cMSCMinite;
				}
				if(sec>=0){
					r_time = sec+PromptString.cMSCSecond;
					if(sec<=9){
						time = time +"0"+r_time;
					}else{
						time = time +r_time;
					}												
				}
				
				return time;
			}else{
				return "";
			}                   
        }

        //特殊物品信息
        private string tip_make_dissipative1(InterItemDef item_define)
        {
            // Definition-only form of the effect text. It takes no item instance, so use counts
            // come from mDurationMax rather than from remaining durability.
            string info = "";
            int type_dissp = item_define.SubType;
            switch( type_dissp ) {
                // Single-use potions list the HP restore value and then the MP restore value,
                // separated by a break when both are positive. The total number of uses follows
                // when mDurationMax exceeds 1.
                case 1:     ///< HP单个药品
                case 2:     ///< MP单个药品
                case 7:     ///< 混合单个药品
                    if( item_define.HPChange > 0 ) {
                        info += makespan( "i_domain_base", PromptString.cItemHPRevo) + makespan( "i_value_base",  "" + item_define.HPChange );
                    }
                    if( item_define.MPChange > 0 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        info += makespan( "i_domain_base", PromptString.cItemMPRevo) + makespan( "i_value_base",  "" + item_define.MPChange );
                    }
                    if( item_define.mDurationMax >1 ) {
                        info += makespan( "i_domain_base", PromptString.cItemCanUse) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi);

                    }
                    break;
                // Uses the same layout as the single potions above, but with the K variants of the
                // HP and MP prompts.
                case 4:        ///< HP全部药品
                case 5:        ///< MP全部药品
                case 8:       ///< 混合全部药品
                    if( item_define.HPChange > 0 ) {
                        info += makespan( "i_domain_base", PromptString.cItemHPRevoK ) + makespan( "i_value_base",  "" + item_define.HPChange );
                    }
                    if( item_define.MPChange > 0 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        info += makespan( "i_domain_base", PromptString.cItemMPRevoK ) + makespan( "i_value_base",  "" + item_define.MPChange );
                    }
                    if( item_define.mDurationMax >1 ) {
                        info+= makespan( "i_domain_base",  PromptString.cItemCanUse ) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi);
                    }
                    break;
                case 9:       ///< 包类  
                    
                    // The lock serialises access to mItemDesp2 with the other readers in this
                    // class. A ZipType that has no definition in the dictionary produces no
                    // package text.
                    lock(mItemDesp2) {
                        if(mItemDesp2.ContainsKey(item_define.ZipType)){
                            InterItemDef idefin = mItemDesp2[item_define.ZipType];
                            info+= makespan( "i_domain_base", PromptString.cItemTipContent ) + makespan( "i_value_base",  idefin.mName );
                            info+= "<br>" + makespan( "i_domain_base", PromptString.cItemTipNumber ) + makespan( "i_value_base",  item_define.ZipNumber +"" );
                        }
                    }
                    break;
                case 10:         ///< 回城卷轴
                    // For subtype 10, the value shown next to the prompt is taken from HPChange.
                    info+= makespan( "i_domain_base", PromptString.cItemTipDownPK ) + makespan( "i_value_base",  "" + item_define.HPChange );
                    break;
                case 11:     ///< 药包类
		            // The recovery-per-second lines read mHpRecover and mMpRecover and start with
		            // a double break.
		            info+= "<br><br>" + makespan( "i_domain_base", PromptString.cItemTipHPRevoPSec ) + makespan( "i_value_base",  "" + item_define.mHpRecover )+ makespan( "i_domain_base", PromptString.cItemTipDian);
		            info+= "<br>" + makespan( "i_domain_base", PromptString.cItemTipMPRevoPSec ) + makespan( "i_value_base",  "" + item_define.mMpRecover )+ makespan( "i_domain_base", PromptString.cItemTipDian );
                    break;
                case 13:       ///< 神
                    // Subtype 13 shows mAC as a percentage.
                    info+= makespan( "i_domain_base", PromptString.cItemTipAddProb ) + makespan( "i_value_base",  item_define.mAC+"%" );
                    break;
                case 3:     //转生丹
                case 30:    //经验药丸
                    if( item_define.mDurationMax >1 ) {
                        info+= makespan("i_domain_base", PromptString.cItemCanUse ) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi );
                    }
                    break;
                case 6:      ///< 服务器lua脚本
                case 12:     ///< 技能书
                    break;
                default:
                    break;
            }
            return info;
        }
        //特殊物品信息
        private string tip_make_dissipative(InterItem item, InterItemDef item_define)
        {
            // Instance-aware form of the effect text, which both assemblers call.
            string info = "";
            int type_dissp = item_define.SubType;
            switch( type_dissp ) {
                case 1:     ///< HP单个药品
                case 2:     ///< MP单个药品
                case 7:     ///< 混合单个药品
                    if( item_define.HPChange > 0 ) {
                        info += makespan( "i_domain_base", PromptString.cItemHPRevo) + makespan( "i_value_base", "" + item_define.HPChange );
                    }
                    if( item_define.MPChange > 0 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        info += makespan( "i_domain_base", PromptString.cItemMPRevo) + makespan( "i_value_base",  "" + item_define.MPChange );
                    }
                    // Remaining uses count the current stack element plus the full ones: mDuration
                    // 3, mDuraMax 5 and mZipNum 4 give 3 + 5*3 = 18. With mDuration exactly 1
                    // neither line is shown; only 0 or below falls back to the definition's
                    // mDurationMax.
                    if( item.mDuration >1 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        info += makespan( "i_domain_base", PromptString.cItemStellUse ) + makespan( "i_value_base",  "" + ( item.mDuration + item.mDuraMax * (item.mZipNum - 1) ) ) + makespan( "i_domain_base", PromptString.cItemCi );
                    } else if( item.mDuration <= 0 && item_define.mDurationMax >1 ) {
                        info+= makespan( "i_domain_base", PromptString.cItemCanUse ) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi);
                    }
                    break;
                case 4:        ///< HP全部药品
                case 5:        ///< MP全部药品
                case 8:       ///< 混合全部药品
                    if( item_define.HPChange > 0 ) {
                        info += makespan( "i_domain_base", PromptString.cItemHPRevoK ) + makespan( "i_value_base",  ""+item_define.HPChange );
                    }
                    if( item_define.MPChange > 0 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        // In this branch alone, the MP line is indented by twelve spaces inside
                        // the styled text.
                        info += makespan( "i_domain_base", "            " + PromptString.cItemMPRevoK) + makespan( "i_value_base",  "" + item_define.MPChange );
                    }
                    if( item.mDuration >1 ) {
                        if( info.Length > 0 ) {
                            info += "<br>";
                        }
                        info += makespan( "i_domain_base", PromptString.cItemStellUse) + makespan( "i_value_base",  "" + ( item.mDuration + item.mDuraMax * (item.mZipNum - 1) ) )  + makespan( "i_domain_base", PromptString.cItemCi);
                    } else if( item.mDuration <= 0 && item_define.mDurationMax >1 ) {
                        info += makespan( "i_domain_base", PromptString.cItemCanUse) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi);
                    }
                    break;
                case 20:   //小包元宝
                    // Subtype 20 shows mDuration directly as the amount obtained.
                    info+= makespan( "i_domain_base", PromptString.cItemCanGet ) + makespan( "i_value_base",  "" + item.mDuration );
                    break;
                case 9:       ///< 包类
                    
                    lock(mItemDesp2) {
                        if(mItemDesp2.ContainsKey(item_define.ZipType)){
                            InterItemDef idefin = mItemDesp2[item_define.ZipType];
                            info+= makespan( "i_domain_base", PromptString.cItemTipContent ) + makespan( "i_value_base",  idefin.mName );
                            // Unlike the definition-only form, the count line here is indented
                            // after its break.
                            info+= "<br>            " + makespan( "i_domain_base", PromptString.cItemTipNumber ) + makespan( "i_value_base",  item_define.ZipNumber +"" );
                        }
                    }
                    break;
                case 10:         ///< 回城卷轴
                    info+= makespan( "i_domain_base", PromptString.cItemTipDownPK ) + makespan( "i_value_base", ""+item_define.HPChange );
                    break;
                case 11:     ///< 药包类
					// Subtype 11 puts the durability line before the per-second recovery lines.
					info += tip_make_duration(item);
		            info+= "<br><br>" + makespan( "i_domain_base", PromptString.cItemTipHPRevoPSec ) + makespan( "i_value_base",  "" + item_define.mHpRecover )+ makespan( "i_domain_base", PromptString.cItemTipDian);
		            info+= "<br>" + makespan( "i_domain_base", PromptString.cItemTipMPRevoPSec )+ makespan( "i_value_base",  "" + item_define.mMpRecover )+ makespan( "i_domain_base", PromptString.cItemTipDian );
                    break;
                case 12:    ///< 技能书
                    // The rating shows the number followed by that many stars, so mDuraMax 3 gives
                    // "3 ★★★". A value of 0 or below gives only the number and a space.
                    string star_count = item.mDuraMax + " ";
                    for(int i = 0; i < item.mDuraMax; i++){
                        star_count += "★";
                    }
                    info+= makespan( "i_domain_base", PromptString.cItemTipPingJi) + makespan( "i_value_base",  star_count);
                    break;
                case 13:       ///< 神
                    info += makespan( "i_domain_base", PromptString.cItemTipAddProb ) + makespan( "i_value_base",  item_define.mAC+"%" );
                    break;
                case 15:      ///< 技能书 spec A
                    info += tip_make_duration(item);
                    break;
                case 3:     //转生丹
                case 30:    //经验药丸
                    if( item.mDuration >1 ) {
                        // Subtypes 3 and 30 show mDuration alone as the remaining uses, without
                        // the stack multiplication used for potions.
                        info +=  makespan( "i_domain_base", PromptString.cItemStellUse ) + makespan( "i_value_base",  "" + item.mDuration ) + makespan( "i_domain_base", PromptString.cItemCi); //服务器脚本没有将物品使用次数写入durablemax，在这里增加一个信息描述
                    } else if( item.mDuration <= 0 && item_define.mDurationMax >1 ) {
                        info += makespan( "i_domain_base",  PromptString.cItemCanUse ) + makespan( "i_value_base",  "" + item_define.mDurationMax ) + makespan( "i_domain_base", PromptString.cItemCi);
                    }
                    break;
                // Subtypes 6, 14 and 16 to 19 add no effect text.
                case 6:      ///< 服务器lua脚本
                    break;
                case 14:      ///< 用lua形成效果
                    break;
                case 16:
                    break;
                case 17:
                    break;
                case 18:
                    break;
                case 19:
                    break;
                default:
                    break;
            }
            return info;
        }

        private string ItemTipDissipative1(InterItem item, InterItemDef item_define, bool sell_price, bool dura, Dictionary<object, object> o, Dictionary<object, object> dds)
		{
			// Builds the full tooltip for a consumable in a shop view. It prepends the name to an
			// icon image and divider, then adds weight, effects with requirements, the purchase
			// price from o (which also sets dds["DDcanbuy"]), description, validity and, for
			// stackable definitions, the split hint.
			string info = "";
			string info_zip = "";
			string info_price = "";
			string str_line = "";
			// The divider and icon image paths are built from mResPath; the icon file name comes
			// from ToolsID2String.tran applied to mIconID.
			str_line="<img src='"+mResPath+"data/tips/12.png' height='5' vspace='3' hspace='0'/>";
			string iconpath=mResPath;
			iconpath+="data/i/"+ToolsID2String.tran(item_define.mIconID)+".png";
			string str_picicon="<img src='"+iconpath+"' vspace='-20' hspace='2' width='39' height='39' align='right' />";
			info = str_picicon+"<br><br>"+ str_line;

			// The name goes in front of the icon markup, so the icon image follows the name line.
			info = tip_make_name( item, item_define ) + info;

			info_zip = tip_make_weight( item_define.mWeight );
			if (info_zip.Length > 0) {
			   info = info + "<br>" + info_zip + str_line;
			}

			info_zip = "";

			// Effect and requirement text share one section, so a single divider follows them when
			// either one is non-empty.
			info_zip += tip_make_dissipative( item, item_define );

			info_zip += tip_make_need( item_define );
			if (info_zip.Length > 0) {
			info = info + "<br>" + info_zip + str_line + "<br>";
			}

			info_zip = "";
			// The price section is built only when sell_price is true; otherwise this call leaves
			// dds unchanged.
			if (sell_price) {
			info_price = tip_make_sell_price1( item, item_define, o, dds );
			if (info_price.Length > 0) {
				info_zip = info_zip + info_price + str_line;
			}
			}

			if (info_zip.Length > 0) {
			info += info_zip;
			}

			// The description comes after the price, prefixed by cTipItemDescription and followed
			// by padding spaces and a break.
			info_price = tip_make_desp( item_define );
			if (info_price.Length > 0) {
			info = info + PromptString.cTipItemDescription + info_price + "         <br>";
			}

			info_price = tip_make_validation( item );
			if (info_price.Length > 0) {
			info = info + "<br>" + info_price;
			}

			//物品tip中加堆叠判断，堆叠类物品“分配”按键不显示
			if(item_define.mOverLay > 1)
			{
				// mOverLay of 1 or less adds no split hint.
				info = info + "<br>" + PromptString.cSplitInfo;
			}

			return info;
		}

		private string ItemTipDissipative(InterItem item, InterItemDef item_define, bool sell_price, bool dura)
		{
			// Inventory form of the tooltip. It has no icon, and str_line stays empty, so no
			// divider images appear. The effect block gets its own indented break, and the sell
			// price comes from tip_make_sell_price rather than from the shop dictionary.
			string info = "";
			string info_zip = "";
			string info_price = "";
			string str_line = "";

			info = tip_make_name( item, item_define ) + info;

			info_zip = tip_make_weight( item_define.mWeight );
			if (info_zip.Length > 0) {
			   info = info + "<br>" + info_zip + str_line;
			}

			info_zip = "";

			string info_dissp = tip_make_dissipative( item, item_define );
			if (info_dissp.Length > 0) {
				// The effect text is placed on its own indented line, and the requirements follow
				// directly after it.
				info_zip = info_zip + "<br>            " + info_dissp;
			}

			info_zip += tip_make_need( item_define );
			if (info_zip.Length > 0) {
				info = info + "<br>            " + info_zip + str_line;
			}

			info_zip = "";
			if (sell_price) {
			info_price = tip_make_sell_price( item, item_define );
			if (info_price.Length > 0) {
				// The price gets one break inside info_zip and another when it is appended, so it
				// sits after a blank line.
				info_zip = info_zip +"<br>"+ info_price + str_line;
			}
			}

			if (info_zip.Length > 0) {
			info = info +"<br>"+ info_zip+str_line;
			}

			info_price = tip_make_desp( item_define );
			if (info_price.Length > 0) {
			info = info +"<br>"+ PromptString.cTipItemDescription + info_price + "         ";
			}

			info_price = tip_make_validation( item );
			if (info_price.Length > 0) {
			info = info + "<br>" + info_price;
			}

			return info;
		}

        //物品升星信息
        private string tip_make_upgrade_star( InterItem item )
        {
            string info = "";
            // A level of 0 or below yields no image. A positive mLevel selects an image whose file
            // name ends in that level, shown at a fixed 121x14 size.
            if( item.mLevel > 0 ) {
                info = "<img src='http://res.example/Res/data/u/diamond"+ item.mLevel+".png' vspace='1' hspace='1' width='121' height='14' />";
            }
            if( info.Length > 0) {
                return makespan( "i_upgrade_star" , info );
            }
            return "";
        }


        //物品宝石加成信息
        private string tip_make_gem_star(InterItem item)
        {
            string gemStar = "";
            if(item.mStone1 >= 0 || item.mStone2 >0 || item.mStone3 > 0 || item.mStone4 > 0)
            {
                // Set bonus tier: num becomes the smallest last decimal digit among the four stone
                // IDs, but only when all four are positive. Otherwise num stays 0 and no bonus is
                // shown.
                List<int> numList = new List<int>();
                int num = 0;
                float starNum = 0.0f;
                if(item.mStone1 > 0 && item.mStone2> 0 && item.mStone3 > 0 && item.mStone4 > 0)
                {
                    numList.Add(item.mStone1%10);
                    numList.Add(item.mStone2%10);
                    numList.Add(item.mStone3%10);
                    numList.Add(item.mStone4%10);
                    numList.Sort();
                    num = numList[0];
                }
                // num maps to a fraction: 4→0.15, 5→0.30, 6→0.6, 7→0.65, 8→0.70 and 9→0.75; below
                // 4 the fraction stays 0. For example, stone IDs ending in 5, 7, 6 and 9 give num
                // 5 and a fraction of 0.30.
                if(num == 4)
                {
                    starNum = 0.15f;
                } else if(num == 5)
                {
                    starNum = 0.30f;
                } else if(num == 6)
                {
                    starNum = 0.6f;
                } else if(num == 7)
                {
                    starNum = 0.65f;
                } else if(num == 8)
                {
                    starNum = 0.70f;
                } else if(num >= 9)
                {
                    starNum = 0.75f;
                }

                lock(mItemDesp2) {
                    // Every definition in mItemDesp2 whose type ID equals one of the four stone
                    // IDs contributes once, in dictionary order. Duplicate stone IDs therefore
                    // still yield a single entry for that definition.
                    foreach(InterItemDef itemdef1 in mItemDesp2.Values) {
                        if(itemdef1.mTypeID == item.mStone1 || itemdef1.mTypeID == item.mStone2 ||	itemdef1.mTypeID == item.mStone3 ||	itemdef1.mTypeID == item.mStone4) {
                            if(InterItemDef.IsGemStone(itemdef1.mTypeID)) {
                                InterItemDef idefin1 = mItemDesp2[itemdef1.mTypeID];
                                gemStar += itemdef1.mName + "<br>";
                                
                                // Only the first matching stat group, in the order DC, MC, SC,
                                // MaxHp, MaxMp, AC, MAC, is shown. With num 4 or more its maximum
                                // also gets a bonus; for example, mDCMax 20 at a fraction of 0.30
                                // shows 6, rounded by ToString("0").
                                if(itemdef1.mDC >= 0 && itemdef1.mDCMax > 0) {
                                    gemStar += makespan( "i_domain_base", "  " + PromptString.cItemTipActivateDC + ": ");
                                    gemStar += makespan( "i_value_base",  itemdef1.mDC + "-");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mDCMax+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mDCMax + " [i_domain_base]加成:[-]" + (itemdef1.mDCMax*starNum).ToString("0"));
                                } else if(itemdef1.mMC >= 0 && itemdef1.mMCMax > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipActivateMC + ": ");
                                    gemStar += makespan( "i_value_base",  itemdef1.mMC + "-");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mMCMax+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mMCMax + " [i_domain_base]加成:[-]" + (itemdef1.mMCMax*starNum).ToString("0"));
                                } else if(itemdef1.mSC >= 0 && itemdef1.mSCMax > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipActivateSC + ": ");
                                    gemStar += makespan( "i_value_base",  itemdef1.mSC + "-");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mSCMax+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mSCMax + " [i_domain_base]加成:[-]" + (itemdef1.mSCMax*starNum).ToString("0"));
                                } else if(itemdef1.mMaxHp > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipMaxHp + ": ");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mMaxHp+"" );
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mMaxHp + " [i_domain_base]加成:[-]" + (itemdef1.mMaxHp*starNum).ToString("0"));
                                } else if(itemdef1.mMaxMp > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipMaxMp + ": ");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mMaxMp+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mMaxMp + " [i_domain_base]加成:[-]" + (itemdef1.mMaxMp*starNum).ToString("0"));
                                } else if(itemdef1.mAC >= 0 && itemdef1.mACMax > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipActivateAC + ": ");
                                    gemStar += makespan( "i_value_base",  itemdef1.mAC + "-");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mACMax+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mACMax + " [i_domain_base]加成:[-]" + (itemdef1.mACMax*starNum).ToString("0"));
                                } else if(itemdef1.mMAC >= 0 && itemdef1.mMACMax > 0) {
                                    gemStar += makespan( "i_domain_base",  "  " + PromptString.cItemTipActivateMAC + ": ");
                                    gemStar += makespan( "i_value_base",  itemdef1.mMAC + "-");
                                    if(num < 4)
                                        gemStar += makespan( "i_value_base",  itemdef1.mMACMax+"");
                                    else
                                        gemStar += makespan( "i_value_base",  itemdef1.mMACMax + " [i_domain_base]加成:[-]" + (itemdef1.mMACMax*starNum).ToString("0"));
                                }
                            }
                            else{
                                // A matching definition that IsGemStone rejects adds
                                // cItemOneGemStone instead of its stats.
                                gemStar +=PromptString.cItemOneGemStone;
                            }
                            gemStar += "<br/>";
                        }
                    }
                }
            }

            // The result is styled only when some stone text was built; otherwise an empty string
            // is returned.
            if(gemStar.Length > 0) {
                return makespan( "i_upgrade_star" , gemStar );
            }
            return "";
        }
    }
}
