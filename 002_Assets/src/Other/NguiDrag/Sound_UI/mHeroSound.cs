/*
 * Plays one of eight hero clips chosen by numeric ID on this object's AudioSource. An unmatched ID
 * leaves the last clip assigned and plays it again.
 */
using UnityEngine;

public class mHeroSound:MonoBehaviour{
	
	public AudioClip _150;
	public AudioClip _151;
	public AudioClip _152;
	public AudioClip _153;
	public AudioClip _1111;
	public AudioClip _1112;
	public AudioClip _4003;
	public AudioClip _4801;

	public void PlaySound(int ID)
	{
		switch (ID)
		{
		case 150:	
			audio.clip=  _150 ;	
			break;
		case 151:	
			audio.clip=  _151 ;	
			break;
		case 152:	
			audio.clip=  _152 ;	
			break;
		case 153:	
			audio.clip=  _153 ;	
			break;
		case 1111:	
			audio.clip=  _1111 ;	
			break;
		case 1112:	
			audio.clip=  _1112 ;	
			break;
		case 4003:	
			audio.clip=  _4003 ;	
			break;
		case 4801:	
			audio.clip=  _4801 ;	
			break;
		
		}	
		
		audio.Play();
	}

}
