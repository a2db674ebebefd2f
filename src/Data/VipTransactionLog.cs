/*
 * Saved transaction amount and timestamp that always start unprocessed. The parameterless
 * constructor uses a zero amount and the current local DateTime ticks.
 */
using System;

namespace DorraTec.Data
{
	[Serializable]
	public class VipTransactionLog
	{
		/// <summary>
		/// 交易金额。
		/// </summary>
		[Savable]
		public double Value;

		/// <summary>
		/// 交易时间戳。
		/// </summary>
		[Savable]
		public long Timestamp;

		/// <summary>
		/// 是否已处理。
		/// </summary>
		[Savable]
		public bool IsProcessed;

		public VipTransactionLog():this(0,DateTime.Now.Ticks)
		{
		}

		public VipTransactionLog(double value,long timestamp)
		{
			Value = value;
			Timestamp = timestamp;
			IsProcessed = false;
		}
	}
}
