// Global.netload.LoadData 的类型 (见 UIMsgReceive.dataLoadOk)
public class GameNetLoad
{
	public enum LoadDataType
	{
		/// <summary>
		/// Equal to UIMsgType.EQUIPPANEL_ICONLOAD, so values cast between the two match.
		/// </summary>
		S_LoadDataFrom = UIMsgType.EQUIPPANEL_ICONLOAD	// 道具图标: 下载完成后刷新装备面板
	}
}
