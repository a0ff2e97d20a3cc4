/*
 * Places sprites on the outline of a diamond of tiles around a centre tile, cloning the mUni2dMap
 * template once per tile and caching the clones by packed coordinates. SetSafeareaData stores the
 * size and centre and then runs Init, so later calls reposition and retexture the cached clones.
 * Init does nothing when the size is not positive, or when the shared DisplayMap.mSafeareaVDD or
 * its getAF() is null. Each pass moves mCurID one step through 0..9, and that value picks both the
 * texture frame and a per-frame pixel offset.
 */
using UnityEngine;
using System.Collections.Generic;
using GarteRel;

public class DisplayObjectSafeArea : MonoBehaviour 
{
    public int mCurID = 0;
	public int mSafeareaSize = 0;
	public int mSafeareaX = 0;
	public int mSafeareaY = 0;
    /// <summary>
    /// Scratch pixel position, overwritten for every tile Init places.
    /// </summary>
    public Vector2 pt = new Vector2(0,0);
	/// <summary>
	/// Clone cache keyed by packed tile coordinates; Init adds entries and reuses them but never
	/// removes any.
	/// </summary>
	public Dictionary<int, MapUni2D> mSafeareaMap = new Dictionary<int, MapUni2D>();
	public int key;
	public MapUni2D mUni2dMap;
	
    public int mUpdateTime = 0;

	// Use this for initialization
	void Start () 
	{	
	}

    public void SetSafeareaData(int size, int x, int y)
    {
        this.mSafeareaSize = size;
        this.mSafeareaX = x;
        this.mSafeareaY = y;
        Init();
    }

	void Init()
	{
        if (mSafeareaSize <= 0) return;

        if (DisplayMap.mSafeareaVDD != null && DisplayMap.mSafeareaVDD.getAF() != null)
        {
            VDD vdd = DisplayMap.mSafeareaVDD;

                mUpdateTime = 0;

                // mCurID is incremented before use, so the first pass uses frame 1, and the value
                // wraps from 9 back to 0.
                mCurID++;
                if (mCurID >= 10)
                {
                    mCurID = 0;
                }
                
                // Only tiles whose Manhattan distance from the centre equals size are visited. For
                // mSafeareaSize 3, size is 2: i runs -2..2 and yy is 0,1,2,1,0, which gives 8
                // tiles. mSafeareaSize 1 gives only the centre tile.
                int size = mSafeareaSize - 1;
                MapUni2D map = null;
                for (int i = -size; i <= size; i++)
                {
                    int yy = size - Mathf.Abs(i);
                    // 48 and 32 are the tile width and height also used in
                    // DisplayPixesObject.set_position, and the added 24 is half a tile width.
                    pt.x = (mSafeareaX+i)*48 + 24 -35 +vdd.getPX(mCurID);
                    pt.y = (mSafeareaY+yy)*32 + 64 -140 +vdd.getPy(mCurID);
                    // x goes in the high 16 bits and y in the low bits; for example x 10, y 5
                    // gives 10*65536+5 = 655365.
                    key = ((mSafeareaX+i)<<16) + (mSafeareaY+yy);
                    if (!mSafeareaMap.ContainsKey(key))
                    {
                        map = (MapUni2D)GameObject.Instantiate(mUni2dMap);
                        map.transform.parent = this.transform;
                        mSafeareaMap.Add(key, map);
                    }
                    else
                    {
                        map = mSafeareaMap[key];
                    }

                    if (mCurID >= 0)
                    {
                        map.SetTexture(vdd.getAF(), mCurID);
                    }

                    // Depth comes from pt.y, as in DisplayPixesObject.render, so overlap order
                    // follows the row.
                    map.transform.localPosition = new Vector3(pt.x, -pt.y, -pt.y / 100);
                    map.transform.localScale = new Vector3(100, 100, 1);

                    // The mirrored tile below the centre row is placed only when yy is non-zero,
                    // so the two tips at i = ±size are not placed twice.
                    if (yy != 0)
                    {
                        pt.x = (mSafeareaX + i) * 48 + 24 - 35 + vdd.getPX(mCurID);
                        pt.y = (mSafeareaY - yy) * 32 + 64 - 140 + vdd.getPy(mCurID);
                        key = ((mSafeareaX + i) << 16) + (mSafeareaY - yy);
                        if (!mSafeareaMap.ContainsKey(key))
                        {
                            map = (MapUni2D)GameObject.Instantiate(mUni2dMap);
                            map.transform.parent = this.transform;
                            mSafeareaMap.Add(key, map);
                        }
                        else
                        {
                            map = mSafeareaMap[key];
                        }

                        if (mCurID >= 0)
                        {
                            map.SetTexture(vdd.getAF(), mCurID);
                        }
                        map.transform.localPosition = new Vector3(pt.x, -pt.y, -pt.y / 100);
                        map.transform.localScale = new Vector3(100, 100, 1);
                    }
                }
        }
	}
}
