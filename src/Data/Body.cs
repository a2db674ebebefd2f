/*
 * Serializable feature whose FeatureType property always reports FeatureType.Body.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 体魄。
	/// </summary>
	[Serializable]

	public class Body : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.Body; }
		}
	}
}
