/*
 * Serializable feature whose FeatureType property always reports FeatureType.LiLian.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 历练。
	/// </summary>
	[Serializable]
	public class LiLian : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.LiLian; }
		}
	}
}
