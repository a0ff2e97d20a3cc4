// Global.netload.LoadData 的类型 (见 UIMsgReceive.dataLoadOk)
public class GameNetLoad
{
	public enum LoadDataType
	{
		S_LoadDataFrom = 1026	// 道具图标: 下载完成后刷新装备面板
	}
}
