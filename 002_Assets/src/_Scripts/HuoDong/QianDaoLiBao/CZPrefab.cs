/*
 * Holds a Money value; chongzhi activates the JiaZai object, passes Money times 100 to the Recieve
 * component found at Start, then plays a sound.
 */
using UnityEngine;


public class CZPrefab : MonoBehaviour {
	
	public UILabel yuanbao;
	public UILabel rmb;
	public int 	Money = 0;
	
	private Recieve m_Recieve;
	public UIMsgReceive _UIMsgReceive;
	
	private string m_areaid = "";
	private string m_areaName = "";
	private string m_roleId = "";
	
	// Use this for initialization
	void Start () {	
		m_Recieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
	}
	
	void chongzhi()
	{
		_UIMsgReceive.JiaZai.SetActive(true);
		// Money 6 passes 600; m_Recieve must already be set by Start.
		m_Recieve.ChargeCoin(Money*100);
		PlaySound();
	}
	
	void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
