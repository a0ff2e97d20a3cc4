// Stand-in for the game's game server: listens on 127.0.0.1 and serves each client connection on its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class GameHost
    {
        public readonly SessionStore Sessions = new SessionStore();
        public readonly GameWorld World;

        private readonly List<GameConnection> mConnections = new List<GameConnection>();
        private TcpListener mListener;
        private Thread mAcceptThread;

        public GameHost(string dataFile)
        {
            World = new GameWorld(MapData.Load(dataFile));
        }

        public static string DefaultDataFile
        {
            get { return Path.Combine(AppContext.BaseDirectory, "data", "map.txt"); }
        }

        // 开始监听；port 为 0 时取一个空闲端口。返回实际端口
        public int Start(int port)
        {
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            mAcceptThread = new Thread(accept);
            mAcceptThread.IsBackground = true;
            mAcceptThread.Start();
            return ((IPEndPoint)mListener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            mListener.Stop();
            mAcceptThread.Join();
            List<GameConnection> conns;
            lock (mConnections)
            {
                conns = new List<GameConnection>(mConnections);
            }
            foreach (GameConnection conn in conns)
            {
                conn.Close();
            }
            foreach (GameConnection conn in conns)
            {
                conn.Join();
            }
        }

        public void Remove(GameConnection conn)
        {
            lock (mConnections)
            {
                mConnections.Remove(conn);
            }
        }

        private void accept()
        {
            while (true)
            {
                Socket sock;
                try
                {
                    sock = mListener.AcceptSocket();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                catch (InvalidOperationException)
                {
                    return;     // 刚接下一个连接，监听就停了
                }
                GameConnection conn = new GameConnection(this, sock);
                lock (mConnections)
                {
                    mConnections.Add(conn);
                }
                conn.Start();
            }
        }
    }
}
