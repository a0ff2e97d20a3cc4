/*
 * Plain data holders for one action: Action carries an action code from its constants, a
 * direction, integer and float target coordinates, and an optional Eff with skill name, type,
 * parameters and IDs.
 */
using UnityEngine;

public class Action
{
	public const int noAction = 0;
	public const int walk = 1;
	public const int run = 2;
	public const int prepare = 3;
	public const int attack = 4;
	public const int magic = 5;
	public const int injury = 6;
	public const int die = 7;
	public const int mount_idle = 8;
	public const int mount_run = 9;
	public const int turn = 10;
	
	public int action;
	/// <summary>
	/// Starts at -1, so an Action whose dir is never set carries -1 rather than 0.
	/// </summary>
	public int dir = -1;
	public int nx;
	public int ny;
	public float newx;
    public float newy;
    public Eff eff = null;
}

public class Eff
{
    public string skill_name = string.Empty;
    public int skill_type = 0;
    public int skill_type2 = 0;
    public int paramX = 0;
    public int paramY = 0;
    public int resID = 0;
    public int turnDir = 0;
    public uint paramID = 0;
    public uint ownerID = 0;
}
