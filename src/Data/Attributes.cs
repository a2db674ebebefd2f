/*
 * Holds a block of seven combat stats and the arithmetic used to scale and combine them. AddBuff
 * changes the instance in place by a percentage, while GetAddBuff leaves it unchanged and returns
 * a new block that holds only the increase for the chosen stats; that block can then be added with
 * the + operator. The +, - and * operators each build a new instance field by field and do not
 * change their operands. ToString renders one stat per line, each ending with CRLF.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class Attributes
    {
        public long MinAttack; //最小攻击
        public long MaxAttack; //最大攻击
        public long Defense; //防御
        public long HP; //生命
        public long Crit; //暴击
        public long Dodge; //闪避
        /// <summary>
        /// Speed is an int while the other stats are long, so every scaling path casts Speed back
        /// to int rather than long.
        /// </summary>
        public int Speed; //速度

        /// <summary>
        /// Builds the display text by concatenating a label and value for each stat; attack is
        /// shown as a "min-max" range on a single line.
        /// </summary>
        public override string ToString()
        {
            String description = "";
            description = description + "攻击: " + MinAttack + "-" + MaxAttack + "\r\n";
            description = description + "防御: " + Defense + "\r\n";
            description = description + "生命: " + HP + "\r\n";
            description = description + "暴击: " + Crit + "\r\n";
            description = description + "闪避: " + Dodge + "\r\n";
            description = description + "速度：" + Speed + "\r\n";
            return description;
        }

        /// <summary>
        /// 增加属性
        /// </summary>
        /// <param name="attributeType"></param>
        /// <param name="buff"></param>
        public void AddBuff(AttributeType attributeType, double buff)
        {
            // Scales the selected stat or stats by (100 + buff) percent. An AttributeType value
            // that no case handles leaves the object unchanged.
            switch (attributeType)
            {
                case AttributeType.Attack:
                    // The cast truncates toward zero. For example, MinAttack 155 with buff 1 gives
                    // 155 * 101 / 100 = 156.55, which becomes 156. A buff of -100 sets the stat to
                    // 0, and a buff below -100 flips its sign.
                    MinAttack = (long)(MinAttack * (100 + buff) / 100);
                    MaxAttack = (long)(MaxAttack * (100 + buff) / 100);
                    break;
                case AttributeType.Defense:
                    Defense = (long)(Defense * (100 + buff) / 100);
                    break;
                case AttributeType.HP:
                    HP = (long)(HP * (100 + buff) / 100);
                    break;
                case AttributeType.Crit:
                    Crit = (long)(Crit * (100 + buff) / 100);
                    break;
                case AttributeType.Dodge:
                    Dodge = (long)(Dodge * (100 + buff) / 100);
                    break;
                case AttributeType.Speed:
                    Speed = (int)(Speed * (100 + buff) / 100);
                    break;
                // All applies the same factor to every stat, matching the effect of each
                // single-stat case in turn.
                case AttributeType.All:
                    MinAttack = (long)(MinAttack * (100 + buff) / 100);
                    MaxAttack = (long)(MaxAttack * (100 + buff) / 100);
                    Defense = (long)(Defense * (100 + buff) / 100);
                    HP = (long)(HP * (100 + buff) / 100);
                    Crit = (long)(Crit * (100 + buff) / 100);
                    Dodge = (long)(Dodge * (100 + buff) / 100);
                    Speed = (int)(Speed * (100 + buff) / 100);
                    break;
            }
        }

        /// <summary>
        /// Returns only the increment, buff percent of the current values, without changing this
        /// instance. Adding the result with + raises just the selected stats.
        /// </summary>
        public Attributes GetAddBuff(AttributeType attributeType, double buff)
        {
            // Stats not chosen by the switch stay at their default of 0 in the result, so adding
            // it to another block leaves those stats as they were.
            Attributes final = new Attributes();
            switch (attributeType)
            {
                case AttributeType.Attack:
                    // For example, MaxAttack 200 with buff 15 gives an increment of 30. A
                    // fractional increment is truncated toward zero, so 7 with buff 10 gives 0.
                    final.MinAttack = (long)(MinAttack * buff / 100);
                    final.MaxAttack = (long)(MaxAttack * buff / 100);
                    break;
                case AttributeType.Defense:
                    final.Defense = (long)(Defense * buff / 100);
                    break;
                case AttributeType.HP:
                    final.HP = (long)(HP * buff / 100);
                    break;
                case AttributeType.Crit:
                    final.Crit = (long)(Crit * buff / 100);
                    break;
                case AttributeType.Dodge:
                    final.Dodge = (long)(Dodge * buff / 100);
                    break;
                case AttributeType.Speed:
                    final.Speed = (int)(Speed * buff / 100);
                    break;
                case AttributeType.All:
                    final.MinAttack = (long)(MinAttack * buff / 100);
                    final.MaxAttack = (long)(MaxAttack * buff / 100);
                    final.Defense = (long)(Defense * buff / 100);
                    final.HP = (long)(HP * buff / 100);
                    final.Crit = (long)(Crit * buff / 100);
                    final.Dodge = (long)(Dodge * buff / 100);
                    final.Speed = (int)(Speed * buff / 100);
                    break;
            }
            return final;
        }

        /// <summary>
        /// 增加属性
        /// </summary>
        /// <param name="a">原先属性</param>
        /// <param name="b">增加属性</param>
        /// <returns></returns>
        public static Attributes operator +(Attributes a, Attributes b)
        {
            // The result is a fresh instance; neither a nor b is modified.
            Attributes item = new Attributes();
            item.MinAttack = a.MinAttack + b.MinAttack;
            item.MaxAttack = a.MaxAttack + b.MaxAttack;
            item.Defense = a.Defense + b.Defense;
            item.HP = a.HP + b.HP;
            item.Crit = a.Crit + b.Crit;
            item.Dodge = a.Dodge + b.Dodge;
            item.Speed = a.Speed + b.Speed;
            return item;
        }

        /// <summary>
        /// 重载减法运算符
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Attributes operator -(Attributes a, Attributes b)
        {
            // Field-wise difference; a field is negative wherever b exceeds a.
            Attributes item = new Attributes();
            item.MinAttack = a.MinAttack - b.MinAttack;
            item.MaxAttack = a.MaxAttack - b.MaxAttack;
            item.Defense = a.Defense - b.Defense;
            item.HP = a.HP - b.HP;
            item.Crit = a.Crit - b.Crit;
            item.Dodge = a.Dodge - b.Dodge;
            item.Speed = a.Speed - b.Speed;
            return item;
        }

        /// <summary>
        /// 重载乘法运算符
        /// </summary>
        /// <param name="a"></param>
        /// <param name="multiplier"></param>
        /// <returns></returns>
        public static Attributes operator *(Attributes a, double multiplier)
        {
            // Here the multiplier is a plain factor, not a percentage as in AddBuff. For example,
            // HP 101 times 1.5 gives 151.5, which is truncated to 151.
            Attributes item = new Attributes();
            item.MinAttack = (long)(a.MinAttack * multiplier);
            item.MaxAttack = (long)(a.MaxAttack * multiplier);
            item.Defense = (long)(a.Defense * multiplier);
            item.HP = (long)(a.HP * multiplier);
            item.Crit = (long)(a.Crit * multiplier);
            item.Dodge = (long)(a.Dodge * multiplier);
            item.Speed = (int)(a.Speed * multiplier);
            return item;
        }
    }
}
