// Stand-in for the game's server, in memory, for running and testing the client: one connection's
// requests and the replies that the client's handlers read.
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using DorraTec.Crypto;
using DorraTec.Data;
using DorraTec.Network;

namespace GameServer
{
    /// <summary>
    /// One client connection: requests are decrypted and read with the client's own
    /// MessageHandler and models, and each gets the reply that the client's handler reads.
    /// </summary>
    public class Session : MessageHandler
    {
        private readonly Server server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private Account account;
        private Timer practiceTimer;

        private Player Player => account.Player;

        public Session(Server server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            AddEncryptor(new XorEncryptor(4));
            AddEncryptor(new ShiftBytesEncryptor(20, 1));
            InitializeHandlers();
        }

        public void Run()
        {
            try
            {
                NetworkWrapper.ReadMessages(stream, data => HandleMessage(data, null));
            }
            catch (Exception)
            {
            }
            Close();
        }

        public void Close()
        {
            lock (server.Lock)
            {
                practiceTimer?.Dispose();
                practiceTimer = null;
                LogOut();
            }
            client.Close();
            server.Closed(this);
        }

        /// <summary>The account this connection holds is logged out from now on.</summary>
        private void LogOut()
        {
            if (account != null && account.Session == this)
            {
                account.Session = null;
                account.LoggedOutAt = Server.Now;
            }
        }

        protected override void InitializeHandlersCore()
        {
            ModelTypes.Add(RequestType.Authenticate, typeof(AuthenticateRequestModel));
            ModelTypes.Add(RequestType.Register, typeof(RegisterRequestModel));
            ModelTypes.Add(RequestType.ResetPassword, typeof(ResetPasswordRequestModel));
            ModelTypes.Add(RequestType.ChangeDaoHao, typeof(ChangeDaoHaoRequestModel));
            ModelTypes.Add(RequestType.GetGift, typeof(GetGiftRequestModel));
            ModelTypes.Add(RequestType.ShiDaoTiaoZhan, typeof(TiaoZhanRequestModel));
        }

        protected override void HandleMessageCore(short type, byte[] bytes, object obj)
        {
            var model = (DataModel)Activator.CreateInstance(ModelTypes.TryGetValue(type, out var modelType) ? modelType : typeof(CommonRequestModel));
            model.FromBytes(bytes);
            lock (server.Lock)
            {
                if (type == RequestType.Authenticate) Authenticate((AuthenticateRequestModel)model);
                else if (type == RequestType.Register) Register((RegisterRequestModel)model);
                else if (account != null) Handle(type, model);
            }
        }

        private void Send(DataModel model)
        {
            try
            {
                NetworkWrapper.WriteMessage(stream, Encrypt(model.ToBytes()));
            }
            catch (Exception)
            {
            }
        }

        private void Reply(short type, int? id = null, int? value32 = null, long? value64 = null)
        {
            Send(new CommonResponseModel(type) { Id = id, ValueInt32 = value32, ValueInt64 = value64 });
        }

        private static TaskObject NewTask(int id, int totalTimes = 0)
        {
            return new TaskObject { Id = id, TotalTimes = totalTimes, StartTime = Server.Now };
        }

        /// <summary>A task's status: its id (0 for none), times and start.</summary>
        private void ReplyTask(short type, TaskObject task)
        {
            Reply(type, task?.Id ?? 0, task?.TotalTimes, task?.StartTime);
        }

        private void Register(RegisterRequestModel request)
        {
            if (server.Accounts.Any(a => a.Username == request.UserName))
            {
                Reply(ResponseType.Register, (int)RegisterResult.UserExists);
                return;
            }
            if (server.Accounts.Any(a => a.Player.Name == request.Name))
            {
                Reply(ResponseType.Register, (int)RegisterResult.PlayerNameExists);
                return;
            }
            server.Accounts.Add(new Account { Username = request.UserName, Password = request.Password, Player = NewPlayer(request.Name, request.Gender) });
            Reply(ResponseType.Register, (int)RegisterResult.Succeeded);
        }

        /// <summary>A new player with what a real server would have granted it by then.</summary>
        private Player NewPlayer(string name, int gender)
        {
            var player = new Player(name, gender) { Level = server.Options.StartLevel, IsTestGroup = server.Options.TestGroup, CreatedTimestamp = Server.Now };
            player.Exp.Level = player.Level;
            player.JinDi.ShouHuTask = null;
            player.LogEvents.Add(new double[] { player.Age, 0 });
            player.JinDi.ShouHuTimes = 1;
            player.JinDi.Items.AddRange(GameData.Instance.JinDis.Select(j => new JinDiItem { Id = j.Id, ZhongZuId = j.ZhongZu }));
            player.ChengHao.ChengHaos.Add(new[] { player.GetLocation(), GameData.Instance.ChengHaos[0].Id });
            player.TianDaoGifts.Add(new TianDaoGift { Ident = Guid.NewGuid().ToString(), Title = "天道馈赠", ResourceType = (int)ResourceType.DaoXin, Count = 10, Message = "天道赐予道友道心", Timestamp = Server.Now });
            player.Restore();
            return player;
        }

        private void Authenticate(AuthenticateRequestModel request)
        {
            var found = server.Accounts.Find(a => a.Username == request.UserName && a.Password == request.Password);
            if (found == null)
            {
                Send(new AuthenticateResponseModel(AuthenticateResult.Failed));
                return;
            }
            if (account != found) LogOut();
            if (found.Session != null && found.Session != this) found.Session.Close();
            account = found;
            account.Session = this;
            Send(new AuthenticateResponseModel(AuthenticateResult.Succeeded, server.Options.Version));
            Number offlineGain = Number.Zero;
            long away = account.LoggedOutAt == 0 ? 0 : Server.Now - account.LoggedOutAt;
            account.LoggedOutAt = 0;
            if (away > 0)
            {
                offlineGain = Player.Exp.Speed * (double)(away / Player.ExpInterval);
                Player.Exp.CurrentExp += offlineGain;
            }
            SendPlayerInfo();
            if (offlineGain > Number.Zero) Send(new ExpResponseModel(Player.Exp.CurrentExp, offlineGain, (long)Player.Age, true, true, "离线修炼"));
            SendLogEvents();
            if (Player.JinDi.ShouHuTask == null) Reply(ResponseType.ShouHuJinDiStatus, 0);
            if (away > 0)
            {
                var reward = new OfflineRewardResponseModel { Time = away };
                reward.Records.Add(new ResourceRecord { ResourceType = ResourceType.Exp, Number = new NumberRecord(offlineGain) });
                Send(reward);
            }
            Send(new MessageResponseModel("欢迎道友" + Player.Name + "重返" + GameData.Instance.Locations[Player.GetLocation() - 1].Name));
            practiceTimer?.Dispose();
            practiceTimer = new Timer(_ => Practice(), null, Player.ExpInterval, Player.ExpInterval);
        }

        private void SendPlayerInfo()
        {
            Send(new PlayerInfoResponseModel(Server.ToJson(Player)));
        }

        private void SendLogEvents()
        {
            var model = new LogEventsResponseModel();
            model.LogEvents.AddRange(Player.LogEvents.Select(e => new LogEventRecord { Age = e[0], Level = (int)e[1] }));
            Send(model);
        }

        /// <summary>One practice tick: the player gains its exp speed and ages one interval.</summary>
        private void Practice()
        {
            lock (server.Lock)
            {
                if (practiceTimer == null) return;
                Player.Age += Player.ExpInterval;
                var gain = Player.MiJingTask.StartTime != 0 ? Number.Zero : Player.Exp.Speed;
                Player.Exp.CurrentExp += gain;
                Send(new ExpResponseModel(Player.Exp.CurrentExp, gain, (long)Player.Age, true, true, "修炼"));
            }
        }

        /// <summary>The exp that practice gives in the minutes given.</summary>
        private Number PracticeMinutes(int minutes)
        {
            return Player.Exp.Speed * (minutes * 60000.0 / Player.ExpInterval);
        }

        private void SendExp(Number delta, bool gained, string reason)
        {
            Send(new ExpResponseModel(Player.Exp.CurrentExp, delta, 0, gained, false, reason));
        }

        private void Handle(short type, DataModel model)
        {
            var request = model as CommonRequestModel;
            if (type >= RequestType.LianDan && type <= RequestType.ZhuanSheng)
            {
                MakeFeatureItem(type, request.Id.Value);
                return;
            }
            switch (type)
            {
                case RequestType.ViewAd:
                    Player.DaoXin.RequestedCount += 1;
                    Player.DaoXin.TotalRequestedCount += 1;
                    Player.DaoXin.Restore();
                    Reply(ResponseType.AdRequest, null, 1, 1);
                    break;
                case RequestType.WuDao:
                    ReplyTask(ResponseType.WuDaoStatus, Player.DaoXin.LearnTask = NewTask(request.Id.Value));
                    break;
                case RequestType.UpdateWuDao:
                    UpdateWuDao();
                    break;
                case RequestType.RongHeTianDao:
                    ReplyTask(ResponseType.RongHeTianDaoStatus, Player.DaoXin.RongHeTask = NewTask(request.Id.Value));
                    break;
                case RequestType.UpdateRongHeTianDao:
                    UpdateRongHeTianDao();
                    break;
                case RequestType.DaoHangWuDao:
                    ReplyTask(ResponseType.DaoHangStatus, Player.DaoHang.WuDaoTask = NewTask(request.Id.Value, request.Count.Value));
                    break;
                case RequestType.DaoHangWuDaoStatus:
                    UpdateDaoHang();
                    break;
                case RequestType.JiHuoDaoGuo:
                    var fruit = Player.DaoGuo.Items.Find(d => d.Id == request.Id.Value);
                    if (!fruit.IsActive && Player.DaoGuo.ActiveDaoGuoCount >= GameData.Instance.Locations[Player.GetLocation() - 1].ActiveDaoGuoCount)
                    {
                        Reply(ResponseType.JiHuoDaoGuoStatus, fruit.Id, 0, 2);
                        break;
                    }
                    fruit.IsActive = !fruit.IsActive;
                    Player.DaoGuo.Restore();
                    Reply(ResponseType.JiHuoDaoGuoStatus, fruit.Id, fruit.IsActive ? 1 : 0);
                    break;
                case RequestType.SellDaoGuo:
                    var sold = Player.DaoGuo.Items.Find(d => d.Id == request.Id.Value);
                    Player.DaoGuo.Items.Remove(sold);
                    Player.DaoGuo.Restore();
                    Player.DunWuDian += GameData.Instance.DaoGuos.Find(d => d.Id == sold.Quality).UpgradeDunWuConsume * sold.Level / 2;
                    Reply(ResponseType.TunShiDaoGuo, null, sold.Id);
                    Reply(ResponseType.DunWuDian, null, Player.DunWuDian);
                    break;
                case RequestType.UpgradeDaoGuo:
                    var upgraded = Player.DaoGuo.Items.Find(d => d.Id == request.Id.Value);
                    var consume = GameData.Instance.DaoGuos.Find(d => d.Id == upgraded.Quality).UpgradeDunWuConsume;
                    if (Player.DunWuDian < consume)
                    {
                        Send(new DaoGuoUpgradeResponseModel(upgraded.Id, upgraded.Level, consume, DaoGuoUpgradeResult.DunWuDianNotEnough));
                        break;
                    }
                    upgraded.Level += 1;
                    Player.DunWuDian -= consume;
                    Send(new DaoGuoUpgradeResponseModel(upgraded.Id, upgraded.Level, consume, DaoGuoUpgradeResult.Successded));
                    Reply(ResponseType.DunWuDian, null, Player.DunWuDian);
                    break;
                case RequestType.GetXianYuan:
                    Player.XianYuan.Count += 1;
                    Player.XianYuan.TotalCount += 1;
                    Player.XianYuan.Restore();
                    Reply(ResponseType.XianYuan, null, 1, 1);
                    break;
                case RequestType.ExploreFuDi:
                    ReplyTask(ResponseType.ExploreFudi, Player.XianYuan.ExploreTask = NewTask(request.Id.Value));
                    break;
                case RequestType.FudiStatus:
                    UpdateExplore();
                    break;
                case RequestType.SweepFudi:
                    ReplyTask(ResponseType.SweepFudiStatus, Player.XianYuan.SweepTask = NewTask(request.Id.Value, request.Count.Value));
                    break;
                case RequestType.SweepFudiStatus:
                    UpdateSweep();
                    break;
                case RequestType.RetreiveGift:
                    SendGifts();
                    break;
                case RequestType.GetGift:
                    GetGift(((GetGiftRequestModel)model).Id);
                    break;
                case RequestType.PoJie:
                    Player.PoJie = Player.GetLocation();
                    Reply(ResponseType.PoJie, null, Player.PoJie);
                    break;
                case RequestType.PoJieStatus:
                    Reply(ResponseType.PoJie, null, Player.PoJie);
                    break;
                case RequestType.DaoZhongStatus:
                    Reply(ResponseType.DaoZhongStatus, null, DaoZhongs());
                    break;
                case RequestType.GetDaoZhong:
                    if (Player.DaoZhong.Count < DaoZhongs()) Player.DaoZhong.Count += 1;
                    Player.DaoZhong.Id = Player.GetLocation();
                    Player.RestoreExp();
                    Reply(ResponseType.GetDaoZhong, null, Player.DaoZhong.Count);
                    break;
                case RequestType.LocationPopulations:
                    var populations = new LocationPopulationResponseModel();
                    foreach (var location in GameData.Instance.Locations) populations.Populations[location.Id] = server.Accounts.Count(a => a.Player.GetLocation() == location.Id);
                    Send(populations);
                    break;
                case RequestType.LocationZhongZuStatus:
                    SendZhongZuStatus();
                    break;
                case RequestType.ChangeZhongZu:
                    Player.ZhongZu.Id = request.Id.Value;
                    Player.ZhongZu.ChangedCount += 1;
                    Player.Restore();
                    Reply(ResponseType.ChangeZhongZu, Player.ZhongZu.Id, Player.ZhongZu.ChangedCount);
                    SendPlayerInfo();
                    SendZhongZuStatus();
                    break;
                case RequestType.TiaoZhanZuZhang:
                    var leader = ZuZhang(Player.ZhongZu.Id);
                    Player.ZhongZu.RequestTiaoZhanTimestamp = Server.Now;
                    if (leader == null || leader == Player) Send(new BattleResponseModel { BattleType = BattleResultType.None });
                    else
                    {
                        Player.ZhongZu.TiaoZhanCount += 1;
                        var challenge = Fight(BattleResultType.TiaoZhanZuZhang, leader.Name, leader.Level, leader.ZhongZu.Id);
                        if (challenge.IsScuessful) server.ZuZhangs[Player.ZhongZu.Id] = Player;
                        Send(challenge);
                    }
                    break;
                case RequestType.ShouHuJinDi:
                    ReplyTask(ResponseType.ShouHuJinDiStatus, Player.JinDi.ShouHuTask = NewTask(request.Id.Value, Player.JinDi.ShouHuTimes));
                    break;
                case RequestType.GetShouHuJinDiStatus:
                    UpdateShouHu();
                    break;
                case RequestType.TiaoZhanJinDi:
                    var land = Player.JinDi.Items.Find(j => j.Id == request.Id.Value);
                    var battle = Fight(BattleResultType.TiaoZhanJinDi, GameData.Instance.JinDis.Find(j => j.Id == land.Id).Name, 301 + land.TiaoZhanLevel, land.ZhongZuId);
                    if (battle.IsScuessful)
                    {
                        land.TiaoZhanLevel += 1;
                        Player.RestoreJinDi();
                        Reply(ResponseType.TiaoZhanJinDi, land.Id, land.TiaoZhanLevel);
                    }
                    Send(battle);
                    break;
                case RequestType.BiShi:
                    BiShi();
                    break;
                case RequestType.ShiDaoTiaoZhan:
                    var named = server.Accounts.Find(a => a.Player.Name == ((TiaoZhanRequestModel)model).PlayName && a.Player != Player)?.Player;
                    if (named == null) Send(new BattleResponseModel { BattleType = BattleResultType.None });
                    else
                    {
                        Player.ShiDao.TiaoZhanCount += 1;
                        Send(Fight(BattleResultType.TiaoZhanNormal, named.Name, named.Level, named.ZhongZu.Id));
                    }
                    break;
                case RequestType.StartMiJing:
                    Player.MiJingTask.StartTime = Server.Now;
                    Reply(ResponseType.MiJingStatus, null, Player.MiJingTask.TotalTimes, Player.MiJingTask.StartTime);
                    break;
                case RequestType.StopMiJing:
                    Player.MiJingTask.TotalTimes += (int)(Server.Now - Player.MiJingTask.StartTime);
                    Player.MiJingTask.StartTime = 0;
                    Reply(ResponseType.MiJingStatus, null, Player.MiJingTask.TotalTimes, 0);
                    break;
                case RequestType.GetMiJingStatus:
                    Reply(ResponseType.MiJingStatus, null, Player.MiJingTask.TotalTimes, Player.MiJingTask.StartTime);
                    break;
                case RequestType.GanWu:
                    if (Player.DunWuDian < request.Count.Value) break;
                    Player.DunWuDian -= request.Count.Value;
                    var insight = PracticeMinutes(request.Count.Value);
                    Player.Exp.CurrentExp += insight;
                    Reply(ResponseType.DunWuDian, null, Player.DunWuDian);
                    SendExp(insight, true, "感悟");
                    break;
                case RequestType.AutoPractice:
                    var practice = Player.Exp.Speed * request.Id.Value;
                    Player.Exp.CurrentExp += practice;
                    SendExp(practice, true, "秘修");
                    break;
                case RequestType.Ranking:
                    Ranking((RankType)request.Id.Value);
                    break;
                case RequestType.ResetPassword:
                    var reset = (ResetPasswordRequestModel)model;
                    var user = server.Accounts.Find(a => a.Username == reset.Username);
                    var result = user == null ? ResetPasswordResult.UserNoExists : user.Password != reset.OldPassword ? ResetPasswordResult.Failed
                        : reset.NewPassword == reset.OldPassword ? ResetPasswordResult.DuplicatePassword : ResetPasswordResult.Succeeded;
                    if (result == ResetPasswordResult.Succeeded) user.Password = reset.NewPassword;
                    Reply(ResponseType.ResetPassword, (int)result);
                    break;
                case RequestType.ChangeDaoHao:
                    var newName = ((ChangeDaoHaoRequestModel)model).NewDaoHao;
                    if (server.Accounts.Any(a => a.Player.Name == newName)) Reply(ResponseType.ChangeDaoHao, (int)ChangeDaoHaoResult.PlayerNameExists);
                    else
                    {
                        Player.Name = newName;
                        Player.LunHui.UsedLunHuiCount += 1;
                        Reply(ResponseType.ChangeDaoHao, (int)ChangeDaoHaoResult.Successded);
                    }
                    break;
                case RequestType.ActiveChengHao:
                    Player.ChengHao.ActiveId = request.Id.Value;
                    Player.ChengHao.ActiveLocation = request.Count.Value;
                    Player.RestoreExp();
                    Reply(ResponseType.ChengHaoChanged, request.Id, request.Count);
                    break;
                case RequestType.LunHui:
                    if (Player.Level < GameData.Instance.LunHuis.Find(l => l.Id == request.Id.Value).RequiredLevel)
                    {
                        Reply(ResponseType.LunHui, (int)LunHuiResult.Failed);
                        break;
                    }
                    Player.LunHui.LunHuis.Add(request.Id.Value);
                    Player.Level = Player.Exp.Level = 1;
                    Player.Exp.CurrentExp = new Number();
                    Player.DunWuDian = 0;
                    Player.Restore();
                    Reply(ResponseType.LunHui, (int)LunHuiResult.Successded);
                    SendPlayerInfo();
                    break;
                case RequestType.ActiveTianFu:
                    Player.TianFu.ActiveId = request.Id.Value;
                    Player.TianFu.LastActiveTimestamp = Server.Now;
                    Reply(ResponseType.ActiveTianFu, request.Id, null, Player.TianFu.LastActiveTimestamp);
                    break;
                case RequestType.UpgradeTianFu:
                    var talent = Player.TianFu.Items.Find(t => t.Id == request.Id.Value);
                    talent.Level += 1;
                    Player.TianFu.UsedTianFuDian += 1;
                    Player.TianFu.Restore();
                    Reply(ResponseType.UpgradeTianFu, talent.Id, talent.Level);
                    Reply(ResponseType.TianFuDianChanged, null, Player.TianFu.UsedTianFuDian);
                    break;
                case RequestType.UpgradePlayer:
                    Upgrade();
                    break;
                case RequestType.AddExp:
                    Player.Exp.CurrentExp += request.Id.Value;
                    SendExp(new Number(request.Id.Value), true, "天降");
                    break;
                case RequestType.AddLevel:
                    Player.Level = Player.Exp.Level = request.Id.Value;
                    Player.Exp.CurrentExp = new Number(1, request.Count.Value, 0);
                    Player.RestoreExp();
                    Send(new PlayerUpgradeResponseModel { Result = CharactorUpgradeResult.Succeeded, Level = Player.Level });
                    SendExp(Player.Exp.CurrentExp, true, "天降");
                    break;
            }
        }

        /// <summary>Raises a feature's item by one; the cost is the item's exp for its count before.</summary>
        private void MakeFeatureItem(short type, int id)
        {
            var featureType = (FeatureType)(type - RequestType.LianDan + 1);
            var feature = Helper.GetBaseFeatures(Player, featureType);
            var data = Helper.GetBuffFeatures(featureType).Find(d => d.Id == id);
            var cost = data.UpgradeExp[feature.MadeItems.Get(id)?.Value ?? 0].Clone();
            feature.Make(id);
            Player.RestoreFeature(feature);
            Player.Exp.CurrentExp -= cost;
            Reply((short)(type + 3), id, feature.MadeItems.Get(id).Value);
            SendExp(cost, false, data.Name);
        }

        /// <summary>How long a task of the data's hours takes; the test group runs an hour in a second.</summary>
        private long Duration(double milliseconds)
        {
            return (long)(Player.IsTestGroup ? milliseconds / 3600 : milliseconds);
        }

        private void UpdateWuDao()
        {
            var task = Player.DaoXin.LearnTask;
            if (task != null && Server.Now - task.StartTime >= Duration(GameData.Instance.DaoXins.Find(d => d.Id == task.Id).CostHours * 3600 * 1000))
            {
                var item = Player.DaoXin.DaoXinItems.Find(d => d.Id == task.Id);
                if (item == null) Player.DaoXin.DaoXinItems.Add(item = new DaoXinItem { Id = task.Id });
                item.MadeItems += 1;
                Player.DaoXin.Restore();
                if (item.IsFull && Player.DaoHang.Items.Find(d => d.Id == item.Id) == null) Player.DaoHang.Items.Add(new DaoHangItem { Id = item.Id });
                Player.DaoXin.LearnTask = task = null;
                Reply(ResponseType.WuDaoUpdate, item.Id, item.MadeItems);
            }
            ReplyTask(ResponseType.WuDaoStatus, task);
        }

        private void UpdateRongHeTianDao()
        {
            var task = Player.DaoXin.RongHeTask;
            if (task != null && Server.Now - task.StartTime >= Duration(GameData.Instance.DaoXins.Find(d => d.Id == task.Id).MixTianDaoTime * 1000))
            {
                var item = Player.DaoXin.DaoXinItems.Find(d => d.Id == task.Id);
                item.RongHeTimes += 1;
                var fruit = new DaoGuoItem { Id = Player.DaoGuo.Items.Select(d => d.Id).DefaultIfEmpty(0).Max() + 1, Quality = 1, Level = 1 };
                fruit.Type = (task.Id - 1) * 9 + Player.DaoGuo.Items.Count % GameData.Instance.DaoXins.Find(d => d.Id == task.Id).SubItems.Count + 1;
                fruit.AttributeTypes.Add(fruit.Type % GameData.Instance.ShuXingTypes.Count + 1);
                Player.DaoGuo.Items.Add(fruit);
                Player.DaoGuo.Restore();
                Player.DaoXin.RongHeTask = task = null;
                Reply(ResponseType.RongHeTianDaoUpdate, item.Id, item.RongHeTimes);
                Send(new DaoGuoResponseModel(Server.ToJson(fruit)) { RongHeDaoGuoResult = RongHeDaoGuoResult.Successded });
            }
            ReplyTask(ResponseType.RongHeTianDaoStatus, task);
        }

        /// <summary>Meditation on a dao path: each session gains the data's least dao path for its turn.</summary>
        private void UpdateDaoHang()
        {
            var task = Player.DaoHang.WuDaoTask;
            var data = task == null ? null : GameData.Instance.DaoHangs.Find(d => d.Id == task.Id);
            if (task != null && Server.Now - task.StartTime >= data.CostSecond * 1000 * Player.JinDi.GetTimeRatio() * task.TotalTimes)
            {
                var item = Player.DaoHang.Items.Find(d => d.Id == task.Id);
                int gain = data.MinGain * task.TotalTimes * Math.Max(100 - data.GainDecreasePercentage * item.Turns, data.MinGainPercentage) / 100;
                Player.DaoHang.Count += gain;
                item.Count += task.TotalTimes;
                item.Turns += 1;
                Player.DaoHang.WuDaoTask = task = null;
                Reply(ResponseType.DaoHangValue, null, gain, Player.DaoHang.Count);
                Reply(ResponseType.DaoHangItemStatus, item.Id, item.Count, item.Turns);
            }
            ReplyTask(ResponseType.DaoHangStatus, task);
        }

        private void UpdateExplore()
        {
            var task = Player.XianYuan.ExploreTask;
            if (task == null) return;
            if (Server.Now - task.StartTime < Duration(GameData.Instance.XianYuans.Find(d => d.Id == task.Id).ExploreHours * 3600 * 1000))
            {
                ReplyTask(ResponseType.ExploreFudi, task);
                return;
            }
            var item = Player.XianYuan.Items.Find(d => d.Id == task.Id);
            if (item == null) Player.XianYuan.Items.Add(item = new XianYuanItem { Id = task.Id });
            item.MadeItems += 1;
            item.Restore();
            Player.XianYuan.ExploreTask = null;
            Reply(ResponseType.ExploreFudi, task.Id, 1, item.MadeItems);
        }

        private void UpdateSweep()
        {
            var task = Player.XianYuan.SweepTask;
            var data = task == null ? null : GameData.Instance.XianYuans.Find(d => d.Id == task.Id);
            if (task != null && Server.Now - task.StartTime >= data.SweepInSecond * 1000 * Player.JinDi.GetTimeRatio() * task.TotalTimes)
            {
                var item = Player.XianYuan.Items.Find(d => d.Id == task.Id);
                item.SweepedTimes += task.TotalTimes;
                var gain = Player.Exp.Speed * data.GainExpPercentage / 100 * item.MadeItems * task.TotalTimes;
                Player.Exp.CurrentExp += gain;
                SendExp(gain, true, data.Name + "扫荡");
                Player.XianYuan.SweepTask = null;
                Reply(ResponseType.SweepFudi, task.Id, task.TotalTimes);
                task = null;
            }
            ReplyTask(ResponseType.SweepFudiStatus, task);
        }

        private void SendGifts()
        {
            var model = new TianDaoGiftsResponseModel();
            model.TianDaoGiftRecords.AddRange(Player.TianDaoGifts.Select(g => new TianDaoGiftRecord { TianDaoGift = g }));
            Send(model);
        }

        /// <summary>Applies a heaven's gift as Player.ApplyRewards does and sends the changed total.</summary>
        private void GetGift(string ident)
        {
            var gift = Player.TianDaoGifts.Find(g => g.Ident == ident);
            if (gift != null)
            {
                Player.TianDaoGifts.Remove(gift);
                Player.RewardedGiftIds.Add(gift.Ident);
                var type = (ResourceType)gift.ResourceType;
                Player.ApplyRewards(type + ":" + gift.Count + "|");
                switch (type)
                {
                    case ResourceType.Exp:
                        var gain = PracticeMinutes(gift.Count);
                        Player.Exp.CurrentExp += gain;
                        SendExp(gain, true, gift.Title);
                        break;
                    case ResourceType.DaoXin: Reply(ResponseType.AdRequest, null, gift.Count); break;
                    case ResourceType.XianYuan: Reply(ResponseType.XianYuan, null, gift.Count); break;
                    case ResourceType.DaoHang: Reply(ResponseType.DaoHangValue, null, gift.Count, Player.DaoHang.Count); break;
                    case ResourceType.DunWuDian: Reply(ResponseType.DunWuDian, null, Player.DunWuDian); break;
                }
            }
            SendGifts();
        }

        /// <summary>The dao seeds of the player's location: one for each player who has reached it.</summary>
        private int DaoZhongs()
        {
            return server.Accounts.Count(a => a.Player.GetLocation() >= Player.GetLocation());
        }

        /// <summary>
        /// A duel with the stored player nearest in level; the winner's rewards are trial points
        /// and dao heart, and the counts, rewards and log go back in ShiDaoStatus.
        /// </summary>
        private void BiShi()
        {
            var rival = server.Accounts.Select(a => a.Player).Where(p => p != Player).OrderBy(p => Math.Abs(p.Level - Player.Level)).FirstOrDefault();
            if (rival == null)
            {
                Send(new BattleResponseModel { BattleType = BattleResultType.None });
                return;
            }
            var battle = Fight(BattleResultType.BiShi, rival.Name, rival.Level, rival.ZhongZu.Id);
            int points = battle.IsScuessful ? 10 : 2;
            battle.Rewards = $"ShiDaoJiFen:{points}|DaoXin:{(battle.IsScuessful ? 1 : 0)}|";
            battle.JiFen = points;
            Player.ShiDao.ShiDaoCount += 1;
            Player.ApplyRewards(battle.Rewards);
            Player.ShiDao.BattleLog.Add(new ShiDaoLog(battle.IsScuessful, (long)Player.Age, Player.ShiDao.ShiDaoCount, rival.Level, rival.Name, points, ResourceType.ShiDaoJiFen));
            Send(battle);
            var status = new ShiDaoStatusResponseModel { ShiDaoCount = Player.ShiDao.ShiDaoCount, TiaoZhanCount = Player.ShiDao.TiaoZhanCount, Rewards = battle.Rewards };
            status.Logs.AddRange(Player.ShiDao.BattleLog.Select(Server.ToJson));
            Send(status);
        }

        /// <summary>The stored players the asked list holds, ordered by its value.</summary>
        private void Ranking(RankType type)
        {
            var players = server.Accounts.Select(a => a.Player);
            switch (type)
            {
                case RankType.SameLevel: players = players.Where(p => p.Level == Player.Level).OrderByDescending(p => p.Exp.CurrentExp.ToDouble()); break;
                case RankType.SameArea: players = players.Where(p => p.GetLocation() == Player.GetLocation()).OrderByDescending(p => p.Level); break;
                case RankType.DaoHang: players = players.OrderByDescending(p => p.DaoHang.Count); break;
                case RankType.ShiDao: players = players.OrderByDescending(p => p.ShiDao.JiFen); break;
                case RankType.ZhongZu: players = players.Where(p => p.ZhongZu.Id == Player.ZhongZu.Id).OrderByDescending(p => p.Level); break;
                case RankType.JinDi: players = players.OrderByDescending(p => p.JinDi.Items.Sum(j => j.TiaoZhanLevel)); break;
            }
            var model = new RankingResponseModel();
            model.RankingRecords.AddRange(players.Select((p, i) => new RankingRecord
            {
                Id = i + 1, Name = p.Name, Level = p.Level, Age = (long)p.Age, ChengHaoLocationId = p.ChengHao.ActiveLocation, ChengHaoId = p.ChengHao.ActiveId,
                DaoXin = p.DaoXin.TotalCount, XianYuan = p.XianYuan.Total, DaoHang = p.DaoHang.Count, ShiDaoJiFen = p.ShiDao.JiFen,
                LunHui = Server.ToJson(p.LunHui.LunHuis), ZhongZuId = p.ZhongZu.Id, JinDiLevel = p.JinDi.Items.Sum(j => j.TiaoZhanLevel),
            }));
            Send(model);
        }

        /// <summary>The race's leader: the last who won the challenge while still of the race, else its highest level player.</summary>
        private Player ZuZhang(int race)
        {
            if (server.ZuZhangs.TryGetValue(race, out var leader) && leader.ZhongZu.Id == race) return leader;
            return race == 0 ? null : server.Accounts.Select(a => a.Player).Where(p => p.ZhongZu.Id == race).OrderByDescending(p => p.Level).FirstOrDefault();
        }

        /// <summary>The player's race leader, its challenge time and the population of every race.</summary>
        private void SendZhongZuStatus()
        {
            var races = new LocationZhongZuResponseModel { ZuZhang = ZuZhang(Player.ZhongZu.Id)?.Name, RequestTiaoZhanTimestamp = Player.ZhongZu.RequestTiaoZhanTimestamp };
            foreach (var race in GameData.Instance.ZhongZus) races.Populations[race.Id] = server.Accounts.Count(a => a.Player.ZhongZu.Id == race.Id);
            Send(races);
        }

        /// <summary>The guard ends after ten seconds a time and gives thirty reputation a time.</summary>
        private void UpdateShouHu()
        {
            var task = Player.JinDi.ShouHuTask;
            if (task != null && Server.Now - task.StartTime >= 10000L * task.TotalTimes)
            {
                var item = Player.ShengWang.Items.Find(s => s.ZhongZu == task.Id);
                item.ShengWang += 30 * task.TotalTimes;
                Player.JinDi.ShouHuTimes -= task.TotalTimes;
                Player.JinDi.ShouHuTask = task = null;
                Player.RestoreJinDi();
                Reply(ResponseType.ShengWang, item.ZhongZu, Player.JinDi.ShouHuTimes, item.ShengWang);
            }
            ReplyTask(ResponseType.ShouHuJinDiStatus, task);
        }

        /// <summary>
        /// A fight turn by turn from both sides' levels: the player strikes first, each strike takes
        /// fifty times the striker's level from the other's hundred times its level.
        /// </summary>
        private BattleResponseModel Fight(BattleResultType type, string rival, int rivalLevel, int rivalZhongZu)
        {
            var battle = new BattleResponseModel(rival) { BattleType = type };
            int[] hp = { Player.Level * 100, rivalLevel * 100 };
            int[] levels = { Player.Level, rivalLevel };
            battle.Members.Add($"0:{Player.Name}:{hp[0]}:{Player.ZhongZu.Id}");
            battle.Members.Add($"1:{rival}:{hp[1]}:{rivalZhongZu}");
            for (int attacker = 0; hp[0] > 0 && hp[1] > 0; attacker = 1 - attacker)
            {
                int damage = levels[attacker] * 50;
                hp[1 - attacker] -= damage;
                battle.Records.Add(new BattleRecord { AttackerId = attacker, DefenderId = 1 - attacker, Damage = damage, DamageType = DamageType.Normal, Killed = hp[1 - attacker] <= 0 ? 1 : 0 });
            }
            battle.IsScuessful = hp[1] <= 0;
            return battle;
        }

        private void Upgrade()
        {
            if (Player.Exp.CurrentExp < Player.Exp.UpgradeExp)
            {
                Send(new PlayerUpgradeResponseModel { Result = CharactorUpgradeResult.Failed, Level = Player.Level });
                return;
            }
            var cost = Player.Exp.UpgradeExp.Clone();
            Player.Exp.CurrentExp -= cost;
            bool ascends = Player.Level % 100 == 0;
            if (ascends) Player.Exp.CurrentExp = new Number();
            Player.Upgrade();
            Player.RestoreExp();
            Send(new PlayerUpgradeResponseModel { Result = CharactorUpgradeResult.Succeeded, Level = Player.Level });
            SendExp(cost, false, "渡劫");
            if (ascends && Player.DunWuDian > 0)
            {
                Player.DunWuDian = 0;
                Reply(ResponseType.DunWuDian, null, 0);
            }
            if ((Player.Level - 1) % 10 == 0)
            {
                Player.LogEvents.Add(new double[] { Player.Age, (Player.Level - 1) / 10 });
                SendLogEvents();
            }
        }
    }
}
