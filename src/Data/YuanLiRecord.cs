/*
 * Saved pair of Ticks and Value, with a Restore that derives nothing.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 原力记录。
	/// </summary>
	[Serializable]
	public class YuanLiRecord : IRestorable
	{
		[Savable]
		public long Ticks;

		[Savable]
		public int Value;
		public YuanLiRecord()
		{
			
		}

		public void Restore()
		{

		}
	}
}
