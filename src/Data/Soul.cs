/*
 * Serializable feature whose FeatureType property always reports FeatureType.Soul.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 灵魂火花。
	/// </summary>
	[Serializable]
	public class Soul : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.Soul; }
		}
	}
}
