using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 天道礼物。
	/// </summary>
	[Serializable]
	public class TianDaoGift
	{
		/// <summary>
		/// 唯一标识。
		/// </summary>
		[Savable]
		public string Ident;

		/// <summary>
		/// 标题。
		/// </summary>
		[Savable]
		public string Title;

		/// <summary>
		/// 赠送的资源类型。
		/// </summary>
		[Savable]
		public int ResourceType;

		/// <summary>
		/// 赠送的资源的数量。
		/// </summary>
		[Savable]
		public int Count;

		/// <summary>
		/// 给玩家的消息。
		/// </summary>
		[Savable]
		public string Message;

		/// <summary>
		/// 派发礼物的时间戳。
		/// </summary>
		[Savable]
		public long Timestamp;
	}
}
