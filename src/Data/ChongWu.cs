/*
 * Serializable feature whose FeatureType property always reports FeatureType.ChongWu.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 宠物。
	/// </summary>
	[Serializable]
	public class ChongWu : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.ChongWu; }
		}
	}
}
