/*
 * Root container for all static game configuration: one list per record kind plus a CommonConfig.
 * The constructor gives every list and the config a fresh empty instance, so a partly filled
 * GameData still has no null collections. Several lists share element types: BuffFeatureData backs
 * DanYaos, Equipments and the other feature lists, while BaseData serves the plain per-level
 * tables. A static Instance slot holds one shared copy, and the constructor does not set it.
 */
using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
    [Serializable]
    public class GameData
    {
        public List<LevelData> Levels;
        public List<ColorData> Colors;
        public List<UnitData> Units;
        public List<BuffFeatureData> DanYaos;
        public List<LocationData> Locations;
        public List<BuffData> BuffEffects;
        /// <summary>
        /// The BaseData lists from here to ZhuanShengLevels hold only Id, Name, Description and
        /// Tips per level, with no extra fields.
        /// </summary>
        public List<BaseData> EquipmentLevels;
        public List<BuffFeatureData> Equipments;
        public List<BaseData> ZiZhiLevels;
        public List<BaseData> ZongMenLevels;
        public List<BaseData> KuiLeiLevels;
        public List<BaseData> BenMingLevels;
        public List<BaseData> ChongWuLevels;
        public List<BaseData> GongFaLevels;
        public List<BaseData> LiLianLevels;
        public List<BaseData> SoulLevels;
        public List<BaseData> BodyLevels;
        public List<BaseData> ZhuanShengLevels;

        /// <summary>
        /// Feature lists sharing BuffFeatureData, so each entry carries location, required level,
        /// max count, buffs and upgrade experience.
        /// </summary>
        public List<BuffFeatureData> ZiZhis;
        public List<BuffFeatureData> Bodies;
        public List<BuffFeatureData> Souls;
        public List<BuffFeatureData> GongFas;
        public List<BuffFeatureData> BenMings;
        public List<BuffFeatureData> ZhenFas;
        public List<BuffFeatureData> FuZhous;
        public List<BuffFeatureData> KuiLeis;
        public List<BuffFeatureData> ChongWus;
        public List<BuffFeatureData> LiLians;
        public List<BuffFeatureData> ZongMens;
        public List<BuffFeatureData> DaoTus;
        public List<BuffFeatureData> DaoLvs;
        public List<BuffFeatureData> ZhuanShengs;
        /// <summary>
        /// FeatureData entries carry descriptions for the no-buff and full-buff states and a
        /// display flag.
        /// </summary>
        public List<FeatureData> Features;

        /// <summary>
        /// Generic type tables: resource types here and ShuXingTypes below, each holding only base
        /// fields.
        /// </summary>
        public List<BaseData> ResourceTypes;
        public List<DaoLvNameData> DaoLvNames;

        /// <summary>
        /// Record lists with their own types, each adding fields specific to that kind.
        /// </summary>
        public List<DaoXinData> DaoXins;
        public List<XianYuanData> XianYuans;
        public List<ChengHaoData> ChengHaos;
        public List<DaoHangData> DaoHangs;
        public List<LunHuiData> LunHuis;

        public List<DaoGuoData> DaoGuos;
        public List<ZhongZuData> ZhongZus;
        public List<ShengWangData> ShengWangs;
        public List<JinDiData> JinDis;
        public List<BaseData> ShuXingTypes;
        public List<DingZhiChengHaoData> DingZhiChengHaos;
        public List<ZhongZuTianFuData> TianFus;
        public List<XiangXingData> XiangXings;

        /// <summary>
        /// Global settings, initialized to a CommonConfig whose values are all zero.
        /// </summary>
        public CommonConfig CommonConfig;

        /// <summary>
        /// Static, so one copy is shared across all code; it starts null and nothing in this class
        /// assigns it.
        /// </summary>
        public static GameData Instance;

        /// <summary>
        /// Every field gets an empty instance here, so code can iterate any list without null
        /// checks even before data is loaded.
        /// </summary>
        public GameData()
        {
            Levels = new List<LevelData>();
            CommonConfig = new CommonConfig();
            Colors = new List<ColorData>();
            Units = new List<UnitData>();
            DanYaos = new List<BuffFeatureData>();
            Locations = new List<LocationData>();
            BuffEffects = new List<BuffData>();
            EquipmentLevels = new List<BaseData>();
            Equipments = new List<BuffFeatureData>();
            ZiZhiLevels = new List<BaseData>();
            ZiZhis = new List<BuffFeatureData>();
            Bodies = new List<BuffFeatureData>();
            Souls = new List<BuffFeatureData>();
            GongFas = new List<BuffFeatureData>();
            BenMings = new List<BuffFeatureData>();
            ZhenFas = new List<BuffFeatureData>();
            FuZhous = new List<BuffFeatureData>();
            ZongMenLevels = new List<BaseData>();
            KuiLeis = new List<BuffFeatureData>();
            ChongWus = new List<BuffFeatureData>();
            LiLians = new List<BuffFeatureData>();
            ZongMens = new List<BuffFeatureData>();
            DaoTus = new List<BuffFeatureData>();
            DaoLvs = new List<BuffFeatureData>();
            ZhuanShengs = new List<BuffFeatureData>();
            KuiLeiLevels = new List<BaseData>();
            Features = new List<FeatureData>();
            BenMingLevels = new List<BaseData>();
            ChongWuLevels = new List<BaseData>();
            GongFaLevels = new List<BaseData>();
            LiLianLevels = new List<BaseData>();
            SoulLevels = new List<BaseData>();
            BodyLevels = new List<BaseData>();
            ZhuanShengLevels = new List<BaseData>();

            ResourceTypes = new List<BaseData>();
            DaoLvNames = new List<DaoLvNameData>();

            DaoXins = new List<DaoXinData>();
            XianYuans = new List<XianYuanData>();
            ChengHaos = new List<ChengHaoData>();
            DaoHangs = new List<DaoHangData>();
            LunHuis = new List<LunHuiData>();

            DaoGuos = new List<DaoGuoData>();
            ZhongZus = new List<ZhongZuData>();
            ShengWangs = new List<ShengWangData>();
            JinDis = new List<JinDiData>();
            ShuXingTypes = new List<BaseData>();
            DingZhiChengHaos = new List<DingZhiChengHaoData>();
            TianFus = new List<ZhongZuTianFuData>();
            XiangXings = new List<XiangXingData>();
        }
    }
}
