/*
 * Fills one shop entry from the arguments given to Init: its labels, price-type sprite, lock and
 * guild layout, and a picture loaded from a URL when none is set yet. It then looks the item name
 * up in the client's shared item table to get a quality, and that quality decides whether an
 * animated border effect runs. If the name is missing from the table, Init requests it and calls
 * itself again through the UpdateData coroutine 0.2 s later. Update steps the effect frames, spins
 * the loading indicator and rewrites the limit label every frame. Start makes the buy button's
 * click messages go to the same target as the entry's own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using InterMsg;

using UnityEngine;

public class MallItem : MonoBehaviour
{
	public UILabel mNameLabel;
	public UILabel mSpriceLabel;
	public UITexture tex;
	public UIButtonMessage bm;
	public int mSprice;
	public int mType;
	public static Vector3 showPos;
	public UIDragPanelContents drag;
	private GameObject go;
	public bool mIsHotSell;
	public GameObject mHotSellGo;
	public GameObject mLock;
	public GameObject mGuildItem;
	public UILabel mLimitNumLab;
	public int mLimitNum;
	public UISprite mPriceTypeSP;
	public GameObject mBuyButton;
	public GameObject mSpriceGo;
	private bool mIsShowEffect;
	private UIMsgReceive _uiMsgRec;
	public int mIndex;
	public UISprite mEffectSP;
	private float mEffectTime;
	private float mEffectUpdateTime = 0.25f;
	public string mTextUrl = string.Empty;
	public GameObject mLoading;
	public string Name = string.Empty;
	public float mRotation;
	public InterGoods Ig;

	private void Start()
	{
		if (_uiMsgRec == null)
		{
			_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		UIButtonMessage component = GetComponent<UIButtonMessage>();
		if (component != null && component.target != null)
		{
			// Every UIButtonMessage on the buy button is pointed at the entry's target, so
			// clicking the button reaches the same receiver as clicking the entry.
			UIButtonMessage[] components = mBuyButton.GetComponents<UIButtonMessage>();
			if (components.Length > 0)
			{
				UIButtonMessage[] array = components;
				for (int i = 0; i < array.Length; i++)
				{
					UIButtonMessage uIButtonMessage = array[i];
					uIButtonMessage.target = component.target;
				}
			}
		}
	}

	private void Update()
	{
		if (mIsShowEffect)
		{
			if (mEffectTime < mEffectUpdateTime)
			{
				mEffectTime += Time.deltaTime;
			}
			else
			{
				// Every 0.25 s the digits after the first underscore are parsed and advanced,
				// wrapping from 3 back to 0. For example "x_00003" becomes "x_00000". If the parse
				// fails, result stays 0 and the next frame is 1.
				mEffectTime = 0f;
				int result = 0;
				string[] array = mEffectSP.spriteName.Split('_');
				if (array.Length > 1)
				{
					int.TryParse(array[1], out result);
				}
				result++;
				if (result > 3)
				{
					result = 0;
				}
				mEffectSP.spriteName = array[0] + "_0000" + result;
			}
		}
		if (mLoading.activeSelf)
		{
			mLoading.transform.Rotate(new Vector3(0f, 0f, 20f));
		}
		// Rewritten every frame, so changing mLimitNum alone updates the display.
		mLimitNumLab.text = mLimitNum.ToString();
	}

	public void Init(string name, int sprice, int sprice_type, string url, bool is_hotsell, bool is_guild, int guild_limitnum = 0, InterGoods ig = null)
	{
		Ig = ig;
		mEffectSP.gameObject.SetActive(false);
		if (_uiMsgRec == null)
		{
			_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();
		}
		// Guild entries show the limit counter and raise the lock to y 27 and the price to y 8;
		// other entries use y 15 and the origin.
		if (is_guild)
		{
			mLimitNum = guild_limitnum;
			mLimitNumLab.text = guild_limitnum.ToString();
			mGuildItem.SetActive(true);
			mLock.transform.localPosition = new Vector3(mLock.transform.localPosition.x, 27f, mLock.transform.localPosition.z);
			mSpriceGo.transform.localPosition = new Vector3(mSpriceGo.transform.localPosition.x, 8f, mSpriceGo.transform.localPosition.z);
		}
		else
		{
			mGuildItem.SetActive(false);
			mLock.transform.localPosition = new Vector3(mLock.transform.localPosition.x, 15f, mLock.transform.localPosition.z);
			mSpriceGo.transform.localPosition = Vector3.zero;
		}
		// The picture is fetched only when none is assigned. If the data is null or fails to
		// convert, mLoading stays active and keeps spinning in Update.
		if (tex.mainTexture == null)
		{
			mLoading.SetActive(true);
			byte[] array = Global.netload.LoadData(url, 1040);
			if (array != null)
			{
				Texture2D texture2D = Global.byte2texture(array);
				if (texture2D != null)
				{
					tex.mainTexture = texture2D;
					mLoading.SetActive(false);
				}
			}
		}
		else
		{
			mLoading.SetActive(false);
		}
		mIsHotSell = is_hotsell;
		if (is_hotsell)
		{
			mHotSellGo.SetActive(true);
		}
		else
		{
			mHotSellGo.SetActive(false);
		}
		mTextUrl = url;
		Name = name;
		mNameLabel.text = Name.Replace(".", string.Empty);
		mSprice = sprice;
		mType = sprice_type;
		// Types 2 and 3 show the lock and types 0 and 1 hide it; in guild mode, types 0 and 1 use
		// the "gongxiandu" sprite. Any other type leaves the sprite and lock as they were.
		if (sprice_type == 1)
		{
			if (is_guild)
			{
				mPriceTypeSP.spriteName = "gongxiandu";
				mLock.SetActive(false);
			}
			else
			{
				mPriceTypeSP.spriteName = "yuanbao";
				mLock.SetActive(false);
			}
		}
		else if (sprice_type == 2)
		{
			mPriceTypeSP.spriteName = "yuanbao";
			mLock.SetActive(true);
		}
		else if (sprice_type == 0)
		{
			if (is_guild)
			{
				mPriceTypeSP.spriteName = "gongxiandu";
				mLock.SetActive(false);
			}
			else
			{
				mPriceTypeSP.spriteName = "jinbi";
				mLock.SetActive(false);
			}
		}
		else if (sprice_type == 3)
		{
			mPriceTypeSP.spriteName = "jinbi";
			mLock.SetActive(true);
		}
		mPriceTypeSP.MakePixelPerfect();
		mSpriceLabel.text = sprice.ToString();
		int num = 0;
		bool result = false;
		bool flag = false;
		// The shared table is locked while it is scanned by name. The first match supplies the
		// quality, and num stays 0 when nothing matches.
		lock (Global.mInterClient.mItemDesp2)
		{
			foreach (InterItemDef value in Global.mInterClient.mItemDesp2.Values)
			{
				if (value.mName == name)
				{
					num = value.mQuality;
					flag = true;
					break;
				}
			}
		}
		// mIndex counts retries and is never reset here. After ten misses, Init goes on with
		// quality 0, so no effect is shown.
		if (!flag && mIndex < 10)
		{
			mIndex++;
			Global.mInterClient.GetItemDesp(0, name);
			StopCoroutine("UpdateData");
			StartCoroutine(UpdateData(name, sprice, sprice_type, url, is_hotsell, is_guild, guild_limitnum));
			return;
		}
		// Qualities 1 to 5 each show the effect only when the matching DisplayMap flag is set; any
		// other quality leaves result false.
		switch (num)
		{
		case 1:
			if (DisplayMap.mBlueEffectFlag)
			{
				result = true;
			}
			break;
		case 2:
			if (DisplayMap.mPurpleEffectFlag)
			{
				result = true;
			}
			break;
		case 3:
			if (DisplayMap.mGoldenEffectFlag)
			{
				result = true;
			}
			break;
		case 4:
			if (DisplayMap.mOrangeEffectFlag)
			{
				result = true;
			}
			break;
		case 5:
			if (DisplayMap.mRedEffectFlag)
			{
				result = true;
			}
			break;
		}
		if (result)
		{
			mEffectSP.gameObject.SetActive(true);
			mEffectSP.atlas = _uiMsgRec.Res_ItemEffect;
			switch (num)
			{
			case 1:
				mEffectSP.spriteName = "蓝_00001";
				break;
			case 2:
				mEffectSP.spriteName = "紫_00001";
				break;
			case 3:
				mEffectSP.spriteName = "金_00001";
				break;
			case 4:
				mEffectSP.spriteName = "橙_00001";
				break;
			case 5:
				mEffectSP.spriteName = "红_00001";
				break;
			}
		}
		// Update animates only while this is true; the effect sprite was already hidden at the
		// start of Init.
		mIsShowEffect = result;
	}

	private IEnumerator UpdateData(string name, int sprice, int sprice_type, string url, bool is_hotsell, bool is_guild, int guild_limitnum = 0)
	{
		yield return new WaitForSeconds(0.2f);
		Init(name, sprice, sprice_type, url, is_hotsell, is_guild, guild_limitnum);
	}

	/// <summary>
	/// Destroys the material's texture and then the UITexture component itself, leaving tex null.
	/// </summary>
	public void deleteTexture()
	{
		if (tex.material != null)
		{
			UnityEngine.Object.Destroy(tex.material.mainTexture);
		}
		tex.material = null;
		UnityEngine.Object.Destroy(tex);
		tex = null;
	}

	public void Playsound()
	{
		Global.OpenCloseSound();
	}
}
