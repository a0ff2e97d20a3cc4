// 登录时随令牌上报的设备信息 (LoginController.GetDeviceData 写成 JSON)
public class DeviceData
{
	/// <summary>
	/// Field names become the JSON keys, so renaming a field changes the report.
	/// </summary>
	public string uid = string.Empty;
	public string os = "android";		// 客户端只出 Android 包 (Recieve 走 Android SDK)
	public string u3d_id = string.Empty;
	public string mac = string.Empty;
	public string device_id = string.Empty;
	public string serial = string.Empty;
	public string android_id = string.Empty;
	public string imsi = string.Empty;
	public string aid = string.Empty;	// 广告 ID, SDK 不提供时为空
}
