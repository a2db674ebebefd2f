using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 种族。
	/// </summary>
	[Serializable]
	public class ZhongZu : IRestorable
	{
		/// <summary>
		/// 标识。
		/// </summary>
		[Savable]
		public int Id;

		/// <summary>
		/// 来族次数。
		/// </summary>
		[Savable]
		public int ChangedCount;

		/// <summary>
		/// 族长。
		/// </summary>
		[Savable]
		public string ZuZhang;

		/// <summary>
		/// 挑战族长次数。
		/// </summary>
		[Savable]
		public int TiaoZhanCount;

		/// <summary>
		/// 请求改族时间戳。
		/// </summary>
		[Savable]
		public long RequestTiaoZhanTimestamp;

		/// <summary>
		/// Nothing is derived here; all fields are read from the save as they stand.
		/// </summary>
		public void Restore()
		{

		}
	}
}
