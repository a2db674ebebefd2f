using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
	/// <summary>
	/// 仙缘。
	/// </summary>
	[Serializable]
	public class XianYuan : IRestorable
	{
		/// <summary>
		/// 探索次数。
		/// </summary>
		[Savable]
		public int Count;

		/// <summary>
		/// 总探索次数。
		/// </summary>
		[Savable]
		public int TotalCount;

		/// <summary>
		/// 时间戳。
		/// </summary>
		[Savable]
		public long Timestamp;

		/// <summary>
		/// 探索。
		/// </summary>
		[Savable]
		public TaskObject ExploreTask;

		/// <summary>
		/// 扫荡。
		/// </summary>
		[Savable]
		public TaskObject SweepTask;

		/// <summary>
		/// 修行概率列表。
		/// </summary>
		[Savable]
		public List<XianYuanItem> Items;	

		/// <summary>
		/// 扫荡时间戳。
		/// </summary>
		[Savable]
		public long SweepTimestamp;



		/// <summary>
		/// 仙缘Buff次数。
		/// </summary>
		public int BuffCount;

		/// <summary>
		/// 总探索次数。
		/// </summary>
		public int Total;

		/// <summary>
		/// 探索的最少次数
		/// </summary>
		public int Min;

		/// <summary>
		/// 探索的最多次数
		/// </summary>
		public int Max;
		
		/// <summary>
		/// Starts the list empty so Restore can loop over it even when no items were loaded.
		/// </summary>
		public XianYuan()
		{
			Items = new List<XianYuanItem>();
		}

		public void Restore()
		{
			// BuffCount is not saved, so it has to be set before Restore runs.
			Total = TotalCount + BuffCount;
			foreach (XianYuanItem item in Items)
			{
				item.Restore();
			}
		}
	}

	/// <summary>
	/// 仙缘项，对应修行项。
	/// </summary>
	[Serializable]
	public class XianYuanItem : IRestorable
	{
		/// <summary>
		/// 标识。
		/// </summary>
		[Savable]
		public int Id;

		/// <summary>
		/// 已修行的次数。
		/// </summary>
		[Savable]
		public int MadeItems;

		/// <summary>
		/// 探索过的次数。
		/// </summary>
		[Savable]
		public int ExploredTimes;
		[Savable]
		public int SweepedTimes;
		/// <summary>
		/// 名称。
		/// </summary>
		public string Name;

		/// <summary>
		/// 需要境界。
		/// </summary>
		public int RequiredLevel;

		/// <summary>
		/// 需要境界名称。
		/// </summary>
		public string RequiredLevelName;

		/// <summary>
		/// 探索所需修行时长。
		/// </summary>
		public double ExploreHours;

		/// <summary>
		/// 探索所需机缘数。
		/// </summary>
		public int RequiredXianYuans;

		/// <summary>
		/// 是否已完成探索。
		/// </summary>
		public bool IsFull;

		/// <summary>
		/// 子项列表。
		/// </summary>
		public string SubItems;

		public void Restore()
		{
			// Looks up by Id, so a saved Id missing from the table leaves xianyuan null and the
			// next line throws.
			XianYuanData xianyuan = GameData.Instance.XianYuans.Find(d => d.Id == Id);
			Name = xianyuan.Name;

			RequiredLevel = xianyuan.RequiredLevel;
			LevelData source = GameData.Instance.Levels.Find(l => l.Level == RequiredLevel);
			RequiredLevelName = source.Name + source.SubLevel;
			ExploreHours = xianyuan.ExploreHours;


			// Once every sub item is made, there is no next cost, so RequiredXianYuans is left as
			// it was.
			IsFull = MadeItems == xianyuan.SubItems.Count;
			if (!IsFull)
			{
				RequiredXianYuans = xianyuan.RequiredXianYuans[MadeItems];
			}
			List<string> subItems = new List<string>();
			int madeTimes = MadeItems;
			// Groups made sub items into at most two rows of five, so only the first ten are
			// shown.
			for (int j = 0; j < 2; j++)
			{
				if (madeTimes > 0)
				{
					List<string> items = new List<string>();
					// With 7 made, row 0 takes sub items 0 to 4 and row 1 takes 5 and 6.
					for (int i = 0; i < Math.Min(madeTimes, 5); i++)
					{
						items.Add(xianyuan.SubItems[i + (j * 5)]);
					}

					subItems.Add(string.Join(Helper.DotSplitter, items));

					madeTimes -= 5;
				}
			}

			SubItems = string.Join("\r\n", subItems);

		}
	}
}
