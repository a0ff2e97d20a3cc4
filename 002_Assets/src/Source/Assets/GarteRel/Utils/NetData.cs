/*
 * Pending download request: relative URL and the requester's type code.
 */
using UnityEngine;

namespace GarteRel
{
public class NetData
{
	public string url;
	public int type;
}
}
