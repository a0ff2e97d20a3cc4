/*
 * Replays certain ambient clips after a pause while the player is on matching maps. Update watches
 * the AudioSource: once it has stopped and still holds one of the known clips, and the map ID fits
 * that clip, looptime counts up to that clip's gap. PlaySound then reloads the clip from Resources
 * and plays it again.
 */
using UnityEngine;

public class TenLoopSound : MonoBehaviour {
	
	public AudioClip _8102;
	public AudioClip _8901;
	public AudioClip _10301;
	public AudioClip _10302;
	public AudioClip _10303;
	/// <summary>
	/// Shared by all branches and reset whenever no branch matches, including while audio is still
	/// playing, so each gap counts from the moment the clip stops.
	/// </summary>
	float looptime = 0;
	
	// Update is called once per frame
	void Update () {
		
		if(!audio.isPlaying && audio.clip == _10301 && DisplayMap.mTarget!=null && Global.mInterClient!=null && Global.mInterClient.mMap!=null && (Global.mInterClient.mMap.mMap_ID=="tc" || Global.mInterClient.mMap.mMap_ID=="bqwc"))
		{
			// Example: 10301 ends on map tc, and after about 10 s of frames looptime is no longer
			// below 10, so the clip restarts at volume 0.5. The other gaps are 10 s for 10302, 1 s
			// for 8102 and 8901, and 6 s for 10303.
			if(looptime<10)
				looptime+=Time.deltaTime;
			else
			{
			looptime=0;
			PlaySound(10301);
			}
		}
		else if(!audio.isPlaying && audio.clip == _10302 && DisplayMap.mTarget!=null && Global.mInterClient!=null && Global.mInterClient.mMap!=null && Global.mInterClient.mMap.mMap_ID.Contains("xhc"))
		{
			
			if(looptime<10)
				looptime+=Time.deltaTime;
			else
			{
			looptime=0;
			PlaySound(10302);
			}
		}	
		else if(!audio.isPlaying && audio.clip == _8102 && DisplayMap.mTarget!=null && Global.mInterClient!=null && Global.mInterClient.mMap!=null && Global.mInterClient.mMap.mMap_ID=="bianjingxd")
		{
			if(looptime<1)
				looptime+=Time.deltaTime;
			else
			{
			looptime=0;
			PlaySound(8102);
			}
		}	
		else if(!audio.isPlaying && audio.clip == _8901 && DisplayMap.mTarget!=null && Global.mInterClient!=null && Global.mInterClient.mMap!=null && Global.mInterClient.mMap.mMap_ID=="sc")
		{
			if(looptime<1)
				looptime+=Time.deltaTime;
			else
			{
			looptime=0;
			PlaySound(8901);
			}
		}	
		else if(!audio.isPlaying && audio.clip == _10303 && DisplayMap.mTarget!=null && Global.mInterClient!=null && Global.mInterClient.mMap!=null && (Global.mInterClient.mMap.mMap_ID=="fb4" || (Global.mInterClient.mMap.mMap_ID=="schg" && Global.mInterClient.mWarState==1))) 
		{
				if(looptime<6)
					looptime+=Time.deltaTime;
				else
				{
					looptime=0;
					PlaySound(10303);
				}
		}
		else
		{
			looptime = 0;
		}
	}
	
	public void PlaySound(int ID)
	{
		switch (ID)
		{
			case 10301:
				audio.volume = 0.5f;
				audio.clip = null;
				audio.clip = Resources.Load("Audio/10301", typeof(AudioClip)) as AudioClip;
				break;
			case 10302:	
				audio.volume = 0.5f;
				audio.clip = null;
				audio.clip = Resources.Load("Audio/10302", typeof(AudioClip)) as AudioClip;
				break;
			case 8102:	
				audio.volume = 1f;
				audio.clip = null;
				audio.clip = Resources.Load("Audio/8102", typeof(AudioClip)) as AudioClip;
				break;
			case 8901:	
				audio.volume = 1f;
				audio.clip = null;
				audio.clip = Resources.Load("Audio/8901", typeof(AudioClip)) as AudioClip;
				break;
			case 10303:	
				audio.volume = 1f;
				audio.clip = null;
				audio.clip = Resources.Load("Audio/10303", typeof(AudioClip)) as AudioClip;
				break;
		}
		
		audio.Play();
	}
}
