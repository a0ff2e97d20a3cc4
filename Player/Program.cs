// The start: loads the first scene (Scene) and takes the typed commands (Commands) on standard input.
//   dotnet run --project Player [--web-port 8080] [--account player1] [--data DIR]
using System;
using System.IO;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int webPort = 8080;
            string account = "player1";
            string data = Path.Combine(Path.GetTempPath(), "mir-player");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--web-port")
                    webPort = int.Parse(args[i + 1]);
                else if (args[i] == "--account")
                    account = args[i + 1];
                else if (args[i] == "--data")
                    data = args[i + 1];
            }
            // As the Unity player, the log goes to a file.
            Directory.CreateDirectory(data);
            Debug.writer = TextWriter.Synchronized(new StreamWriter(Path.Combine(data, "Player.log")) { AutoFlush = true });
            Console.Error.WriteLine("log: " + Path.Combine(data, "Player.log"));
            Scene.Load(webPort, account, data, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Commands.Run(Console.In, Console.Out);
            // As the Unity player quitting, the whole process ends: InterClient's receive thread is a foreground thread.
            Environment.Exit(0);
        }
    }
}
