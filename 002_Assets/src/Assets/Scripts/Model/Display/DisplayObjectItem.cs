/*
 * Shows a ground item as a tk2d sprite with a name label and a blinking effect sprite.
 * Display_ObjectItem stores the resource id, position and scale. SetName strips digits from the
 * name, sizes the label and calls ChangeIm, which maps the id through NameHander to a sprite name
 * and sets scales and label visibility for that kind. While the item's pixel position is inside
 * the map, Update renders each frame, and postRender steps a 20-step flash counter, drawing effect
 * frames only during the first 10 steps.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayObjectItem : DisplayPixesObject 
{
    public UnityEngine.Rect rc = new UnityEngine.Rect();
	public GarteRel.NetLoaderVDD mVDDLoader;
	public int mResId;
	public float mScale=1;
    private string MyName=string.Empty;
	public Vector2 pt;
    public tk2dSprite mSprite;
	public tk2dSprite ItemEffect;

	public int mFlashCurID;
	public uint mFlashTimer;

	public DisplayObjectItem()
	{
				
	}

    /// <summary>
    /// Only records state and position; the sprite itself is chosen later, when SetName calls
    /// ChangeIm.
    /// </summary>
    public void Display_ObjectItem(int x, int y, int id, float scale)
	{
		this.mNeedPostRender = true;
        this.mResId = id;
		this.set_position(x, y);
		this.mNeedPostRender = true;
        mTextNamePos = 0;
        mScale = scale;
	}
	
	/// <summary>
	/// Always false, so hit tests never pick an item.
	/// </summary>
	public override bool MyHitTest(int x, int y)
	{
		return false;
	}

    public override void SetName(string nameStr,int color,int iconadd,int group_leader,bool Vip)
    {
        // Removes every digit character, e.g. "Sword2" becomes "Sword"; the result is kept in
        // MyName for the chest label.
        if (!string.IsNullOrEmpty(nameStr))
        {
            nameStr = nameStr.Replace("0", string.Empty);
            nameStr = nameStr.Replace("1", string.Empty); 
            nameStr = nameStr.Replace("2", string.Empty); 
            nameStr = nameStr.Replace("3", string.Empty);
            nameStr = nameStr.Replace("4", string.Empty);
            nameStr = nameStr.Replace("5", string.Empty);
            nameStr = nameStr.Replace("6", string.Empty);
            nameStr = nameStr.Replace("7", string.Empty);
            nameStr = nameStr.Replace("8", string.Empty);
            nameStr = nameStr.Replace("9", string.Empty);
        }

        MyName = nameStr;
        // The Vip argument is not forwarded; false is always passed.
        base.SetName(nameStr, color, iconadd, group_leader, false);
        // Label scale depends on whether mSprite is assigned: 0.13 with it, 17 without.
        if (mSprite != null)
        {
            mTextName.transform.localScale = new Vector3(0.13f, 0.13f, 1);
        }
        else
        {
            mTextName.transform.localScale = new Vector3(17, 17, 1);
        }
        ChangeIm();
    }
	
	public void TheInit(GarteRel.NetLoaderVDD loader)
	{
		this.mVDDLoader=loader;
	}

    /// <summary>
    /// With _destroy false the object is not destroyed, only cleared: label emptied, sprite reset
    /// to "default" and effect to frame "0".
    /// </summary>
    public override void DestroyTheEnd(bool _destroy)
    {
        if (_destroy)
        {
            base.DestroyTheEnd(_destroy);
        }
        else
        {
            mTextName.text = string.Empty;
            mSprite.SetSprite("default");
            ItemEffect.SetSprite("0");
            mTextName.text = string.Empty;
        }
    }

	void Update () 
	{
        if (DisplayGround.isInMap(this.mPixelPositionX, this.mPixelPositionY))
        {
            render();
        }
    }

	
	public override void render()
	{
        if (mTextName.gameObject.layer != gameObject.layer)
        {
            mTextName.gameObject.layer = gameObject.layer;
        }
        postRender();
	}

	public override void postRender(int fix=0)
	{
		// Advances one step once Global.getTime has moved more than 120 past the last step, then
		// restarts the wait from now.
		if (mFlashTimer+120 < Global.getTime())
		{
			mFlashCurID++;
			mFlashTimer = Global.getTime();
		}

		if (mFlashCurID>= 20)
		{
			mFlashCurID = 0;
		}

		// During steps 10–19 the effect is not updated, so it holds the last frame set, giving a
		// pause between blinks.
		if (mFlashCurID < 10) {
			if (ItemEffect != null)
				EffectChangeIm ();
		}

		base.postRender (20);
	}

	/// <summary>
	/// 加载实物数据
	/// </summary>
	/// <returns>The scenery.</returns>
	/// <param name="id">Identifier.</param>
	public Texture2D LoadScenery(int id)
	{
		// Builds a resource path from the id and returns a texture, or null when id is not
		// positive or no data comes back.
		if(id> 0)
		{
			string key = "data/j/" + ToolsID2String.tran(id) + ".png";
			byte[] v = Global.netload.LoadData(key, 0);
			if (v != null)
			{
				return Global.byte2texture(v);
			}
		}
		return null;
	}

	public void EffectChangeIm()
	{
		ItemEffect.SetSprite(mFlashCurID.ToString());
    }

    /// <summary>
    /// Lazily filled table of special id strings: 0 selects "Hp", 1 "Mp", 2 and 3 the sprites
    /// "19000" and "19007".
    /// </summary>
    private static Dictionary<string, int> kl;

	public void ChangeIm()
	{
		string key=NameHander (mResId);
        mTextName.gameObject.SetActive(true);
        // When the collection has no sprite of that name nothing else changes: the previous sprite
        // stays and the label remains shown.
        if (mSprite.Collection.GetSpriteDefinition(key) != null)
        {
		mSprite.SetSprite (key);

		// These four kinds hide the label; Hp and Mp use scale 100, the two numbered sprites 120.
		if (key == "19000" || key == "19007" || key=="Hp" || key=="Mp")
		{
            if (key == "Hp" || key == "Mp")
            {
                mSprite.transform.localScale = new Vector3(100, 100, 1);
                mTextName.transform.localScale = new Vector3(0.16f, 0.16f, 1);
            }
            else
            {
                mSprite.transform.localScale = new Vector3(120, 120, 1);
            }
            mTextName.gameObject.SetActive(false);
		}
		else if (key == "gem_d") {
            mSprite.transform.localScale = new Vector3(100, 100, 1);
            mTextName.text = MyName + "宝箱";
            mTextName.transform.localScale = new Vector3(0.16f, 0.16f, 1);
		}
		else
		{
            mSprite.transform.localScale = new Vector3(100, 100, 1);
			mTextName.transform.localScale = new Vector3(0.16f, 0.16f, 1);
		}

        }
    }

    private string NameHander(int mResId)
    {
        // Ids matching neither the table nor an equipment range keep this default.
        string name = "gem_d";
        string idStr = ToolsID2String.tran(mResId);

        int index;
        if (idStr != null)
        {
            if (kl == null)
            {
                kl = new Dictionary<string, int>(8);
                kl.Add("00015", 0);
                kl.Add("00016", 0);
                kl.Add("00017", 0);
                kl.Add("00022", 1);
                kl.Add("00023", 1);
                kl.Add("00024", 1);
                kl.Add("19000", 2);
                kl.Add("19007", 3);
            }

            if (kl.TryGetValue(idStr, out index))
            {
                switch (index)
                {
                    case 0:
                        name = "Hp";
                        break;
                    case 1:
                        name = "Mp";
                        break;
                    case 2:
                        name = "19000";
                        break;
                    case 3:
                        name = "19007";
                        break;
                }
            }
        }
        //20000开始武器,30000开始衣服,40000开始头盔，50000开始戒指，60000开始护腕，70000开始项链，90000开始腰带
        //100000开始鞋子，110000开始勾玉
        index = mResId / 10000;

        switch (index)
        {
            case 2:
                name = "weapon_d";
                break;
            case 3:
                name = "clothes_d";
                break;
            case 4:
                name = "head_d";
                break;
            case 5:
                name = "ring_d";
                break;
            case 6:
                name = "hand_d";
                break;
            case 7:
                name = "necklace_d";
                break;
            case 9:
                name = "waist_d";
                break;
            case 10:
                name = "shoes_d";
                break;
            case 11:
                name = "jewel_d";
                break;
        }

        return name;
    }
}
