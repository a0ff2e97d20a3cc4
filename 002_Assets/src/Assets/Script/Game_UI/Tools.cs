// 界面用的小工具
public class Tools
{
	// ID 号翻译为五位的资源名 (同 ToolsID2String)
	public static class ID2String
	{
		public static string tran(int ID)
		{
			return ToolsID2String.tran(ID);
		}
	}
}
