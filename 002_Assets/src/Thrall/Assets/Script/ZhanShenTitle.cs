using System;
using UnityEngine;
using GarteRel;
using Object = UnityEngine.Object;
using String = System.String;
using Single = System.Single;

public class ZhanShenTitle : MonoBehaviour
{
	public UISprite Title;
	private float _time = 0;
	private int status = 0; // 0 代表原本显示1状态 1代表原本显示2状态
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		_time += Time.deltaTime;
		if (_time >= 0.2f)
		{
			if (status == 0)
			{
				Title.spriteName = "zhanshen2";
				status = 1;
			}
			else
			{
				Title.spriteName = "zhanshen1";
				status = 0;
			}
			_time = 0;
		}
	}
}
