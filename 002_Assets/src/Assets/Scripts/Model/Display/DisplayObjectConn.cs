/*
 * Animates a map-connection marker. Once SetMapConnData has set its coordinates, FixedUpdate
 * cycles the sprite through frames 0–3 every 120 ms. On the first tick where the shared
 * DisplayMap.mMapconnVDD has loaded, it binds that atlas and places the marker at its tile.
 */
using UnityEngine;

public class DisplayObjectConn : DisplayPixesObject 
{
	/// <summary>
	/// 当前第几帧
	/// </summary>
	public int mCurID;
	public int mMapconnX;
	public int mMapconnY;
	private int mUpdateTime;
	private tk2dSprite mMapConn;
	private tk2dSpriteCollectionData atlasData;
	public UILabel mMapconnName;
	Transform mMyTransform;
	public Vector2 pt = new Vector2(0, 0);
    public string mDesName=string.Empty;
	// Use this for initialization
	void Start () 
	{
		mMapConn = GetComponent<tk2dSprite>();
		mMyTransform=transform;
	}

	public void SetMapConnData(string name,int x,int y)
	{
		this.mMapconnName.text = name+"入口";
		this.mMapconnX=x;
		this.mMapconnY=y;
	}

	// Update is called once per frame
	void FixedUpdate()
	{
        if (mMapconnX <= 0)
        {
            return;
        }
        // Time builds up in whole milliseconds, and subtracting 120 keeps the remainder, e.g. 130
        // leaves 10 toward the next frame.
        mUpdateTime += (int)(Time.deltaTime * 1000);
        if (mUpdateTime < 120)
        {
            return;
        }
		mUpdateTime -= 120;
		if (DisplayMap.mMapconnVDD != null && DisplayMap.mMapconnVDD.getAF()!=null)
		{
			GarteRel.VDD mMapConnAF=DisplayMap.mMapconnVDD;

			mCurID ++;
			if (mCurID >= 4)
			{
				mCurID = 0;
			}
			
			if (mMapConn != null)
			{
				// atlasData doubles as a done flag, so collection, scale and position are set
				// once; later coordinate changes do not move the marker.
				if (atlasData==null)
				{
					atlasData=mMapConnAF.getAF().GetComponent<tk2dSpriteCollectionData>();
					if (mMapConn.Collection!=atlasData)
						{
							mMapConn.Collection=atlasData;
							mMapConn.transform.localScale=new Vector3(100, 100, 1);
							// Tiles are 48 by 32 pixels and y grows downward, e.g. tile (3,2)
							// lands at (144, -64).
							pt.x = this.mMapconnX * 48;
							pt.y = this.mMapconnY * 32;
							mMyTransform.localPosition=new Vector3(pt.x, -pt.y, -0.5f);
						}
				}

				mMapConn.SetSprite(mCurID.ToString());
			}
		}
	}
}
