/*
 * Serializable feature whose FeatureType property always reports FeatureType.ZhenFa.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 阵法。
	/// </summary>
	[Serializable]
	public class ZhenFa : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.ZhenFa; }
		}
	}
}
