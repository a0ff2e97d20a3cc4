/*
 * Drives the visuals of one item slot. While the texture is unloaded, Update shows and spins a
 * loading indicator. When the effect is enabled with an atlas and colour prefix, it cycles four
 * effect sprite frames. EquipTitleInit shows an up or down arrow, or hides it.
 */
using UnityEngine;

public class EquipSpr : MonoBehaviour {
	
	public UIMsgReceive _UiMsgReceive;
	public int type;
	public EquipButton EquipBt;
	public InterMsg.InterItem it;
	public UITexture TheTexture;
	public UILabel TheLabel;
	public string Name = string.Empty, Weight = string.Empty, Durable = string.Empty, Property = string.Empty, Explain = string.Empty;
	public bool Binding = true;
	public string EffectColor = string.Empty;
	private float LoadingTime = 0;
	public GameObject Loading = null;
	public UIDragPanelContents UIDragPanel;
	public UISprite mEquipTitle;
	public UISprite ItemEffect;
	public bool OpenEffect = false;
	public int mEffectID = 0;
	float mItemEffectTime = 0;
	float mSpeed = 0.25f;
	#region Start, Update, EquipTitleInit
	void Start () {
		// Starts hidden and takes its atlas from _UiMsgReceive; Update reveals it only when every
		// effect condition holds.
		if(ItemEffect!=null)
		{
			ItemEffect.gameObject.SetActive(false);
			ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		}
	}
	void Update()
	{
		//Loading
		if(Loading!=null)
		{
			if(TheTexture.mainTexture==null)
			{
				LoadingTime+=Time.deltaTime;
				// Steps 25 degrees at most once per frame, roughly every 0.04 s.
				if(LoadingTime>=0.04f)
				{
					if(!Loading.activeSelf) Loading.SetActive(true);
					LoadingTime = 0;
					Loading.transform.Rotate(new Vector3(0, 0, 25));
				}
			}
			else
			{
				if(Loading.activeSelf) Loading.SetActive(false);
			}
		}
		if(OpenEffect && ItemEffect!=null && ItemEffect.atlas!=null && EffectColor!=string.Empty)
		{
			if(!ItemEffect.gameObject.activeSelf) ItemEffect.gameObject.SetActive(true);
			
			mItemEffectTime += Time.deltaTime;
			if (mItemEffectTime >= mSpeed)
			{
				mItemEffectTime = 0;
				// With mEffectID 2 the sprite name is EffectColor followed by "_00002". Frames
				// cycle 0 to 3, one each 0.25 s, so a full cycle takes 1 s.
				ItemEffect.spriteName = EffectColor + "_0000" + mEffectID;
				if(ItemEffect.color.a<120 || ItemEffect.color.a>130)
				ItemEffect.color = new Color(1, 1, 1, 0.5f);
				mEffectID++;
				if(mEffectID>3) mEffectID = 0;
			}
		}
		// The exact complement of the condition above, so the effect is hidden as soon as any
		// requirement fails.
		if(!OpenEffect || ItemEffect==null || ItemEffect.atlas==null || EffectColor==string.Empty)
		{
			if(ItemEffect!=null && ItemEffect.gameObject.activeSelf) ItemEffect.gameObject.SetActive(false);
		}
	}
	public void EquipTitleInit(int status)
	{
		// Without an atlas the arrow keeps its current sprite and visibility.
		if(mEquipTitle.atlas==null) return;
		switch(status)
		{
			case 0: //下箭头
				mEquipTitle.spriteName = "jiantou_xia";
				mEquipTitle.gameObject.SetActive(true);
				break;
			case 1: //上箭头
				mEquipTitle.spriteName = "jiantou_shang";
				mEquipTitle.gameObject.SetActive(true);
				break;
			default: //不显示
				mEquipTitle.gameObject.SetActive(false);
				break;
		}
	}
	#endregion
}
