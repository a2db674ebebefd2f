/*
 * Drives the client through the shared harness to check two things: start-up maps the login and
 * main screen types to their prefab paths and shows the login screen, and the register form
 * rejects each missing or invalid field in turn without creating a server account. Screen
 * assertions read the host's text dump, where nested objects are named by slash-separated paths.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Client.UI;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheLoginScreenFromItsPrefabPath()
        {
            // Start runs before the prefab table is read, and the table is keyed by each UI type's
            // full name.
            Start();
            Assert.Equal("Login", Game.AppSetting.PrefabsPath[typeof(LoginUI).FullName]);
            Assert.Equal("Main", Game.AppSetting.PrefabsPath[typeof(MainUI).FullName]);
            ShowLogin();
            var screen = Host.Screen.Show();
            // The dump begins with the root object's name and a newline, so this checks that Login
            // is the top screen.
            Assert.StartsWith("Login\n", screen);
            Assert.Contains("Login/ButtonLogin [button]", screen);
            Assert.Contains("Login/RegisterPanel/PanelUserName/InputFieldUserName [input: ]", screen);
        }

        [Fact]
        public void TheRegisterFormChecksEachFieldBeforeSending()
        {
            ShowLogin();
            // The account count is taken before any click, so the final comparison shows that no
            // registration reached the server.
            int accounts = Server.Accounts.Count;
            // Each check clicks register, waits one frame for the dialog, matches its text and
            // dismisses it; the dialog must be gone so the next check sees a fresh one.
            void Expect(string message)
            {
                Click("Login/ButtonRegister");
                Frame();
                Assert.Contains("Dialog/Text \"" + message + "\"", Host.Screen.Show());
                Click("Dialog/ButtonOK");
                Assert.Null(Host.Screen.Find("Dialog"));
            }
            // Fields are filled one at a time in the order the form checks them, so each click
            // stops at the next field: username, password, matching confirmation, player name,
            // then its length and its spaces.
            Expect("请输入账号");
            Type("Login/RegisterPanel/PanelUserName/InputFieldUserName", "someone");
            Expect("请输入密码");
            Type("Login/RegisterPanel/PanelPassowrd/InputFieldPassword", "secret");
            Type("Login/InputFieldPassword2", "other");
            Expect("密码不一致");
            Type("Login/InputFieldPassword2", "secret");
            Expect("请输入道号");
            Type("Login/InputFieldPlayerName", "一二三四五六七");
            Expect("道号限制在六个字符以内");
            Type("Login/InputFieldPlayerName", "一二 三");
            Expect("道号不能包含空格");
            // The extra frame lets any late send finish before the account count is compared.
            Frame();
            Assert.Equal(accounts, Server.Accounts.Count);
        }
    }
}
