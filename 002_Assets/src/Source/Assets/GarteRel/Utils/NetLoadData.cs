/*
 * Serves files from a cache folder under StaticData.SavePath and downloads missing ones through
 * StaticData.getNetData. LoadData returns null until the file is cached. Once it is, each waiting
 * request in mReqList is announced through call_NetDataLoadOK.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace GarteRel
{
public class NetLoadData
{
	private const string mMyPath = "/cache/";

	public List<string> mUrls = new List<string>();
	public List<NetData> mReqList = new List<NetData>();
	
	public void TheInit()
	{
	}

	void processComplate(byte[] data , UnityEngine.Object asset , object param)
	{
		
		NetData netData = (NetData)param;
		
		string path = StaticData.SavePath+(mMyPath+netData.url); 	
		// Directory part of the path, up to its last slash.
		string folder = path.Substring(0,path.LastIndexOf('/'));
		if(!Directory.Exists(folder))
		{
			Directory.CreateDirectory(folder);
		}
		Global.WriteBytes(path, data);

		
		mUrls.Remove(netData.url);
		
		for(int i = 0; i <  mReqList.Count;i++)
		{
			if(mReqList[i].url == netData.url)
			{
				GarteRelEvent.call_NetDataLoadOK(mReqList[i]);
				mReqList.RemoveAt(i);
				// Stepping back keeps the element that shifted into slot i from being skipped.
				i--;
			}
		}
	}
	/// <summary>
	/// Returns cached bytes directly. A repeat url/type request while its download is pending is
	/// not queued a second time.
	/// </summary>
	public byte[] LoadData(string url, int type = UIMsgType.SKILLPANEL_ICONLOAD)
	{
		NetData netData = new NetData();
		netData.url = url;
		netData.type = type;
		string path = StaticData.SavePath+mMyPath+url;
		if(File.Exists(path))
		{
			return Global.ReadBytes(path);

		}else
		{
			string netUrl = StaticData.MAINURL+url;
			if(mUrls.Contains(netUrl))
			{
				foreach(NetData curData in mReqList)
				{
					if(curData.url == url && curData.type == type)
					{
						return null;
					}
				}
				mReqList.Add(netData);
				return null;
			}else
			{
				mReqList.Add(netData);
				mUrls.Add(netUrl);
				StaticData.getNetData(netUrl, processComplate, netData);
			}
		}
		return null;
	}
}
}
