/*
 * Serializable feature whose FeatureType property always reports FeatureType.KuiLei.
 */
using System;

namespace DorraTec.Data
{
	/// <summary>
	/// 傀儡。
	/// </summary>
	[Serializable]
	public class KuiLei : BaseFeature
	{
		public override FeatureType FeatureType
		{
			get { return FeatureType.KuiLei; }
		}
	}
}
