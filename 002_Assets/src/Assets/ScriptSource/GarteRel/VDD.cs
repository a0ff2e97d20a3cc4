/*
 * Holds per-frame sprite data parsed from two binary layouts. TheInitAF reads a little-endian
 * frame table, then requests the matching data.af asset from the local asset path, the on-disk
 * cache or the server. TheInitVDD decodes images embedded in the data into textures.
 * processComplete takes the tk2d sprite collection from the loaded asset, forwards the result to
 * loadComplete, and writes freshly downloaded bytes into the cache so later TheInitAF calls find
 * them there. The getters return 0 or null when their array is absent; DestroyTheEnd destroys the
 * textures and clears all state.
 */
using System;
using UnityEngine;
using InterMsg;
using System.IO;

namespace GarteRel
{
	public class VDD
	{
		public string url = string.Empty;
		
		public Texture2D[] imgArray = null;
		public Texture[] afArray = null;
		private int[] typeArray = null;
		private int[] sizeArray = null;
		private int[] widthArray = null;
		private int[] heightArray = null;
		private int[] pxArray = null;
		private int[] pyArray = null;
		private int maxWidth = 0;
		private int maxHeight = 0;
		private int mDirCount = 0;
		private int mKeyFrameCount = 0;
		
		public bool loaded = false;
		
		private tk2dSpriteCollectionData afdata = null;
		
		public StaticData.loaderComplete loadComplete = null;
		
		public VDD()
		{   
			
		}
		
		public void TheInitAF(ByteArray data,string url,bool local = false)
		{
			data.endian = Endian.LITTLE;
			// The 12-byte header holds three ints: count, maxWidth and maxHeight.
			if(data.length < 12)
			{
				return;
			}
			int count = data.readInt();
			// Each frame record is 12 bytes (two shorts and two ints), so count must fit the
			// remaining bytes; for example a length of 132 allows at most (132-12)/12 = 10 frames.
			if(count < 0 || count > 32767 || count > (data.length - 12) / 12)
			{
				return;
			}
			maxWidth = data.readInt();
			maxHeight = data.readInt();
			
			pxArray = new int[count];
			pyArray = new int[count];
			widthArray = new int[count];
			heightArray = new int[count];
			
			for(int i = 0;i < count;++i)
			{
				pxArray[i] = data.readShort();
				pyArray[i] = data.readShort();
				widthArray[i] = data.readInt();
				heightArray[i] = data.readInt();

				// One direction is counted per block of ten frames, so 25 frames hit i = 0, 10 and
				// 20 and add 3.
				if(i % 10 == 0)
				{
					mDirCount += 1;
				}
			}
			
			string surl;
			VddData vdd=new VddData();
			if(local)
			{
				vdd.url=url+"/data.af";
				vdd.saveFlag=false;
				surl = StaticData.ASSET_PATH+"af/"+url+"/data.af";
				StaticData.getLocalData(surl,new StaticData.loaderComplete(processComplete),vdd);
			}
			else
			{
				string cachePath=StaticData.SavePath + "/cache/data" + StaticData.LOAD_AF_PATH + url + "/data.af";
				bool exist = File.Exists(cachePath);
				// A cached copy is loaded with saveFlag false so processComplete does not write it
				// back.
				if(exist)
				{
					vdd.url=cachePath;
					vdd.saveFlag=false;
					surl = "file://"+cachePath;
					StaticData.getLocalData(surl,new StaticData.loaderComplete(processComplete),vdd);
			    }
				else
				{
					vdd.url=url+"/data.af";
					// saveFlag true makes processComplete write the downloaded bytes to the same
					// path as cachePath above, since vdd.url already ends in "/data.af".
					vdd.saveFlag=true;
					surl = StaticData.MAINURL + "data" + StaticData.LOAD_AF_PATH + url + "/data.af";
					StaticData.getAssetData(surl,new StaticData.loaderComplete(processComplete),vdd);
				}
			}
			
			// loaded is set once the request is issued and does not depend on processComplete
			// having run.
			loaded = true;
			data = null;
		}
		//加载后做事
		public void processComplete(byte[] data,UnityEngine.Object asset,System.Object param)
		{
			VddData vdd=(VddData)param;
			
			if(asset != null)
			{
				// getAF returns the sprite collection component taken here from the loaded
				// GameObject.
				afdata = (tk2dSpriteCollectionData)(asset as GameObject).GetComponent<tk2dSpriteCollectionData>();
			}
			if(loadComplete!=null)
			{
				loadComplete(data,asset,param);
			}
			
			if(vdd.saveFlag)
			{
				string savepath = StaticData.SavePath + "/cache/data" + StaticData.LOAD_AF_PATH + vdd.url;
				// The directory part of savepath is created if missing so the write can succeed.
				string dir = savepath.Substring(0,savepath.LastIndexOf('/'));
				if(!Directory.Exists(dir))
				{
					Directory.CreateDirectory(dir);
				}
				
				Global.WriteBytes(savepath,data);
			}

		}
		
		public tk2dSpriteCollectionData getAF()
		{
			return afdata;
		}
		
		//兼容旧的图片
		public void TheInitVDD(ByteArray data)
		{
			data.endian = Endian.LITTLE;
			// The 48-byte header has count at byte 40 and keyCount at 44, and a table of count int
			// offsets follows it.
			if(data.length < 48)
			{
				return;
			}
			data.position = 40;
			int count = data.readInt();
			int keyCount = data.readInt();
			if(count < 0 || count > (data.length - 48) / 4)
			{
				return;
			}
			int[] offset = new int[count];
			imgArray = new Texture2D[count];
			
			typeArray = new int[count];
			sizeArray = new int[count];
			pxArray = new int[count];
			pyArray = new int[count];
			
			for(int i = 0;i < count;++i)
			{
				offset[i] = data.readInt();
			}
			// Frame offsets are relative to the end of the offset table; with count 5 the base is
			// 48 + 20 = 68.
			int tmpPos = 48 + count * 4;
			int spaceFrame = 0;
			for(int i = 0;i < count;++i)
			{
				// Each frame needs 12 header bytes: type, size, px and py.
				if(offset[i] < 0 || offset[i] > data.length - tmpPos - 12)
				{
					return;
				}
				data.position = tmpPos + offset[i];
				int type = data.readInt(); 
				int size = data.readInt();
				int px = data.readShort();
				int py = data.readShort();
				
				typeArray[i] = type;
				sizeArray[i] = size;
				pxArray[i] = px;
				pyArray[i] = py;
				// Frames under 10 bytes are blank and get no texture. After the first blank frame,
				// spaceFrame stays 1, so mKeyFrameCount counts only the image frames before it.
				if(size < 10)
				{
					imgArray[i] = null;
					spaceFrame = 1;
				}
				else
				{
					if(size > data.length - data.position)
					{
						return;
					}
					if(spaceFrame == 0)
					{
						mKeyFrameCount += 1;
					}
					
					// Directions are counted here only for image frames whose index is a multiple
					// of ten.
					if(i % 10 == 0)
					{
						mDirCount += 1;
					}
					
					ByteArray imgbin = new ByteArray();
					data.readBytes(out imgbin,0,size);
					if(imgbin != null)
					{
						// The 2x2 texture is a starting size; LoadImage resizes it to the decoded
						// image.
						imgArray[i] = new Texture2D(2,2,StaticData.texturefmt,false);
						imgArray[i].LoadImage(imgbin.bytes);
						imgArray[i].wrapMode = TextureWrapMode.Clamp;
					}
					imgbin = null;
				}
			}
			loaded = true;
		}
		
		public void DestroyTheEnd()
		{
			if(imgArray != null)
			{
				for(int i=0;i<imgArray.Length;i++)
				{
					if(imgArray[i] != null)
					{
						// Textures are destroyed explicitly because dropping the array reference
						// alone does not free them in Unity.
						UnityEngine.Object.Destroy(imgArray[i]);
					}
					imgArray[i] = null;
				}
			}
			imgArray = null;
			typeArray = null;
			sizeArray = null;
			widthArray = null;
			heightArray = null;
			pxArray = null;
			pyArray = null;
			afdata = null;
			loaded = false;
			loadComplete = null;
		}
		
		public Texture2D getImage(int id)
		{
			// Returns null when no images were decoded, when id is at or past the array end, or
			// when the frame was blank.
			if(imgArray != null && id < imgArray.Length && imgArray[id] != null)
			{
				return imgArray[id];
			}
			return null;
		}
		
		public int getWidth(int id)
		{
			// widthArray and heightArray are filled only by TheInitAF, so after TheInitVDD this
			// returns 0.
			if(widthArray != null && id < widthArray.Length)
			{
				return widthArray[id];
			}
			
			return 0;
		}
		
		public int getHeight(int id)
		{
			if(heightArray != null && id < heightArray.Length)
			{
				return heightArray[id];
			}
			return 0;
		}
		
		public int getmaxWidth()
		{
			return maxWidth;
		}
		public int getmaxHeight()
		{
			return maxHeight;
		}
		
		public int getPX(int id)
		{
			if(pxArray != null && id < pxArray.Length)
			{
				return pxArray[id];
			}
			return 0;
		}
		
		public int getPy(int id)
		{
			if(pyArray != null && id < pyArray.Length)
			{
				return pyArray[id];
			}
			return 0;
		}
		
		public int getDirCount()
		{
			// The count is added to by whichever parser ran.
			return mDirCount;
		}
		
		public int getFrameCount()
		{
			return mKeyFrameCount;
		}
	}
}
