/*
 * Fills one reward row: SetData picks which header group to show from state, sets the button
 * sprite from btn_state, and creates up to twelve RewardItem copies under mRewardTran from
 * "##a_b_c##" tokens in reward_str. If an item id has no entry yet in
 * Global.mInterClient.mItemDesp2, the row requests it and schedules UpdateReward. UpdateReward
 * re-parses mRewardStr and fills the children in order, retrying every 0.5 s while mIndex stays
 * below 5. Lingqu sends a request only while the button shows "lingqu_a", and LingquSuccess swaps
 * the button for an animated texture.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class GuildRewardItem : MonoBehaviour
{
	public UISprite mNOSp;
	public UILabel mGuildNameLab;
	public UISprite mButtonSP;
	public GameObject mButtonTexture;
	/// <summary>
	/// Values 0, 1 and 2 pick a button sprite in SetData; any other value leaves the previous
	/// sprite in place.
	/// </summary>
	public int mBtnState;
	public string mLingquMsg = string.Empty;
	public RewardItem mRewardItem;
	/// <summary>
	/// Counts UpdateReward runs over the component's lifetime; once it reaches 5, a missing
	/// description is no longer re-requested or rescheduled.
	/// </summary>
	private int mIndex;
	public Transform mRewardTran;
	public UIMsgReceive _uiMsgRec;
	public GameObject mGuildGo;
	public GameObject mLevelGo;
	public GameObject mPowerGo;
	public UILabel mLevelLab;
	public UILabel mPowerLab;
	public int mState;
	/// <summary>
	/// Kept so UpdateReward can parse the same tokens again after descriptions arrive.
	/// </summary>
	private string mRewardStr = string.Empty;
	private void Start()
	{
		this.mButtonTexture.gameObject.SetActive(false);
		this.mButtonSP.gameObject.SetActive(true);
		this._uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
	}
	private void Update()
	{
	}
	public void SetData(int state, string level_power, int rank, string guild_name, string reward_str, int btn_state, string lingqu_msg)
	{
		this.mState = state;
		this.mRewardStr = reward_str;
		// Ensures a single UpdateReward is scheduled per SetData call, even when several items
		// miss the cache.
		bool flag = false;
		if (state == 0)
		{
			this.mLevelGo.SetActive(false);
			this.mPowerGo.SetActive(false);
			this.mGuildGo.SetActive(true);
			// A rank outside 1 to 5 keeps whatever sprite name was set before.
			switch (rank)
			{
			case 1:
				this.mNOSp.spriteName = "no1";
				break;
			case 2:
				this.mNOSp.spriteName = "no2";
				break;
			case 3:
				this.mNOSp.spriteName = "no3";
				break;
			case 4:
				this.mNOSp.spriteName = "no4";
				break;
			case 5:
				this.mNOSp.spriteName = "no5";
				break;
			}
			this.mNOSp.MakePixelPerfect();
			// "#" marks an empty slot, which shows red placeholder text instead of a name.
			if (guild_name == "#")
			{
				this.mGuildNameLab.text = "[ff0000]虚位以待[-]";
			}
			else
			{
				string input = guild_name;
				// Strips the first text matched by this bracket pattern; Replace then removes
				// every occurrence of that exact matched text from the name.
				Regex regex = new Regex("【(.*?)区】");
				Match match = regex.Match(input);
				if (match != null && !string.IsNullOrEmpty(match.Value))
				{
					input = input.Replace(match.Value, string.Empty);
				}
				this.mGuildNameLab.text = input;
			}
		}
		else if (state == 1 || state == 3 || state == 4)
		{
			this.mGuildGo.SetActive(false);
			this.mPowerGo.SetActive(false);
			this.mLevelGo.SetActive(true);
			this.mLevelLab.text = level_power;
		}
		else if (state == 2)
		{
			this.mGuildGo.SetActive(false);
			this.mLevelGo.SetActive(false);
			this.mPowerGo.SetActive(true);
			this.mPowerLab.text = level_power;
		}
		this.mBtnState = btn_state;
		this.mLingquMsg = lingqu_msg;
		switch (btn_state)
		{
		case 0:
			this.mButtonSP.spriteName = "lingqu_a";
			break;
		case 1:
			this.mButtonSP.spriteName = "lingqu_b";
			break;
		case 2:
			this.mButtonSP.spriteName = "yilingqu";
			break;
		}
		this.mButtonSP.MakePixelPerfect();
		Regex regex2 = new Regex("##(.*?)##");
		MatchCollection matchCollection = regex2.Matches(reward_str);
		if (matchCollection.Count > 0)
		{
			for (int i = 0; i < matchCollection.Count; i++)
			{
				// Stops after index 11, so at most twelve items are created.
				if (i > 11)
				{
					break;
				}
				string value = matchCollection[i].Value;
				string[] array = value.Replace("##", string.Empty).Split(new char[]
				{
					'_'
				});
				if (array.Length > 0)
				{
					RewardItem rewardItem = UnityEngine.Object.Instantiate(this.mRewardItem) as RewardItem;
					rewardItem.transform.parent = this.mRewardTran;
					// With three or fewer items they sit 110 apart at full scale. Four items sit
					// 80 apart at 0.75. Five or six sit 55 apart at 0.5. Seven or more form rows
					// of six, so i = 7 gives column 1, row 1, placed at (55, -55).
					if (matchCollection.Count <= 3)
					{
						rewardItem.transform.localPosition = new Vector3((float)(110 * i), 0f, -2f);
						rewardItem.transform.localScale = Vector3.one;
					}
					else if (matchCollection.Count == 4)
					{
						rewardItem.transform.localPosition = new Vector3((float)(80 * i), -15f, -2f);
						rewardItem.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
					}
					else if (matchCollection.Count <= 6)
					{
						rewardItem.transform.localPosition = new Vector3((float)(55 * i), -25f, -2f);
						rewardItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					}
					else
					{
						int j = i / 6;
						int k = i % 6;
						rewardItem.transform.localPosition = new Vector3((float)(55 * k), (float)(-55 * j), -2f);
						rewardItem.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
					}
					// Routing clicks to this object lets ShowItemTips receive the clicked item.
					UIButtonMessage component = rewardItem.GetComponent<UIButtonMessage>();
					if (component != null)
					{
						component.target = base.gameObject;
					}
					int num;
					// array[1] is the item id used as the cache key, and a failed parse leaves 0.
					// array[0] and array[2] are passed to RewardItem.SetData.
					int.TryParse(array[1], out num);
					if (Global.mInterClient.mItemDesp2.ContainsKey(num))
					{
						int mIconID = Global.mInterClient.mItemDesp2[num].mIconID;
						string icon = "data/i/" + ToolsID2String.tran(mIconID) + ".jpg";
						rewardItem.SetData(icon, string.Empty, array[0], array[2], 0);
					}
					else
					{
						// Requests the missing description; UpdateReward retries the lookup 0.5 s
						// later.
						Global.mInterClient.GetItemDesp(num, array[0]);
						if (!flag)
						{
							base.Invoke("UpdateReward", 0.5f);
							flag = true;
						}
					}
				}
			}
		}
	}
	private void UpdateReward()
	{
		this.mIndex++;
		if (!string.IsNullOrEmpty(this.mRewardStr))
		{
			Regex regex = new Regex("##(.*?)##");
			MatchCollection matchCollection = regex.Matches(this.mRewardStr);
			if (matchCollection.Count > 0)
			{
				int num = 0;
				// Children are paired with tokens by position, and num advances for every child,
				// even one without a RewardItem.
				foreach (Transform transform in this.mRewardTran)
				{
					RewardItem component = transform.GetComponent<RewardItem>();
					if (component != null)
					{
						string value = matchCollection[num].Value;
						string text = value.Replace("##", string.Empty);
						string[] array = text.Split(new char[]
						{
							'_'
						});
						if (array.Length > 2)
						{
							int num2 = 0;
							int.TryParse(array[1], out num2);
							if (Global.mInterClient.mItemDesp2.ContainsKey(num2))
							{
								int mIconID = Global.mInterClient.mItemDesp2[num2].mIconID;
								string icon = "data/i/" + ToolsID2String.tran(mIconID) + ".jpg";
								component.SetData(icon, string.Empty, array[0], array[2], 0);
							}
							else if (this.mIndex < 5)
							{
								Global.mInterClient.GetItemDesp(num2, array[0]);
								// Cancelling before re-invoking keeps a single pending retry even
								// when several children miss in the same pass.
								base.CancelInvoke("UpdateReward");
								base.Invoke("UpdateReward", 0.5f);
							}
						}
					}
					num++;
				}
			}
		}
	}
	public void ShowItemTips(GameObject sender)
	{
		if (sender != null)
		{
			RewardItem component = sender.GetComponent<RewardItem>();
			this._uiMsgRec._xmlDataParse.ShowItemTips(component.mName);
		}
	}
	private void Lingqu()
	{
		// Only the "lingqu_a" sprite state sends a request. mState 0 maps to "guildchart" and 1 to
		// 4 map to "levelgift"; any other state sends an empty type.
		if (this.mButtonSP.spriteName == "lingqu_a")
		{
			string talkType = string.Empty;
			switch (this.mState)
			{
			case 0:
				talkType = "guildchart";
				break;
			case 1:
			case 2:
			case 3:
			case 4:
				talkType = "levelgift";
				break;
			}
			Global.mInterClient.IconTalk(talkType, string.Empty, this.mLingquMsg);
		}
	}
	public void LingquSuccess()
	{
		this.mButtonSP.spriteName = "yilingqu";
		this.mButtonSP.MakePixelPerfect();
		this.mButtonSP.gameObject.SetActive(false);
		this.mButtonTexture.SetActive(true);
		// The texture starts ten times larger in x and y, then tweens linearly back to its
		// original scale over 0.5 s.
		Vector3 localScale = this.mButtonTexture.transform.localScale;
		this.mButtonTexture.transform.localScale = new Vector3(localScale.x * 10f, localScale.y * 10f, localScale.z);
		iTween.ScaleTo(this.mButtonTexture.gameObject, iTween.Hash(new object[]
		{
			"scale",
			localScale,
			"islocal",
			true,
			"time",
			0.5f,
			"EaseType",
			iTween.EaseType.linear
		}));
	}
}
