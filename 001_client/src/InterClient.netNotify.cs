/*
 * Decodes server notification messages from a ByteArray by reading ints and strings in a fixed
 * wire order, one handler per message type. Most handlers pack the values into dictionaries or
 * lists under string keys and pass them to a matching InterClientEvent call. Others write into
 * shared client state instead: the strengthen tables, mGuildList, mMountDesp, mSuitSetDesp, the
 * main character and the map's mGhosts and mMiniGhosts tables. Those shared tables are guarded by
 * lock where other handlers here touch the same table. netNotifyMountChange looks up a mount type
 * in mMountDesp, so netNotifyMountDesp must have stored that type first.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using System.IO.Compression;

namespace InterMsg
{
	public partial class InterClient 
	{
		#region 公会商店消息回调
		/// <summary>
		/// Reads are sequential, so the five ints must be taken in exactly the sender's order;
		/// swapping two reads shifts every later field by one.
		/// </summary>
		public void netNotifyGuildShop_Update(ByteArray mMsg)
		{
			int playerid = mMsg.readInt();
			int page = mMsg.readInt();
			int index = mMsg.readInt();
			int itemid = mMsg.readInt();
			int num = mMsg.readInt();

			Dictionary<string, int> Fparam = new Dictionary<string, int>();
			Fparam.Add("playerid", playerid);
			Fparam.Add("page", page);
			Fparam.Add("index", index);
			Fparam.Add("itemid", itemid);
			Fparam.Add("num", num);

			InterClientEvent.Call_NOTIFY_GUILD_SHOP_UPDATE(Fparam);
		}
		#endregion
		#region 道具强化消息回调
		/// <summary>
		/// Reads a group count, then for each group a type and a count of position/level pairs, and
		/// files each level into one of three tables chosen by type. No event is raised, so the
		/// result is visible only through those tables.
		/// </summary>
		void netNotifyStrengthenParam(ByteArray mMsg)
		{
			// chang is the number of type groups; zero or a negative value skips the loop and
			// leaves every table unchanged.
			int chang = mMsg.readInt();
			for (int x = 0; x < chang; x++)
			{
				int type = mMsg.readInt();
				int num = mMsg.readInt();
				// Overwritten for each group, so after the loop it holds the pair count of the
				// last group: groups of 3 and then 5 pairs leave 5.
				StrengthenNum = num;
				for (int i = 0; i < num; i++)
				{
					int position = mMsg.readInt();
					int level = mMsg.readInt();

					// Integer division selects the table: type 105 gives 1, 230 gives 2, 317 gives
					// 3. Any other quotient, such as 4 from 412, falls to default, where the pair
					// is read but dropped.
					int type_temp = type / 100;
					Dictionary<int, int> dict;
					switch (type_temp)
					{
						case 1: //战士
							// An existing inner table is updated in place, so positions absent
							// from this message keep their earlier levels; a position repeated
							// within one message keeps the last level read.
							if (SoldiersStrengthen.ContainsKey(type))
							{
								SoldiersStrengthen[type][position] = level;
							}
							else
							{
								// The first pair for a new type creates its inner dictionary keyed
								// by position.
								dict = new Dictionary<int, int>();
								dict[position] = level;
								SoldiersStrengthen[type] = dict;
							}
							break;
						case 2:  //法师
							if (MasterStrengthen.ContainsKey(type))
							{
								MasterStrengthen[type][position] = level;
							}
							else
							{
								dict = new Dictionary<int, int>();
								dict[position] = level;
								MasterStrengthen[type] = dict;
							}
							break;
						case 3:  //道士
							if (PriestsStrengthen.ContainsKey(type))
							{
								PriestsStrengthen[type][position] = level;
							}
							else
							{
								dict = new Dictionary<int, int>();
								dict[position] = level;
								PriestsStrengthen[type] = dict;
							}
							break;
						default:
							break;
					}
				}
			}
		}
		#endregion
		#region 一键强化回调
		/// <summary>
		/// Reads nine ints in fixed order and forwards them; each dictionary key is spelled exactly
		/// as its variable, including "positon", and listeners must use those exact keys.
		/// </summary>
		void netNotifyFastStrengthen(ByteArray mMsg)
		{
			int positon = mMsg.readInt();
			int toLevel = mMsg.readInt();
			int upgradeStatus = mMsg.readInt();
			int useGold = mMsg.readInt();
			int useVcoin = mMsg.readInt();
			int useProtectionNum = mMsg.readInt();
			int autoBuyProtectionCnt = mMsg.readInt();
			int useStones = mMsg.readInt();
			int operateCnt = mMsg.readInt();

			Dictionary<string, int> Fparam = new Dictionary<string, int>();
			Fparam.Add("positon", positon);
			Fparam.Add("toLevel", toLevel);
			Fparam.Add("upgradeStatus", upgradeStatus);
			Fparam.Add("useGold", useGold);
			Fparam.Add("useVcoin", useVcoin);
			Fparam.Add("useProtectionNum", useProtectionNum);
			Fparam.Add("autoBuyProtectionCnt", autoBuyProtectionCnt);
			Fparam.Add("useStones", useStones);
			Fparam.Add("operateCnt", operateCnt);

			InterClientEvent.Call_NOTIFY_FAST_STRENGTHEN(Fparam);
		}
		#endregion
		#region 新功能开启通知
		/// <summary>
		/// The flag int comes first, followed by three strings read through readString; a different
		/// order would misread the lengths and contents of all of them.
		/// </summary>
		void netNotifyNewFunction(ByteArray mMsg)
		{
			int flag = mMsg.readInt();

			string Icon = readString(mMsg);
			string msg = readString(mMsg);
			string msgDetail = readString(mMsg);

			// Object values are used because the payload mixes an int with strings.
			Dictionary<string, object> Fparam = new Dictionary<string, object>();
			Fparam.Add("flag", flag);
			Fparam.Add("Icon", Icon);
			Fparam.Add("msg", msg);
			Fparam.Add("msgDetail", msgDetail);

			InterClientEvent.Call_NOTIFY_NEW_FUNCTION(Fparam);
		}
		#endregion
		#region 活动等级增加
		/// <summary>
		/// Unlike most handlers here, this message begins with a string, followed by three ints.
		/// </summary>
		void netNotifyActivityLevel(ByteArray mMsg)
		{
			string addtype = readString(mMsg);
			int addpoint = mMsg.readInt();
			int allpoint = mMsg.readInt();
			int addCnt = mMsg.readInt();

			Dictionary<string, object> Fparam = new Dictionary<string, object>();
			Fparam.Add("addtype", addtype);
			Fparam.Add("addpoint", addpoint);
			Fparam.Add("allpoint", allpoint);
			Fparam.Add("addCnt", addCnt);

			InterClientEvent.Call_NOTIFY_ACTIVITY_LEVEL(Fparam);
		}
		#endregion
		#region 神秘商店道具发放
		/// <summary>
		/// Builds one flat dictionary: "secret_name" plus one nested dictionary per item, keyed by
		/// its loop index as text. With size 2, the keys are "secret_name", "0" and "1".
		/// </summary>
		void netNotifySecretParam(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();

			Dictionary<string, object> Fparam1;
			string secret_name = readString(mMsg);
			int size = mMsg.readInt();

			Fparam.Add("secret_name", secret_name);

			for (int x = 0; x < size; x++)
			{
				int pos = mMsg.readInt();
				int iItemID = mMsg.readInt();
				int iDisable = mMsg.readInt();
				int num = mMsg.readInt();

				Fparam1 = new Dictionary<string, object>();
				Fparam1.Add("pos", pos);
				Fparam1.Add("iItemID", iItemID);
				Fparam1.Add("iDisable", iDisable);
				Fparam1.Add("num", num);

				// Index keys are all digits, so they can never collide with "secret_name".
				Fparam.Add(x.ToString(), Fparam1);
			}

			InterClientEvent.Call_NOTIFY_SECRET_PARAM(Fparam);
		}
		#endregion
		#region 神秘商店消息结果
		/// <summary>
		/// The header fields send_type, name and treasure_find_num come before the count, and each
		/// entry is then stored under its index text "0", "1" and so on.
		/// </summary>
		void netNotifySecretResult(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();

			Dictionary<string, object> Fparam1;
			int send_type = mMsg.readInt();
			string name = readString(mMsg);
			int treasure_find_num = mMsg.readInt();

			Fparam.Add("send_type", send_type);
			Fparam.Add("name", name);
			Fparam.Add("treasure_find_num", treasure_find_num);

			// Here the count follows three header fields, whereas netNotifySecretParam reads its
			// count straight after the name.
			int size = mMsg.readInt();
			for (int x = 0; x < size; x++)
			{
				int type_id = mMsg.readInt();
				string treasure_name = readString(mMsg);
				int pos = mMsg.readInt();
				int num = mMsg.readInt();

				Fparam1 = new Dictionary<string, object>();
				Fparam1.Add("type_id", type_id);
				Fparam1.Add("treasure_name", treasure_name);
				Fparam1.Add("pos", pos);
				Fparam1.Add("num", num);

				Fparam.Add(x.ToString(), Fparam1);
			}
			InterClientEvent.Call_NOTIFY_SECRET_RESULT(Fparam);
		}
		#endregion
		#region 广播神秘商店类型
		void netNotifySecretType(ByteArray mMsg)
		{
			int iSecret_type = mMsg.readInt();

			InterClientEvent.Call_NOTIFY_SECRET_TYPE(iSecret_type);
		}
		#endregion

		/// <summary>
		/// The guild to update is the main character's mGuildName, not a name taken from the
		/// message. All three ints are read in every case, so the buffer is consumed even when the
		/// guild is not listed. In that case the values are dropped, but the event still fires with
		/// null.
		/// </summary>
		void netNotifyGuildLevel(ByteArray mMsg)
		{
			string name = mMainCharacter.mGuildName;
			int level = mMsg.readInt();
			int donation = mMsg.readInt();
			int Member_Max = mMsg.readInt();
			if (mGuildList.ContainsKey(name))
			{
				InterGuild Guild = (InterGuild)mGuildList[name];
				Guild.mDonation = donation;
				Guild.mLevel = level;
				Guild.Member_Max = Member_Max;
				
				// Stores the updated object back under the same key, so the list holds the new
				// values whether InterGuild is a class or a struct.
				mGuildList[name] = Guild;
			}
			InterClientEvent.Call_NOTIFY_GUILD_LEVEL(null);
		}

		void cNotifyEveryDayWindowid(ByteArray mMsg)
		{
			int iWindowId = mMsg.readInt();

			InterClientEvent.Call_NOTIFY_EVERY_DAY_WINDOWID(iWindowId);
		}

		/// <summary>
		/// Two triples of x, y and direction, prefixed c and s, are forwarded as six separate int
		/// entries.
		/// </summary>
		void netNotifyMainPlayerLocalPosition(ByteArray mMsg)
		{
			int cpos_x = mMsg.readInt();
			int cpos_y = mMsg.readInt();
			int cdir = mMsg.readInt();
			int spos_x = mMsg.readInt();
			int spos_y = mMsg.readInt();
			int sdir = mMsg.readInt();

			Dictionary<string, int> Fparam = new Dictionary<string, int>();
			Fparam.Add("cpos_x", cpos_x);
			Fparam.Add("cpos_y", cpos_y);
			Fparam.Add("cdir", cdir);
			Fparam.Add("spos_x", spos_x);
			Fparam.Add("spos_y", spos_y);
			Fparam.Add("sdir", sdir);
			
			InterClientEvent.Call_NOTIFY_MAIN_PLAYER_POSITION(Fparam);
		}

		/// <summary>
		/// Index, title and content type are read in that order, with the string between the two
		/// ints.
		/// </summary>
		void netNotifyNewMail(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();

			int index = mMsg.readInt();
			string strTitle = readString(mMsg);
			int content_type = mMsg.readInt();

			Fparam.Add("index", index);
			Fparam.Add("strTitle", strTitle);
			Fparam.Add("content_type", content_type);

			InterClientEvent.Call_NOTIFY_NEW_MAIL(Fparam);
		}

		/// <summary>
		/// The raw count is kept under "size" alongside the list under "index". For a non-negative
		/// count the two agree; a negative count yields an empty list but keeps the negative
		/// "size".
		/// </summary>
		void netNotifyDeleteMessages(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();
			List<int> index = new List<int>();

			int size = mMsg.readInt();
			for (int x = 0; x < size; x++)
			{
				int msg_index = mMsg.readInt();
				index.Add(msg_index);
			}

			Fparam.Add("size", size);
			Fparam.Add("index", index);

			InterClientEvent.Call_NOTIFY_DELETE_MESSAGES(Fparam);
		}

		/// <summary>
		/// Each mail header is four ints placed in list order. A total of zero still raises the
		/// event, with an empty list.
		/// </summary>
		void netNotifyMail(ByteArray mMsg)
		{
			List<Dictionary<string, int>> Farray1 = new List<Dictionary<string, int>>();

			Dictionary<string, int> Fparam1;
			int total = mMsg.readInt();
			for (int i = 0; i < total; i++)
			{
				Fparam1 = new Dictionary<string, int>();
				int index = mMsg.readInt();
				int istate = mMsg.readInt();
				int mailtime = mMsg.readInt();
				int content_type = mMsg.readInt();



				Fparam1.Add("index", index);
				Fparam1.Add("istate", istate);
				Fparam1.Add("mailtime", mailtime);
				Fparam1.Add("content_type", content_type);

				Farray1.Add(Fparam1);
			}
			InterClientEvent.Call_NOTIFY_MAIL(Farray1);

		}

		void netNotifyMailTitle(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();

			int index = mMsg.readInt();
			int istate = mMsg.readInt();
			string strTitle = readString(mMsg);

			Fparam.Add("index", index);
			Fparam.Add("istate", istate);
			Fparam.Add("strTitle", strTitle);

			InterClientEvent.Call_NOTIFY_MAIL_TITLE(Fparam);
		}

		/// <summary>
		/// The content string comes first, then index and state, then the item list. Each item's
		/// third int is stored under the key "flag".
		/// </summary>
		void netNotifyMailData(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();
			List<Dictionary<string, int>> Farray = new List<Dictionary<string, int>>();

			Dictionary<string, int> FArray_1;

			string strContent = readString(mMsg);
			int index = mMsg.readInt();
			int istate = mMsg.readInt();

			int size = mMsg.readInt();
			for (int x = 0; x < size; x++)
			{
				FArray_1 = new Dictionary<string, int>();

				int type_id = mMsg.readInt();
				int num = mMsg.readInt();
				int lflag = mMsg.readInt();

				FArray_1.Add("type_id", type_id);
				FArray_1.Add("num", num);
				FArray_1.Add("flag", lflag);

				Farray.Add(FArray_1);
			}

			Fparam.Add("strContent", strContent);
			Fparam.Add("index", index);
			Fparam.Add("istate", istate);
			Fparam.Add("items", Farray);

			InterClientEvent.Call_NOTIFY_MAIL_DATA(Fparam);
		}

		/// <summary>
		/// Three ints are forwarded under keys named after their variables.
		/// </summary>
		void netNotifyMailItem(ByteArray mMsg)
		{
			Dictionary<string, int> Fparam = new Dictionary<string, int>();
			int index = mMsg.readInt();
			int openstate = mMsg.readInt();
			int mailnewstate = mMsg.readInt();

			Fparam.Add("index", index);
			Fparam.Add("openstate", openstate);
			Fparam.Add("mailnewstate", mailnewstate);

			InterClientEvent.Call_NOTIFY_MAIL_ITEM(Fparam);
		}

		/// <summary>
		/// Reads the full mount definition in a long fixed order: mNextExp is read as unsigned, and
		/// the name and description strings come last. Adding or moving a field here must match the
		/// sender exactly.
		/// </summary>
		void netNotifyMountDesp(ByteArray mMsg)
		{
			InterMountDef mount = new InterMountDef();

			mount.mType_id = mMsg.readInt();
			mount.mResource_id = mMsg.readInt();
			mount.mCoin_id = mMsg.readInt();
			mount.mNextExp = mMsg.readUnsignedInt();
			mount.mGrade = mMsg.readInt();
			mount.mNeed_player_level = mMsg.readInt();
			mount.mNeed_job = mMsg.readInt();
			mount.mUp_to_type_id = mMsg.readInt();
			mount.mSub_level_num = mMsg.readInt();
			mount.mAdd_hp = mMsg.readInt();
			mount.mAdd_mp = mMsg.readInt();
			mount.mAdd_ac = mMsg.readInt();
			mount.mAdd_acmax = mMsg.readInt();
			mount.mAdd_mac = mMsg.readInt();
			mount.mAdd_macmax = mMsg.readInt();
			mount.mAdd_dc = mMsg.readInt();
			mount.mAdd_dcmax = mMsg.readInt();
			mount.mAdd_mc = mMsg.readInt();
			mount.mAdd_mcmax = mMsg.readInt();
			mount.mAdd_sc = mMsg.readInt();
			mount.mAdd_sc_max = mMsg.readInt();
			mount.mAdd_luck = mMsg.readInt();
			mount.mAdd_crit_rate = mMsg.readInt();
			mount.mAdd_accuracy = mMsg.readInt();
			mount.mAdd_dodge = mMsg.readInt();
			mount.mAdd_xuxue_prob = mMsg.readInt();
			mount.mAdd_xuxue_pre = mMsg.readInt();
			mount.mAdd_Speed = mMsg.readInt();
			mount.mAdd_comat_effectiveness = mMsg.readInt();
			mount.mAdd_hp_up = mMsg.readInt();
			mount.mAdd_mp_up = mMsg.readInt();
			mount.mAdd_ac_up = mMsg.readInt();
			mount.mAdd_acmax_up = mMsg.readInt();
			mount.mAdd_mac_up = mMsg.readInt();
			mount.mAdd_macmax_up = mMsg.readInt();
			mount.mAdd_dc_up = mMsg.readInt();
			mount.mAdd_dcmax_up = mMsg.readInt();
			mount.mAdd_mc_up = mMsg.readInt();
			mount.mAdd_mcmax_up = mMsg.readInt();
			mount.mAdd_sc_up = mMsg.readInt();
			mount.mAdd_sc_max_up = mMsg.readInt();
			mount.mAdd_luck_up = mMsg.readInt();
			mount.mAdd_crit_rate_up = mMsg.readInt();
			mount.mAdd_accuracy_up = mMsg.readInt();
			mount.mAdd_dodge_up = mMsg.readInt();
			mount.mAdd_xuxue_prob_up = mMsg.readInt();
			mount.mAdd_xuxue_pres_up = mMsg.readInt();
			mount.mAdd_comat_effectiveness_up = mMsg.readInt();

			mount.mName = readString(mMsg);
			mount.mDesp = readString(mMsg);

			// mMountDesp is also read under this lock in netNotifyMountChange. The whole
			// definition is replaced at once, so a reader sees either the old object or the new
			// one.
			lock (mMountDesp)
			{
				if (mMountDesp.ContainsKey(mount.mType_id))
				{
					mMountDesp[mount.mType_id] = mount;
				}
				else
				{
					mMountDesp.Add(mount.mType_id, mount);

				}
			}

			// The event carries null; listeners read the updated definitions from mMountDesp.
			InterClientEvent.Call_NOTIFY_MOUNT_DESP(null);
		}

		/// <summary>
		/// Replaces the main character's mount, then looks up the resource id for its type in
		/// mMountDesp. That type must already have been stored by netNotifyMountDesp, or the
		/// indexer throws KeyNotFoundException before any event is raised.
		/// </summary>
		void netNotifyMountChange(ByteArray mMsg)
		{
			InterMount mount = new InterMount();

			mount.mFlags = mMsg.readInt();
			mount.mIndexId = mMsg.readInt();
			mount.mTypeId = mMsg.readInt();
			mount.mSubLevelNum = mMsg.readInt();
			mount.mUExp = mMsg.readUnsignedInt();
			mount.mAdd_hp = mMsg.readInt();
			mount.mAdd_mp = mMsg.readInt();
			mount.mAdd_ac = mMsg.readInt();
			mount.mAdd_acmax = mMsg.readInt();
			mount.mAdd_mac = mMsg.readInt();
			mount.mAdd_macmax = mMsg.readInt();
			mount.mAdd_dc = mMsg.readInt();
			mount.mAdd_dcmax = mMsg.readInt();
			mount.mAdd_mc = mMsg.readInt();
			mount.mAdd_mcmax = mMsg.readInt();
			mount.mAdd_sc = mMsg.readInt();
			mount.mAdd_sc_max = mMsg.readInt();
			mount.mAdd_luck = mMsg.readInt();
			mount.mAdd_crit_rate = mMsg.readInt();
			mount.mAdd_accuracy = mMsg.readInt();
			mount.mAdd_dodge = mMsg.readInt();
			mount.mAdd_xuxue_prob = mMsg.readInt();
			mount.mAdd_xuxue_pres = mMsg.readInt();
			mount.mAdd_comat_effectiveness = mMsg.readInt();

			mMainCharacter.mMounts = mount;

			int mount_type;
			lock (mMountDesp)
			{
				mount_type = mMountDesp[mount.mTypeId].mResource_id;
			}
			// When the resource id differs from the main character's mMount, only the ghost
			// entry's mMount is set here, and PLAYER_CHANGE is raised for the main character's id.
			if (mMainCharacter.mMount != mount_type)
			{
				lock (mMap.mGhosts)
				{
					// mGhosts is keyed by the id as a string, unlike mMiniGhosts, which uses uint
					// keys.
					if (mMap.mGhosts.ContainsKey(mMainCharacter.mID.ToString()))
					{
						InterGhost ghost = (InterGhost)mMap.mGhosts[mMainCharacter.mID.ToString()];
						ghost.mMount = mount_type;
						InterClientEvent.Call_PLAYER_CHANGE(mMainCharacter.mID);
					}
				}
			}

			InterClientEvent.Call_NOTIFY_MOUNT_CHANGE(null);
		}

		void netNotifyActivatedMount(ByteArray mMsg)
		{
			// Reads and discards one int so the buffer position matches the message length.
			mMsg.readInt();
		}

		/// <summary>
		/// A resourceId of zero raises OPERATOR_MOUNT with flags 1 and leaves the ghost table
		/// alone. Any other value updates or creates the ghost and raises flags 0. For example, id
		/// 42 with resource 7 on a ghost already at 7 raises no PLAYER_CHANGE but still sends flags
		/// 0.
		/// </summary>
		void netNotifyOperatorMount(ByteArray mMsg)
		{
			int id = mMsg.readInt();
			int resourceId = mMsg.readInt();

			Dictionary<string, int> Fparam = new Dictionary<string, int>();

			if (resourceId != 0)
			{
				lock (mMap.mGhosts)
				{
					if (mMap.mGhosts.ContainsKey(id.ToString()))
					{
						InterGhost ghost = (InterGhost)mMap.mGhosts[id.ToString()];
						if (ghost.mMount != resourceId)
						{
							ghost.mMount = resourceId;
							InterClientEvent.Call_PLAYER_CHANGE(id);
						}
					}
					else
					{
						// A newly created ghost gets only its id and mount, and no PLAYER_CHANGE
						// is raised for it.
						InterGhost ghost = new InterGhost();
						ghost.mID = (uint)id;
						ghost.mMount = resourceId;
						mMap.mGhosts.Add(ghost.mID.ToString(), ghost);
					}
				}

				Fparam.Add("id", id);
				Fparam.Add("flags", 0);
				
				InterClientEvent.Call_NOTIFY_OPERATOR_MOUNT(Fparam);
			}
			else
			{
				Fparam.Add("id", id);
				Fparam.Add("flags", 1);
				InterClientEvent.Call_NOTIFY_OPERATOR_MOUNT(Fparam);
			}
		}

		/// <summary>
		/// Stores another player's mount on their mMiniGhosts entry. Unlike netNotifyMountChange,
		/// this message carries mIsActivate between the sub-level and the experience.
		/// </summary>
		void netNotifyInfoMountChange(ByteArray mMsg)
		{
			InterMount mount = new InterMount();

			int id = mMsg.readInt();

			mount.mIndexId = mMsg.readInt();
			mount.mTypeId = mMsg.readInt();
			mount.mSubLevelNum = mMsg.readInt();
			mount.mIsActivate = mMsg.readInt();
			mount.mUExp = mMsg.readUnsignedInt();
			mount.mAdd_hp = mMsg.readInt();
			mount.mAdd_mp = mMsg.readInt();
			mount.mAdd_ac = mMsg.readInt();
			mount.mAdd_acmax = mMsg.readInt();
			mount.mAdd_mac = mMsg.readInt();
			mount.mAdd_macmax = mMsg.readInt();
			mount.mAdd_dc = mMsg.readInt();
			mount.mAdd_dcmax = mMsg.readInt();
			mount.mAdd_mc = mMsg.readInt();
			mount.mAdd_mcmax = mMsg.readInt();
			mount.mAdd_sc = mMsg.readInt();
			mount.mAdd_sc_max = mMsg.readInt();
			mount.mAdd_luck = mMsg.readInt();
			mount.mAdd_crit_rate = mMsg.readInt();
			mount.mAdd_accuracy = mMsg.readInt();
			mount.mAdd_dodge = mMsg.readInt();
			mount.mAdd_xuxue_prob = mMsg.readInt();
			mount.mAdd_xuxue_pres = mMsg.readInt();
			mount.mAdd_comat_effectiveness = mMsg.readInt();

			lock (mMap.mMiniGhosts)
			{
				if (mMap.mMiniGhosts.ContainsKey((uint)id))
				{
					InterMount oldMount = mMap.mMiniGhosts[(uint)id].mInfoMounts;
					mMap.mMiniGhosts[(uint)id].mInfoMounts = mount;

					// The event fires only if the quotient by 10000000 changes. Old 20000001 and
					// new 20000009 both give 2, so no event is raised; a new value of 30000001
					// gives 3, so the event fires. No event is raised when there was no earlier
					// mount.
					if (oldMount != null && oldMount.mTypeId / 10000000 != mount.mTypeId / 10000000)
					{
						InterClientEvent.Call_PLAYER_CHANGE((uint)id);
					}
				}
				else
				{

					// A new entry starts from a default InterGhost with only mInfoMounts set.
					InterGhost ghost = new InterGhost();
					mMap.mMiniGhosts[(uint)id] = ghost;

					mMap.mMiniGhosts[(uint)id].mInfoMounts = mount;
				}
			}
		}

		/// <summary>
		/// Writes experience into the main character's current mount object. mMounts must already
		/// be set, as netNotifyMountChange does.
		/// </summary>
		void netNotifyMountExpChange(ByteArray mMsg)
		{
			int id = mMsg.readInt();
			uint uexp = mMsg.readUnsignedInt();
			uint nextExp = mMsg.readUnsignedInt();
			mMainCharacter.mMounts.mUExp = uexp;
			mMainCharacter.mMounts.mNextExp = nextExp;
		}

		/// <summary>
		/// Every field is read before branching, so the buffer is consumed the same way whichever
		/// item is updated.
		/// </summary>
		void netNotifyMountEquipChange(ByteArray mMsg)
		{
			int player_id = mMsg.readInt();
			int pos = mMsg.readInt();

			int addhp = mMsg.readInt();
			int addac = mMsg.readInt();
			int addacMax = mMsg.readInt();
			int addMac = mMsg.readInt();
			int addMacMax = mMsg.readInt();
			int addDc = mMsg.readInt();
			int addDcMax = mMsg.readInt();
			int addMc = mMsg.readInt();
			int addMcMax = mMsg.readInt();
			int addSc = mMsg.readInt();
			int addScMax = mMsg.readInt();

			string name = readString(mMsg);
			int iIconID = mMsg.readInt();
			int iQuality = mMsg.readInt();

			// The main character's item comes from mMainCharacter.mItems[pos]. Any other id uses
			// that player's mMiniGhosts entry and its mInfoItems[pos], which must already exist.
			if ((long)mMainCharacter.mID == player_id )
			{
				lock (mMainCharacter.mItems)
				{
					InterItem item = (InterItem)mMainCharacter.mItems[pos];
					item.mAddHp = addhp;
					item.mAddAC = addac;
					item.mAddACMax = addacMax;

					item.mAddMAC = addMac;
					item.mAddMACMax = addMacMax;
					item.mAddDC = addDc;
					item.mAddDCMax = addDcMax;
					item.mAddMC = addMc;

					item.mAddMCMax = addMcMax;
					item.mAddSC = addSc;
					item.mAddSCMax = addScMax;
					item.mName = name;
					item.mIconID = iIconID;
					item.mQuality = iQuality;
				}
			}
			else
			{
				lock (mMap.mMiniGhosts)
				{
					InterItem item = (InterItem)mMap.mMiniGhosts[(uint)player_id].mInfoItems[pos];
					item.mAddHp = addhp;
					item.mAddAC = addac;
					item.mAddACMax = addacMax;

					item.mAddMAC = addMac;
					item.mAddMACMax = addMacMax;
					item.mAddDC = addDc;
					item.mAddDCMax = addDcMax;
					item.mAddMC = addMc;

					item.mAddMCMax = addMcMax;
					item.mAddSC = addSc;
					item.mAddSCMax = addScMax;
					item.mName = name;
					item.mIconID = iIconID;
					item.mQuality = iQuality;
				}
			}
		}

		/// <summary>
		/// Parses a suit-set description and stores it in mSuitSetDesp without raising an event.
		/// Each tier is read as a count, an attribute string, a value count and that many values.
		/// </summary>
		void netNotifySuitSetDesp(ByteArray mMsg)
		{
			Dictionary<string, object> Fparam = new Dictionary<string, object>();
			Dictionary<string, object> Fparam1 = null;
			List<Dictionary<string, object>> Farray = new List<Dictionary<string, object>>();

			int iSuitSetId = mMsg.readInt();
			string name = readString(mMsg);
			int iAllSetNum = mMsg.readInt();
			int iSize = mMsg.readInt();
			int suitNum = 0;
			string strAttribs = "";
			int size = 0;
			List<int> iValue;
			for (int x = 0; x < iSize; x++)
			{
				Fparam1 = new Dictionary<string, object>();

				suitNum = mMsg.readInt();
				strAttribs = readString(mMsg);

				size = mMsg.readInt();
				iValue = new List<int>();

				for (int i = 0; i < size; i++)
				{
					iValue.Add(mMsg.readInt());
				}

				Fparam1.Add("suitNum", suitNum);
				Fparam1.Add("strAttribs", strAttribs);
				Fparam1.Add("size", size);
				Fparam1.Add("iValue", iValue);

				Farray.Add(Fparam1);
			}

			Fparam.Add("name", name);
			Fparam.Add("iSuitSetId", iSuitSetId);
			Fparam.Add("iAllSetNum", iAllSetNum);
			Fparam.Add("iSize", iSize);
			Fparam.Add("paramlist", Farray);

			// A repeated iSuitSetId replaces the earlier description entirely.
			if (mSuitSetDesp.ContainsKey(iSuitSetId))
			{
				mSuitSetDesp[iSuitSetId] = Fparam;
			}
			else
			{
				mSuitSetDesp.Add(iSuitSetId, Fparam);
			}
		}

		/// <summary>
		/// Reads happen inside the Add calls, so the order of these lines is the wire order. Three
		/// ints precede the goods count, and remain_time and exp_add follow the goods list.
		/// </summary>
		void netNotifyRearmResutl(ByteArray mMsg)
		{
			int Num = 0;
			Dictionary<object, object> Fparam = new Dictionary<object, object>();
			Dictionary<object, object> pFs;
			List<object> All_Good = new List<object>();
			Fparam.Add("type", mMsg.readInt());
			Fparam.Add("totalNum", mMsg.readInt());
			Fparam.Add("num", mMsg.readInt());
			Num = mMsg.readInt();
			for (int q = 0; q < Num; q++)
			{
				pFs = new Dictionary<object, object>();

				pFs.Add("type_id", mMsg.readInt());
				pFs.Add("good_name", readString(mMsg));
				pFs.Add("others", mMsg.readInt());

				All_Good.Add(pFs);
			}

			Fparam.Add("remain_time", mMsg.readInt());
			Fparam.Add("exp_add", mMsg.readInt());
			Fparam.Add("good_array", All_Good);

			InterClientEvent.Call_NOTIFY_REARM_RESULT(Fparam);
		}

		void netResInfoPlayer(ByteArray mMsg)
		{
			Dictionary<object, object> Fparam = new Dictionary<object, object>();

			// The id is read unsigned and stored boxed as uint. Every later (uint) cast must match
			// that exact type, because unboxing it as int would throw InvalidCastException.
			Fparam.Add("player_id", mMsg.readUnsignedInt());
			// Records the id of the player whose info arrived last.
			mTempSrcId = (uint)Fparam["player_id"];
			Fparam.Add("name", readString(mMsg));
			Fparam.Add("guild", readString(mMsg));
			Fparam.Add("guildTitle", mMsg.readInt());
			Fparam.Add("coutry", readString(mMsg));
			Fparam.Add("gender", mMsg.readInt());
			Fparam.Add("gamemoney", mMsg.readInt());
			Fparam.Add("rebornlevel", mMsg.readInt());
			Fparam.Add("viplevel", mMsg.readInt());
			Fparam.Add("job", mMsg.readInt());
			Fparam.Add("lucky", mMsg.readInt());
			Fparam.Add("max_hp", mMsg.readInt());
			Fparam.Add("max_mp", mMsg.readInt());
			Fparam.Add("ac", mMsg.readInt());
			Fparam.Add("maxac", mMsg.readInt());
			Fparam.Add("mac", mMsg.readInt());
			Fparam.Add("maxmac", mMsg.readInt());
			Fparam.Add("dc", mMsg.readInt());
			Fparam.Add("maxdc", mMsg.readInt());
			Fparam.Add("mc", mMsg.readInt());
			Fparam.Add("maxmc", mMsg.readInt());
			Fparam.Add("sc", mMsg.readInt());
			Fparam.Add("maxsc", mMsg.readInt());
			Fparam.Add("accuracy", mMsg.readInt());
			Fparam.Add("dodge", mMsg.readInt());
			Fparam.Add("timelevel", mMsg.readInt());
			Fparam.Add("yuanshenlevel", mMsg.readInt());
			Fparam.Add("mRemainTimeTipEquipt", mMsg.readInt());
			Fparam.Add("level", mMsg.readInt());
			Fparam.Add("allce", mMsg.readInt());

			// The ghost is fetched or created under the lock; the field copies below happen after
			// the lock is released.
			InterGhost ghost;
			lock (mMap.mMiniGhosts)
			{
				if (mMap.mMiniGhosts.ContainsKey((uint)Fparam["player_id"]))
				{
					ghost = (InterGhost)mMap.mMiniGhosts[(uint)Fparam["player_id"]];
				}
				else
				{
					mMap.mMiniGhosts[(uint)Fparam["player_id"]] = new InterGhost();
					ghost = mMap.mMiniGhosts[(uint)Fparam["player_id"]];
				}
			}

			ghost.mID = (uint)Fparam["player_id"];
			ghost.mName = (string)Fparam["name"];
			ghost.mGuildName = (string)Fparam["guild"];
			ghost.mGuildTitle = (int)Fparam["guildTitle"];
			ghost.mGhostGender = (int)Fparam["gender"];
			ghost.mGameMoney = (int)Fparam["gamemoney"];
			ghost.mRebornLevel = (int)Fparam["rebornlevel"];
			ghost.mVip = (int)Fparam["viplevel"];
			ghost.mGhostJob = (int)Fparam["job"];
			ghost.mLuckyValue = (int)Fparam["lucky"];
			ghost.mMaxHp = (int)Fparam["max_hp"];
			ghost.mMaxMp = (int)Fparam["max_mp"];
			ghost.mMaxAC = (int)Fparam["maxac"];
			ghost.mAC = (int)Fparam["ac"];
			ghost.mMaxMAC = (int)Fparam["maxmac"];
			ghost.mMAC = (int)Fparam["mac"];
			ghost.mMaxDC = (int)Fparam["maxdc"];
			ghost.mDC = (int)Fparam["dc"];
			ghost.mMaxMC = (int)Fparam["maxmc"];
			ghost.mMC = (int)Fparam["mc"];
			ghost.mMaxSC = (int)Fparam["maxsc"];
			ghost.mSC = (int)Fparam["sc"];
			ghost.mAccuracy = (int)Fparam["accuracy"];
			ghost.mDodge = (int)Fparam["dodge"];
			ghost.timelevel = (int)Fparam["timelevel"];
			ghost.yuanshenlevel = (int)Fparam["yuanshenlevel"];
			ghost.mRemainTimeTipEquipt = (int)Fparam["mRemainTimeTipEquipt"];
			ghost.mLevel = (int)Fparam["level"];
			ghost.mAllce = (int)Fparam["allce"];

			// Listeners receive the full dictionary, including keys such as "coutry" that are not
			// copied onto the ghost.
			InterClientEvent.Call_INFO_PLAYER(Fparam);
		}

		private void processIOError()
		{
		}

		private void processSecurityError()
		{
		}

		/// <summary>
		/// Wraps value between "[cls]" and "[-]": makespan("a", "Hi") returns "[a]Hi[-]".
		/// </summary>
		public string makespan(string cls, string value)
		{
			return string.Format("[{0}]{1}[-]", cls, value);
		}

		/// <summary>
		/// Gives the same result as makespan through concatenation; with either method a null cls
		/// produces "[]Hi[-]".
		/// </summary>
		public string makespan1(string cls, string value)
		{
			return "[" + cls + "]" + value + "[-]";
		}
	}
}
