using System.Timers;

namespace InterMsg
{
    public partial class InterClient
    {
        // 接收线程：由接收端（issue "receive side"）填写
        private void processRecv()
        {
        }

        // 延迟消息定时器：由接收端（issue "receive side"）填写
        private void processDelayTimer(object source, ElapsedEventArgs e)
        {
        }
    }
}
