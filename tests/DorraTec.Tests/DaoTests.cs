/*
 * Drives the dao screens end to end. Each test logs a player in, clicks and types on UI objects by
 * path, and waits on the client's Global.Player. It also reads the server's copy of the account
 * under Server.Lock. EnterWithFullDao edits the server-side player and then calls Relogin, so the
 * client sees the seeded DaoXin, fruits and DunWuDian only after logging in again. The tests cover
 * DaoXin requests before and after the ad confirmation, learning a dao, fusing a full dao into a
 * fruit once a day, meditating on a path, and activating, upgrading and selling a fruit.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class DaoTests
    {
        /// <summary>
        /// Dao points at the first DaoXinItem row. Path and Fruit are joined with suffixes that
        /// name their child controls.
        /// </summary>
        private const string Dao = "DaoXin/ScrollViewVertical/Viewport/Content/DaoXinItem[0]";
        private const string Path = "DaoHang/ScrollViewVertical/Viewport/Content/DaoHangItem";
        private const string Fruit = "DaoGuo/PanelContent/ScrollViewVertical/Viewport/Content/DaoGuoItem";

        /// <summary>A player whose first dao is fully learned, holding the dao heart, fruits and insight points given.</summary>
        private static GameServer.Account EnterWithFullDao(int daoHeart, int fruits = 0, int insight = 0)
        {
            var account = Enter(level: 11, testGroup: true);
            // The server's Player objects are changed only under Server.Lock because the server
            // may use them at the same time. The changes reach the client only through the Relogin
            // below.
            lock (Server.Lock)
            {
                account.Player.DunWuDian = insight;
                account.Player.DaoXin.TotalRequestedCount = daoHeart;
                // MadeItems = 2 is the state these tests start the fusing, meditating and fruit
                // tests from. A single learn in LearningADaoRunsItsTaskAndRaisesTheDao leaves
                // MadeItems at 1.
                account.Player.DaoXin.DaoXinItems.Add(new DaoXinItem { Id = 1, MadeItems = 2 });
                account.Player.DaoHang.Items.Add(new DaoHangItem { Id = 1 });
                // Seeded fruits get Id and Type 1 up to the count asked for, so each fruit has its
                // own type.
                for (int i = 1; i <= fruits; i++) account.Player.DaoGuo.Items.Add(new DaoGuoItem { Id = i, Quality = 1, Type = i, Level = 1 });
            }
            Relogin();
            // The tests reach the DaoXin screen through Main/ButtonAd, and Frame lets it appear
            // before the account is returned.
            Click("Main/ButtonAd");
            Frame();
            return account;
        }

        [Fact]
        public void DaoHeartComesAtOnceThenThroughAnAd()
        {
            var account = Enter(level: 11);
            Click("Main/ButtonAd");
            // The first three requests go through without a dialog, each waited on until the
            // client's RequestedCount matches the loop counter.
            for (int i = 1; i <= 3; i++)
            {
                Click("DaoXin/ButtonDaoXin");
                WaitFor(() => Global.Player.DaoXin.RequestedCount == i);
            }
            Assert.Equal("3", Text("DaoXin/TextDaoXin"));
            // No confirmation has appeared yet; only the fourth request asks before an ad.
            Assert.Null(Host.Screen.Find("Dialog"));
            Click("DaoXin/ButtonDaoXin");
            Frame();
            Assert.Contains("即将观看广告，确定继续？", Text("Dialog/Text"));
            Click("Dialog/ButtonOK");
            // After confirming, the client's RequestedCount and the server's TotalRequestedCount
            // both reach 4, so the ad-gated request counts like the others.
            WaitFor(() => Global.Player.DaoXin.RequestedCount == 4);
            WaitFor(() => Shows("获得道心 + 1"));
            Assert.Equal("4", Text("DaoXin/TextDaoXin"));
            lock (Server.Lock) Assert.Equal(4, account.Player.DaoXin.TotalRequestedCount);
        }

        [Fact]
        public void LearningADaoRunsItsTaskAndRaisesTheDao()
        {
            Enter(level: 11, testGroup: true);
            Click("Main/ButtonAd");
            Frame();
            Assert.Equal("尚未感悟天道", Text(Dao + "/TextBuff"));
            // The first click starts LearnTask and its progress bar. A second click while the task
            // runs gets a message instead of starting another task.
            Click(Dao + "/PanelTwoTextAndButton/ButtonAction");
            WaitFor(() => Global.Player.DaoXin.LearnTask != null);
            Assert.NotNull(Host.Screen.Find("DaoXin/PanelTianDao/ProgressBar"));
            Click(Dao + "/PanelTwoTextAndButton/ButtonAction");
            Frame();
            WaitFor(() => Shows("正在悟道！"));
            WaitFor(() => Text(Dao + "/TextBuff").Contains("金之大道"));
            WaitFor(() => Global.Player.DaoXin.LearnTask == null);
            // A finished learn leaves dao 1 at MadeItems 1. Compare this with the 2 that
            // EnterWithFullDao seeds.
            Assert.Equal(1, Global.Player.DaoXin.DaoXinItems.Find(d => d.Id == 1).MadeItems);
        }

        [Fact]
        public void FusingAFullDaoGivesADaoFruit()
        {
            var account = EnterWithFullDao(daoHeart: 2);
            // The counter reads fusions used out of allowed: 0/1 before the first fusion and 1/1
            // after it.
            Assert.Equal("0/1", Text(Dao + "/TextRongHeCount"));
            Click(Dao + "/PanelFillTwoText/ButtonAction");
            WaitFor(() => Global.Player.DaoGuo.Items.Count == 1);
            WaitFor(() => Text(Dao + "/TextRongHeCount") == "1/1");
            WaitFor(() => Global.Player.DaoXin.RongHeTask == null);
            Assert.NotNull(Host.Screen.Find("DaoXin/ButtonDaoGuo"));
            // A second fusion is refused by the daily limit, and the server still holds exactly
            // one fruit.
            Click(Dao + "/PanelFillTwoText/ButtonAction");
            WaitFor(() => Shows("融合次数已达当日上限！请次日尝试"));
            lock (Server.Lock) Assert.Single(account.Player.DaoGuo.Items);
        }

        [Fact]
        public void MeditatingOnADaoPathRaisesItsValue()
        {
            EnterWithFullDao(daoHeart: 4);
            Click("DaoXin/ButtonDaoHang");
            Frame();
            // The field clamps the typed 9 to 4, the daoHeart passed to EnterWithFullDao.
            Type(Path + "/InputValueDunWu", "9");
            Assert.Equal("4", Host.Screen.Find(Path + "/InputValueDunWu").GetComponent<UnityEngine.UI.InputField>().text);
            Type(Path + "/InputValueDunWu", "1");
            Click(Path + "/ButtonWuDao");
            // As with learning, the first click starts WuDaoTask and a click during the task only
            // gets a message.
            WaitFor(() => Global.Player.DaoHang.WuDaoTask != null);
            Click(Path + "/ButtonWuDao");
            WaitFor(() => Shows("正在悟道"));
            // TextLevel shows 1/4 once the task ends. The 15-second wait allows for the task's run
            // time.
            WaitFor(() => Text(Path + "/TextLevel") == "1/4", 15000);
            WaitFor(() => Global.Player.DaoHang.WuDaoTask == null);
            Assert.Equal(1, Global.Player.DaoHang.Count);
            WaitFor(() => Text(Path + "/TextCount") == "道心涣散+1");
        }

        [Fact]
        public void AFruitIsActivatedUpgradedAndConsumed()
        {
            // Two DunWuDian are given for the upgrade. The value drops to 0 after the upgrade and
            // returns to 2 after the sell.
            var account = EnterWithFullDao(daoHeart: 2, fruits: 1, insight: 2);
            Click("DaoXin/ButtonDaoGuo");
            Frame();
            Click(Fruit + "/PanelJihuoDaoGuo/ButtonUse");
            WaitFor(() => Text(Fruit + "/PanelJihuoDaoGuo/ButtonUse/Text") == "已激活");
            // The sell button is hidden while the fruit is active, so the fruit is deactivated
            // before it is sold.
            Assert.Null(Host.Screen.Find(Fruit + "/PanelDaoGuo/ButtonSell"));
            var cost = Text(Fruit + "/PanelDaoGuo/TextCost");
            Click(Fruit + "/PanelTwoTextAndButton/ButtonAction");
            // One upgrade takes TextCount from level 1 to 2/5 and changes the cost text.
            WaitFor(() => Text(Fruit + "/PanelTwoTextAndButton/TextCount") == "2/5");
            Assert.NotEqual(cost, Text(Fruit + "/PanelDaoGuo/TextCost"));
            WaitFor(() => Global.Player.DunWuDian == 0);
            Click(Fruit + "/PanelJihuoDaoGuo/ButtonUse");
            WaitFor(() => Text(Fruit + "/PanelJihuoDaoGuo/ButtonUse/Text") == "激活");
            Click(Fruit + "/PanelDaoGuo/ButtonSell");
            Frame();
            Click("Dialog/ButtonYes");
            WaitFor(() => Global.Player.DaoGuo.Items.Count == 0);
            // Selling gives back the DunWuDian the upgrade spent, and the fruit count then reads
            // 0/3.
            WaitFor(() => Global.Player.DunWuDian == 2);
            Assert.Equal("0/3", Text("DaoGuo/PanelDaoGuo/TextDaoGuo"));
            lock (Server.Lock) Assert.Empty(account.Player.DaoGuo.Items);
        }
    }
}
