/*
 * Plays _1201 for ID 1201; any other ID replays the current clip.
 */
using UnityEngine;

/**@Des : 飘天扬南 攻击音效*/

public class AttackSound : MonoBehaviour {
	public AudioClip _1201;
	
	public void PlaySound(int ID)
	{

		
		switch (ID)
		{
		case 1201:	
			audio.clip=  _1201 ;	
			break;

		}	
		
		audio.Play();
	}
}
