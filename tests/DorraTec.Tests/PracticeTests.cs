/*
 * Covers the practice hub and its LianDan screen: the level-11 gate, raising an item by spending
 * exp, the speed buff that then shows on the main screen, and the refusal and kept hide toggle
 * when exp is short. OpenLianDan walks Main, Practice and the first LianDan tab with a Frame after
 * each click so that the next screen exists. AddExp uses the test panel, so the tests that call it
 * enter as test-group players.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class PracticeTests
    {
        private const string Item = "LianDan/PanelContent/ScrollViewVertical/Content/LianDanItem";

        private static void OpenLianDan()
        {
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonLianDan");
            Frame();
            Click("LianDan/TabBarToggleGroupWeiMian/Content/TabToggleButton");
            Frame();
        }

        private static void AddExp(int exp)
        {
            var before = Global.Player.Exp.CurrentExp.ToDouble();
            Type("Main/TestFunction/PanelExp/InputValue", exp.ToString());
            Click("Main/TestFunction/PanelExp/ButtonAddExp");
            // Waits until the client's exp has grown by at least the typed amount, because the
            // panel's result arrives later.
            WaitFor(() => Global.Player.Exp.CurrentExp.ToDouble() >= before + exp);
        }

        [Fact]
        public void TheHubOpensAtLevelElevenWithAButtonPerFeatureAndTheLog()
        {
            Enter(level: 10);
            Click("Main/ButtonPractice");
            // At level 10 the hub refuses to open and names the stage at which it opens.
            WaitFor(() => Shows("练气一阶开启"));
            Assert.Null(Host.Screen.Find("Practice"));

            Enter(level: 11);
            Click("Main/ButtonPractice");
            Frame();
            Assert.Contains("炼丹", Text("Practice/ButtonLianDan/Text"));
            Assert.Contains("转生", Text("Practice/ButtonZhuanSheng/Text"));
            Assert.Contains("开始修真之旅", Text("Practice/TextDorraTecLog"));
        }

        [Fact]
        public void AnItemIsRaisedByOneForItsCost()
        {
            var account = Enter(level: 11, testGroup: true);
            AddExp(1000);
            OpenLianDan();
            // The first raise costs 50 exp and the next one costs 100.
            Assert.Equal("消耗<color=#00FF00>50【修为】</color>", Text(Item + "/TextCost"));
            var exp = Global.Player.Exp.CurrentExp.ToDouble();
            Click(Item + "/ButtonAction");
            WaitFor(() => Text(Item + "/TextCost") == "消耗<color=#00FF00>100【修为】</color>");
            Assert.Contains("1", Text(Item + "/TextCount"));
            Assert.Contains("修炼速度", Text(Item + "/TextBuff"));
            Assert.Contains("修炼速度", Text("LianDan/PanelBuff/TextBuff"));
            WaitFor(() => Shows("炼丹一品消耗了 50【修为】"));
            // After one raise, the server's DanYao.MadeItems holds 1 for item 1.
            lock (Server.Lock) Assert.Equal(1, account.Player.DanYao.MadeItems.Get(1).Value);
        }

        [Fact]
        public void ARaisedItemSpeedsUpPracticeOnTheMainScreen()
        {
            Enter(level: 11, testGroup: true);
            AddExp(1000);
            // Practice speed goes from 11 to 12 exp after one raise, and a buff summary appears on
            // the main screen.
            Assert.Contains(">11【修为】", Text("Main/PanelExpSpeed/TextValue"));
            Assert.Null(Host.Screen.Find("Main/PanelBuffAddedInformation/ScrollViewVertical/Content/BuffItem[0]"));
            OpenLianDan();
            Click(Item + "/ButtonAction");
            WaitFor(() => Text("Main/PanelExpSpeed/TextValue").Contains(">12【修为】"));
            Assert.Contains("炼丹", Host.Screen.Show());
            Assert.Contains("修炼速度", Text("Main/PanelBuffAddedInformation/TextTotalBuff"));
        }

        [Fact]
        public void WithoutTheExpNothingIsSentAndTheHideChoiceIsKept()
        {
            var account = Enter(level: 11);
            OpenLianDan();
            Click(Item + "/ButtonAction");
            // With no exp added, the click is refused and the server's MadeItems stays empty.
            WaitFor(() => Shows("修为不足，请潜心修炼"));
            Frame();
            lock (Server.Lock) Assert.Empty(account.Player.DanYao.MadeItems);
            // The hide toggle stays on after the screen is left and reopened. It is stored as 1
            // under LianDan in the FeatureItemHiddenStatus player config.
            Click("LianDan/PanelItemTitle/ToggleOption");
            Click("LianDan/ButtonReturn");
            Frame();
            Click("Practice/ButtonLianDan");
            Frame();
            Assert.Contains("LianDan/PanelItemTitle/ToggleOption [on]", Host.Screen.Show());
            Assert.Equal("1", Game.GetPlayerConfigItem(Global.FeatureItemHiddenStatus)["LianDan"]);
        }
    }
}
