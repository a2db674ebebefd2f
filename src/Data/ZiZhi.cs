/*
 * Serializable feature whose FeatureType property always reports FeatureType.ZiZhi.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 资质。
	/// </summary>
	[Serializable]
	public class ZiZhi : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.ZiZhi; }
		}
	}
}
