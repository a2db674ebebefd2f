/*
 * Binds FeatureType.Body to the generic FeatureUI screen and adds a ButtonXiangXin button that
 * only opens a dialog.
 */
namespace DorraTec.Client.UI
{
    using DorraTec.Data;
    using UnityEngine;
    using UnityEngine.UI;

    public class BodyUI : FeatureUI<BodyItemUI>
    {
        private Button xiangXingButton;

        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.Body;
            }
        }

        protected override void StartCore()
        {
            base.StartCore();
            xiangXingButton = this.GetChildComponent<Button>("ButtonXiangXin");
            xiangXingButton.onClick.AddListener(XiangXinButtonClick);
        }

        /// <summary>
        /// Shows a normal dialog with just a Cancel button, and nothing else follows.
        /// </summary>
        private void XiangXinButtonClick()
        {
            UIManager.ShowNormalDialog("当前界面暂未开启此功能，请道友飞升后再尝试", DialogButtons.Cancel);
        }
    }
}
