/*
 * Serializable feature whose FeatureType property always reports FeatureType.LianQi.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 炼器。
	/// </summary>
	[Serializable]
	public class LianQi : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.LianQi; }
		}
	}
}
