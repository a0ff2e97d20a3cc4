// Stand-in for the game's servers, run on its own: `dotnet run --project stubs/GameServer -- [game-port] [web-port]`
// (default 7000 and 8080): the game server and its web endpoints (Web). `-- map FILE [write]`: the map file tool (MapFile).
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length > 1 && args[0] == "map")
            {
                return MapFile.Tool(args);
            }
            int port = args.Length > 0 ? int.Parse(args[0]) : 7000;
            int webPort = args.Length > 1 ? int.Parse(args[1]) : 8080;
            GameHost host = new GameHost(GameHost.DefaultDataFile);
            port = host.Start(port);
            Console.WriteLine("game server on 127.0.0.1:" + port + " (map " + host.World.Map.Name + ")");
            Web web = new Web(webPort, port, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), Path.Combine(AppContext.BaseDirectory, "data", "web.txt"), host.Sessions);
            web.Start();
            Console.WriteLine("web endpoints on http://127.0.0.1:" + webPort + "/");
            Console.WriteLine("type 'session ACCOUNT' to issue a session key, 'notice TEXT'/'alert TEXT' to everyone in the world, 'drop NAME' to cut a character's connection, 'kick NAME REASON' to close his session, 'restart SECONDS' to stop the game server for a while, 'quit' or Ctrl+C to stop");

            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
            Thread input = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    string[] f = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (f.Length == 2 && f[0] == "session")
                    {
                        Console.WriteLine(host.Sessions.Issue(f[1]));
                    }
                    // 运营：给世界里每个人发公告（黑板）或活动提示；断开一个角色的连接，或说明原因关闭他的会话；
                    // 游戏服务器停下（断开所有连接）若干秒再起来
                    else if (f.Length > 0 && (f[0] == "notice" || (f[0] == "alert" && f.Length > 1)))
                    {
                        string text = line.Trim().Substring(f[0].Length).Trim();
                        Console.WriteLine(f[0] + " to " + host.World.SendAll(f[0] == "notice" ? Messages.BlackBoard(text) : Messages.Alert(text)) + " in the world");
                    }
                    else if ((f.Length == 2 && f[0] == "drop") || (f.Length > 2 && f[0] == "kick"))
                    {
                        string reason = f[0] == "kick" ? line.Trim().Substring(4).Trim().Substring(f[1].Length).Trim() : null;
                        Console.WriteLine(host.World.Drop(f[1], reason) ? f[0] + " " + f[1] : f[1] + " is not in the world");
                    }
                    else if (f.Length == 3 && f[0] == "level")
                    {
                        int level;
                        Console.WriteLine(int.TryParse(f[2], out level) && host.World.SetLevel(f[1], level) ? f[1] + " level " + level : "no character " + f[1]);
                    }
                    else if (f.Length == 2 && f[0] == "restart")
                    {
                        host.Stop();
                        Console.WriteLine("game server down for " + f[1] + " s");
                        Thread.Sleep(int.Parse(f[1]) * 1000);
                        host.Start(port);
                        Console.WriteLine("game server up again");
                    }
                    else if (f.Length == 1 && f[0] == "quit")
                    {
                        quit.Set();
                    }
                }
            });
            input.IsBackground = true;
            input.Start();
            quit.WaitOne();
            web.Stop();
            host.Stop();
            return 0;
        }
    }
}
