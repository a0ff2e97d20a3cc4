/*
 * ID 1 plays _Effect_get; any other ID replays the current clip.
 */
using UnityEngine;

public class MonsterSound : MonoBehaviour {
	
	public AudioClip _Effect_get;

	public void PlaySound(int ID)
	{
		switch (ID)
		{
		case 1:	
			audio.clip=  _Effect_get ;	
			break;	
		
		}	
		
		audio.Play();
	}

}
