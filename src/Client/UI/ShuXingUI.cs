/*
 * Shows two attribute panels whose label texts are captured from the prefab in StartCore.
 * UpdateCore writes those captured strings back and clears NeedUpdate. So each update restores the
 * labels to their starting text rather than computing values.
 */
namespace DorraTec.Client.UI
{
    using Data;
    using UnityEngine;
    using UnityEngine.UI;
    using UnityEngine.EventSystems;
    public class ShuXingUI : BaseUI
    {
        private Text basicAttributesText;
        private Text derivedAttributesText;
        /// <summary>
        /// Text the labels held at start; every UpdateCore reads it back.
        /// </summary>
        private string basicAttributesValue;
        private string derivedAttributesValue;
        protected override bool IsReturnable
        {
            get
            {
                return true;
            }
        }
        protected override void StartCore()
        {
            this.basicAttributesText = this.GetChildComponent<Text>("PanelBase/PanelBase/PanelFillTwoText/TextBuff");
            this.derivedAttributesText = this.GetChildComponent<Text>("PanelAttributes/PanelBase/PanelFillTwoText/TextBuff");
            this.basicAttributesValue = this.basicAttributesText.text;
            this.derivedAttributesValue = this.derivedAttributesText.text;
        }

        protected override void UpdateCore()
        {
            this.basicAttributesText.text = this.basicAttributesValue;
            this.derivedAttributesText.text = this.derivedAttributesValue;
            this.NeedUpdate = false;
        }
    }
}
