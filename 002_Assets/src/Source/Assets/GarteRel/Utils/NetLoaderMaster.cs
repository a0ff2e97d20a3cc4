/*
 * TheInit builds the VDD loader, an animation loader that shares it, and a VDA loader, then loads
 * the local mapconn VDD. The completion callback for mapconn starts five VDA loads. loadok counts
 * their callbacks and raises the enter-game event after the fifth.
 */
using UnityEngine;

namespace GarteRel
{
public class NetLoaderMaster
{
	//加载器
	public string 				mVer;
	public string				mGameIP;
	
	//公连接
	public VDD					mMapconnVDD;
	public VDD					mSafeareaVDD;
	/// <summary>
	/// Completion counter used by loadok; it is reset before each loading round.
	/// </summary>
	int							mCur = 0;
	
	public	int					mProgressBase;
	
	internal NetLoaderVDD	mVDDLoader;
	
	//公动画
	public NetLoaderAnimation		mAnimLoader;
	internal NetLoaderAnimVDA	mAnimVDALoader;
	
	public int[,] mMapMaskData;
	
	
	public	void	TheInit(string lang, string ver, string gameip)
	{
		mVer=ver;
		mGameIP=gameip;
		
		mVDDLoader = new NetLoaderVDD();
		
		mVDDLoader.TheInit(null);
		
		
		mAnimLoader = new NetLoaderAnimation();
		mAnimLoader.TheInit(mVDDLoader, null, this);
		mAnimVDALoader = new NetLoaderAnimVDA();
		
		
		
		SetMapConn();
	}
	
	public void DestroyTheEnd()
	{
	}
	
	public	void	UpdateShow()
	{
	}
	
	
	void processMapComplete(byte[] data , UnityEngine.Object asset , object param)
	{
		BeginLoadAnimBin();
	}
	
	public	void	SetMapConn()
	{
		mCur = 0;
		mMapconnVDD = mVDDLoader.LoadVDDLocal("mapconn", true, processMapComplete);
	}
	
	public	void	processUpdate()
	{
		
	}

	private void BeginLoadAnimBin()
	{
		mCur = 0;
		mAnimVDALoader.LoadVDA("h", loadok);
		mAnimVDALoader.LoadVDA("w", loadok);
		mAnimVDALoader.LoadVDA("e", loadok);
		mAnimVDALoader.LoadVDA("wing", loadok);
		mAnimVDALoader.LoadVDA("m", loadok);
	}
	void loadok()
	{
		mCur++;
		// The 5 must match the number of LoadVDA calls in BeginLoadAnimBin. Resetting the counter
		// lets a later round fire the event again.
		if(mCur >=5)
		{
			GarteRelEvent.call_EnterGame(null);
			mCur = 0;
		}
	}
}
}
