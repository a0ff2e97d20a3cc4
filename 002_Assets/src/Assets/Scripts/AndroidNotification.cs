/*
 * Schedules two daily local notifications through the Recieve component on the "AF_Recieve"
 * object, and switches them on or off as the app pauses or resumes. Two static helpers call static
 * methods on an Android Java support class by method name.
 */
using UnityEngine;

public class AndroidNotification : MonoBehaviour
{
	private const string SUPPORT_CLASS = "com.brivania.library.SupportClass";

	private Recieve mRecieve;

	private void Start()
	{
		if (mRecieve == null)
		{
			// The component is looked up lazily here and again in OnApplicationPause, so whichever
			// runs first resolves it.
			mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
		}
		// The first two arguments are the hour and minute handed to addNotify, so these fire at
		// 11:06 and 20:06.
		SendInit(11, 6, "决战沙巴克", "《决战沙巴克》愿在主宰皇城的道路上助您一臂之力，今日特为您准备了诸多大礼，还请速来领取。");
		SendInit(20, 6, "决战沙巴克", "《决战沙巴克》皇城争霸将于20分钟后开启，皇城处传来了浓郁的杀气，请英雄披坚执锐向世人证明：谁才是真正的王者。");
	}

	private void SendInit(int hour, int minute, string title, string message)
	{
		mRecieve.addNotify(hour, minute, title, message);
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (mRecieve == null)
		{
			mRecieve = GameObject.Find("AF_Recieve").GetComponent<Recieve>();
		}
		// pauseStatus is true when the app goes to the background, so notifications are enabled
		// then and disabled on resume.
		mRecieve.setNotifyEnabled(pauseStatus);
	}

	public static void U3D_SendToLibrary(string method, params object[] args)
	{
		// Each call creates and disposes its own AndroidJavaClass, which only resolves on an
		// Android player.
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.brivania.library.SupportClass"))
		{
			androidJavaClass.CallStatic(method, args);
		}
	}

	public static T U3D_GetFromLibrary<T>(string method, params object[] args)
	{
		using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.brivania.library.SupportClass"))
		{
			// CallStatic<T> converts the Java return value to T.
			return androidJavaClass.CallStatic<T>(method, args);
		}
	}
}
