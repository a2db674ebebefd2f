/*
 * Checks the XianYuan screen: claiming fate against a daily count, exploring and sweeping a land,
 * and claiming a heavens gift. EnterXianYuan logs in a level-11 account, may seed its XianYuan
 * counts and an explored land under Server.Lock, and relogs so the client loads them. It then
 * opens the screen; the tests act on the first land row and confirm through client text, client
 * task objects and server player data.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class XianYuanTests
    {
        /// <summary>
        /// Path of the first land row, which the exploring and sweeping tests act on.
        /// </summary>
        private const string Land = "XianYuan/ScrollViewVertical/Viewport/Content/XianYuanItem[0]";

        /// <summary>
        /// Count and TotalCount are both set from xianYuanCount; explored adds land Id 1 with that
        /// many MadeItems; Relogin runs only when something was seeded.
        /// </summary>
        private static GameServer.Account EnterXianYuan(bool testGroup = true, int xianYuanCount = 0, int explored = 0)
        {
            var account = Enter(level: 11, testGroup: testGroup);
            if (xianYuanCount > 0 || explored > 0)
            {
                lock (Server.Lock)
                {
                    account.Player.XianYuan.Count = account.Player.XianYuan.TotalCount = xianYuanCount;
                    if (explored > 0) account.Player.XianYuan.Items.Add(new XianYuanItem { Id = 1, MadeItems = explored });
                }
                Relogin();
            }
            Click("Main/ButtonShare");
            Frame();
            return account;
        }

        [Fact]
        public void ImmortalFateIsClaimedWhileTheDailyCountAllows()
        {
            var account = EnterXianYuan(testGroup: false);
            Click("XianYuan/ButtonXianYuan");
            // One claim raises the shown count to 1, and the button shows (1/5), one of five used.
            WaitFor(() => Text("XianYuan/TextXianYuan") == "1");
            Assert.Equal("(1/5)", Text("XianYuan/ButtonXianYuan/TextCount"));
            WaitFor(() => Shows("获得仙缘 + 1"));
            lock (Server.Lock) Assert.Equal(1, account.Player.XianYuan.Count);
        }

        [Fact]
        public void PastTheDailyCountNothingIsClaimed()
        {
            // With 5 already claimed, a further claim gives nothing, and the count stays 5 on both
            // client and server.
            var account = EnterXianYuan(testGroup: false, xianYuanCount: 5);
            Click("XianYuan/ButtonXianYuan");
            WaitFor(() => Shows("没有获得任何仙缘，每百年增加1次机缘"));
            // The extra frame gives any late update a chance to show before the unchanged text is
            // checked.
            Frame();
            Assert.Equal("5", Text("XianYuan/TextXianYuan"));
            lock (Server.Lock) Assert.Equal(5, account.Player.XianYuan.Count);
        }

        [Fact]
        public void ExploringALandRaisesItsCountWhenItsTaskEnds()
        {
            var account = EnterXianYuan();
            // The first click starts an explore task; a second click while it runs is refused with
            // a notice, and once the task clears the land shows 1/3.
            Click(Land + "/ButtonAction");
            WaitFor(() => Global.Player.XianYuan.ExploreTask != null);
            Click(Land + "/ButtonAction");
            WaitFor(() => Shows("当前正在探索福地"));
            WaitFor(() => Global.Player.XianYuan.ExploreTask == null);
            WaitFor(() => Text(Land + "/TextCount") == "1/3");
            lock (Server.Lock) Assert.Equal(1, account.Player.XianYuan.Items[0].MadeItems);
        }

        [Fact]
        public void SweepingALandOnceAndForAllItsTimes()
        {
            // Three fate and one explored land make sweeping possible, starting from 0/3 sweeps.
            EnterXianYuan(xianYuanCount: 3, explored: 1);
            Assert.Equal("0/3", Text(Land + "/TextSwapTime"));
            Click(Land + "/ButtonOnce");
            WaitFor(() => Global.Player.XianYuan.SweepTask != null);
            WaitFor(() => Text(Land + "/TextSwapTime") == "1/3", 15000);
            WaitFor(() => Global.Player.XianYuan.SweepTask == null);
            // After one sweep, ButtonAll queues the remaining two, so TotalTimes is 2 and the
            // count reaches 3/3; a further single sweep is then refused.
            Click(Land + "/ButtonAll");
            WaitFor(() => Global.Player.XianYuan.SweepTask?.TotalTimes == 2);
            WaitFor(() => Text(Land + "/TextSwapTime") == "3/3", 20000);
            Click(Land + "/ButtonOnce");
            WaitFor(() => Shows("扫荡次数已满"));
        }

        [Fact]
        public void AHeavensGiftIsClaimedAndLeavesTheList()
        {
            // A fresh account starts with one gift; claiming it adds 10 DaoXin and empties the
            // gift list on both client and server.
            var account = EnterXianYuan();
            Assert.Equal("(1)", Text("XianYuan/ButtonReward/Text"));
            Click("XianYuan/ButtonReward");
            WaitFor(() => Shows("Reward/ScrollViewVertical/Viewport/Content/RewardItem/TextName \"天道馈赠\""));
            Assert.Contains("道心*10", Text("Reward/ScrollViewVertical/Viewport/Content/RewardItem/TextBuff"));
            Click("Reward/ScrollViewVertical/Viewport/Content/RewardItem/ButtonAction");
            WaitFor(() => Global.Player.TianDaoGifts.Count == 0);
            WaitFor(() => Host.Screen.Find("Reward/ScrollViewVertical/Viewport/Content/RewardItem") == null);
            WaitFor(() => Shows("获得道心 + 10"));
            Assert.Equal(10, Global.Player.DaoXin.TotalRequestedCount);
            lock (Server.Lock) Assert.Empty(account.Player.TianDaoGifts);
        }
    }
}
