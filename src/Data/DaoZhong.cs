using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 道种。
	/// </summary>
	[Serializable]
	public class DaoZhong
	{
		/// <summary>
		/// 标识。
		/// </summary>
		[Savable]
		public int Id;

		/// <summary>
		/// 激活数量。
		/// </summary>
		[Savable]
		public int Count;

		/// <summary>
		/// 修行速度加成。
		/// </summary>
		public double Buff;
	}
}
