/*
 * Holds two static tables for item tooltips and equip inside views. I_Color is a fixed map from
 * tooltip style tags to NGUI colour codes. CoordinateDate holds icon offsets and is filled from a
 * text file: LoadEquipInside starts a coroutine download only while the table is empty, and the
 * coroutine passes the text to Parse, which writes into the shared static dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarteRel;

/// <summary>
/// 道具提示的颜色表和装备内观图的坐标表。
/// I_Color: 提示文字里的样式 [i_xxx] (InterClient.makespan) 换成 NGUI 颜色 [rrggbb];
/// CoordinateDate: 内观图 (data/in/图标号.png) 按图标号的偏移, 由 LoadEquipInside 从 data/in/coordinate.txt 读入
/// </summary>
public class coordinate : MonoBehaviour
{
	public const string EquipInsideFile = "data/in/coordinate.txt";

	/// <summary>
	/// Keys include their square brackets, so a lookup must use the whole tag, e.g. "[i_gray]"
	/// gives "[808080]".
	/// </summary>
	public static Dictionary<string, string> I_Color = new Dictionary<string, string>()
	{
		{"[i_name]", "[ffffff]"},
		{"[i_name_upgrade_lv]", "[00ff00]"},
		{"[i_weight]", "[ffffff]"},
		{"[i_flag]", "[ff8400]"},
		{"[i_sell_price]", "[fffa00]"},
		{"[i_invalidate]", "[ff0000]"},
		{"[i_validate]", "[00ff00]"},
		{"[i_upgrade_star]", "[fffa00]"},
		{"[i_desp]", "[e6d2a0]"},
		{"[i_duration]", "[ffffff]"},
		{"[i_need_ok]", "[ffffff]"},
		{"[i_need_fail]", "[ff0000]"},
		{"[i_power]", "[ff8400]"},
		{"[i_gray]", "[808080]"},
		{"[i_domain_base]", "[ffffff]"},
		{"[i_domain_adv]", "[00b1ff]"},
		{"[i_domain_plus_succ]", "[00ff00]"},
		{"[i_domain_plus_fail]", "[808080]"},
		{"[i_title_jiping]", "[f100ff]"},
		{"[i_title_plus_succ]", "[00ff00]"},
		{"[i_title_plus_fail]", "[808080]"},
		{"[i_title_upgrade]", "[fffa00]"},
		{"[i_value_base]", "[ffffff]"},
		{"[i_value_add]", "[00ff00]"},
		{"[i_value_jiping]", "[f100ff]"},
		{"[i_value_plus_succ]", "[00ff00]"},
		{"[i_value_plus_fail]", "[808080]"},
		{"[i_value_upgrade]", "[fffa00]"},
	};

	public static Dictionary<int, Vector2> CoordinateDate = new Dictionary<int, Vector2>();

	/// <summary>读入内观图坐标: 每行 "图标号,x,y", '#' 开头为注释</summary>
	public void LoadEquipInside()
	{
		// Once any entry has been parsed the file is not fetched again; a failed download leaves
		// the table empty, so a later call tries again.
		if (CoordinateDate.Count == 0)
		{
			StartCoroutine(LoadEquipInsideData(StaticData.MAINURL + EquipInsideFile));
		}
	}

	IEnumerator LoadEquipInsideData(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.error != null)
		{
			Debug.LogError("coordinate: " + url + " " + www.error);
			yield break;
		}
		Parse(www.text);
	}

	public static void Parse(string text)
	{
		// Trimming each line also drops a trailing '\r'. Lines with fewer than three fields, a
		// leading '#', or a field int.TryParse rejects are skipped. A repeated id keeps the last
		// value, e.g. "12,30,-5" followed by "12,0,0" leaves 12 at (0,0).
		foreach (string line in text.Split('\n'))
		{
			string[] param = line.Trim().Split(',');
			int id, x, y;
			if (param.Length >= 3 && !param[0].StartsWith("#") && int.TryParse(param[0], out id)
				&& int.TryParse(param[1], out x) && int.TryParse(param[2], out y))
			{
				CoordinateDate[id] = new Vector2(x, y);
			}
		}
	}
}
