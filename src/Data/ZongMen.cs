/*
 * Serializable feature whose FeatureType property always reports FeatureType.ZongMen.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 宗门。
	/// </summary>
	[Serializable]
	public class ZongMen : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.ZongMen; }
		}
	}
}
