/*
 * Reputation per race. Items holds the stored values, and GetShengWang adds an offset that depends
 * on how the race relates to the player's race.
 */
using System.Collections.Generic;

namespace DorraTec.Data
{
    /// <summary>
    /// 声望
    /// </summary>
    [System.Serializable]
    public class ShengWang
    {
        public ShengWang()
        {
            Items = new List<ShengWangItem>();
        }

        [Savable]
        public List<ShengWangItem> Items;

        public long GetShengWang(int id, int playerZhongZuId)
        {
            var zhongZu = GameData.Instance.ZhongZus.Find(c => c.Id == playerZhongZuId);
            if (zhongZu != null)
            {
                foreach (var shengwang in Items)
                {
                    // The first item for the race is used. The player's own race gets +4500, a
                    // race in HostileRaceIds gets -9000, and any other race gets +900. If the
                    // player's race is unknown or no item matches, the result is 0.
                    if (shengwang.ZhongZu == id)
                    {
                        if (id == playerZhongZuId)
                        {
                            return shengwang.ShengWang + 4500;
                        }
                        else if (zhongZu.HostileRaceIds.Contains(id))
                        {
                            return shengwang.ShengWang - 9000;
                        }
                        else
                        {
                            return shengwang.ShengWang + 900;
                        }
                    }
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// 声望项
    /// </summary>
    [System.Serializable]
    public class ShengWangItem
    {
        /// <summary>
        /// A default item has ZhongZu 0 and a stored value of -9000, so a hostile race reads -18000
        /// and the player's own race reads -4500.
        /// </summary>
        public ShengWangItem() : this(0, -9000)
        {
        }

        public ShengWangItem(int id, long value)
        {
            ZhongZu = id;
            ShengWang = value;
        }

        [Savable]
        public int ZhongZu;

        [Savable]
        public long ShengWang;
    }
}
