// Stand-in for the game's server, in memory, for running and testing the client: the accounts, the
// listener, and the player's persisted JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using LitJson;
using DorraTec.Data;

namespace GameServer
{
    public class Options
    {
        public int StartLevel = 1;
        public bool TestGroup;
        public string Version = "";
    }

    /// <summary>An account and what the stand-in keeps for its player.</summary>
    public class Account
    {
        public string Username;
        public string Password;
        public Player Player;
        public long LoggedOutAt;
        public Session Session;
    }

    /// <summary>
    /// The accounts in memory and the listener. Every request is handled under Lock, so the
    /// sessions and the practice timers never change a player at the same time.
    /// </summary>
    public class Server
    {
        public readonly object Lock = new object();
        public readonly Options Options;
        public readonly List<Account> Accounts = new List<Account>();
        /// <summary>Each race's leader by a won challenge.</summary>
        public readonly Dictionary<int, Player> ZuZhangs = new Dictionary<int, Player>();
        private readonly List<Session> sessions = new List<Session>();
        private TcpListener listener;

        public int Port { get; private set; }

        public Server(Options options)
        {
            Options = options;
            var data = Helper.DecryptString(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "GameData.txt")));
            GameData.Instance = JsonMapper.ToObject<GameData>(data);
        }

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var current = listener;
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var session = new Session(this, current.AcceptTcpClient());
                        lock (Lock) sessions.Add(session);
                        new Thread(session.Run) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Closes the listener and every connection; the accounts stay.</summary>
        public void Stop()
        {
            listener.Stop();
            Session[] open;
            lock (Lock) open = sessions.ToArray();
            foreach (var session in open) session.Close();
        }

        public void Wait()
        {
            Thread.Sleep(Timeout.Infinite);
        }

        public void Closed(Session session)
        {
            lock (Lock) sessions.Remove(session);
        }

        /// <summary>The player as JSON of its [Savable] fields, the form the Player class persists.</summary>
        public static string ToJson(object value)
        {
            var writer = new JsonWriter();
            Write(writer, value);
            return writer.ToString();
        }

        private static void Write(JsonWriter writer, object value)
        {
            switch (value)
            {
                case null: writer.Write(null); break;
                case string text: writer.Write(text); break;
                case bool flag: writer.Write(flag); break;
                case int number: writer.Write(number); break;
                case long number: writer.Write(number); break;
                case double number: writer.Write(number); break;
                case Enum item: writer.Write(Convert.ToInt32(item)); break;
                case IEnumerable items:
                    writer.WriteArrayStart();
                    foreach (var item in items) Write(writer, item);
                    writer.WriteArrayEnd();
                    break;
                default:
                    writer.WriteObjectStart();
                    foreach (var field in value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.IsDefined(typeof(SavableAttribute), true)))
                    {
                        writer.WritePropertyName(field.Name);
                        Write(writer, field.GetValue(value));
                    }
                    writer.WriteObjectEnd();
                    break;
            }
        }
    }
}
