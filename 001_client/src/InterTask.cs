namespace InterMsg
{
	// 一个任务的状态 (任务变化时交给 UIMsgReceive.InsertTask)
	public class InterTask
	{
		public int mTaskID;
		public string mName = string.Empty;
		public string mShortDesp = string.Empty;	// 任务描述, 可带 event: 链接
		public int mState;
		public int mParam_1;
		public int mParam_2;
		public int mParam_3;
		public int mParam_4;
	}
}
