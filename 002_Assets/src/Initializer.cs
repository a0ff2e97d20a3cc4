using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 随包设置: StreamingAssets/settings.txt, 每行 "名=值", '#' 开头为注释。
/// ips 是服务器列表地址, 以逗号分隔
/// </summary>
public class Initializer
{
	public const string FileName = "settings.txt";

	private static Initializer mInstance;

	private Dictionary<string, string> mValues = new Dictionary<string, string>();

	public static Initializer GetInstance()
	{
		if (mInstance == null)
		{
			mInstance = new Initializer();
			mInstance.Load(Path.Combine(Application.streamingAssetsPath, FileName));
		}
		return mInstance;
	}

	private void Load(string path)
	{
		if (!File.Exists(path))
		{
			Debug.LogError("Initializer: no settings file " + path);
			return;
		}
		foreach (string line in File.ReadAllLines(path))
		{
			string text = line.Trim();
			int eq = text.IndexOf('=');
			// Blank lines and '#' lines are skipped. So are lines where '=' is missing or comes
			// first, which would give an empty name.
			if (text.Length == 0 || text.StartsWith("#") || eq <= 0)
			{
				continue;
			}
			// The line splits at the first '=', so "a = b=c" gives key "a" and value "b=c". A
			// repeated key keeps its last value.
			mValues[text.Substring(0, eq).Trim()] = text.Substring(eq + 1).Trim();
		}
	}

	/// <summary>名为 key 的设置, 没有时为空串</summary>
	public string GetValue(string key)
	{
		string value;
		return mValues.TryGetValue(key, out value) ? value : string.Empty;
	}

	/// <summary>改写名为 key 的设置 (启动器把网址指向它的服务器)</summary>
	public void SetValue(string key, string value)
	{
		mValues[key] = value;
	}

	public IpAddr[] GetAllIps()
	{
		List<IpAddr> ips = new List<IpAddr>();
		// Empty entries are dropped, so "h1, h2:8080,," yields two addresses.
		foreach (string ip in GetValue("ips").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			ips.Add(new IpAddr(ip.Trim()));
		}
		return ips.ToArray();
	}
}
