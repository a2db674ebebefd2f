/*
 * Reincarnation state: the saved list of cleared layers and a use count. Restore takes the highest
 * layer and turns its percent buff from GameData into a multiplier and a green percent string.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 轮回
    /// </summary>
    [System.Serializable]
    public class LunHui : IRestorable
    {
        public double Buff = 1;
        /// <summary>
        /// 已镜破轮回层列表
        /// </summary>
        [Savable]
        public List<int> LunHuis;

        /// <summary>
        /// 可进行轮回层使用次数
        /// </summary>
        [Savable]
        public int UsedLunHuiCount;

        public string BuffString;

        public LunHui()
        {
            LunHuis = new List<int>();
        }

        public void Restore()
        {
            // With an empty list Buff keeps its previous value, 1 on a new object, and BuffString
            // is left unchanged.
            if (LunHuis.Count > 0)
            {
                var max = 0;
                foreach (int num in LunHuis)
                {
                    if (max < num)
                        max = num;
                }
                // Layers are numbered from 1, so layer 3 reads the third entry; a layer with Buff
                // 25 then gives a multiplier of 1.25.
                LunHuiData lunHuiData = GameData.Instance.LunHuis[max - 1];

                Buff = (lunHuiData.Buff + 100d) / 100d;

                BuffString = new Number(lunHuiData.Buff).ToUnitString(GameData.Instance.Units, Colors.Green, "%");
            }
        }
    }
}
