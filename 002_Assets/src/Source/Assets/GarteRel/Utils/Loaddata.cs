/*
 * Queued load request: target URL, completion callback with its parameter, and result slots.
 */
using UnityEngine;
using System;

namespace GarteRel
{
public class Loaddata
{
	public StaticData.loaderComplete cbfunc;
	public object cbparam;
	public int loadtype;
	public string url = string.Empty;
	public int num = -1;
	public byte[] data;
	public UnityEngine.Object asset;
	public String error = string.Empty;
	public int state  = 0;
	/// <summary>
	/// Resets every field to its initial value, dropping the callback, data and asset references.
	/// </summary>
	public void Destroyed()
	{
		cbfunc = null;
		cbparam = null;
		loadtype = 0;
		num = -1;
		data = null;
		asset = null;
		url = string.Empty;
		error = string.Empty;
		state = 0;
	}
}
}
