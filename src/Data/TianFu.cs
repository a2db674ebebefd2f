using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
	/// <summary>
	/// 天赋。
	/// </summary>
	[Serializable]
	public class TianFu : IRestorable
	{
		/// <summary>
		/// 已激活的天赋标识。
		/// </summary>
		[Savable]
		public int ActiveId;

		/// <summary>
		/// 最后激活时间戳。
		/// </summary>
		[Savable]
		public long LastActiveTimestamp;

		/// <summary>
		/// 天赋点总数。
		/// </summary>
		[Savable]
		public int TotalTianFuDian;

		/// <summary>
		/// 已使用天赋点数。
		/// </summary>
		[Savable]
		public int UsedTianFuDian;

		/// <summary>
		/// 天赋项。
		/// </summary>
		[Savable]
		public List<TianFuItem> Items;

		/// <summary>
		/// 剩余天赋点总数。
		/// </summary>
		public int AvailableTianFuDian;

		public TianFu()
		{
			Items = new List<TianFuItem>();
		}

		/// <summary>
		/// Available points are derived on each load and can go negative if more points are used
		/// than were granted.
		/// </summary>
		public void Restore()
		{
			AvailableTianFuDian = TotalTianFuDian - UsedTianFuDian;

			foreach (var tianfu in Items)
			{
				tianfu.Restore();
			}
		}

		public void Add(TianFuItem tianFu)
		{
			Items.Add(tianFu);
		}

		/// <summary>
		/// Clears the active talent and the items but keeps the point counts; ResetTianFuDian
		/// resets those separately.
		/// </summary>
		public void Clear()
		{
			ActiveId = 0;
			Items.Clear();
		}

		public void ResetTianFuDian()
		{
			TotalTianFuDian = 0;
			UsedTianFuDian = 0;
		}
	}
}
