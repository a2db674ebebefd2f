/*
 * Turns each server reply into client state changes. HandleMessageCore looks up the reply type,
 * builds the matching DataModel from ModelTypes, fills it from the raw bytes, and passes it, along
 * with the caller's object, to the handler stored in subActions. InitializeHandlersCore fills both
 * tables, so it has to run before any reply arrives. A type with no entry in subActions is dropped
 * without being decoded. Most handlers cast the object to Player, overwrite part of its state with
 * the server's values, call a Restore method to recompute derived values, then broadcast a named
 * event through MessageCenter and often queue a coloured line through MessageManager. A few
 * handlers read Global.Player instead of the passed object.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using DorraTec.Data;

namespace DorraTec.Client.Network
{
    /// <summary>
    /// Maps response type codes to a decoding model type, kept in the inherited ModelTypes table,
    /// and to a handler method, kept in subActions. Handlers rely on the concrete model type
    /// registered for their code, so the casts at the top of each handler match the typeof entries
    /// in InitializeHandlersCore.
    /// </summary>
    class ServerMessageHandler : DorraTec.Network.MessageHandler
    {
        /// <summary>
        /// Handler per response type, keyed by ResponseType values. Each handler receives the
        /// object given to HandleMessageCore and the decoded model. The model is null only when
        /// ModelTypes maps that key to null.
        /// </summary>
        protected Dictionary<int, Action<object, DataModel>> subActions;

        /// <summary>
        /// The table starts empty here and is filled only by InitializeHandlersCore, which also
        /// fills the inherited ModelTypes.
        /// </summary>
        public ServerMessageHandler() : base()
        {
            subActions = new Dictionary<int, Action<object, DataModel>>();
        }

        /// <summary>
        /// Registers, for each message type, the model class used to decode it and the handler that
        /// applies it. The two tables are keyed by the same ResponseType values and must be kept in
        /// step. Dictionary.Add throws on a duplicate key, so registering a type twice fails here.
        /// </summary>
        protected override void InitializeHandlersCore()
        {
            // Codes that share CommonResponseModel carry their payload in its Id, ValueInt32 and
            // ValueInt64 fields. What each field means is decided separately by each handler
            // below, so the same field can be an identifier in one handler and a total or a
            // timestamp in another.
            ModelTypes.Add(ResponseType.Authenticate, typeof(DorraTec.Data.AuthenticateResponseModel));
            ModelTypes.Add(ResponseType.Exp, typeof(ExpResponseModel));
            ModelTypes.Add(ResponseType.PlayerInfo, typeof(PlayerInfoResponseModel));
            ModelTypes.Add(ResponseType.UpgradePlayer, typeof(PlayerUpgradeResponseModel));
            ModelTypes.Add(ResponseType.Register, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.AdRequest, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.XianYuan, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.LogEvents, typeof(LogEventsResponseModel));
            ModelTypes.Add(ResponseType.LianDan, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.LianQi, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ZiZhi, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.Body, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.Soul, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.GongFa, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.BenMing, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ZhenFa, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.FuZhou, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.KuiLei, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ChongWu, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.LiLian, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ZongMen, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DaoTu, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DaoLv, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ZhuanSheng, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.Ranking, typeof(RankingResponseModel));
            ModelTypes.Add(ResponseType.MultiplyExp, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.OfflineReward, typeof(OfflineRewardResponseModel));
            ModelTypes.Add(ResponseType.WuDaoStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.WuDaoUpdate, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.RongHeTianDaoStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.RongHeTianDaoUpdate, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.Message, typeof(MessageResponseModel));
            ModelTypes.Add(ResponseType.ExploreFudi, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.SweepFudiStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.SweepFudi, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.RetreiveGifts, typeof(TianDaoGiftsResponseModel));
            ModelTypes.Add(ResponseType.DaoZhongStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.PoJie, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.GetDaoZhong, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.MiJingStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DunWuDian, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ChengHao, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ChengHaoChanged, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.LocationPopulations, typeof(LocationPopulationResponseModel));
            ModelTypes.Add(ResponseType.DaoHangStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DaoHangValue, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DaoHangItemStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ResetPassword, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ChangeDaoHao, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.LunHui, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.Battle, typeof(BattleResponseModel));
            ModelTypes.Add(ResponseType.LocationZhongZuStatus, typeof(LocationZhongZuResponseModel));
            ModelTypes.Add(ResponseType.ChangeZhongZu, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ShiDaoStatus, typeof(ShiDaoStatusResponseModel));
            ModelTypes.Add(ResponseType.RongHeDaoGuo, typeof(DaoGuoResponseModel));
            ModelTypes.Add(ResponseType.JiHuoDaoGuoStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.UpgradeDaoGuo, typeof(DaoGuoUpgradeResponseModel));
            ModelTypes.Add(ResponseType.TunShiDaoGuo, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ShouHuJinDiStatus, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ShengWang, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.TiaoZhanJinDi, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.YuanLiChanged, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.DingZhiChengHao, typeof(DingZhiChengHaoResponseModel));
            ModelTypes.Add(ResponseType.DingZhiChengHaoStatusChanged, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.ActiveTianFu, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.UpgradeTianFu, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.TianFuDianChanged, typeof(CommonResponseModel));
            ModelTypes.Add(ResponseType.CostDaoXin, typeof(CommonResponseModel));

            // Every key added here also appears in ModelTypes above. HandleMessageCore reads
            // ModelTypes[type] for any key it finds here, so a key registered only in this table
            // would reach that lookup with no matching entry.
            subActions.Add(ResponseType.Authenticate, Authenticate);
            subActions.Add(ResponseType.Exp, ExpChange);
            subActions.Add(ResponseType.PlayerInfo, PlayerInfo);
            subActions.Add(ResponseType.UpgradePlayer, UpgradePlayer);
            subActions.Add(ResponseType.Register, Register);
            subActions.Add(ResponseType.AdRequest, AdRequest);
            subActions.Add(ResponseType.XianYuan, GetXianYuan);
            subActions.Add(ResponseType.LogEvents, LogEvents);
            subActions.Add(ResponseType.LianDan, LianDan);
            subActions.Add(ResponseType.LianQi, LianQi);
            subActions.Add(ResponseType.ZiZhi, ZiZhi);
            subActions.Add(ResponseType.Body, Body);
            subActions.Add(ResponseType.Soul, Soul);
            subActions.Add(ResponseType.GongFa, GongFa);
            subActions.Add(ResponseType.BenMing, BenMing);
            subActions.Add(ResponseType.ZhenFa, ZhenFa);
            subActions.Add(ResponseType.FuZhou, FuZhou);
            subActions.Add(ResponseType.KuiLei, KuiLei);
            subActions.Add(ResponseType.ChongWu, ChongWu);
            subActions.Add(ResponseType.LiLian, LiLian);
            subActions.Add(ResponseType.ZongMen, ZongMen);
            subActions.Add(ResponseType.DaoTu, DaoTu);
            subActions.Add(ResponseType.DaoLv, DaoLv);
            subActions.Add(ResponseType.ZhuanSheng, ZhuanSheng);
            subActions.Add(ResponseType.Ranking, Ranking);
            subActions.Add(ResponseType.MultiplyExp, MultiplyExp);
            subActions.Add(ResponseType.OfflineReward, OfflineReward);
            // Handler names need not match the reply names. WuDaoStatus and WuDaoUpdate go to the
            // DaoXin handlers, ChangeDaoHao goes to ChangeUsernameStatus, and Battle goes to
            // BiShiStatus.
            subActions.Add(ResponseType.WuDaoStatus, DaoXinStatus);
            subActions.Add(ResponseType.WuDaoUpdate, DaoXinUpdate);
            subActions.Add(ResponseType.RongHeTianDaoStatus, RongHeTianDaoStatus);
            subActions.Add(ResponseType.RongHeTianDaoUpdate, RongHeTianDaoUpdate);
            subActions.Add(ResponseType.Message, ShowServerMessage);
            subActions.Add(ResponseType.ExploreFudi, ExploreFudi);
            subActions.Add(ResponseType.SweepFudiStatus, SweepFudiStatus);
            subActions.Add(ResponseType.SweepFudi, SweepFudi);
            subActions.Add(ResponseType.RetreiveGifts, RetreiveGifts);
            subActions.Add(ResponseType.DaoZhongStatus, DaoZhongStatus);
            subActions.Add(ResponseType.PoJie, PoJie);
            subActions.Add(ResponseType.GetDaoZhong, GetDaoZhong);
            subActions.Add(ResponseType.MiJingStatus, MiJingStatus);
            subActions.Add(ResponseType.DunWuDian, DunWuDian);
            subActions.Add(ResponseType.ChengHao, ChengHao);
            subActions.Add(ResponseType.ChengHaoChanged, ChengHaoChanged);
            subActions.Add(ResponseType.LocationPopulations, LocationPopulations);
            subActions.Add(ResponseType.DaoHangStatus, DaoHangStatus);
            subActions.Add(ResponseType.DaoHangValue, DaoHangValue);
            subActions.Add(ResponseType.DaoHangItemStatus, DaoHangItemStatus);
            subActions.Add(ResponseType.ResetPassword, ResetPasswordStatus);
            subActions.Add(ResponseType.ChangeDaoHao, ChangeUsernameStatus);
            subActions.Add(ResponseType.LunHui, LunHuiStatus);
            // The Battle reply is forwarded whole to listeners through BiShiStatus. The locally
            // built BattleResponseModel is never read into Player state here.
            subActions.Add(ResponseType.Battle, BiShiStatus);
            subActions.Add(ResponseType.LocationZhongZuStatus, LocationZhongZuStatus);
            subActions.Add(ResponseType.ChangeZhongZu, ChangeZhongZu);
            subActions.Add(ResponseType.ShiDaoStatus, ShiDaoStatus);
            subActions.Add(ResponseType.RongHeDaoGuo, RongHeDaoGuo);
            subActions.Add(ResponseType.JiHuoDaoGuoStatus, JiHuoDaoGuoStatus);
            subActions.Add(ResponseType.UpgradeDaoGuo, UpgradeDaoGuo);
            subActions.Add(ResponseType.TunShiDaoGuo, TunShiDaoGuo);
            subActions.Add(ResponseType.ShouHuJinDiStatus, ShouHuJinDiStatus);
            subActions.Add(ResponseType.ShengWang, ShengWang);
            subActions.Add(ResponseType.TiaoZhanJinDi, TiaoZhanJinDi);
            subActions.Add(ResponseType.YuanLiChanged, YuanLiChanged);
            subActions.Add(ResponseType.DingZhiChengHao, DingZhiChengHaoChanged);
            subActions.Add(ResponseType.DingZhiChengHaoStatusChanged, DingZhiChengHaoStatusChanged);
            subActions.Add(ResponseType.ActiveTianFu, ActiveTianFu);
            subActions.Add(ResponseType.UpgradeTianFu, UpgradeTianFu);
            subActions.Add(ResponseType.TianFuDianChanged, TianFuDianChanged);
            subActions.Add(ResponseType.CostDaoXin, CostDaoXin);
        }

        /// <summary>
        /// The type arrives as a short and is widened to int for the lookup, so ResponseType values
        /// outside the short range can never be dispatched. A known type gets a fresh model from
        /// Activator.CreateInstance with nonPublic set to true, so a private parameterless
        /// constructor is enough. FromBytes then fills that model from the payload. For example, a
        /// type equal to ResponseType.Exp yields an ExpResponseModel that is handed to ExpChange. A
        /// new model is built for every message, so handlers may keep or forward it without sharing
        /// it with later replies.
        /// </summary>
        protected override void HandleMessageCore(short type, byte[] bytes, object obj)
        {
            if (subActions.ContainsKey(type))
            {
                DataModel dataModel = null;
                if (ModelTypes[type] != null)
                {
                    dataModel = (DataModel)Activator.CreateInstance(ModelTypes[type], true);
                    dataModel.FromBytes(bytes);
                }
                // The obj argument is passed through untouched. Most handlers cast it to Player,
                // so any other object type makes their first line throw InvalidCastException.
                subActions[type].Invoke(obj, dataModel);
            }
        }

        /// <summary>
        /// On Succeeded this clears the connecting flag, starts the relogin timer and records a
        /// login analytics event before any version check. Any path that does not return early sets
        /// Game.Login and broadcasts the AuthenticateResult as "Login", whatever the status is.
        /// Listeners therefore tell success from failure by the status value they receive.
        /// </summary>
        protected void Authenticate(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            AuthenticateResponseModel model = (AuthenticateResponseModel)dataModel;
            if (model.Status == DorraTec.Data.AuthenticateResult.Succeeded)
            {
                NetworkManager.Connecting = false;
                NetworkManager.StartReloginTimer();
                AnalysisAdaptor.AddEvent(AnalysisType.Login);
                LogManager.DevLog("处理server返回登录验证信息", "ServerMessageHandler/Authenticate", string.Format("model.Version：{0}-Game.UpdateVersion：{1}-model.Status：{2}", model.Version, Game.UpdateVersion, model.Status));
                // The version check runs only when the server sent a non-empty version string and
                // Game.UpdateVersion is true. Otherwise the reply is accepted whatever version the
                // client reports.
                if (!string.IsNullOrEmpty(model.Version) && Game.UpdateVersion)
                {
                    // Any string difference triggers the dialog, not only a newer server version.
                    // The version comparison is plain string inequality.
                    if (model.Version != Game.Version)
                    {
                        UIManager.HideLoadingUI();
                        UIManager.ShowNormalDialog(string.Format("发现新版本{0},请重启游戏更新", Helper.GetColoredText(model.Version, Colors.Green)), DialogButtons.OK, delegate
                        {
                            // Pressing OK quits the game. The dialog offers no way to continue
                            // with the old client.
                            Game.Quit();
                        });
                        // Returning here keeps Game.Login unset and sends no Login event, so
                        // nothing downstream treats the session as logged in while the dialog is
                        // shown.
                        return;
                    }
                }

            }

            Game.Login = true;
            MessageCenter.SendMessage("Login", model.Status);
        }

        /// <summary>
        /// Applies an experience snapshot. Current replaces the stored value rather than being
        /// added to it, and Exp.Restore recomputes from it. An Age of 0 leaves the stored age
        /// alone. UpdateExpTime resets the practice start time to the local timestamp and raises
        /// PracticeExp before the general ExpChanged event.
        /// </summary>
        protected void ExpChange(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            ExpResponseModel model = (ExpResponseModel)dataModel;
            player.Exp.CurrentExp = model.Current;
            player.Exp.Restore();

            if (model.Age != 0L)
            {
                player.Age = model.Age;
                player.RestoreAge();
            }

            if (model.UpdateExpTime)
            {
                player.ExpStartTime = Utility.GetTimestamp();
                MessageCenter.SendMessage("PracticeExp");
            }


            MessageCenter.SendMessage("ExpChanged");

            // GreaterThan0 picks the wording. A gain whose Delta equals Number.Zero shows a fixed
            // green notice instead of a zero amount. Any other gain shows Reason with the amount
            // from GetExpDisplayString. The loss branch uses the same formatting but passes no
            // colour, so it appears in MessageManager's default colour.
            if (model.GreaterThan0)
            {
                if (model.Delta.Equal(Number.Zero))
                {
                    MessageManager.AddMessage("正在秘境中，不能获得任何修为！", Colors.Green);
                }
                else
                {
                    MessageManager.AddMessage(string.Format("{0}获得了 {1}", model.Reason, Global.GetExpDisplayString(model.Delta)), Colors.Green);
                }
            }
            else
            {
                MessageManager.AddMessage(string.Format("{0}消耗了 {1}", model.Reason, Global.GetExpDisplayString(model.Delta)));
            }
        }

        /// <summary>
        /// Does nothing until Authenticate has set Game.Login. Otherwise LitJson deserializes
        /// model.Info into a brand-new Player that replaces Global.Player, Restore recomputes it,
        /// and PlayerInfo is broadcast. The obj argument itself is not modified.
        /// </summary>
        protected void PlayerInfo(object obj, DataModel dataModel)
        {
            LogManager.DevLog("更新角色信息", "ServerMessageHandler/PlayerInfo", string.Format("Game.Login：{0}", Game.Login));
            if (Game.Login)
            {
                Player player = (Player)obj;
                PlayerInfoResponseModel model = (PlayerInfoResponseModel)dataModel;
                // If deserialization throws, Global.Player keeps its previous object. If Restore
                // throws, the new object stays assigned but PlayerInfo is not sent. Either way the
                // error is only logged and the handler returns normally.
                try
                {
                    Global.Player = LitJson.JsonMapper.ToObject<Player>(model.Info);
                    Global.Player.Restore();
         
                    MessageCenter.SendMessage("PlayerInfo");
                }
                catch (Exception e)
                {
                    LogManager.Log(e.Message);
                    LogManager.DevLog("更新角色信息错误", "ServerMessageHandler/PlayerInfo", "e.Message：" + e.Message);
                }
            }
        }

        /// <summary>
        /// Result codes other than Succeeded only show a message and change no state. On success,
        /// Level is first set to model.Level minus one, then copied into Exp.Level, and then
        /// player.Upgrade runs, followed by RestoreExp. For example, a reply with Level 5 stores 4
        /// before Upgrade is called.
        /// </summary>
        protected void UpgradePlayer(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            PlayerUpgradeResponseModel model = (PlayerUpgradeResponseModel)dataModel;
            // Result values not listed below fall through silently, with no message and no event.
            switch (model.Result)
            {
                case CharactorUpgradeResult.Succeeded:
                    player.Level = model.Level - 1;
                    player.Exp.Level = player.Level;
                    player.Upgrade();
                    player.RestoreExp();
                    AnalysisAdaptor.AddEvent(AnalysisType.Upgrade);
                    // Only the success path broadcasts UpgradePlayer. Failure codes reach the
                    // player only as red or green text lines.
                    MessageCenter.SendMessage("UpgradePlayer", model.Result);
                    MessageManager.AddMessage("恭喜升级", Colors.Green);
                    break;
                case CharactorUpgradeResult.Failed:
                    MessageManager.AddMessage("修为不足以抵挡天劫，请道友潜心修炼！", Colors.Red);
                    break;
                case CharactorUpgradeResult.HasPoJie:
          
                    MessageManager.AddMessage("界面已经打开，请道友渡劫升入上一界", Colors.Green);
                    break;
                case CharactorUpgradeResult.HasNotPoJie:
                    MessageManager.AddMessage("界面被天道压制，无法破界，请道友等待破界时机，满足破界条件后当日12点或者21点开启新界面!", Colors.Red);
                    break;
                case CharactorUpgradeResult.CanNotPoJie:

                    MessageManager.AddMessage("此界尚未被破，需要更多的道友方能破界！", Colors.Red);
                    break;
                case CharactorUpgradeResult.DidNotPoJie:

                    MessageManager.AddMessage("界面已破，但是道友尚自身并未通过破界考验，请先行破界！", Colors.Red);
                    break;
            }
        }

        protected void Register(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            // Id carries the RegisterResult code; Succeeded is counted for analytics. The raw
            // code is then cast and broadcast for every outcome.
            if ((RegisterResult)model.Id.Value == RegisterResult.Succeeded)
            {
                AnalysisAdaptor.AddEvent(AnalysisType.Register);
            }
            MessageCenter.SendMessage("Register", (RegisterResult)model.Id.Value);
        }

        /// <summary>
        /// Shows the server's text as is in the default colour. No player state changes.
        /// </summary>
        protected void ShowServerMessage(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            MessageResponseModel model = (MessageResponseModel)dataModel;
            MessageManager.AddMessage(model.Message);
        }

        /// <summary>
        /// ValueInt32 is the amount granted and must be present, because .Value is read on every
        /// path. When ValueInt64 is present, RequestedCount grows by that amount and the ad request
        /// time is stamped with the local timestamp. TotalRequestedCount always grows. For example,
        /// ValueInt32 3 with ValueInt64 set adds 3 to both counters, while without ValueInt64 only
        /// the total grows. DaoXin.Restore runs before the message and the DaoXin event.
        /// </summary>
        protected void AdRequest(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.ValueInt64.HasValue)
            {
                player.DaoXin.RequestedCount += model.ValueInt32.Value;
                player.DaoXin.RequestAdTimestamp = Utility.GetTimestamp();
            }
            player.DaoXin.TotalRequestedCount += model.ValueInt32.Value;
            player.DaoXin.Restore();
            AnalysisAdaptor.AddEvent(AnalysisType.WatchAd);
            MessageManager.AddMessage("获得道心 + " + model.ValueInt32.Value, Colors.Green);
            MessageCenter.SendMessage("DaoXin");
        }

        /// <summary>
        /// When ValueInt64 is present, Count grows by exactly one, whatever the amount. TotalCount
        /// grows by ValueInt32. For example, ValueInt32 5 with ValueInt64 set gives Count +1 and
        /// TotalCount +5, and without ValueInt64 only TotalCount changes.
        /// </summary>
        protected void GetXianYuan(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.ValueInt64.HasValue)
            {
                player.XianYuan.Count += 1;
            }
            player.XianYuan.TotalCount += model.ValueInt32.Value;
            player.XianYuan.Restore();
            AnalysisAdaptor.AddEvent(AnalysisType.XianYuan);
            MessageManager.AddMessage("获得仙缘 + " + model.ValueInt32.Value, Colors.Green);
            MessageCenter.SendMessage("XianYuanChanged");
        }

        /// <summary>
        /// Replaces the player's event log with one two-element array per server event, holding Age
        /// first and Level second. Nothing is restored or broadcast afterwards.
        /// </summary>
        protected void LogEvents(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            LogEventsResponseModel model = (LogEventsResponseModel)dataModel;
            player.LogEvents = model.LogEvents.Select(e => new double[] { e.Age, e.Level });
        }

        /// <summary>
        /// Upsert by Id. Id names the made item and ValueInt32 is its new count, which replaces the
        /// stored count rather than adding to it. For example, Id 7 with ValueInt32 3 leaves entry
        /// 7 at 3 whether it held 1 or was absent. RestoreFeature then recomputes from the feature,
        /// and two events follow: one named after the feature, and BuffChanged carrying its
        /// FeatureType. The handlers below repeat this pattern for other features.
        /// </summary>
        protected void LianDan(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            // Add is reached only when the key is absent, so each Id keeps a single KVIntInt entry
            // in MadeItems.
            if (player.DanYao.MadeItems.ContainsKey(model.Id.Value))
            {
                player.DanYao.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.DanYao.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.DanYao);
            MessageCenter.SendMessage("LianDan");
            MessageCenter.SendMessage("BuffChanged", FeatureType.LianDan);
        }

        /// <summary>
        /// Same upsert as LianDan, but the feature object is player.Equipment while the event and
        /// FeatureType use the LianQi name.
        /// </summary>
        protected void LianQi(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.Equipment.MadeItems.ContainsKey(model.Id.Value))
            {
                player.Equipment.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.Equipment.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.Equipment);
            MessageCenter.SendMessage("LianQi");
            MessageCenter.SendMessage("BuffChanged", FeatureType.LianQi);
        }

        /// <summary>
        /// Same overwrite-or-add of the Id count, applied to player.ZiZhi and announced as ZiZhi
        /// plus BuffChanged.
        /// </summary>
        protected void ZiZhi(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.ZiZhi.MadeItems.ContainsKey(model.Id.Value))
            {
                player.ZiZhi.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.ZiZhi.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.ZiZhi);
            MessageCenter.SendMessage("ZiZhi");
            MessageCenter.SendMessage("BuffChanged", FeatureType.ZiZhi);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.Body. The stored value is the server's count, not a
        /// delta.
        /// </summary>
        protected void Body(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.Body.MadeItems.ContainsKey(model.Id.Value))
            {
                player.Body.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.Body.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.Body);
            MessageCenter.SendMessage("Body");
            MessageCenter.SendMessage("BuffChanged", FeatureType.Body);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.Soul, with RestoreFeature run before both events so
        /// listeners read recomputed values.
        /// </summary>
        protected void Soul(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.Soul.MadeItems.ContainsKey(model.Id.Value))
            {
                player.Soul.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.Soul.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.Soul);
            MessageCenter.SendMessage("Soul");
            MessageCenter.SendMessage("BuffChanged", FeatureType.Soul);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.GongFa, followed by GongFa and BuffChanged events.
        /// </summary>
        protected void GongFa(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.GongFa.MadeItems.ContainsKey(model.Id.Value))
            {
                player.GongFa.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.GongFa.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.GongFa);
            MessageCenter.SendMessage("GongFa");
            MessageCenter.SendMessage("BuffChanged", FeatureType.GongFa);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.BenMing. An unseen Id creates a new entry with the
        /// given count.
        /// </summary>
        protected void BenMing(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.BenMing.MadeItems.ContainsKey(model.Id.Value))
            {
                player.BenMing.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.BenMing.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.BenMing);
            MessageCenter.SendMessage("BenMing");
            MessageCenter.SendMessage("BuffChanged", FeatureType.BenMing);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.ZhenFa, then RestoreFeature and the two events.
        /// </summary>
        protected void ZhenFa(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.ZhenFa.MadeItems.ContainsKey(model.Id.Value))
            {
                player.ZhenFa.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.ZhenFa.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.ZhenFa);
            MessageCenter.SendMessage("ZhenFa");
            MessageCenter.SendMessage("BuffChanged", FeatureType.ZhenFa);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.FuZhou. Id and ValueInt32 must both be present, since
        /// .Value is read on each.
        /// </summary>
        protected void FuZhou(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.FuZhou.MadeItems.ContainsKey(model.Id.Value))
            {
                player.FuZhou.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.FuZhou.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.FuZhou);
            MessageCenter.SendMessage("FuZhou");
            MessageCenter.SendMessage("BuffChanged", FeatureType.FuZhou);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.KuiLei, announced as KuiLei plus BuffChanged with
        /// FeatureType.KuiLei.
        /// </summary>
        protected void KuiLei(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.KuiLei.MadeItems.ContainsKey(model.Id.Value))
            {
                player.KuiLei.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.KuiLei.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.KuiLei);
            MessageCenter.SendMessage("KuiLei");
            MessageCenter.SendMessage("BuffChanged", FeatureType.KuiLei);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.ChongWu, with the count replaced rather than
        /// accumulated.
        /// </summary>
        protected void ChongWu(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.ChongWu.MadeItems.ContainsKey(model.Id.Value))
            {
                player.ChongWu.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.ChongWu.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.ChongWu);
            MessageCenter.SendMessage("ChongWu");
            MessageCenter.SendMessage("BuffChanged", FeatureType.ChongWu);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.LiLian, then RestoreFeature and the LiLian and
        /// BuffChanged events.
        /// </summary>
        protected void LiLian(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.LiLian.MadeItems.ContainsKey(model.Id.Value))
            {
                player.LiLian.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.LiLian.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.LiLian);
            MessageCenter.SendMessage("LiLian");
            MessageCenter.SendMessage("BuffChanged", FeatureType.LiLian);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.ZongMen. Listeners of BuffChanged tell the features
        /// apart by the FeatureType argument.
        /// </summary>
        protected void ZongMen(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.ZongMen.MadeItems.ContainsKey(model.Id.Value))
            {
                player.ZongMen.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.ZongMen.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.ZongMen);
            MessageCenter.SendMessage("ZongMen");
            MessageCenter.SendMessage("BuffChanged", FeatureType.ZongMen);

        }

        /// <summary>
        /// Same overwrite-or-add, on player.DaoTu, followed by its two events.
        /// </summary>
        protected void DaoTu(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.DaoTu.MadeItems.ContainsKey(model.Id.Value))
            {
                player.DaoTu.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.DaoTu.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.DaoTu);
            MessageCenter.SendMessage("DaoTu");
            MessageCenter.SendMessage("BuffChanged", FeatureType.DaoTu);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.DaoLv, followed by DaoLv and BuffChanged.
        /// </summary>
        protected void DaoLv(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.DaoLv.MadeItems.ContainsKey(model.Id.Value))
            {
                player.DaoLv.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.DaoLv.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.DaoLv);
            MessageCenter.SendMessage("DaoLv");
            MessageCenter.SendMessage("BuffChanged", FeatureType.DaoLv);
        }

        /// <summary>
        /// Same overwrite-or-add, on player.ZhuanSheng, the last feature to follow this pattern.
        /// </summary>
        protected void ZhuanSheng(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (player.ZhuanSheng.MadeItems.ContainsKey(model.Id.Value))
            {
                player.ZhuanSheng.MadeItems.Get(model.Id.Value).Value = model.ValueInt32.Value;
            }
            else
            {
                player.ZhuanSheng.MadeItems.Add(new KVIntInt(model.Id.Value, model.ValueInt32.Value));
            }
            player.RestoreFeature(player.ZhuanSheng);
            MessageCenter.SendMessage("ZhuanSheng");
            MessageCenter.SendMessage("BuffChanged", FeatureType.ZhuanSheng);
        }

        /// <summary>
        /// Forwards the whole decoded model to Ranking listeners. No player state changes.
        /// </summary>
        protected void Ranking(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            RankingResponseModel model = (RankingResponseModel)dataModel;
            MessageCenter.SendMessage("Ranking", model);
        }

        /// <summary>
        /// Id here carries the value stored in ExpBuff, not an item identifier. RestoreExp then
        /// recomputes experience using it.
        /// </summary>
        protected void MultiplyExp(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.ExpBuff = model.Id.Value;
            player.RestoreExp();
        }

        /// <summary>
        /// Builds a summary of offline gains. Records with a positive amount whose ResourceType
        /// matches a ResourceTypes entry's Id each become a line of name and amount, and the lines
        /// are joined with CRLF. The result is stored in Global.OfflineMessage for later display
        /// rather than shown here. If no line survives, the previous OfflineMessage is left as it
        /// was.
        /// </summary>
        protected void OfflineReward(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            OfflineRewardResponseModel model = (OfflineRewardResponseModel)dataModel;
            List<string> records = new List<string>();
            foreach (ResourceRecord record in model.Records)
            {
                // Zero or negative amounts are skipped, and so are resource types with no GameData
                // entry.
                if (record.Number.Number > Number.Zero)
                {
                    BaseData resource = GameData.Instance.ResourceTypes.Find((r) =>
                    {
                        return r.Id == (int)record.ResourceType;
                    });
                    if (resource != null)
                    {
                        records.Add(string.Format("{0} {1}", resource.Name, Global.GetExpDisplayString(record.Number.Number, Colors.Green)));
                    }
                }
            }
            if (records.Count > 0)
            {
                // Colors.Green fills placeholder {0} twice, colouring both the duration from
                // GetTotalTimespan(model.Time) and the reward list. The tags are Unity rich-text
                // color tags.
                Global.OfflineMessage = string.Format("离线了<color={0}>{1}</color>，获得了<color={0}>{2}</color>", Colors.Green, Global.GetTotalTimespan(model.Time), string.Join("\r\n", records));
            }           
        }

        /// <summary>
        /// A missing or zero Id clears LearnTask. Otherwise a new TaskObject records Id and uses
        /// ValueInt64 as its start time. The task is replaced rather than updated, so any other
        /// field of an earlier task returns to its default.
        /// </summary>
        protected void DaoXinStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (!model.Id.HasValue || model.Id.Value == 0)
            {
                player.DaoXin.LearnTask = null;
            }
            else
            {
                player.DaoXin.LearnTask = new TaskObject();
                player.DaoXin.LearnTask.Id = model.Id.Value;
                player.DaoXin.LearnTask.StartTime = model.ValueInt64.Value;
            }
            MessageCenter.SendMessage("DaoXin");
        }

        /// <summary>
        /// Finds or creates the DaoXinItem with this Id and overwrites its MadeItems with
        /// ValueInt32. IsFull is checked after DaoXin.Restore. If the item is full and DaoHang has
        /// no item with that Id, a DaoHangItem holding only the Id is added, so repeated updates
        /// never add a second entry for the same Id.
        /// </summary>
        protected void DaoXinUpdate(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;

            DaoXinItem item = player.DaoXin.DaoXinItems.Find((d) =>
            {
                return d.Id == model.Id.Value;
            });
            if (item == null)
            {
                item = new DaoXinItem();
                item.Id = model.Id.Value;
                player.DaoXin.DaoXinItems.Add(item);
            }
            item.MadeItems = model.ValueInt32.Value;
            player.DaoXin.Restore();
            if (item.IsFull && player.DaoHang.Items.Find(d => d.Id == item.Id) == null)
            {
                player.DaoHang.Items.Add(new DaoHangItem()
                {
                    Id = item.Id
                });
            }
            MessageCenter.SendMessage("DaoXin");
        }

        /// <summary>
        /// Same task rule as DaoXinStatus, applied to RongHeTask. Zero or missing Id clears it,
        /// otherwise Id and ValueInt64 start time are stored, and the event is RONGHETIANDAO.
        /// </summary>
        protected void RongHeTianDaoStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (!model.Id.HasValue || model.Id.Value == 0)
            {
                player.DaoXin.RongHeTask = null;
            }
            else
            {
                player.DaoXin.RongHeTask = new TaskObject();
                player.DaoXin.RongHeTask.Id = model.Id.Value;
                player.DaoXin.RongHeTask.StartTime = model.ValueInt64.Value;
            }
            MessageCenter.SendMessage("RONGHETIANDAO");
        }

        /// <summary>
        /// Unlike DaoXinUpdate, no item is created here. The DaoXinItem with this Id is expected to
        /// exist already, and its RongHeTimes is overwritten with ValueInt32 before item.Restore.
        /// </summary>
        protected void RongHeTianDaoUpdate(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            DaoXinItem item = player.DaoXin.DaoXinItems.Find((d) =>
            {
                return d.Id == model.Id.Value;
            });
            item.RongHeTimes = model.ValueInt32.Value;
            item.Restore();
            MessageCenter.SendMessage("RONGHETIANDAO");
        }

        /// <summary>
        /// Finds or creates the XianYuanItem for Id. A ValueInt32 of 1 clears ExploreTask. In that
        /// case a ValueInt64 of 0 adds one to ExploredTimes, for example 2 becomes 3, while any
        /// other ValueInt64 resets ExploredTimes to 0 and stores that value as MadeItems. Any other
        /// ValueInt32 starts a new ExploreTask with ValueInt64 as its start time. The event carries
        /// the Id.
        /// </summary>
        protected void ExploreFudi(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            XianYuanItem item = player.XianYuan.Items.Find((d) =>
            {
                return d.Id == model.Id.Value;
            });
            if (item == null)
            {
                item = new XianYuanItem();
                item.Id = model.Id.Value;
                item.Restore();
                player.XianYuan.Items.Add(item);
            }

            // This is a lifted nullable comparison, so a missing ValueInt32 counts as not equal to
            // 1 and takes the task-start branch.
            if (model.ValueInt32 == 1)
            {
                player.XianYuan.ExploreTask = null;
                if (model.ValueInt64 == 0)
                {
                    item.ExploredTimes += 1;
                }
                else
                {
                    item.ExploredTimes = 0;
                    item.MadeItems = (int)model.ValueInt64.Value;
                    item.Restore();
                }
            }
            else
            {
                player.XianYuan.ExploreTask = new TaskObject();
                player.XianYuan.ExploreTask.Id = model.Id.Value;
                player.XianYuan.ExploreTask.StartTime = model.ValueInt64.Value;
            }
            MessageCenter.SendMessage("EXPLOREFUDI", model.Id.Value);
        }

        /// <summary>
        /// Zero clears SweepTask. Any other Id builds a new task with ValueInt32 as TotalTimes and
        /// ValueInt64 as StartTime. The comparison is lifted, so a missing Id is not equal to 0 and
        /// takes the else branch.
        /// </summary>
        protected void SweepFudiStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.Id == 0)
            {
                player.XianYuan.SweepTask = null;
            }
            else
            {
                player.XianYuan.SweepTask = new TaskObject();
                player.XianYuan.SweepTask.Id = model.Id.Value;
                player.XianYuan.SweepTask.TotalTimes = model.ValueInt32.Value;
                player.XianYuan.SweepTask.StartTime = model.ValueInt64.Value;
            }
            MessageCenter.SendMessage("SWEEPFUDISTATUS");
        }

        /// <summary>
        /// ValueInt32 is added to SweepedTimes, so this reply accumulates where most handlers here
        /// overwrite. An unknown Id creates no item, but SWEEPFUDI is still sent with the Id.
        /// </summary>
        protected void SweepFudi(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;

            XianYuanItem item = player.XianYuan.Items.Find((d) =>
            {
                return d.Id == model.Id.Value;
            });
            if (item != null)
            {
                item.SweepedTimes += model.ValueInt32.Value;
            }
            MessageCenter.SendMessage("SWEEPFUDI", model.Id.Value);
        }

        /// <summary>
        /// Replaces the gift list with a new list built from the records in their given order. An
        /// empty record list leaves an empty list, not null.
        /// </summary>
        protected void RetreiveGifts(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            TianDaoGiftsResponseModel model = (TianDaoGiftsResponseModel)dataModel;
            player.TianDaoGifts = new List<TianDaoGift>();
            foreach (TianDaoGiftRecord record in model.TianDaoGiftRecords)
            {
                player.TianDaoGifts.Add(record.TianDaoGift);
            }
            MessageCenter.SendMessage("RETREIVEGIFT");
        }

        /// <summary>
        /// Forwards ValueInt32 as the DAOZHONGSTATUS argument without touching player state.
        /// </summary>
        protected void DaoZhongStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            MessageCenter.SendMessage("DAOZHONGSTATUS", model.ValueInt32.Value);
        }

        /// <summary>
        /// Stores ValueInt32 as player.PoJie and broadcasts the same value, so listeners need not
        /// read the player.
        /// </summary>
        protected void PoJie(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.PoJie = model.ValueInt32.Value;
            MessageCenter.SendMessage("POJIESTATUS", model.ValueInt32.Value);
        }

        /// <summary>
        /// Sets DaoZhong.Count from ValueInt32 and sets its Id to the location of the player's
        /// current level. Levels is indexed by Level minus one, so Level 1 reads Levels[0]. That
        /// level's LocationId must match an entry in Locations, and the found location's Id is
        /// stored. RestoreExp runs afterwards.
        /// </summary>
        protected void GetDaoZhong(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.DaoZhong.Count = model.ValueInt32.Value;
            LevelData level = GameData.Instance.Levels[player.Level - 1];
            LocationData locationData = GameData.Instance.Locations.Find((l) =>
            {
                return l.Id == level.LocationId;
            });
            player.DaoZhong.Id = locationData.Id;
            player.RestoreExp();
            MessageCenter.SendMessage("GETDAOZHONG");
        }

        /// <summary>
        /// Updates the existing MiJingTask in place and never replaces it, so MiJingTask must
        /// already be set. TotalTimes always takes ValueInt32. StartTime takes ValueInt64 when it
        /// is non-zero and 0 otherwise, and ValueInt64 must be present because .Value is read
        /// first.
        /// </summary>
        protected void MiJingStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.ValueInt64.Value != 0)
            {
                player.MiJingTask.StartTime = model.ValueInt64.Value;
                player.MiJingTask.TotalTimes = model.ValueInt32.Value;
            }
            else
            {
                player.MiJingTask.StartTime = 0;
                player.MiJingTask.TotalTimes = model.ValueInt32.Value;
            }
            MessageCenter.SendMessage("MIJINGSTATUSCHANGED");
        }

        /// <summary>
        /// ValueInt32 is the new total, and the difference from the old total picks the message.
        /// For example, stored 10 and new 14 reports 4 gained in green, while new 7 reports 3
        /// consumed in red, using the negated delta. A delta of 0 takes the else branch.
        /// </summary>
        protected void DunWuDian(object obj, DataModel dataModel)
        { 
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            int delta = model.ValueInt32.Value - player.DunWuDian;
            player.DunWuDian = model.ValueInt32.Value;
            if (delta > 0)
            {
                MessageManager.AddMessage(string.Format("获得{0}顿悟点", delta), Colors.Green);
            }
            else
            {
                MessageManager.AddMessage(string.Format("消耗{0}顿悟点", -delta), Colors.Red);
            }

            MessageCenter.SendMessage("DUNWUDIANCHANGED");
        }

        protected void ChengHao(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            // An Id of zero is ignored. A title is added only if no stored entry already has this
            // Id in slot 1.
            if (model.Id.Value != 0)
            {
                int[] found = null;
                foreach (int[] chengHao in player.ChengHao.ChengHaos)
                {
                    if (chengHao[1] == model.Id.Value)
                    {
                        found = chengHao;
                        break;
                    }
                }
                if (found == null)
                {

                    // The new entry is stored as [ValueInt32, Id], putting Id in slot 1, where the
                    // duplicate check above reads it.
                    player.ChengHao.ChengHaos.Add(new int[] { model.ValueInt32.Value, model.Id.Value });
                    player.RestoreExp();
                    // The title's GameData entry supplies the name and ColorId for the
                    // congratulation line. RestoreExp has already run on the enlarged title list.
                    ChengHaoData cdata = GameData.Instance.ChengHaos.Find((c) =>
                    {
                        return c.Id == model.Id.Value;
                    });
                    MessageManager.AddMessage(string.Format("恭喜道友获得{0}称号", Helper.GetColoredText(cdata.Name, cdata.ColorId)));
                }
            }
        }

        /// <summary>
        /// Id becomes the active title and ValueInt32 its ActiveLocation. ChengHao.Restore runs
        /// before RestoreExp, so experience is recomputed from the restored title state.
        /// </summary>
        protected void ChengHaoChanged(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.ChengHao.ActiveId = model.Id.Value;
            player.ChengHao.ActiveLocation = model.ValueInt32.Value;
            player.ChengHao.Restore();
            player.RestoreExp();
            MessageCenter.SendMessage("CHENGHAOCHANGED");
        }

        /// <summary>
        /// Forwards only the Populations payload to LOCATIONPOPULATIONS. The player is not changed.
        /// </summary>
        protected void LocationPopulations(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            LocationPopulationResponseModel model = (LocationPopulationResponseModel)dataModel;
            MessageCenter.SendMessage("LOCATIONPOPULATIONS", model.Populations);
        }

        /// <summary>
        /// A zero Id clears WuDaoTask. Otherwise a TaskObject is filled with Id, TotalTimes from
        /// ValueInt32 and StartTime from ValueInt64, then assigned as a whole.
        /// </summary>
        protected void DaoHangStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
           
            if(model.Id.Value == 0)
            {
                player.DaoHang.WuDaoTask = null;
            }
            else
            {
                TaskObject task = new TaskObject();
                task.Id = model.Id.Value;
                task.TotalTimes = model.ValueInt32.Value;
                task.StartTime = model.ValueInt64.Value;
                player.DaoHang.WuDaoTask = task;
            }

            MessageCenter.SendMessage("DAOHANGWUDAOSTATUS");
        }

        /// <summary>
        /// ValueInt64 is the new total stored in DaoHang.Count, while ValueInt32 is only the amount
        /// shown in the gain message. RestoreDaoHang runs before RestoreAttributes, so attributes
        /// are rebuilt from the updated DaoHang values.
        /// </summary>
        protected void DaoHangValue(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.DaoHang.Count = model.ValueInt64.Value;
            player.RestoreDaoHang();
            player.RestoreAttributes();
            MessageManager.AddMessage(string.Format("获得{0}道行", model.ValueInt32.Value), Colors.Green);
            MessageCenter.SendMessage("DAOHANGCHANGED");
        }

        /// <summary>
        /// Reads Global.Player rather than obj. Only an existing DaoHang item is updated: Count
        /// comes from ValueInt32 and Turns from ValueInt64 cast to int. An unknown Id is ignored
        /// and sends no event.
        /// </summary>
        protected void DaoHangItemStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            DaoHangItem daoHang = Global.Player.DaoHang.Items.Find(d => d.Id == model.Id.Value);
            if (daoHang != null)
            {
                daoHang.Count = model.ValueInt32.Value;
                daoHang.Turns = (int)model.ValueInt64.Value;
                MessageCenter.SendMessage("DAOHANGCHANGED", daoHang.Id);
            }
        }

        protected void ResetPasswordStatus(object obj, DataModel dataModel)
        {
            CommonResponseModel model = (CommonResponseModel)dataModel;
            // For these status replies only success is counted for analytics. Every code is still
            // broadcast after being cast to its result enum.
            if ((ResetPasswordResult)model.Id.Value == ResetPasswordResult.Succeeded)
            {
                AnalysisAdaptor.AddEvent(AnalysisType.ResetPassword);
            }
            MessageCenter.SendMessage("ResetPassword", (ResetPasswordResult)model.Id.Value);
        }

        /// <summary>
        /// Same pattern as ResetPasswordStatus, using ChangeDaoHaoResult. The broadcast name
        /// ChangeUsername differs from the ChangeDaoHao reply name.
        /// </summary>
        protected void ChangeUsernameStatus(object obj, DataModel dataModel)
        {
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if ((ChangeDaoHaoResult)model.Id.Value == ChangeDaoHaoResult.Successded)
            {
                AnalysisAdaptor.AddEvent(AnalysisType.ChangeDaoHao);
            }
            MessageCenter.SendMessage("ChangeUsername", (ChangeDaoHaoResult)model.Id.Value);
        }

        /// <summary>
        /// Same pattern for LunHuiResult. Only Successded is counted for analytics, and every code
        /// is broadcast as LunHui.
        /// </summary>
        protected void LunHuiStatus(object obj, DataModel dataModel)
        {
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if((LunHuiResult)model.Id.Value == LunHuiResult.Successded)
            {
                AnalysisAdaptor.AddEvent(AnalysisType.LunHui);
            }
            MessageCenter.SendMessage("LunHui", (LunHuiResult)model.Id.Value);
        }

        /// <summary>
        /// Forwards the battle model to BATTLE listeners. Any state change is left to them.
        /// </summary>
        protected void BiShiStatus(object obj, DataModel dataModel)
        {
            BattleResponseModel model = (BattleResponseModel)dataModel;
            MessageCenter.SendMessage("BATTLE", model);
        }

        /// <summary>
        /// Forwards the model uncast. Listeners of LocationZhongZuStatus and ChangeZhongZu cast it
        /// themselves.
        /// </summary>
        protected void LocationZhongZuStatus(object obj, DataModel dataModel)
        {
            MessageCenter.SendMessage("LocationZhongZuStatus", dataModel);
        }

        protected void ChangeZhongZu(object obj, DataModel dataModel)
        {
            MessageCenter.SendMessage("ChangeZhongZu", dataModel);
        }

        /// <summary>
        /// Updates Global.Player and ignores obj. The counts are set and the rewards applied first,
        /// then BattleLog is rebuilt by parsing each log string as JSON into a ShiDaoLog, in order.
        /// A malformed log string throws out of the handler after counts and rewards are applied,
        /// so BattleLog and the JiFenChanged event are skipped.
        /// </summary>
        protected void ShiDaoStatus(object obj, DataModel dataModel)
        {
            ShiDaoStatusResponseModel model = (ShiDaoStatusResponseModel)dataModel;
            Global.Player.ShiDao.ShiDaoCount = model.ShiDaoCount;
            Global.Player.ShiDao.TiaoZhanCount = model.TiaoZhanCount;
            Global.Player.ApplyRewards(model.Rewards);
            List<ShiDaoLog> logs = new List<ShiDaoLog>();
            foreach (string log in model.Logs)
            {
                logs.Add(LitJson.JsonMapper.ToObject<ShiDaoLog>(log));
            }
            Global.Player.ShiDao.BattleLog = logs;
            MessageCenter.SendMessage("JiFenChanged");
        }

        /// <summary>
        /// On Successded, the DaoGuo JSON is parsed into a DaoGuoItem, appended to the player's
        /// list, and DaoGuo.Restore runs. Every other result only shows a red message. DaoGuoStatus
        /// is broadcast for all results, including ones not listed.
        /// </summary>
        protected void RongHeDaoGuo(object obj, DataModel dataModel)
        {
            DaoGuoResponseModel model = (DaoGuoResponseModel)dataModel;
            Player player = Global.Player;
            switch (model.RongHeDaoGuoResult)
            {
                case RongHeDaoGuoResult.Successded:
                    DaoGuoItem newDaoGuo = LitJson.JsonMapper.ToObject<DaoGuoItem>(model.DaoGuo);
                    player.DaoGuo.Items.Add(newDaoGuo);
                    player.DaoGuo.Restore();
                    // GameData.DaoGuos must hold an entry whose Id equals the new item's Quality,
                    // because its ColorId colours both the separator and the closing fragment
                    // around the quality and item names.
                    MessageManager.AddMessage(Helper.GetColoredText("融合天道，成功领悟", Colors.Green) + newDaoGuo.GetQualityName() + Helper.GetColoredText("·", GameData.Instance.DaoGuos.Find((d) => { return d.Id == newDaoGuo.Quality; }).ColorId) + newDaoGuo.GetName() + Helper.GetColoredText("之道果", GameData.Instance.DaoGuos.Find((d) => { return d.Id == newDaoGuo.Quality; }).ColorId));
                    break;
                case RongHeDaoGuoResult.Failed:
                    MessageManager.AddMessage(Helper.GetColoredText("融合天道失败，未领悟道果", Colors.Red));
                    break;
                case RongHeDaoGuoResult.DuplicateDaoGuo:
                    MessageManager.AddMessage(Helper.GetColoredText("领悟道果已拥有，自动丢弃", Colors.Red));
                    break;
                case RongHeDaoGuoResult.CannotRongHeDaoGuo:
                    MessageManager.AddMessage(Helper.GetColoredText("天道领悟尚未圆满，不能领悟道果", Colors.Red));
                    break;
                case RongHeDaoGuoResult.Full:
                    MessageManager.AddMessage(Helper.GetColoredText("由于天道压制，目前已达个人道果领悟上限", Colors.Red));
                    break;
                case RongHeDaoGuoResult.LocationFull:
                    MessageManager.AddMessage(Helper.GetColoredText("由于天道压制，目前已达该位面道果领悟上限", Colors.Red));
                    break;
                case RongHeDaoGuoResult.TimesFull:
                    MessageManager.AddMessage(Helper.GetColoredText("融合次数已达当日上限！请次日后尝试", Colors.Red));
                    break;
            }
            MessageCenter.SendMessage("DaoGuoStatus");
        }

        /// <summary>
        /// ValueInt64 acts as a status code. Values 0 and 2 are limit rejections that only show a
        /// message. Any other value, including a missing one because lifted comparisons with null
        /// are false, applies the change: the player's DaoGuo item whose Id equals model.Id becomes
        /// active when ValueInt32 is non-zero, so ValueInt32 0 deactivates it. Only this last path
        /// restores and sends events.
        /// </summary>
        protected void JiHuoDaoGuoStatus(object obj, DataModel dataModel)
        {
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.ValueInt64 == 0)
            {
                MessageManager.AddMessage(Helper.GetColoredText("由于天道压制，目前已达个人道果激活上限", Colors.Red));
            }
            else if (model.ValueInt64 == 2)
            {
                MessageManager.AddMessage(Helper.GetColoredText("由于天道压制，目前已达当前界面道果激活上限", Colors.Red));
            }
            else
            {
                Global.Player.DaoGuo.Items.Find((d) =>
                {
                    return d.Id == model.Id;
                }).IsActive = model.ValueInt32.Value != 0;
                Global.Player.DaoGuo.Restore();

                MessageCenter.SendMessage("JiHuoDaoGuoStatus");
                MessageCenter.SendMessage("DaoGuoStatus");
            }


        }

        /// <summary>
        /// Only shows one message per result, including the DunWuDian cost on success, and changes
        /// no state here. Both events fire for every result, and UpgradeDaoGuo carries the model so
        /// listeners can read the outcome.
        /// </summary>
        protected void UpgradeDaoGuo(object obj, DataModel dataModel)
        {
            DaoGuoUpgradeResponseModel model = (DaoGuoUpgradeResponseModel)dataModel;
            switch (model.UpgradeResult)
            {
                case DaoGuoUpgradeResult.Failed:
                    MessageManager.AddMessage("道果升级失败", Colors.Red);
                    break;
                case DaoGuoUpgradeResult.Successded:
                    MessageManager.AddMessage(string.Format("消耗{0}顿悟点", model.DunWuDianConsume), Colors.Red);
                    break;
                case DaoGuoUpgradeResult.FullLevel:
                    MessageManager.AddMessage("当前道果已满级", Colors.Red);
                    break;
                case DaoGuoUpgradeResult.ExpNotEnough:
                    MessageManager.AddMessage("经验不足，请潜心修炼", Colors.Red);
                    break;
                case DaoGuoUpgradeResult.DunWuDianNotEnough:
                    MessageManager.AddMessage("顿悟点不足，请潜心修炼", Colors.Red);
                    break;
            }
            MessageCenter.SendMessage("UpgradeDaoGuo", dataModel);
            MessageCenter.SendMessage("DaoGuoStatus");
        }

        /// <summary>
        /// ValueInt32, not Id, names the consumed DaoGuo item. It is removed if present and Restore
        /// follows. Both events are sent even when no item matched.
        /// </summary>
        protected void TunShiDaoGuo(object obj, DataModel dataModel)
        {
            CommonResponseModel model = (CommonResponseModel)dataModel;
            Player player = Global.Player;
            DaoGuoItem tunshi = player.DaoGuo.Items.Find((d) =>
            {
                return d.Id == model.ValueInt32.Value;
            });
            if(tunshi != null)
            {
                player.DaoGuo.Items.Remove(tunshi);
                player.DaoGuo.Restore();
            }
            MessageCenter.SendMessage("TunShiDaoGuo");
            MessageCenter.SendMessage("DaoGuoStatus");
        }

        /// <summary>
        /// A non-zero Id builds a new ShouHuTask with TotalTimes from ValueInt32 and StartTime from
        /// ValueInt64. A zero Id clears the task.
        /// </summary>
        protected void ShouHuJinDiStatus(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            if (model.Id.Value != 0)
            {
                TaskObject task = new TaskObject();
                task.Id = model.Id.Value;
                task.TotalTimes = model.ValueInt32.Value;
                task.StartTime = model.ValueInt64.Value;
                player.JinDi.ShouHuTask = task;
            }
            else
            {
                player.JinDi.ShouHuTask = null;
            }
            MessageCenter.SendMessage("ShouHuJinDiStatusChanged");
        }

        /// <summary>
        /// ShouHuTimes is always overwritten from ValueInt32. Only when ValueInt64 is present does
        /// the ShengWangItem whose ZhongZu equals Id, which must exist, take the new total. A
        /// positive gain reruns RestoreJinDi and reports the difference with the ZhongZu name, so
        /// stored 100 and new 130 reports 30. A drop changes the value silently, but
        /// ShengWangChanged still fires.
        /// </summary>
        protected void ShengWang(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            int zhongZuId = model.Id.Value;
            player.JinDi.ShouHuTimes = model.ValueInt32.Value;
            if (model.ValueInt64.HasValue)
            {
                long val = model.ValueInt64.Value;
                ShengWangItem item = player.ShengWang.Items.Find((s) =>
                {
                    return s.ZhongZu == zhongZuId;
                });
                long delta = val - item.ShengWang;
                item.ShengWang = val;
                if (delta > 0)
                {
                    player.RestoreJinDi();
                    MessageManager.AddMessage(string.Format("获得{0}{1}声望", GameData.Instance.ZhongZus.Find(z => z.Id == zhongZuId).Name, delta), Colors.Green);
                }
                MessageCenter.SendMessage("ShengWangChanged", zhongZuId);
            }
        }

        /// <summary>
        /// Finds or creates the JinDiItem for Id. A new item takes its ZhongZuId from the GameData
        /// JinDis entry with the same Id, which must exist. TiaoZhanLevel is overwritten before
        /// RestoreJinDi and the event.
        /// </summary>
        protected void TiaoZhanJinDi(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            JinDiItem item = player.JinDi.Items.Find(i => i.Id == model.Id.Value);
            if (item == null)
            {
                JinDiItem jinDi = new JinDiItem();
                jinDi.Id = model.Id.Value;
                jinDi.ZhongZuId = GameData.Instance.JinDis.Find(j => j.Id == jinDi.Id).ZhongZu;
                player.JinDi.Items.Add(jinDi);
                item = jinDi;
            }
            item.TiaoZhanLevel = model.ValueInt32.Value;
            player.RestoreJinDi();
            MessageCenter.SendMessage("TiaoZhanJinDi");
        }

        /// <summary>
        /// Id carries the new YuanLi total and ValueInt32 the new used amount. Both differences are
        /// taken before the stored values are overwritten. For example, Total 50 to 60 and Used 20
        /// to 25 reports 10 gained, then 5 consumed. Decreases produce no message. YuanLi.Restore
        /// runs before RestoreExp.
        /// </summary>
        protected void YuanLiChanged(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;

            CommonResponseModel model = (CommonResponseModel)dataModel;
            double delta = model.Id.Value - player.YuanLi.Total;
            int deltaUsed = model.ValueInt32.Value - player.YuanLi.Used;
            LogManager.DevLog(string.Format("当前愿力：{0}", player.YuanLi.Total), string.Format("Server端返回愿力：{0}", model.Id.Value), string.Format("新增愿力：{0}", delta));
            player.YuanLi.Total = model.Id.Value;
            player.YuanLi.Used = model.ValueInt32.Value;
            player.YuanLi.Restore();
            player.RestoreExp();
            if (delta > 0)
            {
                MessageManager.AddMessage(string.Format("恭喜道友获得{0}点愿力", delta), Colors.Green);
            }
            if (deltaUsed > 0)
            {
                MessageManager.AddMessage(string.Format("消耗{0}点愿力", deltaUsed), Colors.Red);
            }
            MessageCenter.SendMessage("YuanLiChanged");

        }

        /// <summary>
        /// Stores the custom title and its use count, reruns RestoreExp, then reads the formatted
        /// title back through GetDingZhiChengHao(true) for the congratulation line. The message is
        /// shown for every such reply.
        /// </summary>
        protected void DingZhiChengHaoChanged(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            DingZhiChengHaoResponseModel model = (DingZhiChengHaoResponseModel)dataModel;
            player.DingZhiChengHao.ChengHao = model.ChengHao;
            player.DingZhiChengHao.UsedCount = model.UsedCount;
            player.RestoreExp();
            string chenghao = player.GetDingZhiChengHao(true);
            MessageManager.AddMessage(string.Format("恭喜道友获得【{0}】定制称号", chenghao), Colors.Green);
            MessageCenter.SendMessage("DingZhiChengHaoChanged");
        }

        /// <summary>
        /// A non-zero Id marks the custom title active and zero marks it inactive. Nothing is
        /// recomputed before the event.
        /// </summary>
        protected void DingZhiChengHaoStatusChanged(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.DingZhiChengHao.IsActived = model.Id.Value != 0;
            MessageCenter.SendMessage("DingZhiChengHaoStatusChanged");
        }


        /// <summary>
        /// Stores the active id and the activation timestamp from ValueInt64. The TianFus entry
        /// with that Id must exist for its name to appear in the message.
        /// </summary>
        private void ActiveTianFu(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            player.TianFu.ActiveId = model.Id.Value;
            player.TianFu.LastActiveTimestamp = model.ValueInt64.Value;
            ZhongZuTianFuData tianfu = GameData.Instance.TianFus.Find(t => t.Id == player.TianFu.ActiveId);
            MessageManager.AddMessage(string.Format("恭喜道友成功激活【{0}】天赋", tianfu.Name), Colors.Green);

            MessageCenter.SendMessage("ActiveTianFuStatusChanged");
        }

        /// <summary>
        /// The TianFu item with this Id must already exist, and so must its GameData entry. The
        /// level is compared before it is overwritten, so Level 2 with ValueInt32 3 shows the
        /// upgrade message, while an equal or lower value is stored silently. RestoreZhongZuTianFu
        /// then recomputes.
        /// </summary>
        private void UpgradeTianFu(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            TianFuItem item = player.TianFu.Items.Find(i => i.Id == model.Id.Value);
            ZhongZuTianFuData tianfu = GameData.Instance.TianFus.Find(t => t.Id == item.Id);
            if (model.ValueInt32.Value > item.Level)
            {
                MessageManager.AddMessage(string.Format("【{0}】天赋成功升级", tianfu.Name), Colors.Green);
            }
            item.Level = model.ValueInt32.Value;
            player.RestoreZhongZuTianFu();
            MessageCenter.SendMessage("UpgradeTianFu");
        }

        /// <summary>
        /// ValueInt32 is the new used count of TianFu points. A positive difference reports
        /// consumption, so used 4 becoming 6 reports 2. A decrease is stored without a message.
        /// </summary>
        private void TianFuDianChanged(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
            int delta = model.ValueInt32.Value - player.TianFu.UsedTianFuDian;
            player.TianFu.UsedTianFuDian = model.ValueInt32.Value;
            player.RestoreZhongZuTianFu();
            if (delta > 0)
            {
                MessageManager.AddMessage(string.Format("消耗{0}天赋点", delta), Colors.Red);
            }
            MessageCenter.SendMessage("TianFuDianChanged");
        }

        /// <summary>
        /// ValueInt32 is the remaining DaoXin total, and usage is the old total minus the new one.
        /// For example, 10 becoming 7 reports 3 consumed, while an increase is stored silently.
        /// DaoXin.Restore runs, but no MessageCenter event is sent.
        /// </summary>
        private void CostDaoXin(object obj, DataModel dataModel)
        {
            Player player = (Player)obj;
            CommonResponseModel model = (CommonResponseModel)dataModel;
         
            int usedDaoXin = player.DaoXin.TotalRequestedCount - model.ValueInt32.Value;
            player.DaoXin.TotalRequestedCount = model.ValueInt32.Value;
            player.DaoXin.Restore();
            if (usedDaoXin > 0)
            {
                 MessageManager.AddMessage(string.Format("消耗{0}道心", usedDaoXin), Colors.Red);
            }
        }
    }
}
