/*
 * Serializable feature class whose FeatureType property reports FeatureType.LianDan.
 */
using System;

namespace DorraTec.Data
{
	[Serializable]
	public class DanYao : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.LianDan; }
		}
	}
}
