/*
 * Sets the client's local paths and server key once at startup from Unity's path properties and
 * the bundled settings, then copies them into StaticData so asset and save code read the same
 * values.
 */
using UnityEngine;
using GarteRel;

public partial class Global
{
	/// <summary>
	/// 启动时设置本地路径和服务器密钥(UI 根的 Awake 最先调用)：存档与缓存放 persistentDataPath，
	/// 资源包、地图和动画数据随包在 StreamingAssets，服务器密钥和动画数据目录取自随包的设置文件
	/// </summary>
	public static void InitPath()
	{
		APP_Path = Application.persistentDataPath;
		ASSERT_PATH = "file://" + Application.streamingAssetsPath + "/";
		AF_PATH = Initializer.GetInstance().GetValue("af_path");
		serverkey = Initializer.GetInstance().GetValue("serverkey");
		StaticData.SavePath = APP_Path;
		StaticData.ASSET_PATH = ASSERT_PATH;
		StaticData.LOAD_AF_PATH = AF_PATH;
	}
}
