/*
 * Exercises the login screen and the main screen it leads to. Tests cover registration and its
 * refusals of taken accounts and names, wrong passwords, the username kept after Restart, exp from
 * practice, upgrading, the test-group panel, reconnecting after the server restarts, and the
 * version check that quits the app. Server-side account data is read under Server.Lock because the
 * server shares those objects.
 */
using UnityEngine;
using Xunit;
using DorraTec.Client;
using DorraTec.Client.Network;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Both password boxes get the same value, so only the user and the name decide whether the
        /// server accepts the registration.
        /// </summary>
        private static void Register(string user, string name)
        {
            Type("Login/RegisterPanel/PanelUserName/InputFieldUserName", user);
            Type("Login/RegisterPanel/PanelPassowrd/InputFieldPassword", "pw");
            Type("Login/InputFieldPassword2", "pw");
            Type("Login/InputFieldPlayerName", name);
            Click("Login/ButtonRegister");
        }

        [Fact]
        public void RegisteringFillsTheLoginTabAndRefusesTakenAccountsAndNames()
        {
            ShowLogin();
            Register("register1", "注册者");
            // A successful registration switches to the login tab and copies the username and
            // password into it.
            WaitFor(() => Shows("Login/ButtonTabLogin [on]"));
            Assert.Contains("Login/LoginPanel/PanelUserName/InputFieldUserName [input: register1]", Host.Screen.Show());
            Assert.Contains("Login/LoginPanel/PanelPassowrd/InputFieldPassword [input: pw]", Host.Screen.Show());
            Register("register1", "别人");
            WaitFor(() => Shows("Dialog/Text \"账号已存在\""));
            Click("Dialog/ButtonOK");
            // register2 is a new account but reuses the name 注册者, so this refusal comes from the
            // name check.
            Register("register2", "注册者");
            WaitFor(() => Shows("Dialog/Text \"道号已存在\""));
        }

        [Fact]
        public void LoggingInSavesTheAccountAndShowsThePlayerOnTheMainScreen()
        {
            Enter();
            ShowLogin();
            // Only the password is replaced, with a wrong one, before the login is sent.
            Type("Login/LoginPanel/PanelPassowrd/InputFieldPassword", "wrong");
            Click("Login/ButtonLogin");
            WaitFor(() => Shows("Dialog/Text \"账号或密码错误\""));
            Click("Dialog/ButtonOK");

            var account = Enter(level: 12);
            // After Restart the login form still shows the last account's username, so the
            // username was saved across the restart.
            Restart();
            Assert.Contains("Login/LoginPanel/PanelUserName/InputFieldUserName [input: " + account.Username + "]", Host.Screen.Show());
            Click("Login/ButtonLogin");
            WaitFor(() => Host.Screen.Find("Main") != null);
            // Levels is zero-based: index 11 holds the data for the level 12 entered above.
            var level = GameData.Instance.Levels[11];
            Assert.Equal(account.Player.Name, Text("Main/TextName"));
            Assert.Contains(level.Name, Text("Main/TextLevel"));
            Assert.Contains(level.SubLevel, Text("Main/TextLevel"));
            Assert.Equal("0年", Text("Main/TextAge"));
            Assert.Contains(">" + level.UpgradeExp.BaseValue + "【修为】", Text("Main/PanelExpNeeds/TextValue"));
            Assert.Contains(">" + level.ExpSpeed + "【修为】", Text("Main/PanelExpSpeed/TextValue"));
        }

        [Fact]
        public void PracticeRaisesTheTotalExpWithANoticeForEachGain()
        {
            Enter(level: 3);
            var before = Text("Main/PanelTotalExp/TextValue");
            // At level 3 each practice gain is 3 exp, announced in a popup before the total text
            // changes.
            WaitFor(() => Shows("PopupMessage/Text \"<color=#00FF00>修炼获得了 3【修为】</color>\""));
            WaitFor(() => Text("Main/PanelTotalExp/TextValue") != before);
            Assert.True(Global.Player.Exp.CurrentExp.ToDouble() >= 3);
        }

        [Fact]
        public void UpgradingNeedsTheExpOfTheLevel()
        {
            var account = Enter(testGroup: true);
            Click("Main/ButtonUpgrade");
            WaitFor(() => Shows("修为不足以抵挡天劫，请潜心修炼"));
            // The first upgrade fails for lack of exp. Adding 500 through the test panel is then
            // enough to reach level 2 on the client and the server.
            Type("Main/TestFunction/PanelExp/InputValue", "500");
            Click("Main/TestFunction/PanelExp/ButtonAddExp");
            WaitFor(() => Global.Player.Exp.CurrentExp.ToDouble() >= 500);
            Click("Main/ButtonUpgrade");
            WaitFor(() => Shows("恭喜升级"));
            Assert.Equal(2, Global.Player.Level);
            Assert.Contains("2层", Text("Main/TextLevel"));
            lock (Server.Lock) Assert.Equal(2, account.Player.Level);
        }

        [Fact]
        public void TheTestPanelAddsExpAndSetsTheLevel()
        {
            // Only test-group players get the TestFunction panel.
            Assert.False(Enter().Player.IsTestGroup);
            Assert.Null(Host.Screen.Find("Main/TestFunction"));
            Enter(testGroup: true);
            // Level 25 shows as 5层 in the level text, and the total exp switches to the 万 unit.
            Type("Main/TestFunction/PanelLevel/InputValueLevel", "25");
            Type("Main/TestFunction/PanelLevel/InputValueExpPower", "1");
            Click("Main/TestFunction/PanelLevel/ButtonAddLevel");
            WaitFor(() => Global.Player.Level == 25);
            WaitFor(() => Text("Main/PanelTotalExp/TextValue").Contains("万"));
            Assert.Contains("5层", Text("Main/TextLevel"));
        }

        [Fact]
        public void TheClientLogsInAgainWhenTheServerComesBack()
        {
            var account = Enter();
            // Stopping the server drops the socket. Once the server starts again on the same port,
            // the client logs in by itself, seen as a new server Session and rising exp. The
            // 25-second wait allows for reconnect attempts.
            Server.Stop();
            WaitFor(() => !NetworkManager.SocketConnected());
            Server.Start(Server.Port);
            WaitFor(() => { lock (Server.Lock) return account.Session != null; }, 25000);
            var before = Global.Player.Exp.CurrentExp.ToDouble();
            WaitFor(() => Global.Player.Exp.CurrentExp.ToDouble() > before);
            Assert.NotNull(Host.Screen.Find("Main"));
        }

        [Fact]
        public void ANewerServerVersionAsksToQuit()
        {
            // The quitting handler records that the app asked to quit. It is removed before the
            // asserts so that it does not outlive the test.
            bool quit = false;
            System.Action quitting = () => quit = true;
            Application.quitting += quitting;
            Enter();
            ShowLogin();
            // A higher server version makes the login show a new-version dialog. The version is
            // set back as soon as the dialog appears so that later logins work.
            Server.Options.Version = "9.9.9";
            Click("Login/ButtonLogin");
            WaitFor(() => Shows("发现新版本"));
            Server.Options.Version = "";
            Assert.Contains("发现新版本", Host.Screen.Show());
            // Confirming the dialog quits the app and leaves the socket closed.
            Click("Dialog/ButtonOK");
            Application.quitting -= quitting;
            Assert.True(quit);
            Assert.False(NetworkManager.SocketConnected());
        }
    }
}
