// 资源下载 (Global.netload.LoadData) 的请求类型
public class Mir3DPatchExtract
{
	public static class MainPath
	{
		public const int RotaryRequest = UIMsgType.RIGHTROTARY_ICONLOAD;		// 技能轮盘图标: 下载完成后 Rotary.loadSet 重新载入
		/// <summary>
		/// Same value as RotaryRequest, so both loads arrive under one request type.
		/// </summary>
		public const int SkillSelectRequest = UIMsgType.RIGHTROTARY_ICONLOAD;	// 技能优先级选中的图标, 同属轮盘
	}
}
