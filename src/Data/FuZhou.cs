/*
 * Serializable feature whose FeatureType property always reports FeatureType.FuZhou.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 副咒
	/// </summary>
	[Serializable]
	public class FuZhou : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.FuZhou; }
		}
	}
}
