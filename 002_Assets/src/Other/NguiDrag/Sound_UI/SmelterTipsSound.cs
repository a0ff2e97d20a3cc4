/*
 * Plays smelter tip voice lines by string key. Keys 001 to 006 use inspector clips, while 007 and
 * 008 are loaded from Resources on each call.
 */
using UnityEngine;
using System.Collections.Generic;
public class SmelterTipsSound : MonoBehaviour {
		public AudioClip audio001;
		public AudioClip audio002;
		public AudioClip audio003;
		public AudioClip audio004;
		public AudioClip audio005;
		public AudioClip audio006;
	
	static Dictionary<string , int >mq = new Dictionary<string, int>()
	{
		{"001", 1},
		{"002", 2},
		{"003", 3},
		{"004", 4},
		{"005", 5},
		{"006", 6}
	};
	
	public void PlaySound(string state)
	{
		switch (state)
		{
		case "001":	
			audio.clip=  audio001 ;	
			break;
		case "002":	
			audio.clip=  audio002 ;	
			break;
		case "003":	
			audio.clip=  audio003 ;	
			break;
		case "004":	
			audio.clip=  audio004 ;	
			break;
		case "005":	
			audio.clip=  audio005 ;	
			break;
		case "006":	
			audio.clip=  audio006 ;	
			break;
		case "007":	
			// Only these two keys set volume to 1. It stays at 1 for later keys, because the other
			// cases never change it.
			audio.volume = 1f;
			audio.clip= Resources.Load("Audio/SmelterTips/007", typeof(AudioClip)) as AudioClip ;	
			break;
		case "008":	
			audio.volume = 1f;
			audio.clip= Resources.Load("Audio/SmelterTips/008", typeof(AudioClip)) as AudioClip ;	
			break;
		}	
		audio.Play();
	}
	
}
