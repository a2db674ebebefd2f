/*
 * Serializable feature whose FeatureType property always reports FeatureType.BenMing.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 本命天赋。
	/// </summary>
	[Serializable]
	public class BenMing : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.BenMing; }
		}
	}
}
