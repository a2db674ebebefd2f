/*
 * Serializable feature whose FeatureType property always reports FeatureType.GongFa.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 功法。
	/// </summary>
	[Serializable]
	public class GongFa : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.GongFa; }
		}
	}
}
