namespace InterMsg
{
	// 对象身上的一个状态（buff）
	public class InterStatus
	{
		/// <summary>
		/// Plain data holder; all fields are public and start at zero.
		/// </summary>
		public int id;
		public int dura;
		public int param;
	};
}
