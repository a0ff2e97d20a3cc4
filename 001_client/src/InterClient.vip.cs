using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        // 脚本窗口（IconTalk / NpcTalk 的回应）：窗口号、对话号和内容，UI 按窗口号交给各个面板
        private void netNotifyNpcTalkWindow(ByteArray msg)
        {
            Dictionary<object, object> param = new Dictionary<object, object>();
            param["srcid"] = msg.readUnsignedInt();
            param["windowid"] = msg.readInt();
            param["talkid"] = msg.readInt();
            param["msg"] = readString(msg);
            InterClientEvent.Call_NPC_TALKWINDOW(param);
        }
    }
}
