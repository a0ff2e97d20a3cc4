/*
 * Loads .vda animation tables with StaticData.getLocalData and parses each one into entries keyed
 * id_act. The entries are stored in mVDAMap under the file's last path segment. getAnimVDA looks
 * entries up by file/id/act paths. UpdateFrame and HaveNew drive a separate frame counter.
 */
using System.Collections.Generic;
using System.Text;
namespace GarteRel
{
	public class NetLoaderAnimVDA
	{
		private const string mypath = "/cache/";

		public int           mLoading = 0;
		public int           mLoaded = 0;

		public	Dictionary<string,object> mVDAMap = new Dictionary<string, object>();
		
		int mLoadFrame = 0;
		int mUpdateTick = 0;
		public	void TheInit(string res_path, string save_path)
		{

		}
		
		public	void DestroyTheEnd()
		{
			mVDAMap = null;
		}
		
		public	bool	HaveNew()
		{
			return (mLoadFrame == 1);
		}
		
		
		public	bool	IsLoadedAll()
		{
			if(mLoaded >= mLoading) return true;
			return false;
		}
		
		/// <summary>
		/// Advances mLoadFrame once per 40 ticks elapsed since the last call; for example, a call
		/// at tick 100 after tick 20 gives two steps. The first call only records the start tick.
		/// Past 12 the counter resets to 0, so HaveNew is true while it sits at 1.
		/// </summary>
		public	void	UpdateFrame(int tick)
		{
			if(mUpdateTick == 0)
			{
				mUpdateTick = tick;
			}
			while(mUpdateTick < tick)
			{
				mUpdateTick += 40;
				mLoadFrame++;
			}
			if(mLoadFrame > 12)
			{
				mLoadFrame = 0;
			}
		}
		
		string url = StaticData.MAINURL;
		
		
		public void	LoadVDA(string file, StaticData.loaderOK loadok)
		{
			string url = StaticData.ASSET_PATH+"vda/"+file+".vda";
			VDA_Cbdata lod = new VDA_Cbdata();
			lod.file = file;
			lod.loadok = loadok;
			StaticData.getLocalData(url, processComplete, lod);
		}
	
		/// <summary>
		/// Decodes the bytes as UTF-8, parses them, then calls the requester's loadok.
		/// </summary>
		void processComplete(byte[] data , UnityEngine.Object asset , object cbparam)
		{
			VDA_Cbdata lod = (VDA_Cbdata)cbparam;
			string file = lod.file;
			loadvda(file, System.Text.Encoding.UTF8.GetString(data, 0, data.Length));

			if(lod.loadok != null)
				lod.loadok();

		}
		
		/// <summary>
		/// A path like file/1234/2 looks up 1234_2. If that key is absent, the id is floored to a
		/// multiple of 1000 (1234 becomes 1000) and 1000_2 is tried. A non-numeric id or too few
		/// segments is caught, and the result is null.
		/// </summary>
		public Dictionary<string,object> getAnimVDA(string url)
		{
			if(!string.IsNullOrEmpty(url))
			{
				string[] fileStr =url.Split('/');
				Dictionary<string,Dictionary<string,object>> daMap = null;
				if(mVDAMap.ContainsKey(fileStr[0]))
				{
					daMap = (Dictionary<string,Dictionary<string,object>>)(mVDAMap[fileStr[0]]);
				}
				if(daMap != null)
				{
					try
					{
						if(daMap.ContainsKey(fileStr[1]+"_"+fileStr[2]))
						{
						
							return daMap[fileStr[1]+"_"+fileStr[2]];
						}else
						{
							//怪物类，只有每1000个区间的怪物会有动画，其余都是使用的1000
							int id = (System.Convert.ToInt32(fileStr[1])/1000);
							id = id*1000;
							if(daMap.ContainsKey(id.ToString()+"_"+fileStr[2]))
							{
								return daMap[id.ToString()+"_"+fileStr[2]];
							}
						}
					}catch
					{
						
					}
						
				}
			}
			return null;

		}
		/// <summary>
		/// Each non-comment line is id,act,dir,keyframes followed by one frame count per keyframe;
		/// lines with fewer than four fields are skipped.
		/// </summary>
		void loadvda(string vda, string str)
		{
			Dictionary<string,Dictionary<string,object>> daMap = new Dictionary<string, Dictionary<string,object>>();
			
			string[] content = new string[0];
			if(!string.IsNullOrEmpty(str))
			{
				// Lines are split on CRLF and on literal '|' characters alike.
				content = str.Replace("\r\n","|").Split('|');
			}
			
			string[] idStr = vda.Split('/');
			string file = idStr[idStr.Length-1];
			
			
			string lineStr;
			for(int i = 0 ; i < content.Length ; i++)
			{
				lineStr = content[i];
				//skip comment
				if(lineStr.IndexOf("#") == 0)
				{
					continue;
				}
				string[] strarr = lineStr.Split(',');
				if(strarr.Length>= 4)
				{
					
					int id = System.Convert.ToInt32(strarr[0]);
					int act = System.Convert.ToInt32(strarr[1]);
					int dir = System.Convert.ToInt32(strarr[2]);
					int keyframe = System.Convert.ToInt32(strarr[3]);
					
					
					string key = id.ToString()+"_"+act.ToString();
					if(!daMap.ContainsKey(key))
					{
						daMap[key] = new Dictionary<string, object>();  
					}
					
					
					daMap[key]["direction"] = dir;
					daMap[key]["keyframe"] = keyframe;
					
					int[] frameData = new int[128];
					int frameCount = 0;
					int bonus = 0;
					int index = 4;
					// Expands the run lengths into a per-frame keyframe index: counts 2,3 give
					// framedata 0,0,1,1,1 and frametotal 5. At most 128 frames fit.
					for(int j = 0; j < keyframe ; j++)
					{
						bonus = System.Convert.ToInt32(strarr[index]);
						bonus = frameCount + bonus;
						for(; frameCount < bonus;  frameCount++)
						{
							frameData[frameCount] = j;
						}
						index ++;
					}
					daMap[key]["frametotal"] = frameCount;
					daMap[key]["framedata"] = frameData;
				}
			}
			mVDAMap[file] = daMap;
		}
	}

	internal class VDA_Cbdata
	{
		public string file = string.Empty;
		public StaticData.loaderOK loadok;
	}
}
