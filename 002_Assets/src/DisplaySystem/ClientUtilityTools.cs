// Name           :  ToolsDirHelper.cs
// Description    :  方向计算

using System;
using UnityEngine;

public class ToolsDirHelper
{
    public const int DIR_UP         = 0;         
    public const int DIR_UP_RIGHT   = 1;         
    public const int DIR_RIGHT      = 2;
    public const int DIR_DOWN_RIGHT = 3;         
    public const int DIR_DOWN       = 4;       
    public const int DIR_DOWN_LEFT  = 5;        
    public const int DIR_LEFT       = 6;        
    public const int DIR_UP_LEFT    = 7;
    public const int DIR_NUMBER     = 8;

    /// <summary>
    /// Step offsets per direction, indexed by the DIR_ constants. Y grows downward: DIR_UP moves y
    /// by -1 and DIR_DOWN_RIGHT moves by (+1, +1).
    /// </summary>
    public static int[]    DIR_WALK_X = {    0,  1,  1,  1,  0, -1, -1, -1 };
	public static int[]    DIR_WALK_Y = {   -1, -1,  0,  1,  1,  1,  0, -1 };
    /// <summary>
    /// Short names in the same index order as the DIR_ constants.
    /// </summary>
    public static string[] DIR_NAME   = {  "u", "ur", "r", "dr", "d", "dl", "l", "ul" } ;

    void Start () 
    {
    
    }
    
    /// <summary>
    /// Picks the 45-degree sector that contains the vector (diffx, diffy), with each sector centred
    /// on its direction. The Atan2 angle in degrees is shifted into [0, 360), and because y points
    /// down, 90 degrees means DIR_DOWN. Example: (3, 3) gives 45 degrees, which falls inside 22.5
    /// to 67.5, so the result is DIR_DOWN_RIGHT; (0, 0) gives an angle of 0 and DIR_RIGHT.
    /// </summary>
    public static int Diff2Dir(int diffx, int diffy)
    {
        float angle;
        angle = Mathf.Atan2((float)diffy, (float)diffx);
        angle = angle * 180 / (float)(Math.PI);
        if (angle < 0)
        {
            angle = angle +  360; 
        }

		if (angle >= 337.5 || angle < 22.5)
		{
			return DIR_RIGHT;
		}
		else if (angle >= 22.5 && angle < 67.5)
		{
			    return DIR_DOWN_RIGHT;
		}
		else if (angle >= 67.5 && angle < 112.5)
		{
			    return DIR_DOWN;
		}
		else if (angle >= 112.5 && angle < 157.5)
		{
			    return DIR_DOWN_LEFT;
		}
		else if (angle >= 157.5 && angle < 202.5)
		{
			    return DIR_LEFT;
		}
		else if (angle >= 202.5 && angle < 247.5)
		{
			    return DIR_UP_LEFT;
		}
		else if (angle >= 247.5 && angle < 292.5)
		{
			    return DIR_UP;
		}
		else if (angle >= 292.5 && angle < 337.5)
		{
			    return DIR_UP_RIGHT;
		}
        else
        {
            // Fallback that classifies by the signs of diffy and diffx alone; a zero vector gives
            // DIR_DOWN here.
            if (diffy > 0 )
            {
                if (diffx > 0)
                    return ToolsDirHelper.DIR_DOWN_RIGHT;
                else if (diffx < 0)
                    return ToolsDirHelper.DIR_DOWN_LEFT;
                return ToolsDirHelper.DIR_DOWN;
            }
            else if (diffy < 0 )
            {
                if (diffx > 0)
                    return ToolsDirHelper.DIR_UP_RIGHT;
                else if (diffx < 0)
                    return ToolsDirHelper.DIR_UP_LEFT;
                return ToolsDirHelper.DIR_UP;
            }
            else
            {
                if (diffx > 0 )
                    return ToolsDirHelper.DIR_RIGHT;
                else if (diffx < 0)
                    return ToolsDirHelper.DIR_LEFT;
                return ToolsDirHelper.DIR_DOWN;
            }
        }
    }

    /// <summary>
    /// Moves x one step along dir; a dir outside 0..7 leaves x unchanged. NextY does the same for
    /// y.
    /// </summary>
    public static int NextX(int x, int dir)
    {
		if ( dir >= 0 && dir < ToolsDirHelper.DIR_WALK_X.Length)
		    return x + ToolsDirHelper.DIR_WALK_X[dir];
		else 
			return x;
    }
   
    public static int NextY(int y, int dir)
    {
		if ( dir >= 0 && dir < ToolsDirHelper.DIR_WALK_Y.Length)
	        return y + ToolsDirHelper.DIR_WALK_Y[dir];
		else
			return y;
    }


    /// <summary>
    /// Rotates dir by shift eighth-turns, and positive shifts turn clockwise. The table row is dir
    /// and the column is shift % 4 + 4, where column 4 holds dir itself: dir 0 with shift 2 reads
    /// column 6 and gives DIR_RIGHT.
    /// </summary>
    public static int NextDir(int dir, int shift)
    {
        int[,] DirConvert = 
        {
            { 4, 5, 6, 7, 0,1,2,3,4 },
		    { 5, 6, 7, 0, 1,2,3,4,5  },
		    { 6, 7, 0, 1, 2,3,4,5,6  },
		    { 7, 0, 1, 2, 3,4,5,6,7  },
		    { 0, 1, 2, 3, 4,5,6,7,0  },
		    { 1, 2, 3, 4, 5,6,7,0,1  },
		    { 2, 3, 4, 5, 6,7,0,1,2  },
		    { 3, 4, 5, 6, 7,0,1,2,3  }
	    };
    	
	    // Directions outside 0..7 fall back to DIR_UP instead of indexing the table.
	    if  (dir <  DIR_UP || dir >  DIR_UP_LEFT)
		    return DIR_UP;
	    	    
	    // C# keeps the sign of the remainder, so the column stays within 1..7 and shifts are
	    // reduced modulo 4: shift -1 turns DIR_UP into DIR_UP_LEFT, and shift 6 acts like shift 2.
	    shift = (shift % 4) + 4;
	    if (shift < 0 || shift > 8)
		    return DIR_UP;


	    return  DirConvert[dir,shift];
    }

}
