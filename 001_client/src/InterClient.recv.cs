/*
 * Turns the socket byte stream into dispatched messages. A loop alternates between two states kept
 * in mMsgLengthReaded and mMsgLength: wait for a 4-byte head, then wait for the body length the
 * head gave. The loop stops on remote close, a bad head or any exception, and then reports a
 * disconnect. Separately, a timer drains queued byte arrays from _mDelayMsg, so dispatchMsg runs
 * from both the receive thread and timer callbacks.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Timers;

namespace InterMsg
{
    public partial class InterClient
    {
        // 接收线程：先读 4 字节头得到正文长度，再读正文，解扰（InterWire）并用 mDict2 还原后分发
        private void processRecv()
        {
            try
            {
                while (threadRecflag)
                {
                    // An empty body gives need 0; the check below then always passes, and the body
                    // is dispatched without a socket read.
                    int need = mMsgLengthReaded ? mMsgLength : HEAD_Length;
                    int available = mSock.Available;
                    // Nothing is read until the socket holds the whole head or body, so
                    // readByteBySocket is asked only for bytes already buffered.
                    if (available < need)
                    {
                        if (available > 0)
                        {
                            Thread.Sleep(1);
                        }
                        else if (mSock.Poll(100000, SelectMode.SelectRead) && mSock.Available == 0)
                        {
                            break;      // 对方关闭了连接
                        }
                        continue;
                    }
                    byte[] data = need > 0 ? readByteBySocket(mSock, need) : new byte[0];
                    if (!mMsgLengthReaded)
                    {
                        mMsgLength = InterWire.BodyLength(data);
                        if (mMsgLength < 0)
                        {
                            // Example: a head decoding to pkgLen 10 gives mMsgLength 6, while a
                            // corrupt head gives -1 and ends the loop.
                            break;      // 头校验不过：连接已乱
                        }
                        mMsgLengthReaded = true;
                    }
                    else
                    {
                        // The flag is reset before dispatching, so the next pass expects a new
                        // head.
                        mMsgLengthReaded = false;
                        // The two steps run in the reverse of the server's order, which
                        // substitutes first and scrambles after.
                        dispatchMsg(InterWire.Substitute(InterWire.Unscramble(data), mDict2));
                    }
                }
            }
            catch (Exception)
            {
            }
            // A true flag means the loop ended on its own rather than through a shutdown that
            // cleared the flag. Only then are the connection closed, the ping timer stopped and
            // the disconnect raised.
            if (threadRecflag)
            {
                Closed();
                if (pingTimer != null)
                {
                    pingTimer.Stop();
                }
                InterClientEvent.Call_NOTIFY_DISCONNECT("processRecv");
            }
        }

        // 延迟消息定时器（20 ms）：把放进 mDelayMsg 的消息（命令号 + 正文的 byte[]）依次分发
        private void processDelayTimer(object source, ElapsedEventArgs e)
        {
            List<object> msgs;
            lock (_mDelayMsg)
            {
                if (_mDelayMsg.Count == 0)
                {
                    return;
                }
                // The queue is copied and cleared under the lock, and dispatch runs outside it.
                // Messages queued meanwhile wait for the next tick.
                msgs = new List<object>(_mDelayMsg);
                _mDelayMsg.Clear();
            }
            foreach (object msg in msgs)
            {
                // Every queued item must be a byte[]; anything else throws InvalidCastException
                // here.
                dispatchMsg((byte[])msg);
            }
        }
    }
}
