/*
 * Keeps client-wide state in static fields and adds helpers that use it. UI sounds and alerts go
 * through the mUIReceive object. Textures are built from bytes, or loaded once and cached. Screen
 * points are mapped through Camera.main and GameMsgReceive.GameScale. Hex strings are unpacked
 * into bit lists and read back as integers. Assign mUIReceive and its sound clips before calling
 * the sound or alert helpers, because those helpers use them without checks.
 */
using InterMsg;
using GarteRel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

public partial class Global
{
	public static class TmzcState
	{
		public const string NO_FLOOR = "";

		public const string FIRST_FLOOR = "event:talk_jinru";

		public const string SECOND_FLOOR = "event:talk_jinru1";

		public const string THIRD_FLOOR = "event:talk_jinru2";

		public const string FOURTH_FLOOR = "event:talk_jinru3";

		public const string FIFTH_FLOOR = "event:talk_jinru4";

		public const string SIXTH_FLOOR = "event:talk_jinru5";

		public const string SEVENTH_FLOOR = "event:talk_jinru6";

		public const string EIGHTH_FLOOR = "event:talk_jinru7";

		public const string NINTH_FLOOR = "event:talk_jinru8";

		public const string TENTH_FLOOR = "event:talk_jinru9";
	}

	public const float WindowsAnima_Y = 100f;

	public const int UIControllerDepth = -200;

	public const int UIControllerDepth3 = -150;

	public const int UIControllerDepth2 = -100;

	public const int UIControllerDepth1 = -50;

	public const int ItemDepth = -250;

	public const int AlertMsgDepth = -300;

	public static InterClient mInterClient;

	public static GameObject mGameReceive;

	public static GameObject mUIReceive;

	public static string APP_Path;

	public static string ASSERT_PATH;

	public static string INTER_MAP_PATH;

	public static string AF_PATH;

	public static TextureFormat TextureFormatMode;

	public static string server;

	public static string serverIP;

	public static int serverPort;

	public static string serverkey;

	public static string serverRes;

	public static string platAsset;

	public static Texture2D BlankBg;

	public static AudioClip buttonsound;

	public static AudioClip interfacesound;

	public static UIFont mFont14;

	public static UIFont RankFont;

	public static UIFont ShouChongFont;

	public static UIFont LiBaoMoney;

	public static UIFont QiangHuaFont;

	public static string saveLastWords;

	public static string saveLastName;

	public static int lastChatType;

	public static NetLoadData netload = new NetLoadData();

	public static int isChild = 100;

	/// <summary>
	/// Both sound helpers share the one AudioSource on mUIReceive, so each call replaces the clip
	/// and restarts playback at the fixed volume of 0.03.
	/// </summary>
	public static void OpenCloseSound()
	{
		Global.mUIReceive.audio.volume = 0.03f;
		Global.mUIReceive.audio.clip = Global.buttonsound;
		Global.mUIReceive.audio.Play();
	}

	public static void UIOpenSound()
	{
		Global.mUIReceive.audio.volume = 0.03f;
		Global.mUIReceive.audio.clip = Global.interfacesound;
		Global.mUIReceive.audio.Play();
	}

	public static Texture2D byte2texture(byte[] bytes)
	{
		Texture2D result;
		if (bytes == null)
		{
			result = null;
		}
		else
		{
			// The 0x0 size only starts the texture off; LoadImage sets the real size and pixels
			// from the encoded bytes, and Clamp stops edge pixels from wrapping when sampled.
			Texture2D texture2D = new Texture2D(0, 0, TextureFormat.RGB24, false);
			texture2D.LoadImage(bytes);
			texture2D.wrapMode = TextureWrapMode.Clamp;
			result = texture2D;
		}
		return result;
	}

	public static uint getTime()
	{
		// Milliseconds since startup, truncated to uint; 12.3456 s gives 12345.
		float num = Time.realtimeSinceStartup * 1000f;
		return (uint)num;
	}

	public static Texture2D getBlankBg()
	{
		// The texture is loaded once and cached in BlankBg; if the resource is missing the result
		// stays null and the next call tries the load again.
		bool flag = Global.BlankBg == null;
		Texture2D result;
		if (flag)
		{
			Global.BlankBg = (Resources.Load("GameController/default", typeof(Texture2D)) as Texture2D);
			result = Global.BlankBg;
		}
		else
		{
			result = Global.BlankBg;
		}
		return result;
	}

	public static Vector2 ScreenToPiex(float x, float y)
	{
		// Undoes the game scale after unprojecting; with GameScale 0.01 a world x of 1.5 gives
		// pixel x 150.
		float num = 1f / GameMsgReceive.GameScale;
		Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f));
		Vector2 result = new Vector2(vector.x * num, vector.y * num);
		return result;
	}

	public static Vector2 ScreenToLogic(float x, float y)
	{
		float num = 1f / GameMsgReceive.GameScale;
		Vector3 vector = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 0f));
		Vector2 vector2 = new Vector2(vector.x * num, vector.y * num);
		// Logic coordinates divide pixel x by 48 and y by 32, so pixel (96, 64) becomes (2, 2).
		Vector2 result = new Vector2(vector2.x / 48f, vector2.y / 32f);
		return result;
	}

	public static List<int> ControlList(string control)
	{
		List<int> list = new List<int>();
		int num = 1;
		int num2 = 0;
		string text = control;
		// Walks the hex digits from last to first and adds four bits per digit, low bit first;
		// "A3" gives 1,1,0,0 for '3' then 0,1,0,1 for 'A'. A non-hex character makes
		// Convert.ToInt32 throw, and an empty string returns an empty list.
		for (int i = 0; i < text.Length; i++)
		{
			string text2 = text.Substring(text.Length - 1 - i, 1);
			int num3 = Convert.ToInt32(text2, 16);
			for (int j = 0; j <= 3; j++)
			{
				bool flag = (num & num3) != 0;
				if (flag)
				{
					num2 = 1;
				}
				else
				{
					num2 = 0;
				}
				list.Add(num2);
				num3 >>= 1;
			}
		}
		return list;
	}

	public static int getControlList(List<int> showlist, int start, int conut)
	{
		int num = 0;
		for (int i = 0; i < conut; i++)
		{
			// Packs the chosen entries into an int with the first entry as the highest bit;
			// entries 0 to 3 of the "A3" list (1,1,0,0) give 12. An index past the end of the list
			// throws.
			num = (num << 1) + showlist[start + i];
		}
		return num;
	}

	public static void Alert(string msg)
	{
		Msgparam msgparam = new Msgparam();
		msgparam.msgType = 3074;
		msgparam.param = msg;
		// Hands the text to the uiToui handler on the UI receiver as message type 3074.
		Global.mUIReceive.SendMessage("uiToui", msgparam);
	}

	public static XmlNode SelectNodeFromXmlDocument(XmlDocument XmlDoc, string NodeName)
	{
		return XmlDoc.SelectSingleNode(NodeName);
	}

	public static XmlNode SelectNodeFromXmlNode(XmlNode xmlnode, string NodeName)
	{
		return xmlnode.SelectSingleNode(NodeName);
	}

	public static byte[] ReadBytes(string filePath)
	{
		return File.ReadAllBytes(filePath);
	}

	public static void WriteBytes(string filePath, byte[] bytes)
	{
		// The path must contain '/'; the part before the last one is created as a directory if
		// needed, and a path with no '/' makes Substring throw.
		string text = filePath.Substring(0, filePath.LastIndexOf('/'));
		bool flag = !Directory.Exists(text);
		if (flag)
		{
			Directory.CreateDirectory(text);
		}
		File.WriteAllBytes(filePath, bytes);
	}

	public static bool IsError(string mapFile, WWW bundle)
	{
		// A null bundle counts as no error.
		bool flag = bundle != null && bundle.error != null;
		bool result;
		if (flag)
		{
			Debug.Log(mapFile + "  get failed");
			Debug.Log(bundle.error);
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
}
