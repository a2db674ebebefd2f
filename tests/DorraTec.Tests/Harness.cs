using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using DorraTec.Client;
using DorraTec.Client.UI;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorraTec.Tests
{
    /// <summary>
    /// Runs the client as the host does: one Game started once, frames on the test's thread, and
    /// the screen read and clicked through the host's Screen.
    /// </summary>
    public static class Harness
    {
        private static Game game;
        private static int accounts;

        public static GameServer.Server Server;

        public static void Start()
        {
            if (game != null) return;
            PlayerPrefs.FilePath = Path.GetTempFileName();
            game = new GameObject("Game").GetComponent<Game>();
            game.Start();
            Server = new GameServer.Server(new GameServer.Options());
            Server.Start(0);
            Game.AppSetting.Port = Server.Port;
        }

        /// <summary>Starts the program again as the engine would, with what it saved on this device.</summary>
        public static void Restart()
        {
            UIManager.RemoveChildren(UIManager.Canvas.transform);
            PlayerPrefs.Reload();
            game = new GameObject("Game").GetComponent<Game>();
            game.Start();
            Game.AppSetting.Port = Server.Port;
            Frame();
        }

        /// <summary>Registers a new account through the login screen and logs in with it.</summary>
        public static GameServer.Account Enter(int level = 1, bool testGroup = false)
        {
            ShowLogin();
            Server.Options.StartLevel = level;
            Server.Options.TestGroup = testGroup;
            var name = "道友" + ++accounts;
            Type("Login/RegisterPanel/PanelUserName/InputFieldUserName", "user" + accounts);
            Type("Login/RegisterPanel/PanelPassowrd/InputFieldPassword", "secret");
            Type("Login/InputFieldPassword2", "secret");
            Type("Login/InputFieldPlayerName", name);
            Click("Login/ButtonRegister");
            WaitFor(() => Host.Screen.Find("Login/LoginPanel/PanelUserName/InputFieldUserName").GetComponent<UnityEngine.UI.InputField>().text == "user" + accounts);
            Click("Login/ButtonLogin");
            WaitFor(() => Host.Screen.Find("Main") != null && Host.Screen.Find("Loading") == null);
            Server.Options.StartLevel = 1;
            Server.Options.TestGroup = false;
            lock (Server.Lock) return Server.Accounts.Find(a => a.Username == "user" + accounts);
        }

        public static void Frame()
        {
            Time.deltaTime = 0.02f;
            game.Update();
        }

        /// <summary>Runs frames until the condition holds; fails after the time given.</summary>
        public static void WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                Frame();
                if (condition()) return;
                Assert.True(clock.ElapsedMilliseconds < milliseconds, "timed out; the screen:\n" + Host.Screen.Show());
                Thread.Sleep(10);
            }
        }

        public static bool Shows(string text) => Host.Screen.Show().Contains(text);

        public static void Click(string path) => Assert.True(Host.Screen.Click(path), "no " + path + " in:\n" + Host.Screen.Show());

        public static void Type(string path, string text) => Assert.True(Host.Screen.Type(path, text), "no " + path);

        /// <summary>Logs in again with the saved account, so the client gets the stored player anew.</summary>
        public static void Relogin()
        {
            ShowLogin();
            Click("Login/ButtonLogin");
            WaitFor(() => Host.Screen.Find("Main") != null && Host.Screen.Find("Loading") == null);
        }

        public static string Text(string path) => Host.Screen.Find(path).GetComponent<UnityEngine.UI.Text>().text;

        /// <summary>Clears the screen and shows the login screen alone.</summary>
        public static void ShowLogin()
        {
            Start();
            UIManager.RemoveChildren(UIManager.Canvas.transform);
            UIManagerAdaptor.ShowUI<LoginUI>();
            Frame();
        }
    }
}
