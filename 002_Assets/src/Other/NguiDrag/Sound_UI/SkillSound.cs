/*
 * Maps each numeric skill ID to the inspector clip field carrying that number, assigns it to this
 * object's AudioSource and plays it. Sixteen IDs are recognized. For any other ID the switch
 * leaves the previous clip in place, so Play restarts it.
 */
using UnityEngine;
public class SkillSound : MonoBehaviour {

		public AudioClip _56;//56 气功弹
		public AudioClip _1132;
		public AudioClip _2000;
		public AudioClip _2003;
		public AudioClip _3001;
		public AudioClip _10105;
		public AudioClip _10106;
		public AudioClip _10108;
		public AudioClip _10110;
		public AudioClip _10111;
		public AudioClip _10112;
		public AudioClip _10114;
		public AudioClip _10206;
		public AudioClip _10208;
		public AudioClip _10212;
		public AudioClip _10214;
	
	public void PlaySound(int ID)
	{
		switch (ID)
		{
		case 56:	
			audio.clip=  _56 ;	
			break;
		case 1132:	
			audio.clip=  _1132 ;	
			break;
		case 2000:	
			audio.clip=  _2000 ;	
			break;
		case 2003:	
			audio.clip=  _2003 ;	
			break;
		case 3001:	
			audio.clip=  _3001 ;	
			break;
		case 10105:	
			audio.clip=  _10105 ;	
			break;
		case 10106:	
			audio.clip=  _10106 ;	
			break;
		case 10108:	
			audio.clip=  _10108 ;	
			break;
		case 10110:	
			audio.clip=  _10110 ;	
			break;
		case 10111:	
			audio.clip=  _10111 ;	
			break;
		case 10112:	
			audio.clip=  _10112 ;	
			break;
		case 10114:	
			audio.clip=  _10114 ;	
			break;
		case 10206:	
			audio.clip=  _10206 ;	
			break;
		case 10208:	
			audio.clip=  _10208 ;	
			break;
		case 10212:	
			audio.clip=  _10212 ;	
			break;
		case 10214:	
			audio.clip=  _10214 ;	
			break;
		}	
		
		// Play restarts from the beginning even when the same clip is already playing.
		audio.Play();
	}
	
	
}
