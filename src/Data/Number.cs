/*
 * Represents large game quantities as BaseValue × 10000^t, where the tier t is UnitId + Power ×
 * Helper.UnitIdLength. Constructors and most arithmetic paths end in Refresh, which shifts whole
 * tiers until BaseValue's magnitude is at least 1 and under 10000. Refresh also carries UnitId
 * into Power so it stays within 0 to Helper.UnitIdLength − 1, and lets fractions stand only at
 * tier 0. Equal and the comparison operators read the three fields directly and depend on that
 * form, and ToUnitString turns the tiers into unit names for display.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class Number
    {
        /// <summary>
        /// Declared in this order because each later field reads the one above during static
        /// initialization. For example, OneDay is 86400, stored as BaseValue 8.64 with UnitId 1
        /// when Helper.UnitIdLength is above 1.
        /// </summary>
        public static readonly Number Zero = new Number(0);
        public static readonly Number OneMinute = new Number(1 * 60);
        public static readonly Number OneHour = new Number(60 * OneMinute.ToDouble());
        public static readonly Number OneDay = new Number(24 * OneHour.ToDouble());
        public static readonly Number OneYear = new Number(365 * OneDay.ToDouble());

        [Savable] public int Power;
        [Savable] public int UnitId;
        [Savable] public double BaseValue;

        public Number() : this(0)
        {
        }

        public Number(double value) : this(value, 0, 0)
        {
        }

        public Number(double baseValue, int unitId, int power)
        {
            BaseValue = baseValue;
            UnitId = unitId;
            Power = power;
            Refresh();
        }

        /// <summary>
        /// Normalizes the value into the invariant above. Zero, and any value below the smallest
        /// tier (Power &lt; 0), becomes a plain zero, so tiny fractions are lost.
        /// </summary>
        private void Refresh()
        {
            // Zero resets the tiers, so every zero compares Equal to Zero whatever tiers it was
            // built with.
            if (BaseValue == 0)
            {
                UnitId = 0;
                Power = 0;
                return;
            }
            // Example: 123456 becomes BaseValue 12.3456 with UnitId 1.
            while (BaseValue >= 10000 || BaseValue <= -10000)
            {
                BaseValue /= 10000;
                UnitId += 1;
            }
            while ((BaseValue < 1 && BaseValue > 0) || (BaseValue > -1 && BaseValue < 0))
            {
                BaseValue *= 10000;
                UnitId -= 1;
            }
            // At tier 0 a fraction has no lower tier to borrow from, so it is kept: 0.5 went to
            // 5000 at UnitId −1 and is put back to 0.5 at UnitId 0. A value such as 0.00001 takes
            // two steps, reaches UnitId −2, skips this and is zeroed below.
            if(UnitId == -1 && Power == 0)
            {
                BaseValue /= 10000;
                UnitId = 0;
            }
            // Carries whole groups of UnitIdLength tiers into Power; the next loop borrows them
            // back when UnitId went negative.
            while (UnitId >= Helper.UnitIdLength)
            {
                UnitId -= Helper.UnitIdLength;
                Power += 1;
            }
            while (UnitId < 0)
            {
                UnitId += Helper.UnitIdLength;
                Power--;
            }
            if (Power < 0)
            {
                BaseValue = 0;
                UnitId = 0;
                Power = 0;
            }
        }
        /// <summary>
        /// Copies the three fields as they are, without renormalizing.
        /// </summary>
        public Number Clone()
        {
            Number result = new Number();
            result.BaseValue = this.BaseValue;
            result.UnitId = this.UnitId;
            result.Power = this.Power;
            return result;
        }
        /// <summary>
        /// Multiplies BaseValue by 10000 once per tier: BaseValue 12.3456 with UnitId 1 gives
        /// 123456. Very high tiers overflow to infinity, as double arithmetic does.
        /// </summary>
        public double ToDouble()
        {
            var result = BaseValue;
            var p = UnitId + Power*Helper.UnitIdLength;
            for (var i = 0; i < p; i++) result *= 10000.0;
            return result;
        }



        /// <summary>
        /// Picks decimals to show about four significant digits: BaseValue 12.3456 rounds to 2
        /// decimals, giving 12.35, and negative base values take 4. A specifiedDecimals of −1 keeps
        /// that choice, 0 forces no decimals only for a plain value at tier 0, and any other number
        /// replaces it. Then it appends unitsData[UnitId − 1].Name when UnitId is above 0, so
        /// unitsData needs at least UnitId entries. When Power is positive it adds the last entry's
        /// name, plus "·" and the power from 2 up, then unit, and wraps all in a color tag if a
        /// color is given.
        /// </summary>
        public string ToUnitString(System.Collections.Generic.List<UnitData> unitsData, string color = "", string unit = "", int specifiedDecimals = -1)
        {
            var decimals = 4;
            if (BaseValue >= 1000)
            {
                decimals = 0;
            }
            else if (BaseValue >= 100)
            {
                decimals = 1;
            }
            else if (BaseValue >= 10)
            {
                decimals = 2;
            }
            else if (BaseValue >= 1)
            {
                decimals = 3;
            }
            else
            {
                decimals = 4;
            }
            if (specifiedDecimals == 0)
            {
                if (UnitId == 0 && Power == 0)
                {
                    decimals = 0;
                }
            }
            else if(specifiedDecimals != -1)
            {
                decimals = specifiedDecimals;
            }
            var result = Math.Round(BaseValue, decimals).ToString();
            if(UnitId > 0)
            {
                UnitData unitData = unitsData[UnitId - 1];
                result += unitData.Name;
            }
            if(Power > 0)
            {
                UnitData unitData = unitsData[unitsData.Count - 1];
                result += unitData.Name;
                if(Power >= 2)
                {
                    result += "·" + Power;
                }
            }
            result += unit;
            if (!string.IsNullOrEmpty(color))
                result = string.Format("<color={0}>{1}</color>", color, result);
            return result;
        }

        /// <summary>
        /// Multiplies by this count times without normalizing each step, so BaseValue grows raw
        /// while the tier fields add up. It is renormalized when it passes 1e100, every 100 steps
        /// starting with the first, and once at the end. A count of 0 or less returns 1.
        /// </summary>
        public Number Pow(int count)
        {
            var result = new Number(1);
            for (var i = 0; i < count; ++i)
            {
                result = result.Multiply(this);
                if (result.BaseValue > 1e100 || i % 100 == 0)
                    result.Refresh();
            }

            result.Refresh();
            return result;
        }
        /// <summary>
        /// Exact match of all three fields, so it relies on both numbers being normalized; null is
        /// never equal.
        /// </summary>
        public bool Equal(Number other)
        {
            if (other == null) return false;
            return BaseValue == other.BaseValue && UnitId == other.UnitId && Power == other.Power;
        }
        /// <summary>
        /// Leaves the product unnormalized; the operator and Pow call Refresh afterwards. A zero
        /// factor returns a copy of Zero, so the caller never changes the shared instance.
        /// </summary>
        private Number Multiply(Number other)
        {
            if (other.Equal(Zero) || this.Equal(Zero))
            {
                return Zero.Clone();
            }
            var result = new Number();
            result.BaseValue = BaseValue * other.BaseValue;
            result.UnitId = UnitId + other.UnitId;
            result.Power = Power + other.Power;
            return result;
        }

        public static Number operator *(Number a, Number b)
        {

            var result = a.Multiply(b);
            result.Refresh();
            return result;
        }

        public static Number operator *(Number a, double b)
        {
            return a * new Number(b);
        }

        /// <summary>
        /// Divides base values and subtracts tiers, then Refresh repairs the result: 5 at UnitId 1
        /// over 2 at UnitId 0 gives 2.5 at UnitId 1.
        /// </summary>
        public static Number operator /(Number a, Number b)
        {
            var result = new Number();
            result.BaseValue = a.BaseValue / b.BaseValue;
            result.UnitId = a.UnitId - b.UnitId;
            result.Power = a.Power - b.Power;
            result.Refresh();
            return result;
        }
        public static Number operator /(Number a, double b)
        {
            return a / new Number(b);
        }

        private static int GetTotalUnitsLength(Number a)
        {
            return a.UnitId + a.Power * Helper.UnitIdLength;
        }

        /// <summary>
        /// Scales the lower-tier operand to the higher one's tier by dividing its base by 10000 per
        /// tier of difference, then adds and renormalizes. Three or more tiers apart, the lower one
        /// is dropped and a copy of the other is returned. Example: 5 at tier 2 plus 300 at tier 0
        /// adds 0.000003, giving 5.000003 at tier 2.
        /// </summary>
        public static Number operator +(Number a, Number b)
        {
            var lengthDiff = GetTotalUnitsLength(a) - GetTotalUnitsLength(b);

            if (lengthDiff >= 3)
            {
                return a.Clone();
            }
            if(lengthDiff <= -3)
            {
                return b.Clone();
            }
            if(lengthDiff >= 0)
            {
                var result = a.Clone();
                var bBaseValue = b.BaseValue;
                for (int i = 0; i < lengthDiff; i++) bBaseValue /= 10000.0;
                result.BaseValue += bBaseValue;
                result.Refresh();
                return result;
            }
            if(lengthDiff < 0)
            {
                var result = b.Clone();
                var aBaseValue = a.BaseValue;
                for (int i = 0; i < -lengthDiff; i++) aBaseValue /= 10000.0;
                result.BaseValue += aBaseValue;
                result.Refresh();
                return result;              
            }
            return null;
        }

        public static Number operator +(Number a, double b)
        {
            return a + new Number(b);
        }

        /// <summary>
        /// Negates a copy of b and adds, so subtraction follows the same alignment and three-tier
        /// cutoff as addition.
        /// </summary>
        public static Number operator -(Number a, Number b)
        {
            var number = b.Clone();
            number.BaseValue = -number.BaseValue;
            return a + number;
        }

        public static Number operator -(Number a, double b)
        {
            return a - new Number(b);
        }

        /// <summary>
        /// Decides by sign first, then for two positives by Power, UnitId and BaseValue in that
        /// order. For two negatives a higher tier means a larger magnitude, so the tier tests are
        /// reversed. The BaseValue test stays the same, because the larger negative base is nearer
        /// zero.
        /// </summary>
        public static bool operator >(Number a, Number b)
        {
            if (a.BaseValue < 0 && b.BaseValue >= 0) return false;
            if (a.BaseValue >= 0 && b.BaseValue < 0) return true;
            if (a.BaseValue == 0 && b.BaseValue >= 0) return false;
            if (a.BaseValue > 0 && b.BaseValue == 0) return true;
            if (a.BaseValue > 0 && b.BaseValue > 0)
            {
                if (a.Power > b.Power)
                {
                    return true;
                }

                if (a.Power < b.Power)
                {
                    return false;
                }

                if (a.UnitId > b.UnitId)
                {
                    return true;
                }

                if (a.UnitId < b.UnitId)
                {
                    return false;
                }

                if (a.BaseValue > b.BaseValue)
                {
                    return true;
                }

                return false;
            }
            
            if (a.Power > b.Power)
            {
                return false;
            }

            if (a.Power < b.Power)
            {
                return true;
            }

            if (a.UnitId > b.UnitId)
            {
                return false;
            }

            if (a.UnitId < b.UnitId)
            {
                return true;
            }

            if (a.BaseValue > b.BaseValue)
            {
                return true;
            }

            return false;
        }

        public static bool operator <(Number a, Number b)
        {
            return b > a;
        }

        /// <summary>
        /// Equality here is the exact field match of Equal, with no tolerance.
        /// </summary>
        public static bool operator >=(Number a, Number b)
        {
            return a > b || a.Equal(b);
        }

        public static bool operator <=(Number a, Number b)
        {
            return a < b || a.Equal(b);
        }

    }
}
