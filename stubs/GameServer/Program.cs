// Stands in for the game's login server and game server (see ReplyServer).
// Usage: GameServer <login port> <game port> [reply script, default replies.txt beside the program]
using System;
using System.IO;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: GameServer <login port> <game port> [reply script]");
                return 2;
            }
            string path = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "replies.txt");
            ReplyServer server = new ReplyServer(int.Parse(args[0]), int.Parse(args[1]), ReplyScript.Load(path));
            server.Start();
            Console.WriteLine("[GameServer] reply script " + path + "; stop it with Ctrl+C");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
