/// <summary>
/// 左下角跑马灯的一条消息(ChatMessage 的队列项)
/// </summary>
public class MessageTip
{
    public enum MessageType
    {
        Get,        //获得
        Lose,       //失去
        System      //系统
    }

    /// <summary>
    /// An unset tip reads as a System message with empty text.
    /// </summary>
    public MessageType mType = MessageType.System;
    public string mMessage = string.Empty;
}
