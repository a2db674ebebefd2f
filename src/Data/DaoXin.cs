using System;
using System.Collections.Generic;

namespace DorraTec.Data
{
	/// <summary>
	/// 道心。
	/// </summary>
	[Serializable]
	public class DaoXin : IRestorable
	{
		/// <summary>
		/// 请求道心次数。
		/// </summary>
		[Savable]
		public int RequestedCount;

		/// <summary>
		/// 总共请求道心次数。
		/// </summary>
		[Savable]
		public int TotalRequestedCount;

		/// <summary>
		/// 请求冥想广告时间戳。
		/// </summary>
		[Savable]
		public long RequestAdTimestamp;

		/// <summary>
		/// 请求融合时间戳。
		/// </summary>
		[Savable]
		public long RequestRongHeTimestamp;

		/// <summary>
		/// 冥想。
		/// </summary>
		[Savable]
		public TaskObject LearnTask;

		/// <summary>
		/// 融合。
		/// </summary>
		[Savable]
		public TaskObject RongHeTask;

		/// <summary>
		/// 配方列表。
		/// </summary>
		[Savable]
		public List<DaoXinItem> DaoXinItems;



		/// <summary>
		/// 道心Buff次数。
		/// </summary>
		public int BuffCount;

		/// <summary>
		/// 道心总次数。
		/// </summary>
		public int TotalCount;

		/// <summary>
		/// 已掌握道道数量。
		/// </summary>
		public int CurrentDaDaoCount;

		/// <summary>
		/// 总共掌握道道数量。
		/// </summary>
		public int TotalDaDaoCount;

		/// <summary>
		/// 掌握道道数量进度。
		/// </summary>
		public string DaDaoProgress;

		/// <summary>
		/// Starts the list empty so Restore can loop over it even when no items were loaded.
		/// </summary>
		public DaoXin()
		{
			DaoXinItems = new List<DaoXinItem>();
		}

		public void Restore()
		{
			// BuffCount is not saved, so it has to be set before Restore runs or the total leaves
			// out the buff.
			TotalCount = BuffCount + TotalRequestedCount;

			// Reset both counters first, because Restore can run more than once and the sums would
			// otherwise pile up.
			CurrentDaDaoCount = 0;
			TotalDaDaoCount = 0;
			foreach (DaoXinItem item in DaoXinItems)
			{
				CurrentDaDaoCount += item.MadeItems;

				item.Restore();
			}

			// The denominator counts every sub item in the static table, including recipes the
			// player has never started.
			foreach (DaoXinData data in GameData.Instance.DaoXins)
			{
				TotalDaDaoCount += data.SubItems.Count;
			}

			// For example, 4 made out of 27 table sub items gives "4/27".
			DaDaoProgress = $"{CurrentDaDaoCount}/{TotalDaDaoCount}";
		}
	}

	/// <summary>
	/// 道心项，对应道心配方。
	/// </summary>
	[Serializable]
	public class DaoXinItem : IRestorable
	{
		/// <summary>
		/// 标识。
		/// </summary>
		[Savable]
		public int Id;

		/// <summary>
		/// 制作个数。
		/// </summary>
		[Savable]
		public int MadeItems;

		/// <summary>
		/// 融合次数。
		/// </summary>
		[Savable]
		public int RongHeTimes;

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
		/// 冥想所需修行时长。
		/// </summary>
		public double CostHours;

		/// <summary>
		/// 冥想所需道心数量。
		/// </summary>
		public int RequiredDaoXins;

		/// <summary>
		/// 融合所需修士等级。
		/// </summary>
		public int SubItemRequiredLevel;

		/// <summary>
		/// 融合所需修士等级名称。
		/// </summary>
		public string SubItemRequiredLevelName;

		/// <summary>
		/// 描述。
		/// </summary>
		public string Description;

		/// <summary>
		/// 子项列表。
		/// </summary>
		public string SubItems;

		public bool IsFull;

		public void Restore()
		{
			// Looks up by Id, so a saved Id missing from the table leaves daoxin null and the next
			// line throws.
			DaoXinData daoxin = GameData.Instance.DaoXins.Find(d => d.Id == Id);
			Name = daoxin.Name;
			Description = daoxin.Description;
			RequiredLevel = daoxin.RequiredLevel;
			LevelData source = GameData.Instance.Levels.Find(l => l.Level == RequiredLevel);
			RequiredLevelName = source.Name + source.SubLevel;
			CostHours = daoxin.CostHours;

			// Each made item raises the fusion level by LevelStep; with a step of 2, 3 made and a
			// base of 10 this gives 16.
			SubItemRequiredLevel = daoxin.LevelStep * MadeItems + RequiredLevel;

			// Once every sub item is made, there is no next level or cost, so indexing
			// RequiredDaoXins by MadeItems would go out of range.
			IsFull = MadeItems == daoxin.SubItems.Count;
			if (!IsFull)
			{
				source = GameData.Instance.Levels.Find(l => l.Level == SubItemRequiredLevel);
				SubItemRequiredLevelName = source.Name + source.SubLevel;

				RequiredDaoXins = daoxin.RequiredDaoXins[MadeItems];
			}

			Description = daoxin.Description;

			List<string> subItems = new List<string>();
			int madeTimes = MadeItems;
			// Groups made sub items into at most three rows of three, so only the first nine are
			// shown.
			for (int j = 0; j < 3; j++)
			{
				if (madeTimes > 0)
				{
					List<string> items = new List<string>();
					// With 5 made, row 0 takes sub items 0 to 2 and row 1 takes 3 and 4; row 2 is
					// skipped because the count has dropped below one.
					for (int i = 0; i < Math.Min(madeTimes, 3); i++)
					{
						items.Add(daoxin.SubItems[i + (j * 3)]);
					}

					subItems.Add(string.Join(Helper.DotSplitter, items));

					madeTimes -= 3;
				}
			}

			SubItems = string.Join("\r\n", subItems);
		}
	}
}
