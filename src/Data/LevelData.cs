/*
 * Base record for one level: its number, upgrade experience, experience speed, location, sub-level
 * text with colors, time and required PoJie.
 */
using System;

namespace DorraTec.Data
{
    [Serializable]
    public class LevelData : BaseData
    {
        public int Level;
        public Number UpgradeExp;
        public double ExpSpeed;
        public int LocationId;
        public string SubLevel;
        public int NameColorId;
        public int SubLevelColorId;
        public int Time;
        public int RequiredPoJie;
    }
}
