/*
 * Serializable feature whose FeatureType property always reports FeatureType.DaoTu.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 道途。
	/// </summary>
	[Serializable]
	public class DaoTu : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.DaoTu; }
		}
	}
}
