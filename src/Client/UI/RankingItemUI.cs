/*
 * Shows one ranking row from the RankingRecord and RankType that the parent sets under "record"
 * and "rankType". Everything is filled once in StartCore; the row listens for no messages and is
 * never redrawn. Three helpers build colour-marked, multi-line label text: the name with an
 * optional ChengHao line, the level with an optional highest-LunHui line, and a value that depends
 * on the rank type with an optional ZhongZu line.
 */
using System.Collections.Generic;
using LitJson;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
    public class RankingItemUI : BaseUI
    {
        private UnityEngine.UI.Text indexText;
        private UnityEngine.UI.Text nameText;
        private UnityEngine.UI.Text levelText;
        private UnityEngine.UI.Text ageText;

        protected override void StartCore()
        {
            indexText = GetChildComponent<UnityEngine.UI.Text>("TextIndex");
            nameText = GetChildComponent<UnityEngine.UI.Text>("TextName");
            levelText = GetChildComponent<UnityEngine.UI.Text>("TextLevel");
            ageText = GetChildComponent<UnityEngine.UI.Text>("TextAge");
            
            RankingRecord record = Get<RankingRecord>("record");
            RankType rankType = Get<RankType>("rankType");

            // The record's Id is shown as its position in the ranking.
            indexText.text = record.Id.ToString();
            nameText.text = GetNameText(record);
            levelText.text = GetLevelText(record, rankType == RankType.SameArea);
            ageText.text = GetAgeText(record, rankType);
        }

        private string GetNameText(RankingRecord record)
        {
            string name = record.Name;
            string chengHao = string.Empty;
            // A ChengHaoId of 0 means no ChengHao. The location is optional, and the ChengHao name
            // is a format template whose {0} gets the location name or an empty string.
            if (record.ChengHaoId != 0)
            {
                ChengHaoData chengHaoData = GameData.Instance.ChengHaos.Find(c => c.Id == record.ChengHaoId);
                if (chengHaoData != null)
                {
                    if (record.ChengHaoLocationId != 0)
                    {
                        LocationData location = GameData.Instance.Locations.Find(l => l.Id == record.ChengHaoLocationId);
                        if (location != null)
                        {
                            chengHao = location.Name;
                        }
                    }

                    chengHao = string.Format(chengHaoData.Name, chengHao).GetColoredText(chengHaoData.ColorId);
                }
            }
            if (!string.IsNullOrEmpty(chengHao))
            {
                // Puts the ChengHao line above the name; without a ChengHao, the name stays alone.
                name = string.Join("\r\n", new string[] { chengHao, record.Name });
            }
            return name;
        }
        
        private string GetLevelText(RankingRecord record, bool showXianYuan)
        {
            // LunHui is a JSON array of ints, and the row uses its highest entry; e.g. "[1,3,2]"
            // gives 3. An empty array leaves −1, and the LunHui line is left out when the lookup
            // finds nothing.
            List<int> lunHuis = JsonMapper.ToObject<List<int>>(record.LunHui);
            int maxLunHui = -1;
            foreach (int lun in lunHuis)
            {
                if (maxLunHui < lun)
                {
                    maxLunHui = lun;
                }
            }
            LunHuiData lunHuiData = GameData.Instance.LunHuis.Find(l => l.Id == maxLunHui);
            string lunHui = string.Empty;
            if(lunHuiData != null)
            {
                lunHui = lunHuiData.Name.GetColoredText(lunHuiData.ColorId);
            }

            // Levels is indexed from level 1, so record.Level must be at least 1 and within the
            // list.
            LevelData levelData = GameData.Instance.Levels[record.Level - 1];
            string xianyuan = string.Empty;
            // The XianYuan suffix is added only for the SameArea ranking.
            if (showXianYuan)
            {
                xianyuan = string.Format("·{0}", record.XianYuan.ToString().GetColoredText(Colors.Green));
            }

            string level = string.Format("{0}·{1}{2}",
                levelData.Name.GetColoredText(levelData.NameColorId),
                levelData.SubLevel.GetColoredText(levelData.SubLevelColorId),
                xianyuan);
            if (!string.IsNullOrEmpty(lunHui))
            {
                level = string.Join("\r\n", new string[] { lunHui, level });
            }
            return level;
        }

        private string GetAgeText(RankingRecord record, RankType rankType)
        {
            string age = string.Empty;
            string zhongZu = string.Empty;
            ZhongZuData zhongZuData = GameData.Instance.ZhongZus.Find(z => z.Id == record.ZhongZuId);
            if (zhongZuData != null)
            {
                zhongZu = zhongZuData.Name.GetColoredText(Colors.Green);
            }

            // Rank types not listed here leave age empty, so only the ZhongZu line, if any, is
            // shown.
            switch (rankType)
            {
                case RankType.DaoHang:
                    // DaoHang / 200 is split into 365-day blocks; e.g. 80000 / 200 = 400 shows as
                    // 1年35天.
                    long seconds = record.DaoHang / 200;
                    long years = seconds / 365;
                    long days = seconds % 365;
                    age = string.Format("{0}年{1}天", years, days);
                    break;
                case RankType.ShiDao:
                    age = record.ShiDaoJiFen.ToString();
                    break;
                case RankType.Total:
                case RankType.SameLevel:
                case RankType.SameArea:
                case RankType.ZhongZu:
                    // These four rank types all show the record's age converted to years.
                    age = Helper.GetAgeInYears(record.Age) + "年";
                    break;
                case RankType.JinDi:
                    age = record.JinDiLevel + " 层";
                    break;
            }

            if (!string.IsNullOrEmpty(zhongZu))
            {
                age = string.Join("\r\n", new string[] { zhongZu, age });
            }
            return age;
        }
    }
}
