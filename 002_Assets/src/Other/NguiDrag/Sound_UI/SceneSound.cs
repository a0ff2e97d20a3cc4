/*
 * ID 10300 plays _10300; other IDs replay the current clip.
 */
using UnityEngine;

public class SceneSound : MonoBehaviour {
public AudioClip _10300;
	
	public void PlaySound(int ID)
	{
		switch (ID)
		{
		case 10300:	
			audio.clip=  _10300 ;	
			break;

		}	
		
		audio.Play();
	}
	
}
