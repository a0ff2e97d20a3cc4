/*
 * Base component for map objects. It holds display flags, tile and pixel positions, a name label
 * and attached sprites, plus virtual hooks for updating, hit testing, blocking and rendering, most
 * of which do nothing or return defaults here. set_position turns tile coordinates into pixels at
 * 48 by 32 per tile and places the transform with a depth taken from the pixel y; render applies
 * that placement again, but pins hidden objects at a fixed depth. SetName writes the coloured
 * label text, adds a rebirth tag looked up in the shared ghost table, and places the VIP icon just
 * after the name.
 */
using UnityEngine;

public class DisplayPixesObject : MonoBehaviour
{
	public bool HideObj = false;
    public DisplayLayer mLayer;

    public bool mNeedUpdate;

    public bool mNeedPostRender;

    public bool mMouseFocus;

    public bool mGreenColor;

    public bool mRedColor;

    public bool mBlueColor;

    public bool mAlphaColor;

    public bool mGrayColor;

    public bool mMofadun;

    public bool mMofadunbegin;

    public bool mPetrifaction;

    public bool mMountReady;

    public bool mMountClose;

    public bool mHide;

    public uint mParam;

    public int mLogicPositionX;

    public int mLogicPositionY;

    public int mAlpha;

    public int mPixelPositionX;

    public int mPixelPositionY;

    public int mHitTestPrior;

    public int mTeXiao;

    public int mIsMain;

    public int mIsMainSlave;

    public int mObjectType;

    public bool mNeedrender;

    public string mName = string.Empty;

    public UILabel mTextName;

    public bool mTextNameShow;

    public Texture2D mTextNameBitmapData;

    public Matrix4x4 mMat = new Matrix4x4();

    public Matrix4x4 mCritRateMat = new Matrix4x4();

    public int mTextNamePos = 150;

    public bool mWalkThrow;

    public int mNewUpdateTick;

    public int mMoveTick;

    public tk2dSprite mEffect;

    public tk2dSprite Clothing_sprite;

    public tk2dSprite Weapon_sprite;

    public tk2dSprite Wing_sprite;

    public tk2dSprite Mount_sprite;

    public Rect mRc = new Rect(0, 0, 0, 0);

    public Vector2 mPt = new Vector2(0, 0);


    public GameObject MoFaDunEffect;

    public tk2dSprite VipSprite;

	public tk2dSprite MedaSprite;

	public tk2dSprite ParalysisStat;

    public tk2dSprite SuitTitleSprite;

    public VIPEffect VIPEffectRing;

    public bool mSetectMount = true;

    public int mNewUpdateGap = 48;

    public int mMoveGap = 48;
	
	/// <summary>
	/// The first call seeds mNewUpdateTick with tick, and later calls step it forward in
	/// mNewUpdateGap increments until it is no longer behind. For example, 100 with tick 200
	/// becomes 148, 196, then 244. The gap must stay positive or the loop never ends.
	/// </summary>
	public virtual void TheNewUpdate(int tick)
	{
		if(mNewUpdateTick == 0)
		{
			mNewUpdateTick = tick;
		}
		
		while(mNewUpdateTick < tick)
		{
			mNewUpdateTick += mNewUpdateGap;
		}
	}

    public void SetName(string name, int color, bool Vip)
    {
        SetName(name, color, 0, 0, Vip);

        if (Vip)
        {
            if (VIPEffectRing == null)
            {
                GameObject go = (GameObject)GameObject.Instantiate(DisplayMap.Res_VIPEffectRing);
                go.transform.parent = this.transform;
                go.transform.localPosition = new Vector3(24, 8 + 20, 0);
                go.transform.localScale = Vector3.one;
                
                VIPEffectRing = go.GetComponent<VIPEffect>();
                // The cast only succeeds when this object is a DisplayObjectPlayer; on any other
                // subclass it throws.
                VIPEffectRing.Target = (DisplayObjectPlayer)this;

                // The new ring starts inactive on non-main objects when this object or all players
                // are hidden.
                if (HideObj || DisplayMap.PlayerHide)
                {
                    if (mIsMain == 0)
                    {
                        VIPEffectRing.gameObject.SetActive(false);
                    }
                }
            }
            }
            else
            {
            // A non-VIP call destroys any existing ring.
            if (VIPEffectRing != null)
            {
                Destroy(VIPEffectRing.gameObject);
            }
        }
    }

    public virtual void SetName(string _name, int color, int iconadd, int groupleader, bool Vip)
    {
        string str = _name;
        int rebirthNum = 0;
        //是否在转生
        lock (Global.mInterClient.mMap.mGhosts)
        {
            if (Global.mInterClient.mMap.mGhosts.ContainsKey(mParam.ToString()))
            {
                rebirthNum = Global.mInterClient.mMap.mGhosts[mParam.ToString()].mRebornLevel;
            }
        }
        if (rebirthNum > 0)
        {
            // The plain tag is used only to measure width for the VIP icon; the label itself is
            // built from str at 438.
            _name = _name + " [" + rebirthNum + "转]";
        }

        if (VipSprite != null)
        {
            if (Vip)
            {
                int a = 0;
                if (_name != null)
                {
                    for (int i = 0; i < _name.Length; i++)
                    {
                        // Characters in this ideograph range count as 10 px and all others as 5
                        // px. Two of them plus three Latin letters put the icon 2*10+3*5 = 35 px
                        // to the right of the label.
                        System.Text.RegularExpressions.Regex reg1 = new System.Text.RegularExpressions.Regex("^[一-龥]$");
                        if (reg1.IsMatch(_name[i].ToString()))
                        {
                            a += 1;
                        }
                    }
                    VipSprite.transform.localPosition = new Vector3(
                        mTextName.transform.localPosition.x + a * 10 + ((_name.Length - a) * 5),
                        mTextName.transform.localPosition.y,
                        mTextName.transform.localPosition.z - 0.001f);
                }
                else
                {
                    VipSprite.transform.localPosition = new Vector3(mTextName.transform.localPosition.x + 60 + 10, mTextName.transform.localPosition.y, mTextName.transform.localPosition.z - 0.001f);
                }
                VipSprite.gameObject.SetActive(true);
            }
            else
            {
                VipSprite.gameObject.SetActive(false);
            }
        }
        // color is read as 0xRRGGBB; 0xFF8000 gives r 255, g 128, b 0, which becomes (1, 0.502,
        // 0).
        float r = (color >> 16) & 0xff;
        float g = (color >> 8) & 0xff;
        float b = (color) & 0xff;

        if (rebirthNum > 0)
        {
            // The bracketed hex colour and [-] are NGUI label markup, so only the rebirth tag is
            // tinted.
            mTextName.text = str + " [f1cc00][" + rebirthNum + "转][-]";
        }
        else
        {
            mTextName.text = str;
        }
        mTextName.color = new Color(r / 255f, g / 255f, b / 255f);
    }
	
	public virtual void DestroyTheEnd(bool _destroy)
	{
		mTextName = null;
		if(mTextNameBitmapData != null)
		{
			mTextNameBitmapData = null;
		}
		mLayer = null;
        GameObject.Destroy(this.gameObject);
	}
	
	public virtual void set_owner(DisplayLayer pixesLayer)
	{
		mLayer = pixesLayer;
	}
	
	public virtual bool MyHitTest(int x, int y)
	{
		return false;
	}
	
	public virtual void TheUpdate()
	{
	}
	
	public virtual void render(Texture2D des)
	{
	}
	
	public virtual void render()
	{
        // A hidden object gets a fixed z of -0.5; a visible one gets -y/100, so a pixel y of 320
        // gives -3.2.
        if (HideObj)
        {
            gameObject.transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -0.5f);
        }
        else
        {
            gameObject.transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -(float)mPixelPositionY / 100);
        }
	}
	
	public virtual bool Block(bool renmonster, bool runplayer)
	{
		return false;
	}
	
    public int TitleNameHeight()
	{
		return 0;
	}
	
	public int TitleBase()
	{
		// With the default mTextNamePos of 150 this returns 132.
		return mTextNamePos - 18;
	}
	
	public void postRender()
	{
		postRender(0);
	}
	
    public virtual void postRender(int fix)
    {
        // mRc is filled only while the name is shown or hovered and both the label and the bitmap
        // exist.
        if (mTextNameShow || mMouseFocus)
        {
            if (mTextName != null && mTextNameBitmapData != null)
            {
                mRc.x = 0;
                mRc.y = 0;
                mRc.width = mTextName.transform.localScale.x;
                mRc.height = mTextName.transform.localScale.y;
            }
        }
    }

    public virtual int MoveX()
    {
        return mLogicPositionX;
    }

    public virtual int MoveY()
    {
        return mLogicPositionY;
    }

    public virtual int MoveX2()
    {
        return mLogicPositionX;
    }

    public virtual int MoveY2()
    {
        return mLogicPositionY;
    }
	
	public virtual void set_position(int x, int y)
	{
        mLogicPositionX = x;
        mLogicPositionY = y;
        // Tile (3,5) becomes pixel (144,160) and local position (144,-160,-1.6); y is negated
        // because rows grow downward.
        mPixelPositionX = mLogicPositionX * 48;
		mPixelPositionY = mLogicPositionY * 32;
        gameObject.transform.localPosition = new Vector3(mPixelPositionX, -mPixelPositionY, -(float)mPixelPositionY / 100);
    }
}
