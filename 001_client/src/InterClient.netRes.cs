/*
 * Handlers that each decode one server message from a ByteArray and then either store the values
 * on InterClient, its map or its main character, or pack them into Dictionary<object,object>
 * payloads for InterClientEvent.Call_* methods. The order of the readInt, readUnsignedInt,
 * readByte and readString calls is the message layout, so reordering them shifts every later
 * field. Some handlers read through the mMsg field rather than the msg parameter. Changes to
 * mItemDesp2, mMainCharacter.mItems, mFriends, mMap.mGhosts and mMiniGhosts happen under a lock on
 * that collection. netNotifyPlayerChange and SpringBeauty work as a pair: the first shows a
 * temporary appearance and arms mBeautyTimer, and the second restores the saved values when the
 * timer elapses.
 */
using System.Collections.Generic;
using System.Timers;

namespace InterMsg
{
	public partial class InterClient
	{
		public void netNotifyVipInfo(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>(); 
			// The three integers are read through mMsg and the description through
			// readString(msg), in the order level, nextreq, levelreq, desp.
			da_i.Add("level",mMsg.readInt());
			da_i.Add("nextreq",mMsg.readInt());
			da_i.Add("levelreq",mMsg.readInt());
			da_i.Add("desp",readString(msg));
			
			InterClientEvent.Call_NOTIFY_VIP_INFO(da_i);
		}
		
		public void netNotifyVipDrawStatus(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>(); 
			da_i.Add("draw",msg.readInt());
			
			InterClientEvent.Call_NOTIFY_VIPDRAW_STATUS(da_i);
		}
		
		public void netNotifyIfVip(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>(); 
			da_i.Add("level",mMsg.readInt());
			
			InterClientEvent.Call_NOTIFY_IF_VIP(da_i);
		}
		
		public void netNotifyHaveNoVipProps(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>(); 
			da_i.Add("havevipprop",mMsg.readInt());
			
			InterClientEvent.Call_NOTIFY_HAVE_VIP_PROPS(da_i);
		}
		
		public void netNotifyGotoEnd(ByteArray msg)
		{
			// The string is read and then discarded, so the payload is consumed without any state
			// change or event.
			readString(msg);
		}
		
		public void netNotifyFreeDirectFly(ByteArray msg)
		{
			// The value is stored and no event is raised.
			mFreeDirectFly=msg.readInt();
		}
		
		public void netNotifyAchieveDone(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>();
			// Reads aid and then ap, both through mMsg.
			da_i.Add("aid",mMsg.readInt());
			da_i.Add("ap",mMsg.readInt());
			InterClientEvent.Call_NOTIFY_ACHIEVE_DONE(da_i);
		}
		
		public void netNotifyListTalkList(ByteArray msg)
		{
			string mes=readString(msg);
			InterClientEvent.Call_NOTIFY_LIST_TALK_LIST(mes);
		}
		
		public void netNotifyListTalkContent(ByteArray msg)
		{
			string mes=readString(msg);
			InterClientEvent.Call_NOTIFY_LIST_TALK_CONTENT(mes);
		}
		
		public void netNotifyListTalkTitle(ByteArray msg)
		{
			// Reads the string "m" first and then the integer "seed" through mMsg.
			Dictionary<object,object> k=new Dictionary<object,object>();
			k.Add("m",readString(msg));
			k.Add("seed",mMsg.readInt());
			InterClientEvent.Call_NOTIFY_LIST_TALK_TITLE(k);
		}
		
		public void netNotifyGuiShowMergeEquip(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>();
			
			// The layout is target_id, seed, six interleaved (need_id, need_upd) pairs and a
			// closing info string, for a total of 14 integers before the string.
			da_i.Add("target_id",msg.readInt());
			da_i.Add("seed",mMsg.readInt());
			
			List<object> identlist=new List<object>();
			List<object> updlist=new List<object>();
			
			// The count of six pairs is fixed, so each list always has six entries, for example
			// reads of 10,1,11,2 produce need_id [10,11,…] and need_upd [1,2,…].
			for(int i=0;i<6;i++)
			{
				identlist.Add(msg.readInt());
				updlist.Add(msg.readInt());
			}
			
			da_i.Add("need_id",identlist);
			da_i.Add("need_upd",updlist);
			da_i.Add("info",readString(msg));
			
			InterClientEvent.Call_GUI_SHOW_MERGE_EQUIP(da_i);
		}
		
		public void netNotifyHighFocus(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>();
			
			// The layout is window, txt, xx, yy, goodname, with strings and integers interleaved.
			da_i.Add("window",msg.readInt());
			da_i.Add("txt",readString(msg));
			da_i.Add("xx",msg.readInt());
			da_i.Add("yy",msg.readInt());
			da_i.Add("goodname",readString(msg));
			
			InterClientEvent.Call_NOTIFY_HIGH_FOCUS(da_i);
		}
		
		public void netResProtectItem(ByteArray msg)
		{
			int res=msg.readInt();
			InterClientEvent.Call_RES_PROTECT_ITEM(res);
		}
		
		public void netNotifyItemPlusDesp(ByteArray msg)
		{
			// All 36 integers are read before the lookup, so the message is fully consumed even
			// when itemtypeid is unknown or maps to null.
			int itemplus=msg.readInt();
			int itemtypeid=msg.readInt();
			
			int needtype=msg.readInt();
			int needparam1=msg.readInt();
			int needparam2=msg.readInt();
			int needparam3=msg.readInt();
			int needparam4=msg.readInt();
			int needparam5=msg.readInt();
			int ac=msg.readInt();
			int acMax=msg.readInt();
			int mac=msg.readInt();
			int macMax=msg.readInt();
			int dc=msg.readInt();
			int dcMax=msg.readInt();
			int mc=msg.readInt();
			int mcMax=msg.readInt();
			int sc=msg.readInt();
			int scMax=msg.readInt();
			int luck=msg.readInt();
			int curse=msg.readInt();
			int accuracy=msg.readInt();
			int dodge=msg.readInt();
			int crateRate=msg.readInt();
			int antiMagic=msg.readInt();
			int antiPosion=msg.readInt();
			int hpRecover=msg.readInt();
			int mpRecover=msg.readInt();
			int posionRecover=msg.readInt();
			int xixueProb=msg.readInt();
			int xixuePres=msg.readInt();
			int fantanProb=msg.readInt();
			int fantanPres=msg.readInt();
			int maxHP=msg.readInt();
			int maxMP=msg.readInt();
			int maxHPPres=msg.readInt();
			int maxMPPres=msg.readInt();
			// Only item types already present in mItemDesp2 with a non-null definition receive the
			// plus definition; any other type is dropped silently.
			lock(mItemDesp2)
			{
				if(mItemDesp2.ContainsKey(itemtypeid))
				{
					InterItemDef iidef=mItemDesp2[itemtypeid];
					if(iidef != null)
					{
						InterItemPlusDef plusdef=new InterItemPlusDef();
						plusdef.mItemPlusDef=itemplus;
						plusdef.mItemTypeID=itemtypeid;
						
						plusdef.mNeedType=needtype;
						plusdef.mNeedParam1=needparam1;
						plusdef.mNeedParam2=needparam2;
						plusdef.mNeedParam3=needparam3;
						plusdef.mNeedParam4=needparam4;
						plusdef.mNeedParam5=needparam5;
						plusdef.mAC=ac;
						plusdef.mACMax=acMax;
						plusdef.mMAC=mac;
						plusdef.mMACMax=macMax;
						plusdef.mDC=dc;
						plusdef.mDCMax=dcMax;
						plusdef.mMC=mc;
						plusdef.mMCMax=mcMax;
						plusdef.mSC=sc;
						plusdef.mSCMax=scMax;
						plusdef.mLuck=luck;
						plusdef.mCurse=curse;
						plusdef.Accuracy=accuracy;
						plusdef.Dodge=dodge;
						plusdef.mCriteRate=crateRate;
						plusdef.AntiMagic=antiMagic;
						plusdef.AntiPosion=antiPosion;
						plusdef.HpRecover=hpRecover;
						plusdef.MpRecover=mpRecover;
						plusdef.PosionRecover=posionRecover;
						plusdef.XixueProb=xixueProb;
						plusdef.XixuePres=xixuePres;
						plusdef.FantanProb=fantanProb;
						plusdef.FantanPres=fantanPres;
						plusdef.MaxHP=maxHP;
						plusdef.MaxMP=maxMP;
						plusdef.MaxHPPres=maxHPPres;
						plusdef.MaxMPPres=maxMPPres;
						
						// Each message appends a new entry, and nothing checks mPlusA for an
						// existing entry with the same mItemPlusDef, so a repeated message adds a
						// duplicate.
						iidef.mPlusA.Add(plusdef);
					}
				}
			}
		}
		
		public void netNotifyTreasuresList(ByteArray msg)
		{
			// idlist selects which cached list is rebuilt, from 1 to 5. The second integer is read
			// and ignored, and listcount gives the number of entries that follow.
			int idlist=msg.readInt();
			msg.readInt();
			int listcount=msg.readInt();
			int i=0;
			Dictionary<object,object> info=new Dictionary<object,object>();
			
			// An idlist outside 1 to 5 reads no entries, so the listcount entries that follow are
			// left unread.
			if(1==idlist)
			{
				// mTreasureFindResult is cleared before it is replaced, so any other holder of the
				// old list reference also sees it emptied. Lists 2 to 4 are only replaced.
				mTreasureFindResult.Clear();
				mTreasureFindResult=null;
				mTreasureFindResult=new List<object>();
				i=0;
				// Each entry is type_id, treasure_name, treasure_color. With listcount 0 the list
				// is left empty.
				while(i<listcount)
				{
					info=new Dictionary<object,object>();
					info.Add("type_id",msg.readInt());
					info.Add("treasure_name",readString(msg));
					info.Add("treasure_color",msg.readInt());
					mTreasureFindResult.Add(info);
					i++;
				}
			}
			else if(2==idlist)
			{
				mTreasureList=null;
				mTreasureList=new List<object>();
				i=0;
				while(i<listcount)
				{
					info=new Dictionary<object,object>();
					info.Add("type_id",msg.readInt());
					info.Add("treasure_name",readString(msg));
					info.Add("treasure_color",msg.readInt());
					mTreasureList.Add(info);
					i++;
				}
			}
			else if(3==idlist)
			{
				mTreasureRecentList=null;
				mTreasureRecentList=new List<object>();
				i=0;
				while(i<listcount)
				{
					info=new Dictionary<object,object>();
					info.Add("type_id",msg.readInt());
					info.Add("treasure_name",readString(msg));
					info.Add("treasure_color",msg.readInt());
					mTreasureRecentList.Add(info);
					i++;
				}
			}
			else if(4==idlist)
			{
				mTreasureFindNews=null;
				mTreasureFindNews=new List<object>();
				i=0;
				while(i<listcount)
				{
					info=new Dictionary<object,object>();
					info.Add("type_id",msg.readInt());
					info.Add("treasure_name",readString(msg));
					info.Add("treasure_color",msg.readInt());
					mTreasureFindNews.Add(info);
					i++;
				}
				
				// Of lists 1 to 4, only the find-news list raises an event. Lists 1 to 3 are
				// updated silently.
				InterClientEvent.Call_NOTIFY_TREASURE_FIND_NEWS(null);
			}
			else if(5==idlist)
			{
				i=0;
				while(i<listcount)
				{
					// In list 5 the third field is a bag position, not a color. The info
					// dictionary is used only to drive the removal and is then discarded.
					info=new Dictionary<object,object>();
					info.Add("type_id",msg.readInt());
					info.Add("treasure_name",readString(msg));
					info.Add("position",msg.readInt());
					
					// Each listed position is removed from the main character's items under its
					// lock. A position that is not present is skipped.
					lock(mMainCharacter.mItems)
					{
						if(mMainCharacter.mItems.ContainsKey(info["position"]))
						{
							mMainCharacter.mItems.Remove(info["position"]);
						}
					}
					i++;
				}
				
				// Raised once after all removals, even when listcount is 0.
				InterClientEvent.Call_NOTIFY_TREASURE_DEPOT_UPDATE(null);
			}
		}
		
		public void netNotifyBlackBoard(ByteArray msg)
		{
			int flags=msg.readInt();
			string title=readString(msg);
			string mes=readString(msg);
			
			// All three fields are stored before the event fires, and the event carries no
			// payload.
			mBlackBoardFlags=flags;
			mBlackBoardTitle=title;
			mBlackBoardMsg=mes;
			
			InterClientEvent.Call_BLACK_BOARD_NOTIFY(null);
		}
		
		public void netNotifyFriendChange(ByteArray msg)
		{
			string friendname=readString(msg);
			int friendtitle=msg.readInt();
			int friendonlinestate=msg.readInt();
			int job=msg.readInt();
			int level=msg.readInt();
			int rebornlevel=msg.readInt();
			
			// Friends are keyed by name. A negative friendtitle deletes the friend, and any other
			// value creates or updates the friend.
			lock(mMainCharacter.mFriends)
			{
				if(mMainCharacter.mFriends.ContainsKey(friendname))
				{
					// For example, friendtitle -1 for a known name removes that friend. The other
					// fields read from the message are ignored.
					if(friendtitle<0)
					{
						mMainCharacter.mFriends.Remove(friendname);
					}
					else
					{
						// An existing friend's dictionary is changed in place, so its name entry
						// and any extra keys are kept.
						Dictionary<object,object> player=(Dictionary<object,object>)mMainCharacter.mFriends[friendname];
						player["title"]=friendtitle;
						player["online_state"]=friendonlinestate;
						
						player["job"]=job;
						player["level"]=level;
						player["rebornlevel"]=rebornlevel;
					}
				}
				else
				{
					// A negative title for an unknown name does nothing.
					if(friendtitle >= 0)
					{
						Dictionary<object,object> player=new Dictionary<object,object>();
						player.Add("name",friendname);
						player.Add("title",friendtitle);
						player.Add("online_state",friendonlinestate);
						
						player.Add("job",job);
						player.Add("level",level);
						player.Add("rebornlevel",rebornlevel);
						mMainCharacter.mFriends[friendname]=player;
					}
				}
			}
		}
		
		public void netNotifyFriendFresh(ByteArray msg)
		{
			// The message body is not read. Only the refresh event is raised.
			InterClientEvent.Call_RES_FRIEND_FRESH(null);
		}
		
		public void netNotifyGuiOpenPanel(ByteArray msg)
		{
			int panelid=msg.readInt();
			
			InterClientEvent.Call_NOTIFY_GUI_OPEN_PANEL(panelid);
		}
		
		public void netResMapChat(ByteArray msg)
		{			
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_MAP_CHAT(chatmsg);
		}
		
		public void netResPrivateChat(ByteArray msg)
		{
			Dictionary<object,object> total=new Dictionary<object,object>();
			// Reads targetname and then msg.
			total.Add("targetname",readString(msg));
			total.Add("msg",readString(msg));
			InterClientEvent.Call_RES_PRIVATE_CHAT(total);
		}
		
		public void netResGroupChat(ByteArray msg)
		{
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_GROUP_CHAT(chatmsg);
		}
		
		public void netResGuildChat(ByteArray msg)
		{
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_GUILD_CHAT(chatmsg);
		}
		
		public void netResNormalChat(ByteArray msg)
		{
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_NORMAL_CHAT(chatmsg);
		}
		
		public void netResUpgradeNoGold(ByteArray msg)
		{
			int itemtypeid=msg.readInt();
			InterClientEvent.Call_RES_UPGRADE_NOGOLD(itemtypeid);
		}
		
		public void netResWorldChat(ByteArray msg)
		{
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_WORLD_CHAT(chatmsg);
		}
		
		public void netResHornChat(ByteArray msg)
		{
			string chatmsg=readString(msg);
			InterClientEvent.Call_RES_HORN_CHAT(chatmsg);
		}
		
		public void netNotifyProsperityChange(ByteArray msg)
		{
			
			// Both values are stored before the payload-less event fires.
			mProsperity=msg.readInt();
			mProsperityNext=msg.readInt();
			
			InterClientEvent.Call_PROSPERITY_CHANGE(null);
		}
		
		public void netResInfoItemExchange(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>();
			
			// The layout is pos, type_id, ret, msg. The boxed values are then copied into the
			// mInfoItemExchange* fields, and the casts work because each key holds the type that
			// was read into it.
			da_i.Add("pos",msg.readInt());
			da_i.Add("type_id",msg.readInt());
			da_i.Add("ret",msg.readInt());
			da_i.Add("msg",readString(msg));
			mInfoItemExchangeResult=(int)da_i["ret"];
			mInfoItemExchangePos=(int)da_i["pos"];
			mInfoItemExchangeMsg=(string)da_i["msg"];
			mInfoItemExchangeTypeID=(int)da_i["type_id"];
			
			InterClientEvent.Call_RES_INFO_ITEM_EXCHANGE(da_i);
		}
		
		public void netResItemExchange(ByteArray msg)
		{
			Dictionary<object,object> da_i=new Dictionary<object,object>();
			
			// Like netResInfoItemExchange but with no message string, and it caches nothing.
			da_i.Add("pos",msg.readInt());
			da_i.Add("type_id",msg.readInt());
			da_i.Add("ret",msg.readInt());
			
			InterClientEvent.Call_RES_ITEM_EXCHANGE(da_i);
		}
		
		public void netResGetChartInfo(ByteArray msg)
		{
			int type=msg.readInt();
			int page=msg.readInt();
			int count=msg.readInt();
			List<Dictionary<object,object>> data=new List<Dictionary<object,object>>();
			
			// type and page are copied into every row, so each row identifies its own chart. count
			// 0 yields an empty list that still replaces mChartData.
			for(int i=0;i<count;i++)
			{
				Dictionary<object,object> info=new Dictionary<object,object>();
				info.Add("DDType",type);
				info.Add("DDPage",page);
				info.Add("DDName",readString(msg));
				info.Add("DDLevel",msg.readInt());
				info.Add("DDJob",msg.readInt());
				info.Add("DDVip",msg.readInt());
				info.Add("DDRebornLevel",msg.readInt());
				info.Add("DDGuildName",readString(msg));
				info.Add("DDParam",msg.readInt());
				data.Add(info);
			}
			
			mChartType=type;
			mChartPage=page;
			mChartData=data;
			
			InterClientEvent.Call_CHART_INFO(data);
		}
		
		/// <summary>
		/// Updates or creates the consign-sell record at a bag position. What happens depends on
		/// the stored status when a record exists, and on the incoming status when it does not.
		/// </summary>
		public void netResConsignSellStatusChange(ByteArray msg)
		{
			
			int position=msg.readInt();
			int remaintime=msg.readInt();
			int moneytype=msg.readInt();
			int moneynum=msg.readInt();
			int iteminfostatus=msg.readInt();
			
			
			Dictionary<object,object> docDic;
			if(mMainCharacter.mConsignSellItemsInfo.ContainsKey(position))
			{
				docDic=(Dictionary<object,object>)mMainCharacter.mConsignSellItemsInfo[position];
				// When the stored status is CONSIGNSELL_ITEM_SELLING_PAIMAIING, the record is
				// removed and the five incoming values are ignored.
				if((int)docDic["mItemStatus"] == (int)InterConsignItemStatus.CONSIGNSELL_ITEM_SELLING_PAIMAIING)
				{
					mMainCharacter.mConsignSellItemsInfo.Remove(position);
				}
				else
				{
					// Any other stored status is overwritten in place with all five incoming
					// values, including the new status.
					docDic["mPosition"]=position;
					docDic["mRemainTime"]=remaintime;
					docDic["mMoneyType"]=moneytype;
					docDic["mMoneyNum"]=moneynum;
					docDic["mItemStatus"]=iteminfostatus;
				}
			}
			else
			{
				docDic=new Dictionary<object,object >();
				docDic.Add("mPosition",position);
				docDic.Add("mRemainTime",remaintime);
				docDic.Add("mMoneyType",moneytype);
				docDic.Add("mMoneyNum",moneynum);
				docDic.Add("mItemStatus",iteminfostatus);
				// A new record is stored only when its status is SELLING_NORMAL, SELLING_YIJIA or
				// SELLED. Any other status is dropped, but the change event below still fires.
				if((int)docDic["mItemStatus"]==(int)InterConsignItemStatus.CONSIGNSELL_ITEM_SELLING_NORMAL ||
				   (int)docDic["mItemStatus"]==(int)InterConsignItemStatus.CONSIGNSELL_ITEM_SELLING_YIJIA ||
				   (int)docDic["mItemStatus"]==(int)InterConsignItemStatus.CONSIGNSELL_ITEM_SELLED)
				{
					mMainCharacter.mConsignSellItemsInfo[docDic["mPosition"]]=docDic;
				}
			}
			
			InterClientEvent.Call_CONSIGN_ITEM_STATUS_CHANGE(null);
		}
		
		public void netResGetConsignBuyInfo(ByteArray msg)
		{
			// Type and page are stored straight into fields, and the rows then follow as itemid1,
			// itemid2, consigner, remainTime, priceType, priceNum.
			mConsignBuyType=msg.readInt();
			mConsignBuyPage=msg.readInt();
			int count=msg.readInt();
			List<object> data=new List<object>();
			
			for(int i=0;i<count;i++)
			{
				Dictionary<object,object> info=new Dictionary<object,object>();
				info.Add("DDitemid1",msg.readInt());
				info.Add("DDitemid2",msg.readInt());
				info.Add("DDconsigner",readString(msg));
				info.Add("DDremainTime",msg.readInt());
				info.Add("DDpriceType",msg.readInt());
				info.Add("DDpriceNum",msg.readInt());
				
				data.Add(info);
			}
			
			mConsignBuyData=data;
			
			InterClientEvent.Call_CONSIGN_BUY_INFO(null);
		}
		
		public void netResGetHuntLifeInfo(ByteArray msg)
		{
			// Six header integers are stored directly, followed by exactly nine (huntid, enable)
			// pairs regardless of any count.
			mCurHuntPage=msg.readInt();
			mHuntPage=msg.readInt();
			mFreeHuntTimes=msg.readInt();
			mHuntLifeTimes=msg.readInt();
			mHuntBuyTimes=msg.readInt();
			mLightHuntTimes=msg.readInt();
			
			List<object> data=new List<object>();
			
			for(int i=0;i<9;i++)
			{
				Dictionary<object,object> info=new Dictionary<object,object>();
				info.Add("huntid",msg.readInt());
				info.Add("enable",msg.readInt());
				data.Add(info);
			}
			
			mHuntData=data;
			
			InterClientEvent.Call_HUNTLIFE_INFO(null);
		}
		
		public void netNotifyTeamInfo(ByteArray msg)
		{
			// Ghosts are keyed by the string form of the player id.
			int targetpid=msg.readInt();
			int teamid=msg.readInt();
			string teamname=readString(msg);
			
			lock(mMap.mGhosts)
			{
				// The team fields are set and the event raised only when the player is currently
				// in mGhosts. Otherwise the message has no effect.
				if(mMap.mGhosts.ContainsKey(targetpid.ToString()))
				{
					InterGhost player=mMap.mGhosts[targetpid.ToString()];
					player.mTeamID=teamid;
					player.mTeamName=teamname;
					InterClientEvent.Call_TEAM_INFO(targetpid);
				}
			}
		}
		
		public void netNotifyOfflineExpInfo(ByteArray msg)
		{
			// All seven values are read through mMsg and stored, and no event is raised.
			mOfflineTime=mMsg.readInt();
			mOfflineTimeValide=mMsg.readInt();
			mOfflineTimeValideMax=mMsg.readInt();
			mOfflineExp=mMsg.readInt();
			mOfflinePrice1=mMsg.readInt();
			mOfflinePrice2=mMsg.readInt();
			mOfflinePrice4=mMsg.readInt();
		}
		
		/// <summary>
		/// Timer callback for mBeautyTimer that restores the cloth, weapon, effect and equip effect
		/// saved by netNotifyPlayerChange. mWing is not restored.
		/// </summary>
		public void SpringBeauty(object source, ElapsedEventArgs e)
		{
			lock(mMap.mGhosts)
			{
				// If the ghost for mBeautySrcId is no longer present, nothing is restored,
				// mBeautyFlag stays 1 and the timer is not stopped.
				if(mMap.mGhosts.ContainsKey(mBeautySrcId.ToString()))
				{
					InterGhost player=mMap.mGhosts[mBeautySrcId.ToString()];
					player.mCloth=mOldCloth;
					player.mWeapon=mWeapon;
					player.mTeXiao=mTexiao;
					player.mEquipEffect=mEquipef;
					// Clears the flag, raises the change event, calls BeautyOverReqest(1) and
					// stops the timer, all while mGhosts is still locked.
					mBeautyFlag = 0;
					InterClientEvent.Call_PLAYER_CHANGE(mBeautySrcId);
					BeautyOverReqest(1);
					mBeautyTimer.Stop();
				}
			}
		}
		
		public void netNotifyPlayerChange(ByteArray msg)
		{
			// The layout is srcid as an unsigned integer followed by seven integers, all read
			// through mMsg.
			uint srcid=mMsg.readUnsignedInt();
			int cloth=mMsg.readInt();
			int cloth1=mMsg.readInt();
			int oldver=mMsg.readInt();
			int weapon=mMsg.readInt();
			int wing=mMsg.readInt();
			int texiao=mMsg.readInt();
			int equip=mMsg.readInt();			
			// A positive oldver sets the timer interval to oldver*100 milliseconds, for example
			// oldver 30 gives 3000 ms. It also saves cloth (not cloth1), weapon, texiao and equip
			// for SpringBeauty to restore.
			if(oldver>0)
			{
				mBeautySrcId=srcid;
				mBeautyTimer.Interval = oldver*100;
				mBeautyFlag = 1;
				mOldCloth = cloth;
				mWeapon = weapon;
				mTexiao = texiao;
				mEquipef = equip;
			}
			lock(mMap.mGhosts)
			{
				if(mMap.mGhosts.ContainsKey(srcid.ToString()))
				{
					InterGhost player=mMap.mGhosts[srcid.ToString()];
					// cloth1 is what is shown now, while cloth is what SpringBeauty puts back once
					// the timer elapses.
					player.mCloth=cloth1;
					player.mWeapon=weapon;
					player.mWing=wing;
					player.mTeXiao=texiao;
					player.mEquipEffect=equip;
					InterClientEvent.Call_PLAYER_CHANGE(srcid);
				}
			}
			// The timer starts whenever mBeautyFlag is still 1, including when it was set by an
			// earlier message whose restore has not yet run.
			if(mBeautyFlag == 1)
			{
				mBeautyTimer.Start();
			}
		}
		
		public void netResUpdateTicket(ByteArray msg)
		{
			InterClientEvent.Call_UPDATE_TICKET(null);
		}
		
		public void netNotifyMonsterChat(ByteArray msg)
		{
			Dictionary<object,object> monsterchat=new Dictionary<object,object>();
			// srcid is read as an unsigned integer and stored boxed as uint.
			monsterchat.Add("srcid",msg.readUnsignedInt());
			monsterchat.Add("msg",readString(msg));
			
			InterClientEvent.Call_MONSTER_CHAT(monsterchat);
		}
		
		public void netNotifyChinaLimitLv(ByteArray msg)
		{
			mChinaLimitLv=msg.readInt();
			mChinaLimitTime=msg.readInt();
			string mes=readString(msg);
			// Records the local time of arrival alongside the level and time values.
			mChinaLimitTimeTick=getcurtime();
			
			InterClientEvent.Call_CHINA_LIMIT_LV(mes);
		}
		
		public void netNotifySignTime(ByteArray msg)
		{
			Dictionary<object,object> renwu=new Dictionary<object,object>();
			// The four values are read in the order online_time_today, continuous_sign_day,
			// is_sign_ok, is_signed_today.
			renwu.Add("online_time_today",msg.readInt());
			renwu.Add("continuous_sign_day",msg.readInt());
			renwu.Add("is_sign_ok",msg.readInt());
			renwu.Add("is_signed_today",msg.readInt());
			
			InterClientEvent.Call_SIGN_TIME(renwu);
		}
		
		public void netNotifySetModel(ByteArray msg)
		{
			uint srcid=msg.readUnsignedInt();
			int dType=msg.readInt();
			int dModel=msg.readInt();
			// A model change for the main character goes to mMainCharacter.mModel and raises an
			// event. For any other id it goes to a mini ghost and no event is raised.
			if(mMainCharacter.mID == srcid)
			{
				mMainCharacter.mModel[dType]=dModel;
				InterClientEvent.Call_SET_MODEL(null);
			}
			else
			{
				InterGhost mghost;
				// Mini ghosts are keyed by the raw uint id. A ghost is created and registered on
				// first reference, so later messages for that id reuse it.
				lock(mMap.mMiniGhosts)
				{
					if(mMap.mMiniGhosts.ContainsKey(srcid))
					{
						mghost=mMap.mMiniGhosts[srcid];
					}
					else
					{
						mghost=new InterGhost();
						mMap.mMiniGhosts[srcid]=mghost;
					}
				}
				if(mghost != null)
				{
					mghost.mModel[dType]=dModel;
				}
			}
		}
		
		public void netNotifyGUIShowTag(ByteArray msg)
		{
			int flag=msg.readInt();
			InterClientEvent.Call_NOTIFY_GUI_SHOW_TAG(flag);
		}
		
		public void netNotifyFreeReliveLevel(ByteArray msg)
		{
			// The value is stored without raising an event.
			mFreeReliveLevel=msg.readInt();
		}
		
		private void netNotifyURL(ByteArray msg)
		{
			// The eight strings are read in this fixed order and stored without raising an event.
			mRegURL=readString(msg);
			mLoginURL=readString(msg);
			mPayURL=readString(msg);
			mWebhomeURL=readString(msg);
			mBBSURL=readString(msg);
			mDownloadURL=readString(msg);
			mKefuURL=readString(msg);
			mFangchmURL=readString(msg);
		}
		
		private void netResMergeSteel(ByteArray msg)
		{
			// Each of these result handlers reads one integer status and forwards it unchanged to
			// its own event.
			int res=msg.readInt();
			InterClientEvent.Call_RES_MERGE_STEEL(res);
		}
		
		private void netResUpgradeEquip(ByteArray msg)
		{
			int res=msg.readInt();
			InterClientEvent.Call_RES_UPGRADE_EQUIP(res);
		}
		
		private void netResExchangeUpgrade(ByteArray msg)
		{
			int res=msg.readInt();
			InterClientEvent.Call_RES_EXCHANGE_UPGRADE(res);
		}
		
		private void netResReRandAdd(ByteArray msg)
		{
			int res=msg.readInt();
			InterClientEvent.Call_RES_RERANDADD(res);
		}
		
		private void netResClean(ByteArray msg)
		{
			int res=msg.readInt();
			InterClientEvent.Call_RES_CLEAN(res);
		}
		
		private void netResGemStoneFusion(ByteArray msg)
		{
			Dictionary<object,object> data=new Dictionary<object,object>();
			// Reads type_id, gem_pos and res, in that order.
			data.Add("type_id",msg.readInt());
			data.Add("gem_pos",msg.readInt());
			data.Add("res",msg.readInt());
			InterClientEvent.Call_RES_GEM_STONE_FUSION(data);
		}
		
		private void netResGemStoneInlay(ByteArray msg)
		{
			Dictionary<object,object> data=new Dictionary<object,object>();
			// Uses the same layout as fusion, but the second field is equip_pos.
			data.Add("type_id",msg.readInt());
			data.Add("equip_pos",msg.readInt());
			data.Add("res",msg.readInt());
			InterClientEvent.Call_RES_GEM_STONE_INLAY(data);
		}
		
		private void netNotifySlotAdd(ByteArray msg)
		{
			// Depot comes first and bag second on the wire.
			mMainCharacter.mDepotSlotAdd=msg.readInt();
			mMainCharacter.mBagSlotAdd=msg.readInt();
			
			InterClientEvent.Call_SLOT_ADD(null);
		}
		
		private void netNotifyGuildCondition(ByteArray msg)
		{
			// The string is stored without raising an event.
			mGuildCondition=readString(msg);
		}
		
		private void netNotifyMapOption(ByteArray msg)
		{
			// The four flags are one byte each.
			string mapid=readString(msg);
			int flag_pkprohibit=msg.readByte();
			int flag_pkallow=msg.readByte();
			int flag_autoalive=msg.readByte();
			int flag_notmount=msg.readByte();
			// The flags are applied only when mapid matches the current map, but the event fires
			// in every case.
			if(mapid == mMap.mMap_ID)
			{
				mMap.mOptionPKProhibit=flag_pkprohibit;
				mMap.mOptionPKAllow=flag_pkallow;
				mMap.mOptionAutoAlive=flag_autoalive;
				mMap.mNotmount=flag_notmount;
			}
			InterClientEvent.Call_MAP_OPTION(null);
		}
		
		private void netNotifyWarInfo(ByteArray msg)
		{
			int war_state=msg.readInt();
			string kingline=readString(msg);
			
			// Both values are stored before the payload-less event fires.
			mWarState=war_state;
			mKingGuild=kingline;
			
			InterClientEvent.Call_WAR_INFO(null);
		}
		
		private void netNotifySessionClosed(ByteArray msg)
		{
			// The close reason string is forwarded unchanged to the event.
			string reason=readString(msg);
			InterClientEvent.Call_SESSION_CLOSED(reason);
		}
	}
}
