/*
 * Shared helpers for the data layer, plus two race definition records. Helper covers several
 * areas: a type-tagged binary format with variable-length integers, a base64 wrapper for JSON,
 * number and percent formatting, and success-rate math. It also aggregates buff lists into values
 * and display strings, maps a FeatureType to both its definition list and the player's matching
 * collection, adds color markup, and trims saved feature items against their definitions. The buff
 * methods and GetColorById read from GameData.Instance, so that data must be loaded before they
 * are called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DorraTec.Data
{
    /// <summary>
    /// HostileRaceIds is read by ShengWang.GetShengWang to pick the reputation offset for hostile
    /// races.
    /// </summary>
    public class ZhongZuData : BaseData
    {
        public string Feature;
        public List<int> BuffPropertyIds;
        public List<int> HostileRaceIds;
        public int Buff;
    }

    public class ZhongZuTianFuData : BaseData
    {
        public int ZhongZu;
        public int Property;
    }

    public static class Helper
    {
        /// <summary>
        /// Values of 1 or more are printed unchanged. Smaller ints are scaled by 100 with "%"
        /// appended, so 0 gives "0%" and -2 gives "-200%".
        /// </summary>
        public static string GetPercentValueIfPossible(int value)
        {
            return value >= 1 ? $"{value}" : $"{value * 100}%";
        }

        public static int GetIntervalMilliseconds(int interval)
        {
            // The divisor evaluates to 1 because 0 / 100f is 0, so the result is interval * 1000;
            // for example, 3 gives 3000. The multiplication is done in int.
            return (int)Math.Ceiling(interval * 1000 / (1 + (0 / 100f)));
        }

        public static float GetIntervalSeconds(int interval)
        {
            // Returns the milliseconds value converted back to seconds as a float; for example, 3
            // gives 3.0.
            return GetIntervalMilliseconds(interval) / 1000f;
        }

        /// <summary>
        /// Record layout: a type byte, then the UTF-8 byte length as a variable-length integer,
        /// then the bytes. ReadString starts at the length, so the caller reads the type byte
        /// first.
        /// </summary>
        public static void WriteString(BinaryWriter bw, byte type, string value)
        {
            bw.Write(type);
            var buffer = Encoding.UTF8.GetBytes(value);
            WriteNumber(bw, buffer.Length);
            bw.Write(buffer);
        }

        /// <summary>
        /// Writes the type byte followed by the variable-length encoding of the number.
        /// </summary>
        public static void WriteNumber(BinaryWriter bw, byte type, long number)
        {
            bw.Write(type);
            WriteNumber(bw, number);
        }

        /// <summary>
        /// Writes 7 bits per byte, lowest group first, with the high bit set on every byte except
        /// the last. For example, 300 becomes 0xAC 0x02. A negative long is cast to a large ulong
        /// and takes ten bytes.
        /// </summary>
        private static void WriteNumber(BinaryWriter bw, long number)
        {
            var parts = (ulong)number;
            while (parts > 127)
            {
                byte real = (byte)((parts & 127) | 128);
                bw.Write(real);
                parts >>= 7;
            }
            bw.Write((byte)parts);
        }

        /// <summary>
        /// Decodes the WriteNumber format by ORing each 7-bit group in at shifts of 0, 7, …, 63.
        /// That allows at most ten bytes; if the continuation bit is still set after the tenth
        /// byte, the method throws "Invalid data".
        /// </summary>
        public static long ReadNumber(BinaryReader br)
        {
            var index = 0;
            ulong parts = 0;
            while (index < 64)
            {
                var @byte = br.ReadByte();
                parts |= (ulong)(@byte & 127) << index;
                if ((@byte & 128) == 0)
                    return (long)parts;
                index += 7;
            }
            throw new Exception("Invalid data");
        }

        public static string ReadString(BinaryReader br)
        {
            // The decoded length is cast to int before it is used as the byte count.
            var length = (int)ReadNumber(br);
            var buffer = br.ReadBytes(length);
            return Encoding.UTF8.GetString(buffer);
        }

        public static string DecryptString(string base64)
        {
            // Removes the character EncryptString inserted at index 6, then base64-decodes the
            // rest. Input shorter than seven characters makes Remove throw.
            var data = Convert.FromBase64String(base64.Remove(6, 1));
            return Encoding.UTF8.GetString(data);
        }

        public static string EncryptString(string json)
        {
            var data = Encoding.UTF8.GetBytes(json);
            var base64 = Convert.ToBase64String(data);
            // Inserts "b" at index 6 of the base64 text. Insert needs at least six characters, so
            // JSON of only 1–3 UTF-8 bytes, which encodes to four characters, makes it throw.
            return base64.Insert(6, "b");
        }

        /// <summary>
        /// Each level of difference shifts the rate by successFactor from a base of 100, and the
        /// result is clamped to 0–100. For example, skill 5, target 8 and factor 10 give 70.
        /// </summary>
        public static int GetSuccessRate(int skillLevel, int targetLevel, int successFactor)
        {
            var rate = (skillLevel - targetLevel) * successFactor;
            var final = Math.Min(100, 100 + rate);
            if (final < 0)
            {
                final = 0;
            }
            return final;
        }

        /// <summary>
        /// Divides by 10000 while the value exceeds 10000 and counts the steps, then rounds to
        /// fewer decimals as the value grows. Returns [value, unitIndex]. For example, 123456789
        /// gives [1.235, 2], while exactly 10000 stays at unit 0.
        /// </summary>
        public static double[] GetNewValueByUnit(double value)
        {
            var unitIndex = 0;
            while (value > 10000)
            {
                value /= 10000;
                unitIndex++;
            }

            var decimals = 0;

            if (value >= 1000)
            {
                decimals = 0;
            }
            else if (value >= 100)
            {
                decimals = 1;
            }
            else if (value >= 10)
            {
                decimals = 2;
            }
            else
            {
                decimals = 3;
            }

            return new double[]
            {
                Math.Round(value, decimals),
                unitIndex
            };
        }

        /// <summary>
        /// Exp values are percents. The method compounds them over count into a multiplier, stores
        /// the multiplier, and shows the percent; for example, 10 with count 3 stores 1.331 and
        /// displays 33.1. DaoXin and XianYuan are stored unchanged and are not scaled by count.
        /// Buff types other than these three add nothing to BuffValues.
        /// </summary>
        public static BuffAndString GetBuffAndString(List<KVBuffTypeNumber> buffs, int count, bool hideEmptyString = true)
        {
            BuffAndString buffAndString = new BuffAndString();

            foreach (var buff in buffs)
            {
                // Every buff key needs a BuffEffects entry, because its Unit and Description are
                // used for the text.
                var buffData = GameData.Instance.BuffEffects.Find(e => e.Id == (int)buff.Key);
                Number newValue = new Number();
                switch (buff.Key)
                {
                    case BuffType.Exp:
                        {
                            newValue = (buff.Value / 100 + 1).Pow(count);
                            buffAndString.BuffValues.Add(new KVBuffTypeNumber(buff.Key, newValue));
                            newValue = (newValue - 1) * 100;
                            break;
                        }
                    case BuffType.DaoXin:
                    case BuffType.XianYuan:
                        {
                            newValue = buff.Value * 1;
                            buffAndString.BuffValues.Add(new KVBuffTypeNumber(buff.Key, newValue));
                            break;
                        }
                }
                // By default a zero value adds no text; passing hideEmptyString false shows zeros
                // as well.
                if (!hideEmptyString || newValue.BaseValue != 0)
                {
                    var buffValue = newValue.ToUnitString(GameData.Instance.Units, Colors.Green, buffData.Unit);
                    // Entries are joined with a full-width comma, and Description is a format
                    // string whose {0} receives the formatted value.
                    var splitter = buffAndString.BuffString != "" ? "，" : "";
                    buffAndString.BuffString += string.Format(splitter + buffData.Description, buffValue);
                }
            }

            return buffAndString;
        }

        /// <summary>
        /// The input values are multipliers for Exp and plain amounts for the other types, which is
        /// the form the count overload produces. Exp multipliers are multiplied together, and
        /// DaoXin and XianYuan are summed. The result always lists Exp, DaoXin and XianYuan in that
        /// order.
        /// </summary>
        public static BuffAndString GetBuffAndString(List<KVBuffTypeNumber> buffs, bool hideEmptyString = true)
        {
            KVBuffTypeNumber exp = new KVBuffTypeNumber(BuffType.Exp, new Number(1));
            KVBuffTypeNumber daoxin = new KVBuffTypeNumber(BuffType.DaoXin, new Number(0));
            KVBuffTypeNumber xianyuan = new KVBuffTypeNumber(BuffType.XianYuan, new Number(0));

            List<KVBuffTypeNumber> newBuffs = new List<KVBuffTypeNumber>();
            newBuffs.Add(exp);
            newBuffs.Add(daoxin);
            newBuffs.Add(xianyuan);

            foreach (var buff in buffs)
            {
                switch (buff.Key)
                {
                    case BuffType.Exp:
                        {
                            exp.Value *= buff.Value;
                            break;
                        }
                    case BuffType.DaoXin:
                        {
                            daoxin.Value += buff.Value;
                            break;
                        }
                    case BuffType.XianYuan:
                        {
                            xianyuan.Value += buff.Value;
                            break;
                        }
                }
            }
            // Converts the product back to a percent, because the count overload with count 1
            // turns it into a multiplier again. For example, 1.1 × 1.2 gives 1.32, becomes 32, and
            // comes back as 1.32.
            exp.Value = (exp.Value - 1) * 100;
            return GetBuffAndString(newBuffs, 1, hideEmptyString);
        }

        /// <summary>
        /// An unlisted FeatureType falls back to the DanYaos list, the same list LianDan returns.
        /// </summary>
        public static List<BuffFeatureData> GetBuffFeatures(FeatureType featureType)
        {
            switch (featureType)
            {
                case FeatureType.BenMing:
                    return GameData.Instance.BenMings;
                case FeatureType.Body:
                    return GameData.Instance.Bodies;
                case FeatureType.ChongWu:
                    return GameData.Instance.ChongWus;
                case FeatureType.DaoLv:
                    return GameData.Instance.DaoLvs;
                case FeatureType.DaoTu:
                    return GameData.Instance.DaoTus;
                case FeatureType.FuZhou:
                    return GameData.Instance.FuZhous;
                case FeatureType.GongFa:
                    return GameData.Instance.GongFas;
                case FeatureType.KuiLei:
                    return GameData.Instance.KuiLeis;
                case FeatureType.LianDan:
                    return GameData.Instance.DanYaos;
                case FeatureType.LianQi:
                    return GameData.Instance.Equipments;
                case FeatureType.LiLian:
                    return GameData.Instance.LiLians;
                case FeatureType.Soul:
                    return GameData.Instance.Souls;
                case FeatureType.ZhenFa:
                    return GameData.Instance.ZhenFas;
                case FeatureType.ZhuanSheng:
                    return GameData.Instance.ZhuanShengs;
                case FeatureType.ZiZhi:
                    return GameData.Instance.ZiZhis;
                case FeatureType.ZongMen:
                    return GameData.Instance.ZongMens;
                default:
                    return GameData.Instance.DanYaos;
            }
        }

        /// <summary>
        /// Uses the same mapping and default as GetBuffFeatures, so each FeatureType returns the
        /// player collection that matches its definition list.
        /// </summary>
        public static BaseFeature GetBaseFeatures(Player player, FeatureType featureType)
        {
            switch (featureType)
            {
                case FeatureType.BenMing:
                    return player.BenMing;
                case FeatureType.Body:
                    return player.Body;
                case FeatureType.ChongWu:
                    return player.ChongWu;
                case FeatureType.DaoLv:
                    return player.DaoLv;
                case FeatureType.DaoTu:
                    return player.DaoTu;
                case FeatureType.FuZhou:
                    return player.FuZhou;
                case FeatureType.GongFa:
                    return player.GongFa;
                case FeatureType.KuiLei:
                    return player.KuiLei;
                case FeatureType.LianDan:
                    return player.DanYao;
                case FeatureType.LianQi:
                    return player.Equipment;
                case FeatureType.LiLian:
                    return player.LiLian;
                case FeatureType.Soul:
                    return player.Soul;
                case FeatureType.ZhenFa:
                    return player.ZhenFa;
                case FeatureType.ZhuanSheng:
                    return player.ZhuanSheng;
                case FeatureType.ZiZhi:
                    return player.ZiZhi;
                case FeatureType.ZongMen:
                    return player.ZongMen;
                default:
                    return player.DanYao;
            }
        }

        public static int GetAgeInYears(double age)
        {
            // Divides age by 1000 and then by YearScale, truncating the result; for example, age
            // 120000 with YearScale 60 gives 2.
            return (int)((age / 1000) / GameData.Instance.CommonConfig.YearScale);
        }

        public static int UnitIdLength = 12;

        public static string GetColorById(int id)
        {
            // Matches colors by Level, not by Id. With no match the color is empty and the tag
            // becomes "<color=>".
            var colorData = GameData.Instance.Colors.Find(c => c.Level == id);
            return colorData != null ? colorData.RGB : "";
        }

        /// <summary>
        /// 获取带颜色效果的文本
        /// </summary>
        /// <param name="text">带颜色效果的文本</param>
        /// <param name="colorId">颜色名称</param>
        /// <returns>加色之后的文本</returns>
        public static string GetColoredText(this string text, int colorId)
        {
            var colorStr = GetColorById(colorId);
            return $"<color={colorStr}>{text}</color>";
        }

        /// <summary>
        /// 获取带颜色效果的文本
        /// </summary>
        /// <param name="text">带颜色效果的文本</param>
        /// <param name="color">颜色名称</param>
        /// <returns>加色之后的文本</returns>
        public static string GetColoredText(this string text, string color)
        {
            return $"<color={color}>{text}</color>";
        }

        /// <summary>
        /// Removes made items that have no definition or whose RequiredLevel is above playerLevel,
        /// and caps the rest at their definition's MaxCount. For example, at level 10 an item
        /// requiring level 12 is removed.
        /// </summary>
        public static void AdjustBuffFeatures(int playerLevel, BaseFeature baseFeature, List<BuffFeatureData> buffFeatures)
        {
            for (var i = 0; i < baseFeature.MadeItems.Count; i++)
            {
                var item = baseFeature.MadeItems[i];
                var id = item.Key;
                var bf = buffFeatures.Find(b => b.Id == id);
                if (bf == null || playerLevel < bf.RequiredLevel)
                {
                    baseFeature.MadeItems.Remove(item);
                    // After a removal the next element shifts into index i, so stepping i back
                    // keeps that element from being skipped.
                    i--;
                    continue;
                }

                if (item.Value > bf.MaxCount)
                {
                    item.Value = bf.MaxCount;
                }
            }
        }

        public static string DotSplitter = "·";
    }
}
