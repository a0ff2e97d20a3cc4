/*
 * Shows item details in a main panel (e) and up to two side panels (m, m2), each laid out by an
 * ExplanationBG. Init copies the anchors and parent objects from _UiMsgReceive into each
 * ExplanationBG. InitPos then sizes and places the panels from the gap between TopAnchor and
 * DownAnchor, resets their clip ranges and scroll springs, and fades them in after 0.2 seconds.
 * InitPos reads TopAnchor, DownAnchor, Panel and DatePanel, which Init fills, so Init comes first.
 * Update runs on its own and cycles a four-frame sprite overlay on each visible panel's item icon.
 */
using UnityEngine;
using System.Collections;
 

public class EquipShowPanel : MonoBehaviour {
	public UIMsgReceive _UiMsgReceive;
	public UILabel Label_name, Label_Weight, Label_Durable, Label_Property, Label_Binding, Label_Explain, mLabel_name;
	public ExplanationBG mPanelBG, ePanelBG;
	public GameObject mPanelObj, ePanelObj;
	UIPanel eUIPanel;
	public UILabel mLabel_name2;
	public ExplanationBG mPanelBG2;
	public GameObject mPanelObj2;
	public int type;
	/// <summary>
	/// Sprite name prefixes for the overlays: a prefix P with frame 2 gives the sprite name
	/// "P_00002".
	/// </summary>
	public string ePanelEffectColor = string.Empty, mPanelEffectColor = string.Empty, mPanel2EffectColor = string.Empty;
	public Transform DownAnchor;
	public Transform TopAnchor;
	public Transform RightAnchor;
	public GameObject DatePanel;
	public GameObject Panel;
	public GameObject littlePanel;
	public UIPanel EPanelBG, EPanelLabel, MPanelBG, MPanelLabel, MPanelBG2, MPanelLabel2;
	public bool ePanelOpenEffect = false, mPanel1OpenEffect = false, mPanel2OpenEffect = false;
	public UISprite ePanelItemEffect, mPanel1ItemEffect, mPanel2ItemEffect;
	/// <summary>
	/// Frame index from 0 to 3, shared by all three overlays, so they animate in step.
	/// </summary>
	public int mEffectID = 0;
	/// <summary>
	/// mItemEffectTime collects elapsed time, and mSpeed is the seconds per frame. At 0.25 a full
	/// four-frame cycle takes one second.
	/// </summary>
	float mItemEffectTime = 0, mSpeed = 0.25f;
	#region Start, Update
	/// <summary>
	/// eUIPanel is cached here so SetPanelAlpha can fade ePanelObj as well. The three overlays all
	/// take their atlas from _UiMsgReceive.
	/// </summary>
	void Start () {
		if(ePanelObj!=null) eUIPanel = ePanelObj.GetComponent<UIPanel>();
		if(ePanelItemEffect!=null) ePanelItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		if(mPanel1ItemEffect!=null) mPanel1ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
		if(mPanel2ItemEffect!=null) mPanel2ItemEffect.atlas = _UiMsgReceive.Res_ItemEffect;
	}
	void Update () {
		// At most one frame advances per Update. The timer resets to 0, so time beyond mSpeed is
		// dropped.
		mItemEffectTime += Time.deltaTime;
		if (mItemEffectTime >= mSpeed)
		{
			mItemEffectTime = 0;
			if(ePanelItemEffect!=null)
			{
				if(ePanelOpenEffect)
				{
					// The overlay follows the icon's x and y and sits at a fixed z of -5.
					ePanelItemEffect.transform.localPosition = new Vector3(ePanelBG.ItemIcon.transform.localPosition.x, ePanelBG.ItemIcon.transform.localPosition.y, -5);
					ePanelItemEffect.spriteName = ePanelEffectColor + "_0000" + mEffectID;
					
					// Color components run from 0 to 1, so this test is always true and the
					// overlay is set to half-opacity white on every tick.
					if(ePanelItemEffect.color.a<120 || ePanelItemEffect.color.a>130)
					ePanelItemEffect.color = new Color(1, 1, 1, 0.5f);
				
					// SetActive is called only when the state must change.
					if(!ePanelItemEffect.gameObject.activeSelf) ePanelItemEffect.gameObject.SetActive(true);
				}
				else
				{
					if(ePanelItemEffect.gameObject.activeSelf) ePanelItemEffect.gameObject.SetActive(false);
				}
			}
			// The side panels repeat the main panel's steps, each with its own icon, flag and
			// prefix.
			if(mPanel1ItemEffect!=null)
			{
				if(mPanel1OpenEffect)
				{
					mPanel1ItemEffect.transform.localPosition = new Vector3(mPanelBG.ItemIcon.transform.localPosition.x, mPanelBG.ItemIcon.transform.localPosition.y, -5);
					mPanel1ItemEffect.spriteName = mPanelEffectColor + "_0000" + mEffectID;
					
					if(mPanel1ItemEffect.color.a<120 || mPanel1ItemEffect.color.a>130)
					mPanel1ItemEffect.color = new Color(1, 1, 1, 0.5f);
				
					if(!mPanel1ItemEffect.gameObject.activeSelf) mPanel1ItemEffect.gameObject.SetActive(true);
				}
				else
				{
					if(mPanel1ItemEffect.gameObject.activeSelf) mPanel1ItemEffect.gameObject.SetActive(false);
				}
			}
			if(mPanel2ItemEffect!=null)
			{
				if(mPanel2OpenEffect)
				{
					mPanel2ItemEffect.transform.localPosition = new Vector3(mPanelBG2.ItemIcon.transform.localPosition.x, mPanelBG2.ItemIcon.transform.localPosition.y, -5);
					mPanel2ItemEffect.spriteName = mPanel2EffectColor + "_0000" + mEffectID;
					
					if(mPanel2ItemEffect.color.a<120 || mPanel2ItemEffect.color.a>130)
					mPanel2ItemEffect.color = new Color(1, 1, 1, 0.5f);
				
					if(!mPanel2ItemEffect.gameObject.activeSelf) mPanel2ItemEffect.gameObject.SetActive(true);
				}
				else
				{
					if(mPanel2ItemEffect.gameObject.activeSelf) mPanel2ItemEffect.gameObject.SetActive(false);
				}
			}
			// Frames run 0, 1, 2, 3 and then wrap to 0.
			mEffectID++;
			if(mEffectID>3) mEffectID = 0;
		}
	}
	#endregion
	#region Init, InitPos, WaitSetPanelAlpha, SetPanelAlpha
	/// <summary>
	/// DatePanel becomes this object and Panel becomes the window background. Each ExplanationBG
	/// gets its own panel object, and mPanelBG2 is set up only when mPanelBG exists.
	/// </summary>
	public void Init () {
		if(_UiMsgReceive!=null) 
		{
			DownAnchor = _UiMsgReceive.DownAnchor.transform;
			TopAnchor = _UiMsgReceive.TopAnchor.transform;
			RightAnchor = _UiMsgReceive.rightAnchor.transform;
			DatePanel = this.gameObject;
			Panel = _UiMsgReceive.Windows_BG.gameObject;
		}
		if(mPanelBG!=null) 
		{
			mPanelBG.DownAnchor = DownAnchor;
			mPanelBG.RightAnchor = RightAnchor;
			mPanelBG.DatePanel = DatePanel;
			mPanelBG.Panel = Panel;
			mPanelBG.mPanelObj = mPanelObj;
			mLabel_name.transform.localScale = new Vector3(26, 26, 1);
			if(mPanelBG2!=null) 
			{
				mPanelBG2.DownAnchor = DownAnchor;
				mPanelBG2.RightAnchor = RightAnchor;
				mPanelBG2.DatePanel = DatePanel;
				mPanelBG2.Panel = Panel;
				mPanelBG2.mPanelObj = mPanelObj2;
				mLabel_name2.transform.localScale = new Vector3(26, 26, 1);
			}
		}
		if(ePanelBG!=null) 
		{
			ePanelBG.DownAnchor = DownAnchor;
			ePanelBG.RightAnchor = RightAnchor;
			ePanelBG.DatePanel = DatePanel;
			ePanelBG.Panel = Panel;
			ePanelBG.mPanelObj = ePanelObj;
			Label_name.transform.localScale = new Vector3(26, 26, 1);
		}
	}
	/// <summary>
	/// linCon goes to the main panel's ScaleHander, while the side panels use their name labels'
	/// LinCon. A null icon clears that panel's ItemIcon material.
	/// </summary>
	public void InitPos(int linCon, Texture2D ePanelIcon, Texture2D mPanelIcon = null, Texture2D mPanelIcon2 = null)
	{
		if(mPanelBG!=null && mPanelIcon==null) mPanelBG.ItemIcon.material = null;
		if(ePanelBG!=null && ePanelIcon==null) ePanelBG.ItemIcon.material = null;
		if(mPanelBG2!=null && mPanelIcon2==null) mPanelBG2.ItemIcon.material = null;
		// Abs makes the result independent of anchor order: a top y of 300 and a down y of -300
		// give 600.
		int panel_Height = Mathf.Abs((int)(TopAnchor.localPosition.y-DownAnchor.localPosition.y));
		if(littlePanel!=null) littlePanel.transform.localPosition = Vector3.zero;
		
		//ePanel
		ePanelBG.height = panel_Height;
		ePanelBG.width = 400;
		// Parent offsets are subtracted so the panel lands at the same screen height. With a
		// height of 600 and both parents at 0, y = 300 - 190 = 110.
		ePanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x, 
														panel_Height/2 - 190 - Panel.transform.localPosition.y - DatePanel.transform.localPosition.y, 
														ePanelObj.transform.localPosition.z);
		ePanelBG.ScaleHander(linCon, ePanelIcon);
		
		// The clip centre tracks the UI camera's orthographic size: a size of 1 gives -252, and a
		// size of 1.1 gives -252 - 37 = -289.
		ePanelBG.MaskPanel.clipRange = new Vector4(ePanelBG.MaskPanel.clipRange.x, 
						-252 - (UICamera.mainCamera.orthographicSize-1.0f)*370, 
						ePanelBG.MaskPanel.clipRange.z, ePanelBG.MaskPanel.clipRange.w);
		// The mask moves back to the origin and its spring targets zero, so any earlier scroll is
		// undone.
		ePanelBG.MaskPanel.transform.localPosition = Vector3.zero;
		SpringPanel ePanelSpring = ePanelBG.MaskPanel.GetComponent<SpringPanel>();
		if(ePanelSpring!=null)
		{
			ePanelSpring.target = Vector3.zero;
			ePanelSpring.enabled = true;
		}
		
		//mPanel
		if(mPanelObj!=null && mPanelObj.activeSelf)
		{
			// With both side panels shown, mPanel takes the top half. For a height of 600 that
			// means height 300 and y = 150 - 30 = 120 before offsets. Otherwise it matches the
			// main panel's y and full height. Either way it sits one main-panel width (400) to the
			// right.
			if(mPanelObj2.activeSelf)
			{
				mPanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x + ePanelBG.width, 
														panel_Height/4 - 30 - DatePanel.transform.localPosition.y - Panel.transform.localPosition.y, 
														ePanelObj.transform.localPosition.z);
				mPanelBG.height = panel_Height/2;				
			}
			else
			{
				mPanelObj.transform.localPosition = new Vector3(ePanelObj.transform.localPosition.x + ePanelBG.width, 
														ePanelObj.transform.localPosition.y, 
														ePanelObj.transform.localPosition.z);
				mPanelBG.height = panel_Height;
			}
			mPanelBG.ScaleHander(mLabel_name.LinCon, mPanelIcon);
			mPanelBG.gameObject.SetActive(true);
			mPanelBG.MaskPanel.clipRange = new Vector4(mPanelBG.MaskPanel.clipRange.x, 
						-252 - (UICamera.mainCamera.orthographicSize-1.0f)*370, 
						mPanelBG.MaskPanel.clipRange.z, mPanelBG.MaskPanel.clipRange.w);
			mPanelBG.MaskPanel.transform.localPosition = Vector3.zero;
			SpringPanel mPanelSpring = mPanelBG.MaskPanel.GetComponent<SpringPanel>();
			if(mPanelSpring!=null)
			{
				mPanelSpring.target = Vector3.zero;
				mPanelSpring.enabled = true;
			}
			
			// The second side panel goes below the first, at y = -150 - 30 = -180 for a height of
			// 600, with half the height.
			if(mPanelObj2!=null && mPanelObj2.activeSelf)
			{
				mPanelObj2.transform.localPosition = new Vector3(mPanelObj.transform.localPosition.x, 
														-(panel_Height/4) - 30 - DatePanel.transform.localPosition.y - Panel.transform.localPosition.y, 
														mPanelObj.transform.localPosition.z);
				mPanelBG2.height = panel_Height/2;
				mPanelBG2.gameObject.SetActive(true);
				mPanelBG2.littlePanel = littlePanel;
				mPanelBG2.ScaleHander(mLabel_name2.LinCon, mPanelIcon2);
				
				// This replaces the first panel's clip set above to fit the half height: a size of
				// 1 gives -63.2, and a size of 1.1 gives -63.2 - 17.5 = -80.7.
				mPanelBG.MaskPanel.clipRange = new Vector4(mPanelBG.MaskPanel.clipRange.x, 
						-63.2f + (1-UICamera.mainCamera.orthographicSize)*175, 
						mPanelBG.MaskPanel.clipRange.z, mPanelBG.MaskPanel.clipRange.w);
				mPanelBG.MaskPanel.transform.localPosition = Vector3.zero;
				SpringPanel mPanelSpring2 = mPanelBG.MaskPanel.GetComponent<SpringPanel>();
				if(mPanelSpring2!=null)
				{
					mPanelSpring2.target = Vector3.zero;
					mPanelSpring2.enabled = true;
				}
				
				mPanelBG2.MaskPanel.clipRange = new Vector4(mPanelBG2.MaskPanel.clipRange.x, 
						-63.2f + (1-UICamera.mainCamera.orthographicSize)*175, 
						mPanelBG2.MaskPanel.clipRange.z, mPanelBG2.MaskPanel.clipRange.w);
				mPanelBG2.MaskPanel.transform.localPosition = Vector3.zero;
				SpringPanel mPanelSpring3 = mPanelBG2.MaskPanel.GetComponent<SpringPanel>();
				if(mPanelSpring3!=null)
				{
					mPanelSpring3.target = Vector3.zero;
					mPanelSpring3.enabled = true;
				}
			}
		}
		
		// Unity cannot start a coroutine on an inactive GameObject, so the fade-in is only
		// scheduled while this object is active.
		if(this.gameObject.activeSelf) 
		{
			ePanelBG.gameObject.SetActive(true);
			StartCoroutine(WaitSetPanelAlpha());
		}
	}
	/// <summary>
	/// The 0.2-second wait lets the layout above settle before the panels become visible.
	/// </summary>
	IEnumerator WaitSetPanelAlpha()
	{
		yield return new WaitForSeconds(0.2f);
		SetPanelAlpha(true);
	}
	/// <summary>
	/// Every assigned panel, plus the cached eUIPanel, goes to alpha 1 or alpha 0. Unassigned ones
	/// are skipped.
	/// </summary>
	public void SetPanelAlpha(bool FullAlpha)
	{
		if(FullAlpha)
		{
			if(EPanelBG!=null) EPanelBG.alpha = 1;
			if(EPanelLabel!=null) EPanelLabel.alpha = 1;
			if(MPanelBG!=null) MPanelBG.alpha = 1;
			if(MPanelLabel!=null) MPanelLabel.alpha = 1;
			if(MPanelBG2!=null) MPanelBG2.alpha = 1;
			if(MPanelLabel2!=null) MPanelLabel2.alpha = 1;
			if(eUIPanel!=null) eUIPanel.alpha = 1;
			
		}
		else
		{
			if(eUIPanel!=null) eUIPanel.alpha = 0;
			if(EPanelBG!=null) EPanelBG.alpha = 0;
			if(EPanelLabel!=null) EPanelLabel.alpha = 0;
			if(MPanelBG!=null) MPanelBG.alpha = 0;
			if(MPanelLabel!=null) MPanelLabel.alpha = 0;
			if(MPanelBG2!=null) MPanelBG2.alpha = 0;
			if(MPanelLabel2!=null) MPanelLabel2.alpha = 0;
		}
	}
	#endregion
}
