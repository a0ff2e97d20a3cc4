/*
 * Reads a .vdm map file through StaticData.getLocalData and decodes it into a DisplayMapData. The
 * result is published through call_MapdataLoadOK as a Msgparam of type VDMLOADOK. Any decoding
 * exception is swallowed, so a bad file raises no event.
 */
using UnityEngine;

namespace GarteRel
{
public class NetLoaderMapData
{
	DisplayMapData mapdata;

	public void Load(string file)
	{
		string url = file+".vdm";
		StaticData.getLocalData(url, processComplate, null);
	}

	void processComplate(byte[] bytes , UnityEngine.Object asset , object param)
	{
		try
		{
			mapdata = new DisplayMapData();
			InterMsg.ByteArray bm = bytes;
			bm.endian = InterMsg.Endian.BIG_ENDIAN;
			// Big-endian header: width and height are unsigned shorts at offset 20, the compressed
			// length is at 32, and the compressed cell data starts at 56.
			bm.position = 20;
			
			mapdata.mLogicWidth = (int)bm.readUnsignedShort();
			mapdata.mLogicHeight = (int)bm.readUnsignedShort();
			bm.position += 8;
			int	leng = bm.readInt();
			InterMsg.ByteArray mapbb = new InterMsg.ByteArray();
			bm.position += 20;
			bm.readBytes(out mapbb,leng);
			mapbb.uncompress();
			mapbb.endian = InterMsg.Endian.BIG_ENDIAN;
			mapdata.mBkAreaData  = new int [mapdata.mLogicWidth,mapdata.mLogicHeight];
			mapdata.mBkImgData  = new int [mapdata.mLogicWidth,mapdata.mLogicHeight];
			mapdata.mFrAreaData  = new int [mapdata.mLogicWidth,mapdata.mLogicHeight];
			mapdata.mFrImgData  = new int [mapdata.mLogicWidth,mapdata.mLogicHeight];
			mapdata.mDefaultBlock = 0x00;
			
			mapdata.mBlockData  = new bool [mapdata.mLogicWidth,mapdata.mLogicHeight];
			
			mapdata.mCoverData  = new int [mapdata.mLogicWidth,mapdata.mLogicHeight];
			
			int x=0,y=0;
			bool bFR0_12 = false; 
			bool bFR1_12 = false; 
			int id;
			int temp;
			// Cells come column by column, x outer and y inner, 16 bytes each: five shorts (the
			// third unused) and six bytes, of which only the last is kept.
			for(x=0;x < mapdata.mLogicWidth;x++)
			{
				for(y=0;y < mapdata.mLogicHeight;y++)
				{
					id = mapbb.readShort();
					mapdata.mBkAreaData[x,y] = id;
					// The top bit of the background image word becomes the block flag. The low 15
					// bits minus one form the image index, so a stored 0 gives -1.
					temp = mapbb.readShort(); bFR0_12 = ( (temp & 0x8000) > 0 );	temp &= 0x7FFF;	temp--; mapdata.mBkImgData[x,y] = temp;
					mapbb.readShort();
					temp = mapbb.readShort();	mapdata.mFrAreaData[x,y] = temp;
					temp = mapbb.readShort(); bFR1_12 = ( (temp & 0x8000) > 0 );	temp &= 0x7FFF;	temp--; mapdata.mFrImgData[x,y] = temp;
					
					id = mapbb.readByte();
					id = mapbb.readByte();
					id = mapbb.readByte();
					id = mapbb.readByte();
					id = mapbb.readByte();
					id = mapbb.readByte();
					mapdata.mBlockData[x,y] = bFR0_12;
					// Cover is 1 only when the last of the six bytes equals 64.
					mapdata.mCoverData[x,y] = (id == 64 ? 1:0);
				}
			}
		
		GarteRelEvent.call_MapdataLoadOK(new Msgparam{msgType = GarteRelEvent.VDMLOADOK , param=mapdata});
			mapbb = null;
			bm = null;
		}catch
		{
		}
	}

	private	void	processIOError()
	{
	}

	public	void DestroyTheEnd()
	{
		if(mapdata != null)
		{
			mapdata.mBkAreaData = null;
			mapdata.mBkImgData = null;
			mapdata.mFrAreaData = null;
			mapdata.mFrImgData = null;
			mapdata.mBlockData = null;
			mapdata.mCoverData = null;
			mapdata = null;
		}
	}
}
}
