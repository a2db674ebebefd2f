/*
 * Covers the JieMian realm screen, ZhongZu races and JinDi forbidden lands. EnterWithRace sets the
 * race on the server's player and calls Restore so the derived state follows the race, then logs
 * in again so the client loads it. Screens that fetch data show a Loading object, so the tests
 * wait for it to go before reading their texts. Several tests check both the client's
 * Global.Player and the server's account under Server.Lock.
 */
using Xunit;
using DorraTec.Client;
using DorraTec.Data;
using static DorraTec.Tests.Harness;

namespace DorraTec.Tests
{
    public class RealmTests
    {
        private const string Land = "JinDi/PanelContent/ScrollViewVertical/Viewport/Content/JinDiItem";
        private const string Races = "ZhongZu/PanelContent/ScrollViewVertical/Viewport/Content/ZhongZuItem";

        private static GameServer.Account EnterWithRace(int level, int race)
        {
            var account = Enter(level: level, testGroup: true);
            lock (Server.Lock)
            {
                account.Player.ZhongZu.Id = race;
                account.Player.Restore();
            }
            Relogin();
            return account;
        }

        [Fact]
        public void TheRealmGivesDaoSeedsAndBreaksThroughAtItsLastLevel()
        {
            Enter(level: 100);
            var account = Enter(level: 100, testGroup: true);
            Click("Main/ButtonJieMian");
            WaitFor(() => Host.Screen.Find("Loading") == null && Host.Screen.Find("JieMian/ScrollViewVertical/Viewport/Content/JieMianItem[1]") != null);
            Assert.Contains("此界目前拥有修真者", Text("JieMian/ScrollViewVertical/Viewport/Content/JieMianItem[0]/TextBuff"));
            Assert.Contains("灵界", Text("JieMian/ScrollViewVertical/Viewport/Content/JieMianItem[1]/TextName"));
            Click("JieMian/ButtonDaoZhong");
            // One DaoZhong request lifts the realm buffer above 0% and adds 10% to the main
            // screen's total buff.
            WaitFor(() => Global.Player.DaoZhong.Count == 1);
            WaitFor(() => Text("JieMian/TextBuffer/TextBuffer") != "<color=#00FF00>0%</color>");
            Assert.Contains("10%", Text("Main/PanelBuffAddedInformation/TextTotalBuff"));
            Click("JieMian/PanelDaDao/ButtonPoJie");
            // Breaking through at level 100 is refused while dao 1 is not full, and the server's
            // PoJie stays 0. Seeding DaoXinItem 1 at MadeItems 2 and logging in again lets the
            // next attempt succeed.
            WaitFor(() => Shows("五行道尚未圆满"));
            lock (Server.Lock)
            {
                Assert.Equal(0, account.Player.PoJie);
                account.Player.DaoXin.DaoXinItems.Add(new DaoXinItem { Id = 1, MadeItems = 2 });
            }
            Relogin();
            Click("Main/ButtonJieMian");
            WaitFor(() => Host.Screen.Find("Loading") == null);
            Click("JieMian/PanelDaDao/ButtonPoJie");
            WaitFor(() => Host.Screen.Find("JieMian/TextPoJie") != null);
            // After success the break-through button is replaced by TextPoJie, and the server's
            // PoJie is 1.
            Assert.Null(Host.Screen.Find("JieMian/PanelDaDao/ButtonPoJie"));
            lock (Server.Lock) Assert.Equal(1, account.Player.PoJie);
        }

        [Fact]
        public void BreakingThroughNeedsTheLastLevel()
        {
            // Level 95 is below the level the break-through needs, so this refusal comes from the
            // level check and not from the dao.
            Enter(level: 95, testGroup: true);
            Click("Main/ButtonJieMian");
            WaitFor(() => Host.Screen.Find("Loading") == null);
            Click("JieMian/PanelDaDao/ButtonPoJie");
            WaitFor(() => Shows("境界还未圆满"));
        }

        [Fact]
        public void ARaceIsChosenAndItsLeaderChallenged()
        {
            // The level-320 player already belongs to race 2, so the race has a member to show as
            // leader and to be challenged.
            var leader = Enter(level: 320);
            lock (Server.Lock) leader.Player.ZhongZu.Id = 2;
            var account = Enter(level: 310, testGroup: true);
            Click("Main/ButtonJieMian");
            WaitFor(() => Host.Screen.Find("Loading") == null);
            Click("JieMian/TextBuffer/ButtonZhongZu");
            WaitFor(() => Host.Screen.Find("Loading") == null);
            Assert.Contains("妖族", Text(Races + "[1]/PanelTwoTextAndButton/TextName"));
            // Races[1] is the race with Id 2, as the client and server ids checked after the
            // dialog show.
            Click(Races + "[1]/PanelTwoTextAndButton/ButtonAction");
            Frame();
            Assert.Contains("是否选择成为", Text("Dialog/Text"));
            Click("Dialog/ButtonYes");
            WaitFor(() => Shows("恭喜道友顺利转生成为"));
            // Choosing a race also sets ChangedCount to 1.
            Assert.Equal((2, 1), (Global.Player.ZhongZu.Id, Global.Player.ZhongZu.ChangedCount));
            lock (Server.Lock) Assert.Equal(2, account.Player.ZhongZu.Id);
            Click("Dialog/ButtonOK");
            // The race screen is left and reopened so that its leader panel loads again.
            Click("ZhongZu/ButtonReturn");
            Click("JieMian/TextBuffer/ButtonZhongZu");
            WaitFor(() => Host.Screen.Find("Loading") == null);
            Assert.Contains(leader.Player.Name, Text("ZhongZu/PanelOptions/PanelZuZhang/TextZuZhang"));
            Click("ZhongZu/PanelOptions/PanelZuZhang/ButtonTiaoZhan");
            WaitFor(() => Host.Screen.Find("BattleRecord") != null);
            Assert.Contains(leader.Player.Name, Text("BattleRecord/ScrollViewDefender/Viewport/Content/BattleUnitRight/TextName"));
            // Challenging the leader opens a battle record with the leader as defender and counts
            // one TiaoZhan.
            Assert.Equal(1, Global.Player.ZhongZu.TiaoZhanCount);
        }

        [Fact]
        public void GuardingAForbiddenLandRaisesTheReputation()
        {
            var account = EnterWithRace(level: 310, race: 3);
            Click("Main/ButtonPractice");
            Click("Practice/ButtonMiJing");
            Frame();
            Click("MiJing/ButtonJinDi");
            Frame();
            Click("JinDi/ButtonAction (1)");
            Frame();
            long before;
            // The server's reputation with race 2 is read before guarding, so the gain can be
            // checked as exactly 30.
            lock (Server.Lock) before = account.Player.ShengWang.Items.Find(s => s.ZhongZu == 2).ShengWang;
            Click("JinDi/ButtonShouHu");
            // As with the other tasks, the first click starts ShouHuTask and a click during it
            // only gets a message. The 25-second wait below covers the task's run time.
            WaitFor(() => Global.Player.JinDi.ShouHuTask != null);
            Click("JinDi/ButtonShouHu");
            WaitFor(() => Shows("正在守护禁地"));
            WaitFor(() => Shows("声望"), 25000);
            WaitFor(() => Global.Player.JinDi.ShouHuTask == null);
            Assert.Equal(before + 30, Global.Player.ShengWang.Items.Find(s => s.ZhongZu == 2).ShengWang);
            // ShouHuTimes is 0 after one guard, and a further attempt is refused for the day.
            Assert.Equal(0, Global.Player.JinDi.ShouHuTimes);
            Click("JinDi/ButtonShouHu");
            WaitFor(() => Shows("今日已守护禁地，请明日再进行尝试"));
        }

        [Fact]
        public void ALayerWonInABattleRaisesTheLandAndTheReplayEndsInTheResult()
        {
            var account = EnterWithRace(level: 450, race: 1);
            Click("Main/ButtonPractice");
            Click("Practice/ButtonMiJing");
            Frame();
            Click("MiJing/ButtonJinDi");
            Frame();
            // The counter reads layers out of 10. A won battle takes it from 0/10 to 1/10 and sets
            // the server's TiaoZhanLevel for land 1 to 1.
            Assert.Equal("0/10", Text(Land + "/TextCount"));
            Click(Land + "/ButtonBoss");
            WaitFor(() => Host.Screen.Find("BattleRecord") != null);
            Assert.Equal("人族·" + account.Player.Name, Text("BattleRecord/ScrollViewAttacker/Viewport/Content/BattleUnitLeft/TextName"));
            Assert.Equal("45000/45000", Text("BattleRecord/ScrollViewAttacker/Viewport/Content/BattleUnitLeft/PanelHP/ImageBg/TextPH"));
            Assert.Equal("人族·人族禁地", Text("BattleRecord/ScrollViewDefender/Viewport/Content/BattleUnitRight/TextName"));
            // Closing the record during the replay is refused. The replay then runs on to the
            // reward panel, where the defender's HP reads 0/30100.
            Click("BattleRecord/PanelLower/ButtonClose");
            WaitFor(() => Shows("战斗尚未结束，不能逃离战斗，请继续战斗"));
            WaitFor(() => Host.Screen.Find("ShiDaoRewards") != null);
            Assert.Equal("0/30100", Text("BattleRecord/ScrollViewDefender/Viewport/Content/BattleUnitRight/PanelHP/ImageBg/TextPH"));
            Assert.Equal("战斗胜利", Text("ShiDaoRewards/Header/TextName"));
            Assert.Contains("进入禁地下一层", Text("ShiDaoRewards/ShiDaoRewards"));
            Assert.Equal("1/10", Text(Land + "/TextCount"));
            // Confirming the rewards closes the panel.
            Click("ShiDaoRewards/ButtonYes");
            Frame();
            Assert.Null(Host.Screen.Find("ShiDaoRewards"));
            lock (Server.Lock) Assert.Equal(1, account.Player.JinDi.Items.Find(j => j.Id == 1).TiaoZhanLevel);
        }
    }
}
