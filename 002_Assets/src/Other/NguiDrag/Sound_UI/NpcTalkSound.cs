/*
 * Plays NPC voice clips chosen by string key. NPCTALKAUDIOSTATE holds the keys.
 * NpcTalkSound.PlaySound switches on them, assigns the matching inspector clip to the attached
 * AudioSource and plays it, but skips the restart when that same clip is already playing. A static
 * table pairs each key with a number from 1 to 10.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// These must stay const, because the switch case labels in PlaySound need compile-time constants.
/// </summary>
public class  NPCTALKAUDIOSTATE
{
	/**比奇城主*/
	public const string BIQICHENGZHU = "biqichengzhu";
	/**仓库*/
	public const string CANGKU = "cangku";
	/**传送员*/
	public const string CHUANSONGYUAN = "chuansongyuan";
	/**经验副本*/
	public const string JINGYANFUBEN = "jingyanfuben";
	/**武林争霸*/
	public const string WULINZHENGBA = "wulinzhengba";
	/**新手指导员*/
	public const string XINSHOUZHIDAOYUAN = "xinshouzhidaoyuan";
	/**药店商人*/
	public const string YAODIANSHANGREN = "yaodianshangren";
	/**销妖伏魔*/
	public const string XIANGYAOFUMO = "xiangyaofumo";
	/**三族鼎力*/
	public const string SANZUDINGLI = "sanzudingli";
	/**BOSS挑战*/
	public const string BOSSTIAOZHAN = "bosstiaozhan";
}
public class NpcTalkSound : MonoBehaviour 
{
	public AudioClip biqichengzhu;
	
	public AudioClip cangku;
	
	public AudioClip chuansongyuan;
	
	public AudioClip jingyanfuben;
	
	public AudioClip wulinzhengba;

	public AudioClip xinshouzhidaoyuan;
	
	public AudioClip yaodianshangren;
	
	public AudioClip xiangyaofumo;
	
	public AudioClip sanzudingli;
	
	public AudioClip bosstiaozhan;
	
	/// <summary>
	/// Numbering follows the case order in PlaySound: BIQICHENGZHU is 1 and BOSSTIAOZHAN is 10.
	/// </summary>
	static Dictionary<string , int >mp = new Dictionary<string, int>()
	{
		{NPCTALKAUDIOSTATE.BIQICHENGZHU, 1},
		{NPCTALKAUDIOSTATE.CANGKU, 2},
		{NPCTALKAUDIOSTATE.CHUANSONGYUAN, 3},
		{NPCTALKAUDIOSTATE.JINGYANFUBEN, 4},
		{NPCTALKAUDIOSTATE.WULINZHENGBA, 5},
		{NPCTALKAUDIOSTATE.XINSHOUZHIDAOYUAN, 6},
		{NPCTALKAUDIOSTATE.YAODIANSHANGREN, 7},
		{NPCTALKAUDIOSTATE.XIANGYAOFUMO, 8},
		{NPCTALKAUDIOSTATE.SANZUDINGLI, 9},
		{NPCTALKAUDIOSTATE.BOSSTIAOZHAN, 10},
	};
	public void PlaySound(string state)
	{
		switch (state)
		{
		case NPCTALKAUDIOSTATE.BIQICHENGZHU:	
			// Returning here keeps a repeated request from cutting off and restarting the same
			// voice line. A different clip, or the same one after it has stopped, is assigned and
			// played from the start.
			if(this.audio.isPlaying && this.audio.clip == this.biqichengzhu)
				return;
			audio.clip=  biqichengzhu;
			break;	
		case NPCTALKAUDIOSTATE.CANGKU:	
			if(this.audio.isPlaying && this.audio.clip == this.cangku)
				return;
			audio.clip=  cangku;
			break;
		case NPCTALKAUDIOSTATE.CHUANSONGYUAN:	
			if(this.audio.isPlaying && this.audio.clip == this.chuansongyuan)
				return;
			audio.clip=  chuansongyuan;
			break;	
		case NPCTALKAUDIOSTATE.JINGYANFUBEN:	
			if(this.audio.isPlaying && this.audio.clip == this.jingyanfuben)
				return;
			audio.clip=  jingyanfuben;
			break;	
		case NPCTALKAUDIOSTATE.WULINZHENGBA:
			if(this.audio.isPlaying && this.audio.clip == this.wulinzhengba)
				return;
			audio.clip=  wulinzhengba;
			break;
		case NPCTALKAUDIOSTATE.XINSHOUZHIDAOYUAN:	
			if(this.audio.isPlaying && this.audio.clip == this.xinshouzhidaoyuan)
				return;
			audio.clip=  xinshouzhidaoyuan;
			break;	
		case NPCTALKAUDIOSTATE.YAODIANSHANGREN:	
			if(this.audio.isPlaying && this.audio.clip == this.yaodianshangren)
				return;
			audio.clip=  yaodianshangren;
			break;
		case NPCTALKAUDIOSTATE.XIANGYAOFUMO:
			if(this.audio.isPlaying && this.audio.clip == this.xiangyaofumo)
				return;
			audio.clip=  xiangyaofumo;
			break;
		case NPCTALKAUDIOSTATE.SANZUDINGLI:
			if(this.audio.isPlaying && this.audio.clip == this.sanzudingli)
				return;
			audio.clip=  sanzudingli;
			break;
		case NPCTALKAUDIOSTATE.BOSSTIAOZHAN:
			if(this.audio.isPlaying && this.audio.clip == this.bosstiaozhan)
				return;
			audio.clip=  bosstiaozhan;
			break;
		}	
		// A state matching no case leaves the clip unchanged and plays it again from the
		// beginning.
		audio.Play();
	}
}
