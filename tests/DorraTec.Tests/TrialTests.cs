/*
 * Exercises the practice screens end to end: random and named duels, meditation and insight, and
 * the ranking lists. Each test enters accounts on the in-process server through the harness and
 * may edit their server-side data under Server.Lock. It relogs so the client loads any edits,
 * clicks by screen path, and polls with WaitFor until client text, client player state or server
 * state reflect the action. Server data is only read or written while holding Server.Lock.
 */
using System.Linq;
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class TrialTests
    {
        /// <summary>
        /// Prefix for the ranking rows; an index such as [0] is appended to pick a row.
        /// </summary>
        private const string Rows = "Ranking/PanelContent/ScrollViewVertical/Content/RankingItem";

        /// <summary>
        /// A frame after each click lets the next panel appear before the code clicks into it.
        /// </summary>
        private static void OpenShiDao()
        {
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonShiDao");
            Frame();
        }

        [Fact]
        public void ARandomDuelIsFoughtRepliedAndRewarded()
        {
            // The rival enters first, so the later account, whose screens the client then drives,
            // has an opponent at the same level.
            var rival = Enter(level: 205);
            var account = Enter(level: 205);
            OpenShiDao();
            Click("ShiDao/PanelSuiJiShiDao/ButtonSuiJi");
            // The battle plays out before the rewards panel appears, which is why a larger wait
            // argument is passed.
            WaitFor(() => Host.Screen.Find("ShiDaoRewards") != null, 15000);
            Assert.Equal("战斗胜利", Text("ShiDaoRewards/Header/TextName"));
            Assert.Contains("道心", Text("ShiDaoRewards/ShiDaoRewards"));
            // The panel's score of 10 matches the server-side JiFen checked at the end, and 1/5
            // shows one random duel used.
            WaitFor(() => Text("ShiDao/PanelGuDingShiDao/TextTianDao") == "10");
            Assert.Equal("1/5", Text("ShiDao/PanelSuiJiShiDao/TextCount"));
            Assert.Contains(rival.Player.Name, Text("ShiDao/TextShiDaoLog"));
            Assert.Equal(1, Global.Player.DaoXin.TotalRequestedCount);
            lock (Server.Lock) Assert.Equal((1, 10), (account.Player.ShiDao.ShiDaoCount, account.Player.ShiDao.JiFen));
        }

        [Fact]
        public void AChallengeByNameFightsThatPlayerOrIsRefused()
        {
            // The level-150 account only gets the refusal notice; the level-210 account entered
            // afterwards is the one that challenges.
            Enter(level: 150);
            OpenShiDao();
            WaitFor(() => Shows("当前界面大道稀薄，禁止试道，妖界开启试道"));
            var rival = Enter(level: 230);
            Enter(level: 210);
            OpenShiDao();
            // A name that matches no player gets the no-opponent message instead of a battle.
            Type("ShiDao/InputFieldUserName", "无此道友");
            Click("ShiDao/ButtonTiaoZhang");
            WaitFor(() => Shows("暂无合适的对手可以比试，请道友稍后再来"));
            Type("ShiDao/InputFieldUserName", rival.Player.Name);
            Click("ShiDao/ButtonTiaoZhang");
            // The rival's name on the right-hand battle unit proves that the named player was the
            // one fought.
            WaitFor(() => Host.Screen.Show().Contains("BattleUnitRight/TextName \"" + rival.Player.Name));
            WaitFor(() => Host.Screen.Find("ShiDaoRewards") != null, 15000);
            Assert.Equal("战斗失败", Text("ShiDaoRewards/Header/TextName"));
            Assert.Equal(1, Global.Player.ShiDao.TiaoZhanCount);
        }

        [Fact]
        public void MeditationRunsAndInsightBuysExp()
        {
            // DunWuDian and a LunHui entry are seeded on the server, and Relogin makes the client
            // load them before the screen opens.
            var account = Enter(level: 20, testGroup: true);
            lock (Server.Lock)
            {
                account.Player.DunWuDian = 5;
                account.Player.LunHui.LunHuis.Add(1);
            }
            Relogin();
            Click("Main/ButtonPractice");
            Frame();
            Click("Practice/ButtonMiJing");
            // The button label switches between its start and stop texts, so waiting on the label
            // confirms each state change.
            WaitFor(() => Text("MiJing/ButtonBiGuan/Text") == "冥想");
            Click("MiJing/ButtonBiGuan");
            WaitFor(() => Text("MiJing/ButtonBiGuan/Text") == "中止");
            WaitFor(() => Text("MiJing/TextTime").Contains("00:00:01"));
            WaitFor(() => Shows("正在秘境中，不能获得任何修为！"));
            Click("MiJing/ButtonBiGuan");
            WaitFor(() => Text("MiJing/ButtonBiGuan/Text") == "冥想");
            // After stopping, the task keeps a recorded total of at least 1000.
            Assert.True(Global.Player.MiJingTask.TotalTimes >= 1000);

            // Spending 2 of the 5 seeded points must leave 3 and add at least 2400 exp over this
            // baseline.
            var exp = Global.Player.Exp.CurrentExp.ToDouble();
            Type("MiJing/InputValueDunWu", "2");
            Click("MiJing/ButtonGanWu");
            WaitFor(() => Text("MiJing/TextDunWu") == "3");
            WaitFor(() => Global.Player.Exp.CurrentExp.ToDouble() >= exp + 2400);
            Click("MiJing/ButtonMiXiu");
            WaitFor(() => Shows("秘修获得了"));
        }

        [Fact]
        public void EachRankingListsTheStoredPlayersInItsOrder()
        {
            // The account is given very high stats so that it ranks first in every list that is
            // toggled below.
            var account = Enter(level: 399, testGroup: true);
            lock (Server.Lock)
            {
                account.Player.ZhongZu.Id = 4;
                account.Player.JinDi.Items[0].TiaoZhanLevel = 5;
                account.Player.DaoHang.Count = 999999;
                account.Player.ShiDao.JiFen = 999999;
                account.Player.Restore();
            }
            Relogin();
            Click("Main/PanelBuffAddedInformation/ButtonRanking");
            WaitFor(() => Host.Screen.Find(Rows + "[0]") != null && Host.Screen.Find("Loading") == null);
            Assert.Equal("我的排名 1", Text("Ranking/MyRanking/TextRanking"));
            foreach (var toggle in new[] { "SameLevel", "DaoHang", "ShiDao", "ZhongZu", "JinDi", "SameArea" })
            {
                Click("Ranking/ButtonRanking" + toggle);
                WaitFor(() => Host.Screen.Find("Loading") == null);
                // Strips decoration from the name: for "x·<color=red>Name</color>" the text after
                // the last '·' is "<color=red>Name</color>", removing the closing tag gives
                // "<color=red>Name", and the text after the last '>' is "Name".
                Assert.Equal(account.Player.Name, Text(Rows + "[0]/TextName").Split('·').Last().Replace("</color>", "").Split('>').Last());
                Assert.Equal("我的排名 1", Text("Ranking/MyRanking/TextRanking"));
            }
            // The last toggle was SameArea, so its row count must equal the number of server
            // accounts whose GetLocation returns 4.
            lock (Server.Lock) Assert.Equal(Server.Accounts.Count(a => a.Player.GetLocation() == 4), Host.Screen.Find(Rows + "[0]").transform.parent.Cast<UnityEngine.Transform>().Count());
        }
    }
}
