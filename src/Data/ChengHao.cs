/*
 * Title state: the active title id, its location and the owned titles are saved. Restore converts
 * the active title's percent buff from GameData into a multiplier and a green percent string.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 称号
    /// </summary>
    [System.Serializable]
    public class ChengHao : IRestorable
    {
        public double Buff = 1;

        [Savable]
        public int ActiveId;

        [Savable]
        public int ActiveLocation;

        [Savable]
        public List<int[]> ChengHaos = new List<int[]>();

        public string BuffString;

        public void Restore()
        {
            var buff = 1.0;
            if (ActiveId != 0)
            {
                var chengHao = GameData.Instance.ChengHaos.Find(c => c.Id == ActiveId);
                if (chengHao != null)
                {
                    // A percent of 20 gives a multiplier of 1.2. An ActiveId of 0, or one with no
                    // match, leaves the multiplier at 1.0 and the string at 0%.
                    buff *= chengHao.Buff / 100 + 1;
                }
            }

            Buff = buff;
            BuffString = (new Number((Buff - 1) * 100).ToUnitString(GameData.Instance.Units, Colors.Green, "%"));
        }
    }
}
