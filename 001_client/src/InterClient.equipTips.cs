/*
 * Builds the rich-text tooltip sections for an equipment item: set-bonus progress, rolled extra
 * stats, conditional bonus attributes and strengthen-level bonuses. Each method returns markup
 * built with makespan and "<br>" separators, or an empty string when there is nothing to show, so
 * callers can test Length and concatenate. tip_make_equip_plus_all walks the definition's bonus
 * list and sends each entry to a renderer chosen by its need type. is_equip_plus_attr_open applies
 * the same need conditions to decide which entries count in get_equip_plus_attr. The input comes
 * from shared client state: the main character, map ghosts, set descriptions, equip windows and
 * the per-job strengthen tables.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
	public partial class InterClient
	{ 
		/// <summary>
		/// Counts how many worn slots of the viewed character hold an item whose definition SubType
		/// equals this one. That is the main character when targetId is its id or -1, otherwise a
		/// map ghost. It then writes the set name with "count/total" and one line per tier bonus.
		/// The set key is SubType minus 100000, so SubType 100012 reads set 12. It returns "" when
		/// the set or the ghost is unknown.
		/// </summary>
		private string tip_make_equip_suit(InterItemDef interItemDef ,int targetId)
		{
			string res = "";
			int setNum = interItemDef.SubType -100000;
			if (!mSuitSetDesp.ContainsKey(setNum))
			{
				return res; 
			}
			// Equipment slot keys that count toward the set; only these negative positions are
			// checked.
			int[] wear = {-4,-6,-8,-10,-11,-12,-13,-14,-18,-20,-22};
			Dictionary<string, object> valueA = (Dictionary<string, object>)mSuitSetDesp[setNum];
			int equipNums = 0;
			string color ="";
			string suitTips ="";
           
			bool vampire = false;
			if(targetId == mMainCharacter.mID ||targetId == -1 )
			{
				for(var i = 0;i<wear.Length;i++)
				{ 
					// Each worn item's type id is looked up in mItemDesp2, so every equipped
					// item's type must be present there.
					if(mMainCharacter.mItems.ContainsKey(wear[i]) && mItemDesp2[( (InterItem)mMainCharacter.mItems[wear[i]]).mTypeID].SubType == interItemDef.SubType)
					{
						equipNums ++;
					}
				}
			}
			else
			{
				if(!mMap.mMiniGhosts.ContainsKey((uint)(targetId)))
				{
					return res;
				}
				for(var i = 0;i<wear.Length;i++)
				{
					if(mMap.mMiniGhosts[(uint)targetId].mInfoItems.ContainsKey(wear[i]) && mItemDesp2[( (InterItem)mMap.mMiniGhosts[(uint)targetId].mInfoItems[wear[i]]).mTypeID].SubType == interItemDef.SubType)
					{
						equipNums++;
					}
				}

			}
			// This uncoloured header survives only when mQuality is outside 1..5; each case below
			// rebuilds it with a colour tag around the name.
			res = res+valueA["name"]+"("+equipNums +"/"+valueA["iAllSetNum"]+")<br>";
			switch(interItemDef.mQuality)
			{
			case 1:
				res = "[00b1ff]" + valueA["name"]+ "[-]"+"("+equipNums+ "/" +valueA["iAllSetNum"]+")<br>";
				break;
			case 2:
				res = "[f100ff]"+valueA["name"]+"[-]"+"("+equipNums+ "/" +valueA["iAllSetNum"]+")<br>";
				break;

			case 3:
				res = "[fffa00]"+valueA["name"]+"[-]"+"("+equipNums+ "/" +valueA["iAllSetNum"]+")<br>";
				break;
			
			case 4:
				res = "[ff8400]"+valueA["name"]+"[-]"+"("+equipNums+ "/" +valueA["iAllSetNum"]+")<br>";
				break;
			case 5:
				res = "[ff0000]"+valueA["name"]+"[-]"+"("+equipNums+ "/" +valueA["iAllSetNum"]+")<br>";
				break;
			}

			// Each of the iSize tiers holds strAttribs (colon-separated stat codes), iValue
			// (values in the same order), suitNum (pieces needed) and size (how many codes to
			// render).
			for(var valueAId = 0;valueAId<(int)valueA["iSize"];valueAId++)
			{
				Dictionary<string, object>  valueB =  ((List<Dictionary<string, object>> )valueA["paramlist"])[valueAId];
				List<int> valueC = (List<int>)valueB["iValue"];
				// Codes and values are matched by position, so param[j] and valueC[j] describe the
				// same bonus.
				string[] param = ((string)valueB["strAttribs"]).Split(new char[]{':'},StringSplitOptions.RemoveEmptyEntries);

				// A tier is drawn in the normal style once enough pieces are worn. For example,
				// suitNum 3 with equipNums 2 is drawn grey and marked "<3>".
				color =((int)valueB["suitNum"]<= equipNums) ? @"i_domain_base" : "i_gray";	
				
				for(var j = 0;j<(int)valueB["size"];j++)
				{
					// Reset for each code so that only the two vampire codes get a "%" suffix.
					vampire = false;
					switch(param[j])
					{
					case "dc":suitTips = PromptString.cItemTipDC;
						break;
					case "mdc":suitTips = PromptString.cItemTipMaxDC;
						break;
					case "mc":suitTips = PromptString.cItemTipMC;
						break;
					case "mmc":suitTips = PromptString.cItemTipMaxMC;
						break;
					case "sc":suitTips = PromptString.cItemTipSC;
						break;
					case "msc":suitTips = PromptString.cItemTipMaxSC;
						break;
					case "hp":suitTips = PromptString.cItemTipMaxHp;
						break;
					case "mp":suitTips = PromptString.cItemTipMaxMp;
						break;
					case "ac":suitTips = PromptString.cItemTipAC;
						break;
					case "acm":suitTips = PromptString.cItemTipMaxAC;
						break;
					case "mac":suitTips = PromptString.cItemTipMAC;
						break;
					case "macm":suitTips = PromptString.cItemTipMaxMAC;
						break;
					case "luck":suitTips = PromptString.cItemTipLuck;
						break;
					case "cr":suitTips = PromptString.cItemCriteRate;
						break;
					case "acc":suitTips = PromptString.cItemTipAcc;
						break;
					case "dod":suitTips = PromptString.cItemTipDodge;
						break;
					case "xxb":suitTips = PromptString.cItemTipVampireTrigger;
						vampire = true;
						break;
					case "xxs":suitTips = PromptString.cItemTipVampire;
						vampire = true;
						break;
					}

					if(vampire)
					{
						res=  res + makespan(color,"<"+valueB["suitNum"]+">"+suitTips+"："+"+"+valueC[j]+"%<br>");
                    }
                    else
                    {
						res=  res +makespan(color,"<"+valueB["suitNum"]+">"+suitTips+"："+"+"+valueC[j]+"<br>");
					}
				}
			}
			return res;
		}
		/// <summary>
		/// Returns "" for zero or negative values, which makes the caller's Length check skip that
		/// stat.
		/// </summary>
		private string tip_make_equip_jiping_base(string domain, int _value)
		{
			string res = ""; 
			if(_value>0)
			{
				res = makespan("i_value_jiping","+"+_value+" "+domain);				
			}
			return res;
		}
		/// <summary>
		/// Lists the item's rolled extra stats as "+value label" lines, each shown only when
		/// positive and separated by "&lt;br&gt;" with no leading break. A title line is put on top
		/// when anything was added; an item with no positive extras gives "".
		/// </summary>
		private string tip_make_equip_jiping(InterItem item , InterItemDef item_define)
		{
			string res = ""; 
			string res1 = "";   

			res1 = tip_make_equip_jiping_base(PromptString.cItemTipMaxAC,item.mAddAC);
			if(res1.Length >0)
			{   			
				if(res.Length>0)
					res += "<br>";
				res += res1;         
			}   

			res1 = tip_make_equip_jiping_base(PromptString.cItemTipMaxMAC,item.mAddMAC);
			if(res1.Length >0)
			{                		   
				if(res.Length>0)
					res += "<br>";
				res += res1;        
			}   

			res1 = tip_make_equip_jiping_base(PromptString.cItemTipMaxDC,item.mAddDC);
			if(res1.Length >0)
			{                		   
				if(res.Length>0)
					res += "<br>";
				res += res1;              
			}   

			res1 = tip_make_equip_jiping_base(PromptString.cItemTipMaxMC,item.mAddMC);
			if(res1.Length >0)
			{                		   
				if(res.Length>0)
					res += "<br>";
				res += res1;              
			}   

			res1 = tip_make_equip_jiping_base(PromptString.cItemTipMaxSC,item.mAddSC);
			if(res1.Length >0)
			{   				
				if(res.Length>0)
					res += "<br>";
				res += res1;
			}   

			// HP and MP use literal labels here rather than PromptString entries.
			res1 = tip_make_equip_jiping_base("最大生命值",item.mAddHp);
			if(res1.Length >0)
			{   				
				if(res.Length>0)
					res += "<br>";
				res += res1;
			}   
			res1 = tip_make_equip_jiping_base("最大魔法值",item.mAddMp);
			if(res1.Length >0)
			{   				
				if(res.Length>0)
					res += "<br>";
				res += res1;
			}   

			// The title is added only after all stats, so an empty block gets no orphan heading.
			if(res.Length>0)
				res = makespan("i_title_jiping",PromptString.cItemTipAddProp) + "<br>" + res;

			return res;
		}
		/// <summary>
		/// Same as the extra-stat line builder but styled with i_value_upgrade.
		/// </summary>
		private string tip_make_equip_upgrade_base(string domain, int _value)
		{
			string res = ""; 
			if(_value>0)
			{
				res = makespan("i_value_upgrade","+"+_value+" "+domain);				
			}
			return res;
		}
		/// <summary>
		/// Renders "label:" plus a single value, or "" when the value is not positive. need_ok 1
		/// selects the success styles and any other value the fail styles. unit is appended
		/// directly, so 15 with "%" shows "15%".
		/// </summary>
		private string tip_make_equip_plus_attr(string domain, int _value, int need_ok, string unit="")
		{
			string res = ""; 
			if(_value>0)
			{
				if(need_ok == 1)
				{
					res = makespan("i_domain_plus_succ",domain + ":") + makespan("i_value_plus_succ", _value+unit);			
				}
				else
				{
					res = makespan("i_domain_plus_fail",domain + ":") + makespan("i_value_plus_fail", _value+unit);			
				}
			}
			return res;
		}
		/// <summary>
		/// Renders a "min-max" range when either bound is positive. For example, 2 and 5 give
		/// "2-5". Unlike the single-value form, no colon is added after the label.
		/// </summary>
		public string tip_make_equip_plus_attr2(string domain, int value1, int value2, int need_ok, string unit="")
		{
			string res = ""; 
			if(value1>0 || value2>0)
			{
				if(need_ok == 1)
				{
					res = makespan("i_domain_plus_succ",domain) + makespan("i_value_plus_succ", value1+"-"+value2+unit);			
				}
				else
				{
					res = makespan("i_domain_plus_fail",domain) + makespan("i_value_plus_fail", value1+"-"+value2+unit);			
				}
			}
			return res;
		}
		/// <summary>
		/// Renders one conditional bonus entry. It first works out whether the entry's condition
		/// holds and builds a matching coloured prefix, then adds one line per non-zero attribute.
		/// Every line starts with "&lt;br&gt;" plus that prefix, so entries can be concatenated
		/// directly. Need type 200 and unknown types leave need_ok 0 and an empty prefix, so their
		/// lines use the fail style.
		/// </summary>
		private string tip_make_equip_plus_one(InterItem item , InterItemDef item_define, InterItemPlusDef ipd)
		{
			string res = "";  					
			string res1 = ""; 									

			int need_ok = 0;
			string need_title = "";
			string need_title_disp = "";
			switch(ipd.mNeedType)
			{
            case 201:
                // Type 201 holds when the item carries the IF_IDDED flag.
                if ((item.mItemFlags & (int)InterItem.ItemFlags.IF_IDDED) != 0)
                {
					need_ok = 1;
					need_title = "( 鉴定 ) ";
					need_title_disp = makespan("i_title_plus_succ", need_title);
				}
				else
				{
					need_title = "(未鉴定) ";
					need_title_disp = makespan("i_title_plus_fail", need_title);
				}
				break;
			case 202:
				need_title = "(极品+" + ipd.mNeedParam1 + ") ";
				// Type 202 compares the sum of the five rolled combat extras with the threshold;
				// HP and MP extras do not count. For example, AC 1 plus DC 2 against threshold 3
				// is satisfied.
				if(item.mAddAC+item.mAddMAC+item.mAddDC+item.mAddMC+item.mAddSC >= ipd.mNeedParam1)
				{
					need_ok = 1;
					need_title_disp = makespan("i_title_plus_succ", need_title);
				}
				else
				{
					need_title_disp = makespan("i_title_plus_fail", need_title);
				}
				break;
			case 203:
				need_title = "(等级 " + ipd.mNeedParam1 + ") ";
				// Type 203 compares the main character's level, not the item's.
				if(mMainCharacter.mLevel >= ipd.mNeedParam1)
				{
					need_ok = 1;
					need_title_disp = makespan("i_title_plus_succ", need_title);
				}
				else
				{
					need_title_disp = makespan("i_title_plus_fail", need_title);
				}
				break;
			case 200:break;
			}

			res1 = tip_make_equip_plus_attr2(PromptString.cItemTipAC,ipd.mAC ,ipd.mACMax,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
		
			res1 = tip_make_equip_plus_attr2(PromptString.cItemTipMAC,ipd.mMAC,ipd.mMACMax,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
		
			res1 = tip_make_equip_plus_attr2(PromptString.cItemTipDC,ipd.mDC,ipd.mDCMax,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
		
			res1 = tip_make_equip_plus_attr2(PromptString.cItemTipMC,ipd.mMC ,ipd.mMCMax , need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
		
			res1 = tip_make_equip_plus_attr2(PromptString.cItemTipSC,ipd.mSC,ipd.mSCMax,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
		
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipLuck,ipd.mLuck,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipUnluck,ipd.mCurse,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipAcc,ipd.Accuracy,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
            } 
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipDodge,ipd.Dodge,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
            }
            
			// Shown as a percentage of mMaxMagicAnti, cast to int. For example, 3 against a
			// maximum of 10 shows 30%.
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMDodge,(int)(ipd.AntiMagic *100/mMaxMagicAnti),need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}
			// The stored value is multiplied by 10 before the "%" unit, so 3 displays as 30%; the
			// recovery lines below use the same scaling.
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge,ipd.AntiPosion * 10 ,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}
			
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipHpRecover,ipd.HpRecover*10,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMPRecover,ipd.MpRecover*10,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipPosionRecover,ipd.PosionRecover *10,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}
			
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMaxHp,ipd.MaxHP,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMaxMp,ipd.MaxMP,need_ok);
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;      
			}   
			// These percentage variants reuse the max HP and MP labels, told apart only by the "%"
			// unit.
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMaxHp,ipd.MaxHPPres,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;         
			}   
			res1 = tip_make_equip_plus_attr(PromptString.cItemTipMaxMp,ipd.MaxMPPres,need_ok,"%");
			if(res1.Length >0)
			{                		   
				res += "<br>" + need_title_disp + res1;      
			}   
			
			return res;
		}
		/// <summary>
		/// Decides whether a bonus entry is active, using the same tests as the tooltip. The one
		/// difference is that type 200 compares the item's own level with the threshold. Unknown
		/// need types are never active.
		/// </summary>
		private bool is_equip_plus_attr_open(InterItem item , InterItemDef item_define, InterItemPlusDef ipd)
		{
			switch(ipd.mNeedType)
			{
			case 200:
				if(item.mLevel >= ipd.mNeedParam1)
					return true;
				return false;
		
			case 201: 
				if((item.mItemFlags & (int)InterItem.ItemFlags.IF_IDDED) != 0)
					return true;
				return false;
		
			case 202: 
				if(item.mAddAC+item.mAddMAC+item.mAddDC+item.mAddMC+item.mAddSC >= ipd.mNeedParam1)
					return true;
				return false;
		
			case 203: 
				if(mMainCharacter.mLevel >= ipd.mNeedParam1)
					return true;
				return false;
			}
			return false;
		}
		/// <summary>
		/// Sums one attribute over all active bonus entries by reflection. att must name a public
		/// int property of InterItemPlusDef; otherwise GetProperty yields null or the unboxing cast
		/// throws.
		/// </summary>
		private int get_equip_plus_attr(InterItem item , InterItemDef item_define, string att)
		{   
			int res = 0;	   
			foreach(InterItemPlusDef ipd in item_define.mPlusA)
			{           
				if(!is_equip_plus_attr_open(item,item_define,ipd))
					continue;

				res += (int)ipd.GetType().GetProperty(att).GetValue(ipd,null);
			}
			return res;
		}   
		/// <summary>
		/// Only equipped items (negative mPosition) get strengthen tips. The slot maps to a table
		/// index of job base plus slot offset. For example, job 101 gives base 200, and position -6
		/// adds 2 for index 202. An unmapped job leaves base 0, and an unmapped slot leaves index
		/// 0.
		/// </summary>
		private string tip_make_equip_plus_all_AF(InterItem item , InterItemDef item_define, int Strengthenlevel,int target)
		{	   
			if (item.mPosition < 0)
            {     
				int index = 0;
                int  job = 0;
                int Jobindex = 100;
				// target 0 means the main character's job and equip window. Any other value is
				// used as the job code itself and reads the target equip window.
				if(target == 0)
				{
					Jobindex = mMainCharacter.mJob;
				}
				else
				{
					Jobindex = target;
				}
				if(Jobindex == 100)
				{
					job = 100;
				}
				else if(Jobindex ==101)
				{
					job = 200;	
				}
				else if(Jobindex ==102)
				{
					job = 300;		
				}               
				switch(item.mPosition)
                {
                    case -4:
						index = job;
						break;
					case -14:
						index=job+1;
						break;
					case -6:
						index = job+2;
						break;
					case -10:
						index = job+3;
						break;
					case -11:
						index = job+4;
						break;
					case -12:
						index = job+5;
						break;
					case -13:
						index = job+6;
						break;
					case -16:
						index = job+7;
						break;
					case -18:
						index = job+8;
						break;
					case -20:
						index = job+9;
						break;
					case -22:
						index = job+10;
						break;
					case -8:
						index = job+12;
						break;
                }       
				Dictionary<object, object> equipWindow = new Dictionary<object, object>();               
				if(target == 0)
				{
					if(!mEquipWindow.ContainsKey(index))
					{
						return "";
					}
				    // The entry is copied into a local dictionary while holding the lock on
				    // mEquipWindow; the reads below use only the local copy.
				    lock (mEquipWindow)
				    {
					    equipWindow[index] = mEquipWindow[index];
				    }

				}
				else
				{
					if(mTargetEquipWindow==null)
					{
						return "";
					}
					if(!mTargetEquipWindow.ContainsKey(index))
					{
						return "";
					}
					equipWindow[index] = mTargetEquipWindow[index];
				}
				Dictionary<int, int> param;
                // The strengthen table is chosen by job. Any job other than 100, 101 or 102 gives
                // "".
                switch (Jobindex)
                { 
					case 100:
						param = SoldiersStrengthen[index];
						break;
					case 101:
						param = MasterStrengthen[index];
						break;
					case 102:
						param = PriestsStrengthen[index];
						break;
					default:
						return "";
				}

				string res = "";   					
				string res1 = "";  							
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipAC,((InterEquipWindow)equipWindow[index]).mAddAC,((InterEquipWindow)equipWindow[index]).mAddACMax,Strengthenlevel,param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }   
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipMAC, ((InterEquipWindow)equipWindow[index]).mAddMAC, ((InterEquipWindow)equipWindow[index]).mAddMACMax, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }  
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipDC, ((InterEquipWindow)equipWindow[index]).mAddDC, ((InterEquipWindow)equipWindow[index]).mAddDCMax, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }  
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipMC, ((InterEquipWindow)equipWindow[index]).mAddMC, ((InterEquipWindow)equipWindow[index]).mAddMCMax, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }  
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipSC, ((InterEquipWindow)equipWindow[index]).mAddSC, ((InterEquipWindow)equipWindow[index]).mAddSCMax, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }  
                // A max of -1 marks HP and MP as single-value bonuses, which the level-tip builder
                // formats without a range.
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxHp, ((InterEquipWindow)equipWindow[index]).mAddHp, -1, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }  
                res1 = tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxMp, ((InterEquipWindow)equipWindow[index]).mAddMp, -1, Strengthenlevel, param);
			    if(res1.Length >0)
			    {                		   
				    if(res.Length>0)
					    res += "<br>";
				    res += res1;         
			    }   
			    return res;
            }
			return "";
		}
		/// <summary>
		/// Builds the strengthen line for one stat. The label gets the 最大 prefix when min is 0 and
		/// 最小 otherwise; the two literal labels are swapped for a fixed label. The min-max text
		/// only gates output and returns "" when neither bound is positive. Each key of param is a
		/// strengthen threshold, and res is rebuilt for every key, so only the last key in
		/// enumeration order is returned.
		/// </summary>
		private string tip_make_equip_plus_LevelTip(string domain, int min, int max, int Strengthenlevel,Dictionary<int, int> param)
		{
			string res = "";   					
			string res1 = ""; 
			switch(domain)
			{
			    case "生命上限":
					if(min == 0){domain = "最大物理防御：";}
					else {domain = "最小物理防御：";}
				    break;
			    case "魔法上限":
					if(min == 0){domain = "最大物理防御：";}
					else {domain = "最小物理防御：";}
			    	break;
			    default:
					if(min == 0){domain = "最大" + domain + "：";}
					else {domain = "最小" + domain + "：";}
				    break;
			}
			if(min > 0 || max > 0 )
			{
				res1 += makespan("i_value_base",min + "-");
				res1 += makespan("i_value_base",max+"");
			} 

			if(res1.Length ==0)
			{
				return res1;
			}
			foreach(int key in param.Keys)
			{
				// Thresholds at or below Strengthenlevel use the i_name style and others the fail
				// style. For example, param {3:2, 6:4} at level 5 ends on key 6 in fail style.
				if(Strengthenlevel >=key)
				{
					if(max == -1)
					{
						res = makespan(@"i_name","[强化+"+key.ToString()+"] "+domain+":")+param[key]+"&";
					}
					else if(min == 0)
					{
						res = makespan(@"i_name","[强化+"+key.ToString()+"] "+domain+":")+min+"+"+param[key];
					}
					else
					{
                    	res = makespan(@"i_name","[强化+"+key.ToString()+"] "+domain+":")+param[key]+"+"+max;
					}
					
				}
				else{
					if(max == -1)
					{
						res = makespan(@"i_title_plus_fail","[强化+"+key.ToString()+"] "+domain+":")+param[key]+"&";
					}
					else if(min == 0)
					{
						res = makespan(@"i_title_plus_fail","[强化+"+key.ToString()+"] "+domain+":"+min+"+"+param[key]);
					}
					else
					{
                    	res = makespan(@"i_title_plus_fail","[强化+"+key.ToString()+"] "+domain+":"+param[key]+"+"+min);
					}
				}

			}
	        return res;
       
        }
        /// <summary>
        /// Concatenates every bonus entry with no extra separators, because each renderer's lines
        /// start with "&lt;br&gt;". Need type 200 goes to the upgrade-activation renderer and all
        /// others to tip_make_equip_plus_one.
        /// </summary>
        private string tip_make_equip_plus_all(InterItem item, InterItemDef item_define)
		{
			string res = "";
			// Sorting happens in place, so the definition's shared mPlusA list stays reordered
			// after this call.
			item_define.mPlusA.Sort();		
			string res1;
			foreach(InterItemPlusDef ipd in item_define.mPlusA)
			{
				if(200 == ipd.mNeedType)//升级属性激活
				{
					res1 = tip_make_upgrade_activate(item, item_define,ipd);
				}
				else
				{
					res1 = tip_make_equip_plus_one(item, item_define,ipd);
				}
				if(res1.Length >0)
				{   
					
					res += res1;
				}   
			}
			
			
			return res;
		}
	}
}
