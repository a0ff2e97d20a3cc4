/*
 * Shows a background texture from Resources on mLoadBg once Start loads it; DestroyTheEnd clears
 * both the shown texture and the cached reference.
 */
using UnityEngine;

public class ConnectAgainTips : MonoBehaviour
{
	public UITexture mLoadBg;


	private int mRandomNum ;

	
	public UIMsgReceive _uiMsgRec;
	
	public LoadingPanel loadingPanel;

	public int mIndex = 0;
	
	Texture td;
	void Start () 
	{
		td = Resources.Load("Login/Loading_bj",typeof(Texture)) as Texture;
		_uiMsgRec = Global.mUIReceive.GetComponent<UIMsgReceive>();

		SetTexture();
	}

	void Update()
	{

	}



	public void DestroyTheEnd()
	{
		if(mLoadBg != null)
		{
			mLoadBg.mainTexture = null;
		}
		if(td != null)
		{
			td = null;
		}
	}
	
	public void SetTexture()
	{
		if(td != null)
		{
			mLoadBg.mainTexture = td;
		}
		else
		{
			if(mIndex < 10)
			{
				mIndex ++;
				// Polls every 0.2 seconds, at most ten times, then resets mIndex so a later call
				// starts a fresh count.
				Invoke("SetTexture",0.2f);
			}
			else
			{
				mIndex = 0;
			}
		}
	}

}
