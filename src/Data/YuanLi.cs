using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 原力。
	/// </summary>
	[Serializable]
	public class YuanLi : IRestorable
	{
		/// <summary>
		/// 总共原力数量。
		/// </summary>
		[Savable]
		public double Total;

		/// <summary>
		/// 已添加道道数量。
		/// </summary>
		[Savable]
		public int Used;

		/// <summary>
		/// 自动播放模式是否开启。
		/// </summary>
		[Savable]
		public bool IsActive;



		/// <summary>
		/// 剩余原力数量。
		/// </summary>
		public int Available;

		/// <summary>
		/// 是否已经全部添加道道。
		/// </summary>
		public bool IsEmpty;

		public YuanLi()
		{
			
		}

		public void Restore()
		{
			// The cast drops the fraction, so a Total of 10.7 with 3 used gives 7.
			Available = (int)(Total - Used);
			// Empty when nothing was ever granted or when the whole rounded remainder has been
			// used.
			IsEmpty = Total == 0 || Available == 0;
		}
	}
}
