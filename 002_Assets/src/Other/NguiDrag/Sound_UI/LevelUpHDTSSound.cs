/*
 * Plays _10215 or _10216 by matching ID; other IDs replay the clip already set.
 */
using UnityEngine;

/**@Des : 混元太虚升级 音效*/


public class LevelUpHDTSSound : MonoBehaviour {
	
	public AudioClip _10215;
	public AudioClip _10216;
	
	public void PlaySound(int ID)
	{
		
		switch (ID)
		{
		case 10215:	
			audio.clip=  _10215 ;	
			break;	
		case 10216:	
			audio.clip=  _10216 ;	
			break;	
		
		}	
		
		audio.Play();
	}
	
}
