// Global.netload.LoadData 的类型: 下载完成后 UIMsgReceive.dataLoadOk 按类型刷新对应界面
public class NetLoadManager
{
	/// <summary>
	/// Each value is a UIMsgType code, so it doubles as the refresh message.
	/// </summary>
	public enum LoadType
	{
		GUILD_PORTRAIT = UIMsgType.EQUIPPANEL_ICONLOAD,	// 道具图标: 刷新装备、出售、仓库的格子
		NPC = UIMsgType.NPCSHOP_ICONLOAD				// NPC 商店图标
	}
}
