/*
 * Envelope for event payloads: a type code plus an arbitrary parameter.
 */
using UnityEngine;

namespace GarteRel{
public class Msgparam
{
	public int msgType = -1;
	public object param;
	public int msgDirection = -1;
}
}
