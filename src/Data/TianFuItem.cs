/*
 * Talent item that saves Id and Level, and Restore derives Buff as 10 plus Level, so Level 3 gives
 * 13.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 天赋项。
	/// </summary>
	[Serializable]
	public class TianFuItem : IRestorable
	{
		[Savable]
		public int Id;

		[Savable]
		public int Level;

		public int Buff;

		public TianFuItem():this(0)
		{
		}

		public TianFuItem(int id)
		{
			Id = id;
			Level = 0;
		}

		public void Restore()
		{
			Buff = 10 + Level;
		}
	}
}
