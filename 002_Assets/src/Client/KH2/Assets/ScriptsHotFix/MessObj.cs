using UnityEngine;

// 聊天面板里的一条消息: 显示它的对象和它的频道类型 (ChatMessage.AllMessageType 的值)
public class MessObj
{
	public GameObject oj;
	public int type;
}
