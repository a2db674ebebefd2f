/*
 * Covers the settings screen and other pages reached from the practice hub: UI zoom, password and
 * name changes, titles, LunHui and TianFu, plus the notices shown after login. OpenSettings and
 * OpenTianFu walk the screens with a Frame after each click. ExpectDialog waits for an exact
 * dialog text and closes it so that the next step can show its own. Tests edit the server's player
 * under Server.Lock and then call Relogin or OpenTianFu, which logs in again first, so the client
 * sees the change.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class SettingTests
    {
        private static void OpenSettings()
        {
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonSetting");
            Frame();
        }

        private static void ExpectDialog(string message)
        {
            // The closing quote is part of the match, so the message must end the dialog text and
            // not just begin it.
            WaitFor(() => Shows("Dialog/Text \"" + message + "\""));
            Click("Dialog/ButtonOK");
        }

        [Fact]
        public void TheZoomStepsWithinItsBoundsAndIsKeptAcrossARestart()
        {
            Enter(level: 11);
            OpenSettings();
            // Plus then minus leaves 99%, and that value is kept across Restart and a new login.
            Click("Settings/ButtonPlus");
            Click("Settings/ButtonMinus");
            Assert.Equal("99%", Text("Settings/TextValue"));
            Restart();
            Click("Login/ButtonLogin");
            WaitFor(() => Host.Screen.Find("Main") != null && Host.Screen.Find("Loading") == null);
            OpenSettings();
            Assert.Equal("99%", Text("Settings/TextValue"));
            // From 99%, 45 minus clicks stop at 60%, the lower bound. One plus then stores 61 as
            // uiZoom in the Settings player config.
            for (int i = 0; i < 45; i++) Click("Settings/ButtonMinus");
            Assert.Equal("60%", Text("Settings/TextValue"));
            Click("Settings/ButtonPlus");
            Assert.Equal("61", Game.GetPlayerConfigItem(Global.Settings)["uiZoom"]);
        }

        [Fact]
        public void ThePasswordIsCheckedThenChangedAndTheNewOneLogsIn()
        {
            var account = Enter(level: 11);
            OpenSettings();
            // Change fills the old, new and confirm fields and submits them. The calls below trip
            // the wrong old password, a new password equal to the old one, and a mismatched
            // confirm, each in turn, before a valid change. secret is the password the entered
            // account logs in with.
            void Change(string old, string password, string confirm)
            {
                Type("Settings/InputFieldPasswordOld", old);
                Type("Settings/InputFieldPassword", password);
                Type("Settings/InputFieldPassword2", confirm);
                Click("Settings/ButtonUpdatePassword");
            }
            Change("wrong", "new", "new");
            ExpectDialog("旧密码错误");
            Change("secret", "secret", "secret");
            ExpectDialog("新旧密码重复");
            Change("secret", "new", "other");
            ExpectDialog("密码不一致");
            Change("secret", "renewed", "renewed");
            ExpectDialog("修改密码成功，请重新登录游戏");
            // A successful change returns to Login and the server holds the new password. The
            // form's password fails until renewed is typed.
            Assert.NotNull(Host.Screen.Find("Login"));
            lock (Server.Lock) Assert.Equal("renewed", account.Password);
            Click("Login/ButtonLogin");
            ExpectDialog("账号或密码错误");
            Type("Login/LoginPanel/PanelPassowrd/InputFieldPassword", "renewed");
            Click("Login/ButtonLogin");
            WaitFor(() => Host.Screen.Find("Main") != null);
        }

        [Fact]
        public void TheNameIsChangedOnceAReincarnationAllowsIt()
        {
            // other supplies a name that is already taken, for the duplicate-name check.
            var other = Enter(level: 11);
            var account = Enter(level: 11);
            OpenSettings();
            Assert.NotNull(Host.Screen.Find("Settings/HideItem"));
            // HideItem shows until the player has a LunHui. Adding one on the server and logging
            // in again removes it so that the name can be changed.
            lock (Server.Lock) account.Player.LunHui.LunHuis.Add(1);
            Relogin();
            OpenSettings();
            Assert.Null(Host.Screen.Find("Settings/HideItem"));
            void Rename(string name)
            {
                Type("Settings/InputFieldUserName", name);
                Click("Settings/ButtonUpdateUserName");
            }
            // Rename trips the checks for an empty name, more than six characters, a space and a
            // taken name, in that order, before a valid name succeeds.
            Rename("");
            ExpectDialog("请输入道号");
            Rename("一二三四五六七");
            ExpectDialog("道号限制在六个字符以内");
            Rename("新 名");
            ExpectDialog("道号不能包含空格");
            Rename(other.Player.Name);
            ExpectDialog("道号已存在");
            Rename("新道号");
            ExpectDialog("道号更新成功");
            Assert.Equal("新道号", Global.Player.Name);
            // After one change HideItem is back, and the label reads 1/1.
            Assert.NotNull(Host.Screen.Find("Settings/HideItem"));
            Assert.Equal("修改道号（1/1）:", Text("Settings/PanelChangeUserName/PanelUserName/TextWhite"));
            lock (Server.Lock) Assert.Equal("新道号", account.Player.Name);
        }

        [Fact]
        public void ATitleIsActivatedAndShownOnTheMainScreen()
        {
            Enter(level: 11);
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonPlayerTitle");
            Frame();
            var item = "ChengHao/ScrollViewVertical/Viewport/Content/ChengHaoItem";
            // The first title starts inactive. Activating it puts its colored name before the
            // player's name and raises practice speed to 12 exp.
            Assert.Equal("<color=#00FF00>人界新秀</color>", Text(item + "/TextName"));
            Assert.Equal("激活", Text(item + "/ButtonActive/Text"));
            Click(item + "/ButtonActive");
            WaitFor(() => Text(item + "/ButtonActive/Text") == "已激活");
            Assert.StartsWith("<color=#00FF00>人界新秀</color>", Text("Main/TextName"));
            Assert.Contains(">12【修为】", Text("Main/PanelExpSpeed/TextValue"));
        }

        [Fact]
        public void ReincarnationStartsAgainAtLevelOneAndIsRefusedBelowItsLevel()
        {
            var account = Enter(level: 505);
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonZhuanSheng");
            Frame();
            Click("ZhuanSheng/ButtonLunHui");
            Frame();
            var items = "LunHui/ScrollViewVertical/Viewport/Content/LunHuiItem";
            // LunHuiItem[1] is refused at level 505, while [0] succeeds. Success resets the level
            // to 1 on the client and the server, records 1 in LunHuis and adds a 2% buff.
            Click(items + "[1]/ButtonAction");
            Frame();
            Click("Dialog/ButtonOK");
            ExpectDialog("开启轮回失败");
            Click(items + "[0]/ButtonAction");
            Frame();
            Click("Dialog/ButtonOK");
            ExpectDialog("恭喜道友成功开启轮回，祝道友仙运隆昌");
            WaitFor(() => Global.Player.Level == 1);
            Assert.Equal(new[] { 1 }, Global.Player.LunHui.LunHuis);
            Assert.StartsWith("<color=#0080FF>一世轮回</color>", Text("Main/TextLevel"));
            Assert.Contains("2%", Text("Main/PanelBuffAddedInformation/TextTotalBuff"));
            lock (Server.Lock) Assert.Equal(1, account.Player.Level);
        }

        /// <summary>
        /// Logs in again first, so that server-side edits made before the call reach the client,
        /// then opens the TianFu page.
        /// </summary>
        private static void OpenTianFu()
        {
            Relogin();
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonZiZhi");
            Frame();
            Click("ZiZhi/ButtonTianFu");
            Frame();
        }

        [Fact]
        public void ATalentIsActivatedAndUpgradedWithItsCosts()
        {
            var account = Enter(level: 450);
            lock (Server.Lock)
            {
                // Race 1 is set and Restore run, so the list starts with the race's talent and
                // TextBenYuan shows 4.
                account.Player.ZhongZu.Id = 1;
                account.Player.Restore();
            }
            OpenTianFu();
            var talent = "TianFu/PanelContent/ScrollViewVertical/Viewport/Content/TianFuItem[0]";
            Assert.Equal("4", Text("TianFu/TextBenYuan"));
            Assert.Contains("人族血脉", Text(talent + "/TextName"));
            // An upgrade with no DaoXin is refused. Activating talent 1 works, but switching
            // straight to talent [1] is refused with a message to try again.
            Click(talent + "/ButtonAction");
            WaitFor(() => Shows("道心不足"));
            Click(talent + "/ButtonUse");
            WaitFor(() => Global.Player.TianFu.ActiveId == 1);
            Click(talent.Replace("[0]", "[1]") + "/ButtonUse");
            WaitFor(() => Shows("再尝试切换天赋"));

            lock (Server.Lock)
            {
                // With 10 DaoXin and 100 DunWuDian given, one upgrade spends one point.
                // TextBenYuan goes from 4 to 3, the talent reaches level 1 and the server's
                // UsedTianFuDian becomes 1.
                account.Player.DaoXin.TotalRequestedCount = 10;
                account.Player.DunWuDian = 100;
            }
            OpenTianFu();
            Click(talent + "/ButtonAction");
            WaitFor(() => Text("TianFu/TextBenYuan") == "3");
            Assert.Equal(1, Global.Player.TianFu.Items.Find(t => t.Id == 1).Level);
            lock (Server.Lock) Assert.Equal(1, account.Player.TianFu.UsedTianFuDian);
        }

        [Fact]
        public void TheServerNoticesShowAfterLogin()
        {
            var account = Enter(level: 11);
            WaitFor(() => Shows("欢迎道友" + account.Player.Name + "重返人界"));
            Enter(level: 11);
            // The test sleeps 2.1 seconds before logging back into the first account. The dialog
            // then reports the time offline and the exp gained.
            System.Threading.Thread.Sleep(2100);
            ShowLogin();
            Type("Login/LoginPanel/PanelUserName/InputFieldUserName", account.Username);
            Type("Login/LoginPanel/PanelPassowrd/InputFieldPassword", "secret");
            Click("Login/ButtonLogin");
            WaitFor(() => Shows("Dialog/Text \"离线了<color=#00FF00>"));
            Assert.Contains("</color>，获得了<color=#00FF00>修为 <color=#00FF00>", Text("Dialog/Text"));
        }
    }
}
