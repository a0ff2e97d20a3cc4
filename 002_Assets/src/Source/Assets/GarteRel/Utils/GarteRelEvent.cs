/*
 * Static event hub: load stages publish through the call_ methods, each of which invokes its
 * subscribed action and does nothing when none is set.
 */
using UnityEngine;

namespace GarteRel
{
public class GarteRelEvent
{
	public	const	int	NULL	= 0;
	/// <summary>
	/// Type codes carried in Msgparam.msgType; NetLoaderMapData sends VDMLOADOK with the decoded
	/// map as its parameter.
	/// </summary>
	public	const	int	VDMLOADOK	= 0x1001;
	public	const	int	MAPVDDLOADOK	= 0x1002;
	public	const	int	CLOTHVDDLOADOK	= 0x2001;
	public	const	int	WEAPONVDDLOADOK	= 0x2002;
	public	const	int	VDALOADOK	= 0x2003;
	public	const	int	ENTERGAME	= 0x3001;
	public	const	int	DATALOADOK	= 0x4001;
	
	/// <summary>
	/// Each action is a single static slot shared program-wide, so assigning with = replaces every
	/// earlier subscriber.
	/// </summary>
	public static System.Action<System.Object> 	MAPDATALOADOK;
	public static System.Action<System.Object> 	HUMANDATALOADOK;
	public static System.Action<System.Object> 	ENTERGAMEOK;
	public static System.Action<System.Object> 	NETDATALOADOK;

	public static void call_MapdataLoadOK(System.Object obj)
	{
		if(MAPDATALOADOK!=null)
			MAPDATALOADOK(obj);
	}
	public static void call_HumandataLoadOK(System.Object obj)
	{
		if(HUMANDATALOADOK != null)
			HUMANDATALOADOK(obj);
	}
	public	static	void	call_EnterGame(System.Object obj)
	{
		if(ENTERGAMEOK != null)
			ENTERGAMEOK(obj);
	}
	
	public	static	void	call_NetDataLoadOK(System.Object obj)
	{
		if(NETDATALOADOK != null)
			NETDATALOADOK(obj);
	}

}
}
