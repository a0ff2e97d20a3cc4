/*
 * Reads a server alert as two ints and a string, in wire order, and passes them to the
 * ALERT_NOTIFY event as a dictionary keyed by field name.
 */
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        // 活动提示、系统公告（ChatMessage.ShowSystemMessage 读 lv、flags、msg；msg 为活动号时 HDTS 出活动提示）
        private void netNotifyAlert(ByteArray msg)
        {
            Dictionary<object, object> alert = new Dictionary<object, object>();
            alert.Add("lv", msg.readInt());
            alert.Add("flags", msg.readInt());
            alert.Add("msg", readString(msg));
            InterClientEvent.Call_ALERT_NOTIFY(alert);
        }
    }
}
