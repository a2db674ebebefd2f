/*
 * Serializable feature whose FeatureType property always reports FeatureType.DaoLv.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 道侣。
	/// </summary>
	[Serializable]
	public class DaoLv : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.DaoLv; }
		}
	}
}
