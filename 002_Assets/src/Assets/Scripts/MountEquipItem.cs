/*
 * Drives one slot in a mount or equipment panel and forwards clicks on it to the owning Mount. The
 * slot shows a rotating loading indicator until its icon texture has a material. It also cycles a
 * four-frame quality glow while an effect colour is set. Init stores the slot's type and position
 * and hides the glow. SetItemEffect picks the colour from the quality and the DisplayMap flags,
 * and Update then animates it.
 */
using UnityEngine;

public class MountEquipItem : MonoBehaviour
{
	public enum EquipPanelType
	{
		Mount,
		Equip
	}

	public Mount mMount;

	public EquipPanelType mEquipPanelType = EquipPanelType.Equip;

	public UITexture mIcon;

	public Transform mLoading;

	public int mItemTypeID;

	public int mItemPosition;

	public UISprite mItemEffect;

	public bool mOpenEffect;

	public string mEffectColor = string.Empty;

	/// <summary>
	/// Seconds between glow frames.
	/// </summary>
	private float mSpeed = 0.25f;

	public int mEffectID;

	private float mItemEffectTime;

	private float mLoadingTime;

	private Vector3 mRotateKey = new Vector3(0f, 0f, 25f);

	public void Init(int itemType, int itemPosition, UIAtlas res_ItemEffect)
	{
		mItemTypeID = itemType;
		mItemPosition = itemPosition;
		if (mItemEffect != null && res_ItemEffect != null)
		{
			mItemEffect.gameObject.SetActive(value: false);
			mItemEffect.atlas = res_ItemEffect;
		}
	}

	private void Update()
	{
		if (mIcon.material == null)
		{
			if (!mLoading.gameObject.activeSelf)
			{
				mLoading.gameObject.SetActive(value: true);
			}
			mLoadingTime += Time.deltaTime;
			// The spinner turns 25 degrees each time more than 0.04 s has built up, and by at most
			// one step per frame.
			if (mLoadingTime > 0.04f)
			{
				mLoadingTime = 0f;
				mLoading.Rotate(mRotateKey);
			}
		}
		else if (mLoading.gameObject.activeSelf)
		{
			mLoading.gameObject.SetActive(value: false);
		}
		if (mOpenEffect && mItemEffect != null && mItemEffect.atlas != null && mEffectColor != string.Empty)
		{
			if (!mItemEffect.gameObject.activeSelf)
			{
				mItemEffect.gameObject.SetActive(value: true);
			}
			mItemEffectTime += Time.deltaTime;
			if (mItemEffectTime >= mSpeed)
			{
				mItemEffectTime = 0f;
				// Frame names are the colour prefix plus "_0000" and the index. With mEffectID 2,
				// for example, the name ends "_00002". The index wraps from 3 back to 0 below.
				mItemEffect.spriteName = mEffectColor + "_0000" + mEffectID;
				if (mItemEffect.color.a < 120f || mItemEffect.color.a > 130f)
				{
					mItemEffect.color = new Color(1f, 1f, 1f, 0.5f);
				}
				mEffectID++;
				if (mEffectID > 3)
				{
					mEffectID = 0;
				}
			}
		}
		// If any condition for the glow fails, it is hidden, for example when the quality was
		// outside 1–5 or its display flag was off.
		if (!mOpenEffect || mItemEffect == null || mItemEffect.atlas == null || mEffectColor == string.Empty)
		{
			if (mItemEffect != null && mItemEffect.gameObject.activeSelf)
			{
				mItemEffect.gameObject.SetActive(value: false);
			}
		}
	}

	private void OnClick()
	{
		// Equip slots react only when they hold an item (nonzero type ID). Mount slots react to
		// every click.
		if (mItemTypeID != 0 && mEquipPanelType == EquipPanelType.Equip)
		{
			mMount.EquipItemClick(mItemPosition, false);
		}
		else if (mEquipPanelType == EquipPanelType.Mount)
		{
			mMount.MountEquipItem_Click(mItemPosition);
		}
	}

	public void SetItemEffect(int quality)
	{
		mOpenEffect = true;
		// Starts on a random frame from 0 to 3, because the upper bound of Range is exclusive.
		mEffectID = UnityEngine.Random.Range(0, 4);
		switch (quality)
		{
		case 1:
			if (DisplayMap.mBlueEffectFlag)
			{
				mEffectColor = "蓝";
			}
			else
			{
				mEffectColor = string.Empty;
			}
			break;
		case 2:
			if (DisplayMap.mPurpleEffectFlag)
			{
				mEffectColor = "紫";
			}
			else
			{
				mEffectColor = string.Empty;
			}
			break;
		case 3:
			if (DisplayMap.mGoldenEffectFlag)
			{
				mEffectColor = "金";
			}
			else
			{
				mEffectColor = string.Empty;
			}
			break;
		case 4:
			if (DisplayMap.mOrangeEffectFlag)
			{
				mEffectColor = "橙";
			}
			else
			{
				mEffectColor = string.Empty;
			}
			break;
		case 5:
			if (DisplayMap.mRedEffectFlag)
			{
				mEffectColor = "红";
			}
			else
			{
				mEffectColor = string.Empty;
			}
			break;
		default:
			// mEffectColor keeps its old value here. Setting mOpenEffect to false is enough to
			// make Update hide the glow.
			mOpenEffect = false;
			break;
		}
	}
}
