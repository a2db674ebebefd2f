// Stand-in for the game's server, in memory, for running and testing the client: not the game's
// rules rebuilt, only enough that every request the client sends gets the reply its handler reads,
// computed from the request and from the accounts held in memory. It speaks the client's framing and encryptors (DorraTec.Network,
// DorraTec.Crypto) and keeps each account's DorraTec.Data.Player.
//   dotnet run --project stubs/GameServer -- [port] [--start-level N] [--test-group] [--version V]
using System;
using System.IO;
using LitJson;
using DorraTec.Data;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Options();
            var setting = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "AppSetting.json")));
            int port = (int)setting["Port"];
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--start-level": options.StartLevel = int.Parse(args[++i]); break;
                    case "--test-group": options.TestGroup = true; break;
                    case "--version": options.Version = args[++i]; break;
                    default: port = int.Parse(args[i]); break;
                }
            }
            var server = new Server(options);
            server.Start(port);
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + server.Port);
            server.Wait();
        }
    }
}
