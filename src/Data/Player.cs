/*
 * Holds a player's progress and rebuilds the values derived from it through the GameData tables.
 * The constructor creates every feature object. Restore then restores each feature and runs the
 * Restore helpers in an order where later steps read what earlier ones set. RestoreExp merges the
 * feature buffs into the exp speed, the DaoXin and XianYuan counts and the display strings.
 * ApplyRewards, Upgrade and RestoreFeature each change one part and refresh only what they touch,
 * so RestoreFeature depends on TotalBuffsString already being built by Restore.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
   [System.Serializable]
   public class Player : IRestorable
   {
      [Savable]
      public bool IsModifiedByAdmin;
      [Savable]
      public string Name;
      [Savable]
      public int Gender;
      [Savable]
      public int Level = 1;
      [Savable]
      public int Status;
      [Savable]
      public double Age = 0; // 岁数
      public int WuXing = 110;
      /// <summary>
      /// This is read from GameData.Instance when the object is created, so game data must be
      /// loaded before any Player is constructed, including through the parameterless constructor.
      /// </summary>
      public int ExpInterval = GameData.Instance.CommonConfig.ExpInterval;
      [Savable]
      public long ExpStartTime;
      [Savable]
      public Exp Exp;
      [Savable]
      public long OfflineTimestamp;
      [Savable]
      public long CreatedTimestamp;
      [Savable]
      public List<double[]> LogEvents;
      #region Features
      [Savable]
      public DaoXin DaoXin;
      [Savable]
      public XianYuan XianYuan;
      [Savable]
      public DanYao DanYao;
      [Savable]
      public LianQi Equipment;
      [Savable]
      public ZiZhi ZiZhi;
      [Savable]
      public Body Body;
      [Savable]
      public Soul Soul;
      [Savable]
      public GongFa GongFa;
      [Savable]
      public BenMing BenMing;
      [Savable]
      public ZhenFa ZhenFa;
      [Savable]
      public FuZhou FuZhou;
      [Savable]
      public KuiLei KuiLei;
      [Savable]
      public ChongWu ChongWu;
      [Savable]
      public LiLian LiLian;
      [Savable]
      public ZongMen ZongMen;
      [Savable]
      public DaoTu DaoTu;
      [Savable]
      public DaoLv DaoLv;
      [Savable]
      public ZhuanSheng ZhuanSheng;
      #endregion
      [Savable]
      public bool IsTestGroup;
      [Savable]
      public List<TianDaoGift> TianDaoGifts;
      [Savable]
      public List<string> RewardedGiftIds;
      [Savable]
      public long AdDelay;

      /// <summary>
      /// RestoreAttributes fills this from DaoHang, DaoGuo, ZhongZu and TianFu.
      /// </summary>
      public Attributes Attributes;
      public long ActivityTimestamp;
      public int ExpBuff;
      [Savable]
      public int PoJie;

      [Savable]
      public DaoZhong DaoZhong;
      /// <summary>
      /// PresetProperties copies this into ChengHao.ChengHaos while that list is still empty.
      /// </summary>
      [Savable]
      public List<int[]> ChengHaos;
      [Savable]
      public ChengHao ChengHao;
      public string AgeInYears;

      [Savable]
      public List<double[]> FullLevelLogs;

      [Savable]
      public int DunWuDian;
      [Savable]
      public MiJingTask MiJingTask;

      [Savable]
      public int MaxXianYuanTimes;
      [Savable]
      public int MinXianYuanTimes;

      [Savable]
      public DaoHang DaoHang;
      public string DaoHangValue;

      [Savable]
      public ShiDao ShiDao;

      [Savable]
      public LunHui LunHui;

      [Savable]
      public ZhongZu ZhongZu;

      [Savable]
      public DaoGuo DaoGuo;

      [Savable]
      public ShengWang ShengWang;

      [Savable]
      public JinDi JinDi;

      [Savable]
      public YuanLi YuanLi;

      [Savable]
      public DingZhiChengHao DingZhiChengHao;

      [Savable]
      public TianFu TianFu;

      #region Restored
      /// <summary>
      /// RestoreExp builds this as the location, level and sub-level names joined by '·'.
      /// </summary>
      public string LevelName;
      /// <summary>
      /// Restore creates this dictionary fresh each time; RestoreFeature writes into it and throws
      /// a null reference if Restore has not run yet.
      /// </summary>
      public Dictionary<FeatureType, string> TotalBuffsString;
      /// <summary>
      /// Restore copies both extras from the current location's row.
      /// </summary>
      public int ExtraDaoXin;
      public int ExtraXianYuan;
      // IRestorable
      public bool IsUpdated;
      #endregion

      public long AutoUpgradeTimestamp;
      public int AutoUpgradeCount;

      /// <summary>
      /// Delegates with a placeholder name and gender 1, so the field initializers and all feature
      /// objects are set up exactly as in the other constructor.
      /// </summary>
      public Player()
          : this("Name", 1)
      {
      }

      public Player(string name, int gender)
      {
         Name = name;
         Gender = gender;

         // Field initializers run before this body, so Exp is created with Level already 1.
         Exp = new Exp(Level, 0, long.MaxValue);
         LogEvents = new List<double[]>();

         DanYao = new DanYao();
         Equipment = new LianQi();
         ZiZhi = new ZiZhi();
         Body = new Body();
         Soul = new Soul();
         GongFa = new GongFa();
         BenMing = new BenMing();
         ZhenFa = new ZhenFa();
         FuZhou = new FuZhou();
         KuiLei = new KuiLei();
         ChongWu = new ChongWu();
         LiLian = new LiLian();
         ZongMen = new ZongMen();
         DaoTu = new DaoTu();
         DaoLv = new DaoLv();
         ZhuanSheng = new ZhuanSheng();

         DaoXin = new DaoXin();
         XianYuan = new XianYuan();
         TianDaoGifts = new List<TianDaoGift>();
         RewardedGiftIds = new List<string>();
         DaoZhong = new DaoZhong();
         ChengHaos = new List<int[]>();
         FullLevelLogs = new List<double[]>();
         MiJingTask = new MiJingTask();
         // A new player's MiJingTask starts at Id 1 rather than the default 0.
         MiJingTask.Id = 1;

         ChengHao = new ChengHao();
         DaoHang = new DaoHang();
         ShiDao = new ShiDao();
         LunHui = new LunHui();

         Attributes = new Attributes();
         ZhongZu = new ZhongZu();
         DaoGuo = new DaoGuo();
         ShengWang = new ShengWang();
         JinDi = new JinDi();
         YuanLi = new YuanLi();
         DingZhiChengHao = new DingZhiChengHao();
         TianFu = new TianFu();
      }

      public int GetLocation()
      {
         // Groups levels in blocks of 100: levels 1 to 100 give 1 and 101 to 200 give 2, so Level
         // 150 gives (149 / 100) + 1 = 2.
         return (Level - 1) / 100 + 1;
      }

      public string GetPlayerZhongZu()
      {
         // Stays empty when no table entry matches ZhongZu.Id; otherwise the race name comes back
         // colored green.
         var zhongZu = string.Empty;
         var zhongZuData = GameData.Instance.ZhongZus.Find(z => z.Id == ZhongZu.Id);
         if (zhongZuData != null)
         {
            zhongZu = Helper.GetColoredText(zhongZuData.Name, Colors.Green);
         }
         return zhongZu;
      }

      public bool IsInLunHui()
      {
         // With no LunHui entries GetLevelBeforeLunHui would index -1, so the empty case returns
         // false first.
         if (LunHui.LunHuis.Count > 0)
         {
            return Level < GetLevelBeforeLunHui();
         }
         else
         {
            return false;
         }
      }

      public int GetLevelBeforeLunHui()
      {
         // Only the latest LunHui entry counts; callers must make sure the list is non-empty, and
         // Find must match or reading RequiredLevel throws a null reference.
         int lunHuiValue = LunHui.LunHuis[LunHui.LunHuis.Count - 1];
         return GameData.Instance.LunHuis.Find(l => l.Id == lunHuiValue).RequiredLevel;
      }

      public int GetLunHuiLocation()
      {
         int location = GetLocation();
         if (IsInLunHui())
         {
            // While the player is below the pre-LunHui level, the location comes from that level
            // instead: RequiredLevel 250 at Level 30 gives (249 / 100) + 1 = 3 rather than 1.
            location = (GetLevelBeforeLunHui() - 1) / 100 + 1;
         }
         return location;
      }

      public void AdjustBuffFeatures()
      {
         // Each feature is paired with its own GameData table, in the same feature order that
         // RestoreExp and Restore use.
         Helper.AdjustBuffFeatures(Level, DanYao, GameData.Instance.DanYaos);
         Helper.AdjustBuffFeatures(Level, Equipment, GameData.Instance.Equipments);
         Helper.AdjustBuffFeatures(Level, ZiZhi, GameData.Instance.ZiZhis);
         Helper.AdjustBuffFeatures(Level, Body, GameData.Instance.Bodies);
         Helper.AdjustBuffFeatures(Level, Soul, GameData.Instance.Souls);
         Helper.AdjustBuffFeatures(Level, GongFa, GameData.Instance.GongFas);
         Helper.AdjustBuffFeatures(Level, BenMing, GameData.Instance.BenMings);
         Helper.AdjustBuffFeatures(Level, ZhenFa, GameData.Instance.ZhenFas);
         Helper.AdjustBuffFeatures(Level, FuZhou, GameData.Instance.FuZhous);
         Helper.AdjustBuffFeatures(Level, KuiLei, GameData.Instance.KuiLeis);
         Helper.AdjustBuffFeatures(Level, ChongWu, GameData.Instance.ChongWus);
         Helper.AdjustBuffFeatures(Level, LiLian, GameData.Instance.LiLians);
         Helper.AdjustBuffFeatures(Level, ZongMen, GameData.Instance.ZongMens);
         Helper.AdjustBuffFeatures(Level, DaoTu, GameData.Instance.DaoTus);
         Helper.AdjustBuffFeatures(Level, DaoLv, GameData.Instance.DaoLvs);
         Helper.AdjustBuffFeatures(Level, ZhuanSheng, GameData.Instance.ZhuanShengs);
      }

      /// <summary>
      /// Format is "Type:value|Type:value"; a single reward needs no '|'. Unknown type names or
      /// non-integer values make Enum.Parse or int.Parse throw.
      /// </summary>
      public void ApplyRewards(string rewards)
      {
         // A string with no ':' at all applies nothing; inside it, parts without ':' are skipped
         // and any text after a second ':' is ignored.
         if (rewards.Contains(":"))
         {
            // For example "DaoXin:3|DunWuDian:2" adds 3 to DaoXin.TotalRequestedCount, restores
            // DaoXin, then adds 2 to DunWuDian.
            var rewardArray = rewards.Split('|');
            for (var i = 0; i < rewardArray.Length; i++)
            {
               var rewardString = rewardArray[i];
               if (rewardString.Contains(":"))
               {
                  string[] valueString = rewardString.Split(':');
                  ResourceType type = (ResourceType)System.Enum.Parse(typeof(ResourceType), valueString[0]);
                  int value = int.Parse(valueString[1]);
                  // ResourceType values with no case here are parsed and then ignored.
                  switch (type)
                  {
                     case ResourceType.Exp:
                        break;
                     case ResourceType.DaoXin:
                        // DaoXin and XianYuan are restored at once so their derived values reflect
                        // the new total; the other counters are plain sums.
                        DaoXin.TotalRequestedCount += value;
                        DaoXin.Restore();
                        break;
                     case ResourceType.XianYuan:
                        XianYuan.TotalCount += value;
                        XianYuan.Restore();
                        break;
                     case ResourceType.DaoHang:
                        DaoHang.Count += value;
                        break;
                     case ResourceType.ShiDaoJiFen:
                        ShiDao.JiFen += value;
                        break;
                     case ResourceType.DunWuDian:
                        this.DunWuDian += value;
                        break;
                  }
               }
            }
         }
      }

      public void Upgrade()
      {
         // Only Level and Exp.Level change here, so LevelName, the buffs and the XianYuan range
         // stay as they were until Restore or RestoreExp runs. Level must also stay within
         // GameData.Instance.Levels, because those methods index it with Level - 1.
         Level += 1;
         Exp.Level = Level;
      }

      public void RestoreFeature(BaseFeature baseFeature)
      {
         // The feature is restored before RestoreExp so that RestoreExp sees whatever that Restore
         // changed. The feature's buff string then replaces only its own entry in
         // TotalBuffsString.
         baseFeature.Restore();
         RestoreExp();
         TotalBuffsString[baseFeature.FeatureType] = baseFeature.TotalBuffStrings;
      }

      /// <summary>
      /// Calculate the Exp Buff
      /// </summary>
      public void RestoreExp()
      {
         // Collects every feature's buffs, then adds DaoZhong, title, reincarnation and custom
         // title multipliers before combining them into one exp speed.
         var totalBuffs = new List<KVBuffTypeNumber>();
         totalBuffs.AddRange(DanYao.TotalBuffs);
         totalBuffs.AddRange(Equipment.TotalBuffs);
         totalBuffs.AddRange(ZiZhi.TotalBuffs);
         totalBuffs.AddRange(Body.TotalBuffs);
         totalBuffs.AddRange(Soul.TotalBuffs);
         totalBuffs.AddRange(GongFa.TotalBuffs);
         totalBuffs.AddRange(BenMing.TotalBuffs);
         totalBuffs.AddRange(ZhenFa.TotalBuffs);
         totalBuffs.AddRange(FuZhou.TotalBuffs);
         totalBuffs.AddRange(KuiLei.TotalBuffs);
         totalBuffs.AddRange(ChongWu.TotalBuffs);
         totalBuffs.AddRange(LiLian.TotalBuffs);
         totalBuffs.AddRange(ZongMen.TotalBuffs);
         totalBuffs.AddRange(DaoTu.TotalBuffs);
         totalBuffs.AddRange(DaoLv.TotalBuffs);
         totalBuffs.AddRange(ZhuanSheng.TotalBuffs);

         // Level indexes the table directly, so it must be at least 1 and no larger than the table
         // size; the location row must also exist, or the Id comparison below throws.
         LevelData levelData = GameData.Instance.Levels[Level - 1];
         LocationData levelLocationData = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);

         double daozhongBuff = 0;
         // DaoZhong counts only while its Id equals the current location. After moving to another
         // location, the whole DaoZhong object is replaced by a fresh one.
         if (levelLocationData.Id == DaoZhong.Id)
         {
            var locationMaxLevel = levelLocationData.Id * 100;
            var count = System.Math.Min(DaoZhong.Count, levelLocationData.NeedDaoZhong);
            // Count is capped at NeedDaoZhong and the level term uses integer division. Location
            // 2, Level 150 and Count 5 of 10 give 0.5 × ((200 − 150) / 10 + 1 = 6) × 0.2 = 0.6, so
            // DaoZhong.Buff is 60 and an exp multiplier of 1.6 is added.
            daozhongBuff = count / (double)levelLocationData.NeedDaoZhong * ((locationMaxLevel - Level) / 10 + 1) * 0.2;
            DaoZhong.Buff = daozhongBuff * 100;
            totalBuffs.Add(new KVBuffTypeNumber(BuffType.Exp, new Number(1 + daozhongBuff)));
         }
         else
         {
            DaoZhong = new DaoZhong();
         }

         // LunHui and ChengHao are restored before their Buff values are read, and
         // RestoreDingZhiChengHao sets DingZhiChengHao.Buff from the current YuanLi tier.
         LunHui.Restore();
         ChengHao.Restore();
         totalBuffs.Add(new KVBuffTypeNumber(BuffType.Exp, new Number(ChengHao.Buff)));
         totalBuffs.Add(new KVBuffTypeNumber(BuffType.Exp, new Number(LunHui.Buff)));
         RestoreDingZhiChengHao();
         totalBuffs.Add(new KVBuffTypeNumber(BuffType.Exp, new Number(DingZhiChengHao.Buff)));

         BuffAndString buffAndString = Helper.GetBuffAndString(totalBuffs);
         KVBuffTypeNumber expKVBuffTypeNumber = buffAndString.BuffValues.Find(b => b.Key == BuffType.Exp);
         // ExpBuff is a percentage applied on top of the combined value: ExpBuff 20 multiplies it
         // by 1.2.
         Exp.SpeedBuff = expKVBuffTypeNumber.Value * (1 + ExpBuff / 100.0);
         Exp.SpeedBuffString = buffAndString.BuffString;
         Exp.Restore();

         KVBuffTypeNumber daoxinKVBuffTypeNumber = buffAndString.BuffValues.Find(b => b.Key == BuffType.DaoXin);
         // The combined DaoXin and XianYuan buffs are truncated to whole counts before each
         // Restore.
         DaoXin.BuffCount = (int)daoxinKVBuffTypeNumber.Value.ToDouble();
         DaoXin.Restore();

         KVBuffTypeNumber xianyuanKVBuffTypeNumber = buffAndString.BuffValues.Find(b => b.Key == BuffType.XianYuan);
         XianYuan.BuffCount = (int)xianyuanKVBuffTypeNumber.Value.ToDouble();
         XianYuan.Restore();

         LevelName = string.Format("{0}·{1}·{2}",
            Helper.GetColoredText(levelLocationData.Name, levelLocationData.ColorId),
            Helper.GetColoredText(levelData.Name, levelData.NameColorId),
            Helper.GetColoredText(levelData.SubLevel, levelData.SubLevelColorId));

         RestoreAge();

         RestoreDaoHang();
      }

      public void RestoreAge()
      {
         AgeInYears = Helper.GetAgeInYears(Age) + "年";
      }

      public void RestoreDaoHang()
      {
         // 200 DaoHang make one day and 365 days make one year, both with integer division: Count
         // 146200 gives 731 days, shown as 2年1天.
         long days = DaoHang.Count / 200L;
         var year = days / 365L;
         var d = days % 365L;
         DaoHangValue = string.Format("{0}年{1}天", year, d);
      }

      public void RestoreShengWang()
      {
         // Adds a zero entry for every table race missing from ShengWang.Items; existing values
         // are kept, and entries whose ids are absent from the table are not removed.
         foreach (var zhongZu in GameData.Instance.ZhongZus)
         {
            if (ShengWang.Items.Find(i => i.ZhongZu == zhongZu.Id) == null)
            {
               ShengWang.Items.Add(new ShengWangItem(zhongZu.Id, 0));
            }
         }
      }

      public void RestoreZhongZuTianFu()
      {
         // When ZhongZu is missing or its Id is 0 or below, TianFu is cleared instead.
         if (this.ZhongZu != null && this.ZhongZu.Id > 0)
         {
            // 初始化天赋
            foreach (var tianFu in GameData.Instance.TianFus)
            {
               // Adds an item for each table TianFu of the player's race that the player lacks;
               // items already present keep their state.
               if (tianFu.ZhongZu == this.ZhongZu.Id)
               {
                  var t = this.TianFu.Items.Find(i => i.Id == tianFu.Id);
                  if (t == null)
                  {
                     t = new TianFuItem(tianFu.Id);
                     this.TianFu.Add(t);
                  }
               }
            }
            // One point per 10 levels past 401, with integer division truncating toward zero:
            // Level 431 gives 3, and levels 392 to 410 give 0.
            this.TianFu.TotalTianFuDian = (Level - 401) / 10;
            this.TianFu.Restore();
         }
         else
         {
            this.TianFu.Clear();
         }
      }

      public void RestoreJinDi()
      {
         var temp = new Dictionary<int, List<JinDiItem>>();

         // Bubble sort by Id, stopping early once a pass makes no swap.
         // Items must be in Id order because each one consumes reputation left over by the earlier
         // ones in its race.
         for (var i = 0; i < JinDi.Items.Count; i++)
         {
            bool swapped = false;
            for (var j = 1; j < JinDi.Items.Count; j++)
            {
               if (JinDi.Items[j - 1].Id > JinDi.Items[j].Id)
               {
                  var swap = JinDi.Items[j];
                  JinDi.Items[j] = JinDi.Items[j - 1];
                  JinDi.Items[j - 1] = swap;
                  swapped = true;
               }
            }
            if (!swapped)
            {
               break;
            }
         }

         foreach (var jinDiItem in JinDi.Items)
         {
            // Items with a negative TiaoZhanLevel are left out of the grouping, so their
            // ExploredLevel and AvailableTiaoZhanLevel keep their previous values.
            if (jinDiItem.TiaoZhanLevel < 0)
            {
               continue;
            }
            if (!temp.ContainsKey(jinDiItem.ZhongZuId))
            {
               temp[jinDiItem.ZhongZuId] = new List<JinDiItem>();
            }
            temp[jinDiItem.ZhongZuId].Add(jinDiItem);
         }

         foreach (var keyValuePair in temp)
         {
            // Each race's ShengWang, looked up together with the player's own ZhongZu.Id, is
            // shared among that race's items in Id order.
            var currentShengWang = ShengWang.GetShengWang(keyValuePair.Key, ZhongZu.Id);
            var currentBaseMaxJinDiExploredShengWang = 0;

            foreach (var jinDiItem in keyValuePair.Value)
            {
               // Every item Id needs a table row, or reading LayersCount throws.
               var jinDiData = GameData.Instance.JinDis.Find(j => j.Id == jinDiItem.Id);

               var remainShengWang = currentShengWang - currentBaseMaxJinDiExploredShengWang;
               // Every 30 remaining ShengWang opens one layer, capped at LayersCount. With 200
               // ShengWang and layer counts of 5 then 4, the first item gets min(6, 5) = 5 and the
               // second gets (200 − 150) / 30 = 1.
               if (remainShengWang / 30 <= 0)
               {
                  jinDiItem.ExploredLevel = 0;
               }
               else
               {
                  var exploredLevel = (int)remainShengWang / 30;
                  jinDiItem.ExploredLevel = exploredLevel >= jinDiData.LayersCount
                     ? jinDiData.LayersCount : exploredLevel;
               }

               // The usable challenge level never exceeds the explored level.
               jinDiItem.AvailableTiaoZhanLevel =
                   jinDiItem.TiaoZhanLevel <= jinDiItem.ExploredLevel
                   ? jinDiItem.TiaoZhanLevel : jinDiItem.ExploredLevel;

               // A full LayersCount × 30 is charged for each item, however many of its layers were
               // actually explored.
               currentBaseMaxJinDiExploredShengWang +=
                   jinDiData.LayersCount * 30;
            }
         }
         temp.Clear();
      }

      public string GetDingZhiChengHao(bool ignoreActived)
      {
         var dingZhiChengHao = string.Empty;
         // Below 1 total YuanLi there is no custom title.
         if (YuanLi.Total < 1)
         {
            return dingZhiChengHao;
         }
         var dingZhiChengHaoData = GetCurrentDingZhiChengHaoData();
         if (dingZhiChengHaoData != null)
         {
            var chengHao = DingZhiChengHao.ChengHao;
            // The custom text is used when it is set and, unless ignoreActived is true, only while
            // it is active; otherwise the active ordinary title from ChengHao takes its place.
            if (string.IsNullOrEmpty(chengHao) || (!ignoreActived && !DingZhiChengHao.IsActived))
            {
               chengHao = GetActivedChengHao(this.ChengHao.ActiveId, this.ChengHao.ActiveLocation);
            }
            // The tier Name is a format string that takes the title as {0} and YuanLi.Total as
            // {1}.
            dingZhiChengHao = Helper.GetColoredText(string.Format(
               dingZhiChengHaoData.Name, chengHao, YuanLi.Total), dingZhiChengHaoData.ColorId);
         }
         return dingZhiChengHao;
      }

      private DingZhiChengHaoData GetCurrentDingZhiChengHaoData()
      {
         var dingZhiChengHaos = GameData.Instance.DingZhiChengHaos;
         var dingZhiChengHaoDataIndex = 0;
         // Tiers are expected in ascending RequiredYuanLi: the loop keeps the Id of the last tier
         // that is met and stops at the first unmet one. With requirements 10, 50 and 100 on Ids
         // 1, 2 and 3, a total of 60 picks Id 2.
         foreach (var dingZhiChengHao in dingZhiChengHaos)
         {
            if (YuanLi.Total >= dingZhiChengHao.RequiredYuanLi)
            {
               dingZhiChengHaoDataIndex = dingZhiChengHao.Id;
            }
            else
            {
               break;
            }
         }
         // When even the first tier is unmet, the Id stays 0 and Find searches for Id 0.
         return dingZhiChengHaos.Find(d => d.Id == dingZhiChengHaoDataIndex);
      }

      public string GetActivedChengHao(int chengHaoId, int chengHaoLocationId)
      {
         var activedChengHao = string.Empty;
         var chengHaoData = GameData.Instance.ChengHaos.Find(c => c.Id == chengHaoId);
         if (chengHaoData != null)
         {
            // A location of 0, or an Id missing from the table, leaves {0} of the title format
            // empty.
            if (chengHaoLocationId != 0)
            {
               var locationData = GameData.Instance.Locations.Find(l => l.Id == chengHaoLocationId);
               if (locationData != null)
               {
                  activedChengHao = locationData.Name;
               }
            }
            activedChengHao = Helper.GetColoredText(
               string.Format(chengHaoData.Name, activedChengHao), chengHaoData.ColorId);
         }
         return activedChengHao;
      }

      public void RestoreDingZhiChengHao()
      {
         var dingZhiChengHao = GetCurrentDingZhiChengHaoData();
         if (dingZhiChengHao != null)
         {
            DingZhiChengHao.Buff = dingZhiChengHao.Buff;
            // The Buff multiplier minus 1 is what gets formatted with the percent suffix, so a
            // tier Buff of 1.5 is formatted from 0.5.
            DingZhiChengHao.BuffString = new Number(DingZhiChengHao.Buff - 1)
                .ToUnitString(GameData.Instance.Units, Helper.GetColorById(dingZhiChengHao.ColorId), "%");
         }
         else
         {
            // Without a tier, Buff is reset to 1 and the string is emptied, so RestoreExp still
            // adds an exp entry of 1.
            DingZhiChengHao.Buff = 1;
            DingZhiChengHao.BuffString = string.Empty;
         }
      }

      /// <summary>
      /// Restore the data after the player is change.
      /// </summary>
      public void Restore()
      {
         // The level and location rows are read first because ExtraXianYuan must be set before
         // RestoreXianYuan uses it.
         LevelData levelData = GameData.Instance.Levels[Level - 1];
         LocationData levelLocationData = GameData.Instance.Locations.Find(l => l.Id == levelData.LocationId);

         this.ExtraDaoXin = levelLocationData.ExtraDaoXin;
         this.ExtraXianYuan = levelLocationData.ExtraXianYuan;

         // Every feature is restored before RestoreExp reads its TotalBuffs.
         DanYao.Restore();
         Equipment.Restore();
         ZiZhi.Restore();
         Body.Restore();
         Soul.Restore();
         GongFa.Restore();
         BenMing.Restore();
         ZhenFa.Restore();
         FuZhou.Restore();
         KuiLei.Restore();
         ChongWu.Restore();
         LiLian.Restore();
         ZongMen.Restore();
         DaoTu.Restore();
         DaoLv.Restore();
         ZhuanSheng.Restore();
         DaoXin.Restore();
         XianYuan.Restore();
         DaoGuo.Restore();
         JinDi.Restore();
         YuanLi.Restore();

         RestoreXianYuan();

         RestoreExp();

         RestoreDaoHang();

         // RestoreShengWang runs before RestoreJinDi so that each table race has a ShengWang item
         // when the JinDi items draw on it.
         RestoreShengWang();

         RestoreJinDi();

         RestoreDingZhiChengHao();

         RestoreZhongZuTianFu();

         // A new dictionary is built each time, so the Add calls below never hit an existing key;
         // RestoreFeature later overwrites single entries.
         this.TotalBuffsString = new Dictionary<FeatureType, string>();
         TotalBuffsString.Add(FeatureType.LianDan, DanYao.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.LianQi, Equipment.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.ZiZhi, ZiZhi.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.Body, Body.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.Soul, Soul.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.GongFa, GongFa.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.BenMing, BenMing.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.ZhenFa, ZhenFa.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.FuZhou, FuZhou.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.KuiLei, KuiLei.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.ChongWu, ChongWu.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.LiLian, LiLian.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.ZongMen, ZongMen.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.DaoTu, DaoTu.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.DaoLv, DaoLv.TotalBuffStrings);
         TotalBuffsString.Add(FeatureType.ZhuanSheng, ZhuanSheng.TotalBuffStrings);
         // The LunHui entry is built from a one-item list holding only its Exp buff.
         TotalBuffsString.Add(FeatureType.LunHui, Helper.GetBuffAndString(new List<KVBuffTypeNumber> {
                new KVBuffTypeNumber(BuffType.Exp, new Number(LunHui.Buff)) }).BuffString);
      }

      public void RestoreXianYuan()
      {
         // Unlike RestoreExp, this finds the level row by its Level field rather than by index.
         // Min is the LocationId and Max is LocationId + 4 + ExtraXianYuan, so location 3 with
         // extra 2 gives a range of 3 to 9.
         LevelData levelData = GameData.Instance.Levels.Find(l => l.Level == Level);
         this.XianYuan.Min = 1 + levelData.LocationId - 1;
         this.XianYuan.Max = 5 + levelData.LocationId - 1 + ExtraXianYuan;
      }

      public void RestoreAttributes()
      {
         // Integer division: every 73000 DaoHang adds one step. Count 146000 gives buff 2, so
         // after truncation MinAttack is (3 × 1.6) = 4, MaxAttack 5, HP 33 and Defense 3, and
         // Crit, Dodge and Speed are 2.
         var buff = DaoHang.Count / 73000;
         Attributes.MinAttack = (long)((buff + 1) * 1.6);
         Attributes.MaxAttack = (long)((buff + 1) * 1.8);
         Attributes.HP = (long)((buff + 1) * 11.3);
         Attributes.Defense = (long)((buff + 1) * 1.2);
         Attributes.Crit = buff;
         Attributes.Dodge = buff;
         Attributes.Speed = (int)buff;

         var temp = new Dictionary<AttributeType, double>();

         foreach (var daoGuo in DaoGuo.Items)
         {
            if (daoGuo.IsActive)
            {
               var daoGuoData = GameData.Instance.DaoGuos.Find(d => d.Id == daoGuo.Quality);
               // The DaoXin row is chosen in groups of nine types: Types 1 to 9 use DaoXin 1, and
               // 10 to 18 use DaoXin 2.
               var daoXinData = GameData.Instance.DaoXins.Find(d => d.Id == (daoGuo.Type - 1) / 9 + 1);
               // Level times the quality's Buff plus the DaoXin bonus; these values are summed per
               // attribute across all active DaoGuo, then added once per attribute.
               double buffValue = daoGuo.Level * daoGuoData.Buff + daoXinData.DaoGuoBuff;

               foreach (var attributeId in daoGuo.AttributeTypes)
               {
                  var attributeType = (AttributeType)attributeId;
                  if (!temp.ContainsKey(attributeType))
                  {
                     temp[attributeType] = 0;
                  }
                  temp[attributeType] += buffValue;
               }
            }
         }

         foreach (var keyValuePair in temp)
         {
            Attributes += Attributes.GetAddBuff(keyValuePair.Key, keyValuePair.Value);
         }

         temp.Clear();

         Attributes.AddBuff(AttributeType.All, DaoGuo.DaoYuanBuff);

         // Race and TianFu bonuses apply only once a ZhongZu with Id above 0 is set, and that race
         // must have a table row.
         if (this.ZhongZu.Id > 0)
         {
            var zhongZu = GameData.Instance.ZhongZus.Find(d => d.Id == this.ZhongZu.Id);
            foreach (var id in zhongZu.BuffPropertyIds)
            {
               Attributes.AddBuff((AttributeType)id, zhongZu.Buff);
            }

            // The active TianFu counts only when both the player's item and the table row exist.
            var tianFu = this.TianFu.Items.Find(i => i.Id == this.TianFu.ActiveId);
            var t = GameData.Instance.TianFus.Find(d => d.Id == this.TianFu.ActiveId);
            if (tianFu != null && t != null)
            {
               Attributes.AddBuff((AttributeType)t.Property, tianFu.Buff);
            }
         }
      }

      public void PresetProperties()
      {
         // Copies ChengHaos into ChengHao only while the latter is empty, so repeated calls do not
         // duplicate the titles.
         if (ChengHaos.Count > 0 && ChengHao.ChengHaos.Count == 0)
         {
            ChengHao.ChengHaos.AddRange(ChengHaos);
         }

         foreach (var item in DaoXin.DaoXinItems)
         {
            var daoXinData = GameData.Instance.DaoXins.Find(d => d.Id == item.Id);
            // A DaoXin whose made items equal its SubItems count gets one DaoHang item, added only
            // once per Id; each DaoXin item needs a table row.
            if (item.MadeItems == daoXinData.SubItems.Count)
            {
               if (DaoHang.Items.Find(i => i.Id == item.Id) == null)
               {
                  DaoHang.Items.Add(new DaoHangItem() { Id = item.Id });
               }
            }
         }
      }
   }
}
