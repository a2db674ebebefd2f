/*
 * Holds client-wide static state and start-up. InitializeData registers a prefab path for each UI
 * type, decrypts and parses the game data, builds a per-feature parameter table and the color
 * palette from that data, runs ClientHotfix.Init, and finally creates the Player. LoadParameters
 * and LoadColors read GameData.Instance, so LoadGameData must run before them, as it does here.
 * The formatting and lookup helpers read Global.Player and GameData.Instance, so they need
 * InitializeData to have finished. MessageManager queues popup texts under a lock and turns them
 * into popup windows when ProcessMessages is called, and Messages holds string constants named
 * after client messages.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.UI;

namespace DorraTec.Client
{
    public class Global
    {
        public static readonly string FeatureItemHiddenStatus = "featureItemHiddenStatus";
        public static readonly string Settings = "settings";

        /// <summary>
        /// Stays null until InitializeData assigns it as its last step, so GetExpDisplayString,
        /// GetBaseFeature and GetExpCostSeconds throw NullReferenceException if they are called
        /// earlier.
        /// </summary>
        public static Player Player = null;
        public static string OfflineMessage = "";
        /// <summary>
        /// Null until LoadParameters fills it with one entry per feature type, so readers must run
        /// after InitializeData.
        /// </summary>
        public static Dictionary<FeatureType, FeatureParameters> FeatureParametersGroup = null;
        public static int DunWuDianSelected = 1;

        /// <summary>
        /// The Clear at the start of LoadPrefabs lets this run again without re-adding the same
        /// keys. A second call also replaces GameData.Instance and Player with new objects.
        /// </summary>
        public static void InitializeData()
        {
            LoadPrefabs();
            LoadGameData();
            LoadParameters();
            LoadColors();
            ClientHotfix.Init();

            Player = new Player();
        }

        /// <summary>
        /// Converts an experience amount into the unit of the player's current location and formats
        /// it. The location's UnitLevel and UnitPower define the divisor, and its UnitName, wrapped
        /// in 【】, goes to ToUnitString with the Units table, the color and the decimal count (-1 is
        /// passed through unchanged).
        /// </summary>
        public static string GetExpDisplayString(Number number, string color = "", int specifiedDecimals = -1)
        {
            // GetLocation is treated as one-based: location 1 reads Locations[0] and location 3
            // reads Locations[2]. A result of 0, or one beyond the table's count, makes the index
            // lookup throw.
            int playerLocation = Player.GetLocation() - 1;
            int locationUnitLevel = GameData.Instance.Locations[playerLocation].UnitLevel;
            int locationUnitPower = GameData.Instance.Locations[playerLocation].UnitPower;
            string locationUnitName = GameData.Instance.Locations[playerLocation].UnitName;
            Number output = number.Clone();
            // When both UnitLevel and UnitPower are 0 the amount is shown as it is; otherwise it
            // is divided by a Number built from 1 and that level and power.
            if (locationUnitLevel > 0 || locationUnitPower > 0)
            {
                output = output / new Number(1d, locationUnitLevel, locationUnitPower);
            }
            return output.ToUnitString(GameData.Instance.Units, color, $"【{locationUnitName}】", specifiedDecimals);
        }

        /// <summary>
        /// Copies seven fixed palette entries by index 0 to 6, so GameData.Instance.Colors needs at
        /// least seven entries or the lookup throws. The order of that table decides which RGB
        /// value each named color gets.
        /// </summary>
        private static void LoadColors()
        {
            Colors.White = GameData.Instance.Colors[0].RGB;
            Colors.Green = GameData.Instance.Colors[1].RGB;
            Colors.Blue = GameData.Instance.Colors[2].RGB;
            Colors.Purple = GameData.Instance.Colors[3].RGB;
            Colors.Orange = GameData.Instance.Colors[4].RGB;
            Colors.Red = GameData.Instance.Colors[5].RGB;
            Colors.Gold = GameData.Instance.Colors[6].RGB;
        }

        /// <summary>
        /// Game.GameData is encrypted text whose plaintext is JSON. Helper.DecryptString decrypts
        /// it, and LitJson deserializes it into a new GameData that replaces GameData.Instance.
        /// </summary>
        private static void LoadGameData()
        {
            string decodedData = Helper.DecryptString(Game.GameData);
            GameData.Instance = JsonMapper.ToObject<GameData>(decodedData);
        }

        /// <summary>
        /// Builds 16 entries, one per feature type, each pairing the request type with that
        /// feature's data list and its level list. ActionCallbackType repeats the enum name as
        /// text; for example, FeatureType.LianQi gets "LianQi", RequestType.LianQi, Equipments and
        /// EquipmentLevels.
        /// </summary>
        private static void LoadParameters()
        {
            // LianDan, ZhenFa, FuZhou, DaoTu and DaoLv get a new empty LevelData list rather than
            // a table from the game data, so readers see zero levels instead of null. The entries
            // hold the list objects of the current GameData.Instance and keep pointing at them if
            // GameData.Instance is later replaced without this running again.
            FeatureParametersGroup = new Dictionary<FeatureType, FeatureParameters>
            {
                { FeatureType.LianDan, new FeatureParameters { ActionCallbackType = "LianDan", ActionType = RequestType.LianDan, BuffFeatureData = GameData.Instance.DanYaos, LevelData = new List<BaseData>()} },
                { FeatureType.LianQi, new FeatureParameters { ActionCallbackType = "LianQi", ActionType = RequestType.LianQi, BuffFeatureData = GameData.Instance.Equipments, LevelData = GameData.Instance.EquipmentLevels} },
                { FeatureType.ZiZhi, new FeatureParameters { ActionCallbackType = "ZiZhi", ActionType = RequestType.ZiZhi, BuffFeatureData = GameData.Instance.ZiZhis, LevelData = GameData.Instance.ZiZhiLevels} },
                { FeatureType.Body, new FeatureParameters { ActionCallbackType = "Body", ActionType = RequestType.Body, BuffFeatureData = GameData.Instance.Bodies, LevelData = GameData.Instance.BodyLevels} },
                { FeatureType.Soul, new FeatureParameters { ActionCallbackType = "Soul", ActionType = RequestType.Soul, BuffFeatureData = GameData.Instance.Souls, LevelData = GameData.Instance.SoulLevels} },
                { FeatureType.GongFa, new FeatureParameters { ActionCallbackType = "GongFa", ActionType = RequestType.GongFa, BuffFeatureData = GameData.Instance.GongFas, LevelData = GameData.Instance.GongFaLevels} },
                { FeatureType.BenMing, new FeatureParameters { ActionCallbackType = "BenMing", ActionType = RequestType.BenMing, BuffFeatureData = GameData.Instance.BenMings, LevelData = GameData.Instance.BenMingLevels} },
                { FeatureType.ZhenFa, new FeatureParameters { ActionCallbackType = "ZhenFa", ActionType = RequestType.ZhenFa, BuffFeatureData = GameData.Instance.ZhenFas, LevelData = new List<BaseData>()} },
                { FeatureType.FuZhou, new FeatureParameters { ActionCallbackType = "FuZhou", ActionType = RequestType.FuZhou, BuffFeatureData = GameData.Instance.FuZhous, LevelData = new List<BaseData>()} },
                { FeatureType.KuiLei, new FeatureParameters { ActionCallbackType = "KuiLei", ActionType = RequestType.KuiLei, BuffFeatureData = GameData.Instance.KuiLeis, LevelData = GameData.Instance.KuiLeiLevels} },
                { FeatureType.ChongWu, new FeatureParameters { ActionCallbackType = "ChongWu", ActionType = RequestType.ChongWu, BuffFeatureData = GameData.Instance.ChongWus, LevelData = GameData.Instance.ChongWuLevels} },
                { FeatureType.LiLian, new FeatureParameters { ActionCallbackType = "LiLian", ActionType = RequestType.LiLian, BuffFeatureData = GameData.Instance.LiLians, LevelData = GameData.Instance.LiLianLevels} },
                { FeatureType.ZongMen, new FeatureParameters { ActionCallbackType = "ZongMen", ActionType = RequestType.ZongMen, BuffFeatureData = GameData.Instance.ZongMens, LevelData = GameData.Instance.ZongMenLevels} },
                { FeatureType.DaoTu, new FeatureParameters { ActionCallbackType = "DaoTu", ActionType = RequestType.DaoTu, BuffFeatureData = GameData.Instance.DaoTus, LevelData = new List<BaseData>()} },
                { FeatureType.DaoLv, new FeatureParameters { ActionCallbackType = "DaoLv", ActionType = RequestType.DaoLv, BuffFeatureData = GameData.Instance.DaoLvs, LevelData = new List<BaseData>()} },
                { FeatureType.ZhuanSheng, new FeatureParameters { ActionCallbackType = "ZhuanSheng", ActionType = RequestType.ZhuanSheng, BuffFeatureData = GameData.Instance.ZhuanShengs, LevelData = GameData.Instance.ZhuanShengLevels} },
            };
        }

        /// <summary>
        /// Maps a feature type to the player's object for it. The names match except LianDan, which
        /// returns Player.DanYao, and LianQi, which returns Player.Equipment.
        /// </summary>
        public static BaseFeature GetBaseFeature(FeatureType featureType)
        {
            switch (featureType)
            {
                case FeatureType.BenMing:
                    return Player.BenMing;
                case FeatureType.Body:
                    return Player.Body;
                case FeatureType.ChongWu:
                    return Player.ChongWu;
                case FeatureType.DaoLv:
                    return Player.DaoLv;
                case FeatureType.DaoTu:
                    return Player.DaoTu;
                case FeatureType.FuZhou:
                    return Player.FuZhou;
                case FeatureType.GongFa:
                    return Player.GongFa;
                case FeatureType.KuiLei:
                    return Player.KuiLei;
                case FeatureType.LianDan:
                    return Player.DanYao;
                case FeatureType.LianQi:
                    return Player.Equipment;
                case FeatureType.LiLian:
                    return Player.LiLian;
                case FeatureType.Soul:
                    return Player.Soul;
                case FeatureType.ZhenFa:
                    return Player.ZhenFa;
                case FeatureType.ZhuanSheng:
                    return Player.ZhuanSheng;
                case FeatureType.ZiZhi:
                    return Player.ZiZhi;
                case FeatureType.ZongMen:
                    return Player.ZongMen;
                // Any value not listed above falls back to Player.DanYao, the same object LianDan
                // returns, so an unknown type yields that feature instead of an exception.
                default:
                    return Player.DanYao;
            }
        }

        /// <summary>
        /// Splits a second count into hours, minutes and seconds as "HH:MM:SS". Hours are not
        /// capped at 24 and get more digits when needed, and the int cast drops fractional seconds.
        /// Example: 3725.9 gives h = 1, temp = 125, m = 2 and s = 5, so "01:02:05"; 90000 gives
        /// "25:00:00".
        /// </summary>
        public static string GetTimeFormat(Number seconds)
        {
            double totalSeconds = seconds.ToDouble();
            long h = (long)(totalSeconds / 3600);
            // Subtracting the whole hours leaves under 3600 seconds, which fits an int before the
            // minute and second split.
            int temp = (int)(totalSeconds - h * 3600);
            int m = temp / 60;
            int s = temp % 60;
            return $"{h:D2}:{m:D2}:{s:D2}";
        }

        /// <summary>
        /// Uses the same split as the Number overload but starts from a whole second count, so
        /// nothing is truncated: 59 gives "00:00:59" and 3600 gives "01:00:00".
        /// </summary>
        public static string GetTimeFormat(long seconds)
        {
            double totalSeconds = seconds;
            long h = (long)(totalSeconds / 3600);
            int temp = (int)(totalSeconds - h * 3600);
            int m = temp / 60;
            int s = temp % 60;
            return $"{h:D2}:{m:D2}:{s:D2}";
        }

        /// <summary>
        /// Registers the prefab path of each UI type under the type's full name. Paths are
        /// folder-style strings, and several differ from the type name: BodyUI uses
        /// "Practice/RouTi", SoulUI uses "Practice/LingHun" and DanYaoItemUI uses
        /// "Practice/LianDanItem".
        /// </summary>
        private static void LoadPrefabs()
        {
            // Clearing first makes the table hold only the entries below, so a repeat call does
            // not add the same keys a second time.
            Game.AppSetting.PrefabsPath.Clear();

            Game.AppSetting.PrefabsPath.Add(typeof(MainUI).FullName, "Main");
            Game.AppSetting.PrefabsPath.Add(typeof(BuffItemUI).FullName, "BuffItem");
            Game.AppSetting.PrefabsPath.Add(typeof(LoginUI).FullName, "Login");
            Game.AppSetting.PrefabsPath.Add(typeof(PopupMessageUI).FullName, "PopupMessage");
            Game.AppSetting.PrefabsPath.Add(typeof(TabToggleUI).FullName, "Common/TabToggleButton");

            //修行功能
            Game.AppSetting.PrefabsPath.Add(typeof(PracticeUI).FullName, "Practice/Practice");
            Game.AppSetting.PrefabsPath.Add(typeof(LianDanUI).FullName, "Practice/LianDan");
            Game.AppSetting.PrefabsPath.Add(typeof(LianQiUI).FullName, "Practice/LianQi");
            Game.AppSetting.PrefabsPath.Add(typeof(ZiZhiUI).FullName, "Practice/ZiZhi");
            Game.AppSetting.PrefabsPath.Add(typeof(BodyUI).FullName, "Practice/RouTi");
            Game.AppSetting.PrefabsPath.Add(typeof(SoulUI).FullName, "Practice/LingHun");
            Game.AppSetting.PrefabsPath.Add(typeof(GongFaUI).FullName, "Practice/GongFa");
            Game.AppSetting.PrefabsPath.Add(typeof(BenMingUI).FullName, "Practice/BenMing");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhenFaUI).FullName, "Practice/ZhenFa");
            Game.AppSetting.PrefabsPath.Add(typeof(FuZhouUI).FullName, "Practice/FuZhou");
            Game.AppSetting.PrefabsPath.Add(typeof(KuiLeiUI).FullName, "Practice/KuiLei");
            Game.AppSetting.PrefabsPath.Add(typeof(ChongWuUI).FullName, "Practice/ChongWu");
            Game.AppSetting.PrefabsPath.Add(typeof(LiLianUI).FullName, "Practice/LiLian");
            Game.AppSetting.PrefabsPath.Add(typeof(ZongMenUI).FullName, "Practice/ZongMen");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoTuUI).FullName, "Practice/DaoTu");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoLvUI).FullName, "Practice/DaoLv");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhuanShengUI).FullName, "Practice/ZhuanSheng");

            //修行功能Item
            Game.AppSetting.PrefabsPath.Add(typeof(DanYaoItemUI).FullName, "Practice/LianDanItem");
            Game.AppSetting.PrefabsPath.Add(typeof(LianQiItemUI).FullName, "Practice/LianQiItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ZiZhiItemUI).FullName, "Practice/ZiZhiItem");
            Game.AppSetting.PrefabsPath.Add(typeof(BodyItemUI).FullName, "Practice/RouTiItem");
            Game.AppSetting.PrefabsPath.Add(typeof(SoulItemUI).FullName, "Practice/LingHunItem");
            Game.AppSetting.PrefabsPath.Add(typeof(GongFaItemUI).FullName, "Practice/GongFaItem");
            Game.AppSetting.PrefabsPath.Add(typeof(BenMingItemUI).FullName, "Practice/BenMingItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhenFaItemUI).FullName, "Practice/ZhenFaItem");
            Game.AppSetting.PrefabsPath.Add(typeof(FuZhouItemUI).FullName, "Practice/FuZhouItem");
            Game.AppSetting.PrefabsPath.Add(typeof(KuiLeiItemUI).FullName, "Practice/KuiLeiItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ChongWuItemUI).FullName, "Practice/ChongWuItem");
            Game.AppSetting.PrefabsPath.Add(typeof(LiLianItemUI).FullName, "Practice/LiLianItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ZongMenItemUI).FullName, "Practice/ZongMenItem");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoTuItemUI).FullName, "Practice/DaoTuItem");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoLvItemUI).FullName, "Practice/DaoLvItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhuanShengItemUI).FullName, "Practice/ZhuanShengItem");

            // LunHui and the ZiZhi sub-screens sit one folder deeper than the other practice
            // prefabs.
            Game.AppSetting.PrefabsPath.Add(typeof(LunHuiUI).FullName, "Practice/LunHui/LunHui");
            Game.AppSetting.PrefabsPath.Add(typeof(LunHuiItemUI).FullName, "Practice/LunHui/LunHuiItem");

            Game.AppSetting.PrefabsPath.Add(typeof(TianFuUI).FullName, "Practice/ZiZhi/TianFu");
            Game.AppSetting.PrefabsPath.Add(typeof(TianFuItemUI).FullName, "Practice/ZiZhi/TianFuItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ShuXingUI).FullName, "Practice/ZiZhi/ShuXing");

            //师道
            Game.AppSetting.PrefabsPath.Add(typeof(ShiDaoUI).FullName, "ShiDao/ShiDao");
            Game.AppSetting.PrefabsPath.Add(typeof(ShiDaoRewardsUI).FullName, "ShiDao/ShiDaoRewards");

            //道心
            Game.AppSetting.PrefabsPath.Add(typeof(DaoXinUI).FullName, "DaoXin/DaoXin");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoXinItemUI).FullName, "DaoXin/DaoXinItem");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoHangUI).FullName, "DaoXin/DaoHang");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoHangItemUI).FullName, "DaoXin/DaoHangItem");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoGuoUI).FullName, "DaoXin/DaoGuo");
            Game.AppSetting.PrefabsPath.Add(typeof(DaoGuoItemUI).FullName, "DaoXin/DaoGuoItem");

            Game.AppSetting.PrefabsPath.Add(typeof(XianYuanUI).FullName, "XianYuan/XianYuan");
            Game.AppSetting.PrefabsPath.Add(typeof(XianYuanItemUI).FullName, "XianYuan/XianYuanItem");
            Game.AppSetting.PrefabsPath.Add(typeof(RewardUI).FullName, "XianYuan/Reward");
            Game.AppSetting.PrefabsPath.Add(typeof(RewardItemUI).FullName, "XianYuan/RewardItem");

            Game.AppSetting.PrefabsPath.Add(typeof(JieMianUI).FullName, "JieMian/JieMian");
            Game.AppSetting.PrefabsPath.Add(typeof(JieMianItemUI).FullName, "JieMian/JieMianItem");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhongZuUI).FullName, "JieMian/ZhongZu");
            Game.AppSetting.PrefabsPath.Add(typeof(ZhongZuItemUI).FullName, "JieMian/ZhongZuItem");

            Game.AppSetting.PrefabsPath.Add(typeof(MiJingUI).FullName, "MiJing/MiJing");
            Game.AppSetting.PrefabsPath.Add(typeof(MiJingItemUI).FullName, "MiJing/MiJingItem");
            Game.AppSetting.PrefabsPath.Add(typeof(JinDiUI).FullName, "MiJing/JinDi");
            Game.AppSetting.PrefabsPath.Add(typeof(JinDiItemUI).FullName, "MiJing/JinDiItem");

            Game.AppSetting.PrefabsPath.Add(typeof(BattleRecordUI).FullName, "Battle/BattleRecord");
            // The two empty battle unit classes appear here only as full-name keys.
            Game.AppSetting.PrefabsPath.Add(typeof(BattleUnitLeftUI).FullName, "Battle/BattleUnitLeft");
            Game.AppSetting.PrefabsPath.Add(typeof(BattleUnitRightUI).FullName, "Battle/BattleUnitRight");

            // Like Main, BuffItem, Login and PopupMessage, the ranking paths have no folder.
            Game.AppSetting.PrefabsPath.Add(typeof(RankingUI).FullName, "Ranking");
            Game.AppSetting.PrefabsPath.Add(typeof(RankingItemUI).FullName, "RankingItem");

            Game.AppSetting.PrefabsPath.Add(typeof(ChengHaoUI).FullName, "ChengHao/ChengHao");
            Game.AppSetting.PrefabsPath.Add(typeof(ChengHaoItemUI).FullName, "ChengHao/ChengHaoItem");
            Game.AppSetting.PrefabsPath.Add(typeof(YuanLiUI).FullName, "ChengHao/YuanLi");

            Game.AppSetting.PrefabsPath.Add(typeof(SettingUI).FullName, "Settings/Settings");
        }

        /// <summary>
        /// Estimates the time needed to reach a required experience. The missing amount divided by
        /// Player.Exp.Speed gives a step count, which is then multiplied by Player.ExpInterval.
        /// Example: required 100, current 30 and speed 20 give 3.5 steps, rounded up to 4, so the
        /// result is 4 × ExpInterval.
        /// </summary>
        public static Number GetExpCostSeconds(Number required)
        {
            Number count = (required - Player.Exp.CurrentExp) / Player.Exp.Speed;
            // Only a positive count in plain form (UnitId 0, Power 0) has its BaseValue rounded up
            // to a whole step. Counts in a larger unit keep their fraction. A zero or negative
            // count, which occurs when the player already has enough experience, is passed through
            // unrounded.
            if (count > Number.Zero && count.UnitId == 0 && count.Power == 0)
            {
                count.BaseValue = System.Math.Ceiling(count.BaseValue);
            }
            return count * Player.ExpInterval;
        }

        /// <summary>
        /// Turns a millisecond span into one rounded value with a Chinese unit: over 3600 s gives
        /// hours to one decimal (小时), over 60 s gives whole minutes (分钟), and over 0 s gives whole
        /// seconds (秒). Example: 5,400,000 ms is 5400 s, giving "1.5小时"; exactly 3,600,000 ms falls
        /// to the minute branch and gives "60分钟".
        /// </summary>
        public static string GetTotalTimespan(double milliseconds)
        {
            double totalSeconds = milliseconds / 1000;
            // Zero or negative input skips every branch and returns "0秒".
            double time = 0;
            string unit = "秒";
            if (totalSeconds > 3600)
            {
                time = System.Math.Round(totalSeconds / 3600, 1);
                unit = "小时";
            }
            else if (totalSeconds > 60)
            {
                // Math.Round rounds half to even by default, so 150 s (2.5 minutes) gives "2分钟"
                // and 210 s (3.5 minutes) gives "4分钟".
                time = System.Math.Round(totalSeconds / 60);
                unit = "分钟";
            }
            else if (totalSeconds > 0)
            {
                time = System.Math.Round(totalSeconds);
                unit = "秒";
            }
            // The double is turned into text with the current culture, so the decimal separator of
            // an hour value follows that culture.
            return time + unit;
        }
    }

    /// <summary>
    /// Queues popup messages from any caller under one lock and shows them all when ProcessMessages
    /// runs. The list holds string arrays of message and color, typed as object.
    /// </summary>
    public class MessageManager
    {
        private static List<object> messages = new List<object>();
        private static readonly object locker = new object();

        public static void AddMessage(string message, string color = "")
        {
            lock (locker)
            {
                // Each entry is a two-element array of text and color, and color defaults to an
                // empty string.
                messages.Add(new string[] { message, color });
            }
        }

        public static void ProcessMessages()
        {
            lock (locker)
            {
                // Each queued message gets its own popup, created in queue order, and its queue
                // position i is passed as "index".
                for (int i = 0; i < messages.Count; i++)
                {
                    string[] curMessage = (string[])messages[i];
                    PopupMessageUI ui = UIManagerAdaptor.LoadUI<PopupMessageUI>();
                    ui.Set("message", curMessage[0]);
                    // Entries added through AddMessage always have two elements, so color and
                    // index are set for each one.
                    if (curMessage.Length > 1)
                    {
                        ui.Set("color", curMessage[1]);
                        ui.Set("index", i);
                    }
                    // Set runs before Start and ShowIUI, so the popup already holds its message,
                    // color and index when it starts.
                    ui.Start();
                    UIManager.ShowIUI(ui);
                }
                // The list is cleared while the lock is still held. A message added from another
                // thread therefore waits until the batch is shown and is not lost between the loop
                // and the Clear.
                messages.Clear();
            }
        }
    }

    /// <summary>
    /// Most values are the PascalCase form of the name, and nameof entries equal their identifier
    /// exactly. A few differ from the identifier: CHANGEDAOHAO is "ChangeUsername" and JIHUODAOGUO
    /// is "JiHuoDaoGuoStatus".
    /// </summary>
    public class Messages
    {
        public const string PRACTICE_EXP = "PracticeExp";
        public const string PLAYER_INFO = "PlayerInfo";
        public const string NETWORK_ERROR = "NetworkError";
        public const string LOGIN = "Login";
        public const string UPGRADE_PLAYER = "UpgradePlayer";
        public const string REGISTER = "Register";
        /// <summary>
        /// LIANDAN and the other feature names up to CHONGWU, except BUFF_CHANGED, hold the same
        /// text as the matching ActionCallbackType values in Global.FeatureParametersGroup.
        /// </summary>
        public const string LIANDAN = "LianDan";
        public const string BUFF_CHANGED = "BuffChanged";
        public const string LIANQI = "LianQi";
        public const string ZIZHI = "ZiZhi";
        public const string BODY = "Body";
        public const string SOUL = "Soul";
        public const string GONGFA = "GongFa";
        public const string BENMING = "BenMing";
        public const string ZHENFA = "ZhenFa";
        public const string FUZHOU = "FuZhou";
        public const string DAOTU = "DaoTu";
        public const string DAOLV = "DaoLv";
        public const string ZHUANSHENG = "ZhuanSheng";
        public const string LILIAN = "LiLian";
        public const string ZONGMEN = "ZongMen";
        public const string KUILEI = "KuiLei";
        public const string CHONGWU = "ChongWu";
        public const string RANKING = "Ranking";
        public const string EXPCHANGED = "ExpChanged";

        public const string DAOXIN = "DaoXin";
        public const string XianYuanChanged = nameof(XianYuanChanged);
        /// <summary>
        /// nameof yields the identifier, so this value is the upper-case "EXPLOREFUDI". Ordinary
        /// case-sensitive string comparison would not match "ExploreFuDi".
        /// </summary>
        public const string EXPLOREFUDI = nameof(EXPLOREFUDI);
        public const string SWEEPFUDI = nameof(SWEEPFUDI);
        public const string SWEEPFUDISTATUS = nameof(SWEEPFUDISTATUS);
        public const string RETREIVEGIFT = nameof(RETREIVEGIFT);
        public const string POJIESTATUS = nameof(POJIESTATUS);
        public const string DAOZHONGSTATUS = nameof(DAOZHONGSTATUS);
        public const string GETDAOZHONG = nameof(GETDAOZHONG);

        public const string MIJINGSTATUSCHANGED = nameof(MIJINGSTATUSCHANGED);
        public const string DUNWUDIANCHANGED = nameof(DUNWUDIANCHANGED);
        public const string CHENGHAOCHANGED = nameof(CHENGHAOCHANGED);
        public const string LOCATIONPOPULATIONS = nameof(LOCATIONPOPULATIONS);
        public const string DAOHANGCHANGED = nameof(DAOHANGCHANGED);
        public const string DAOHANGWUDAOSTATUS = nameof(DAOHANGWUDAOSTATUS);
        public const string RESETPASSWORD = "ResetPassword";

        public const string CHANGEDAOHAO = "ChangeUsername";
        public const string LUNHUI = "LunHui";
        public const string BATTLE = nameof(BATTLE);
        public const string LOCATIONZHONGZUSTATUS = "LocationZhongZuStatus";
        public const string CHANGEZHONGZU = "ChangeZhongZu";
        public const string DAOGUOSTATUS = "DaoGuoStatus";
        public const string JIFENCHANGED = "JiFenChanged";
        public const string JIHUODAOGUO = "JiHuoDaoGuoStatus";
        public const string RONGHETIANDAO = nameof(RONGHETIANDAO);
        public const string UPGRADEDAOGUO = "UpgradeDaoGuo";
        public const string TUNSHIDAOGUO = "TunShiDaoGuo";
        public const string SHOUHUJINDISTATUS = "ShouHuJinDiStatusChanged";
        public const string SHENGWANGCHANGED = "ShengWangChanged";
        public const string EXPLOREJINDI = "ExploreJinDi";
        public const string SWEEPJINDI = "SweepJinDi";
        public const string TIAOZHANJINDI = "TiaoZhanJinDi";

        public const string YUANLICHANGED = "YuanLiChanged";
        public const string DINGZHICHENGHAOCHANGED = "DingZhiChengHaoChanged";
        public const string DINGZHICHENGHAOSTATUSCHANGED = "DingZhiChengHaoStatusChanged";

        public const string ACTIVETIANFUSTATUSCHANGED = "ActiveTianFuStatusChanged";
        public const string UPGRADETIANFU = "UpgradeTianFu";
        public const string TIANFUDIANCHANGED = "TianFuDianChanged";
    }
}
