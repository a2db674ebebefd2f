namespace DorraTec.Data
{
	/// <summary>
	/// 世道日志。
	/// </summary>
	public class ShiDaoLog
	{
		/// <summary>
		/// 截至日期。
		/// </summary>
		[Savable]
		public long Age;

		/// <summary>
		/// 第几场比赛。
		/// </summary>
		[Savable]
		public int Times;

		/// <summary>
		/// 对手境界等级。
		/// </summary>
		[Savable]
		public int EnemeyLevel;

		/// <summary>
		/// 对手名称。
		/// </summary>
		[Savable]
		public string EnemeyName;

		/// <summary>
		/// 奖励资源数量。
		/// </summary>
		[Savable]
		public long Rewards;

		/// <summary>
		/// 奖励资源类型。
		/// </summary>
		[Savable]
		public ResourceType RewardsType;

		/// <summary>
		/// 是否获胜。
		/// </summary>
		[Savable]
		public bool IsWinner;

		public ShiDaoLog() { }

		/// <summary>
		/// Records one finished match; all values are copied in as given and kept as saved fields.
		/// </summary>
		public ShiDaoLog(bool isWinner, long age, int times, int enemeyLevel, string enemeyName, long rewards, ResourceType rewardsType)
		{
			IsWinner = isWinner;
			Age = age;
			Times = times;
			EnemeyLevel = enemeyLevel;
			EnemeyName = enemeyName;
			Rewards = rewards;
			RewardsType = rewardsType;
		}
	}
}
