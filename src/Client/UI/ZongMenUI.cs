/*
 * Feature screen for ZongMen items; this subclass only overrides FeatureType to select
 * FeatureType.ZongMen.
 */
namespace DorraTec.Client.UI
{
    using Data;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ZongMenUI : FeatureUI<ZongMenItemUI>
    {
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.ZongMen;
            }
        }
    }
}
