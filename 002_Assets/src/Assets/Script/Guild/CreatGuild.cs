/*
 * Dialog logic for the guild-creation prefab. The confirm and cancel handlers check the typed name
 * and report back through SendMessage to the GameObject given to init, so init must run before
 * either handler.
 */
using UnityEngine;
using System;

public class CreatGuild : MonoBehaviour {
	public UILabel NameInput;
	private GameObject mtarget;
	
	public void init(GameObject target)
	{
		mtarget = target;
	}
	
	//点击确定事件
	private void Sure()
	{
		PlaySound();
		int num = CharNum(NameInput.text);
		if(num>14)
		{
			Global.Alert("公会名限7字以内,请重新输入");
			NameInput.text = "限7个字以内";
		}
		else
		{
			if(NameInput.text.Contains("_")||NameInput.text.Contains("#")||NameInput.text.Contains("##")||NameInput.text.Contains(":")||NameInput.text.Contains("?"))
			{
				Global.Alert("含有\'_、#、##、:、?\'等非法字符,无法创建!");
				return;
			}
			mtarget.SendMessage("CompleteCreat",NameInput.text);	
		}
	}
	//取消
	private void Cancel()
	{
		PlaySound();
		mtarget.SendMessage("CancelCreat");
	}
	
	#region CharToInt
	//播放音乐
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
	
	//获取字符串长度
   	public int CharNum(string CString)
	{
		// This is a weighted length: each char below code 128 adds 1 and any other char adds 2.
		// For example, "ab公会" gives 6, so Sure's limit of 14 allows seven wide characters.
		int tmpresult = 0;
	    for (int i = 0; i <CString.Length; i++)
		{
		     if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
		     {
		         tmpresult += 1;
		     }
		     else
		     {
		         tmpresult += 2;
		     }
		}
		return tmpresult;
	}
	#endregion
}
