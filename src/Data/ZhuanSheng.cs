/*
 * Serializable feature class whose FeatureType property always reports FeatureType.ZhuanSheng.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 转生。
	/// </summary>
	[Serializable]
	public class ZhuanSheng : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.ZhuanSheng; }
		}
	}
}
