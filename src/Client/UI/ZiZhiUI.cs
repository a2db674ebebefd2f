/*
 * Feature screen for ZiZhi items with two extra buttons. NeiShi is hidden at start, and TianFu
 * appears only above level 400. Both click handlers recheck the level, and TianFu also requires a
 * chosen ZhongZu before it opens TianFuUI.
 */
namespace DorraTec.Client.UI
{
    using Data;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ZiZhiUI : FeatureUI<ZiZhiItemUI>
    {
        private Button neiShiButton;
        private Button tianFuButton;
        /// <summary>
        /// Global.Player as read in StartCore; both click handlers use this reference.
        /// </summary>
        private Player player;
        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.ZiZhi;
            }
        }

        protected override void StartCore()
        {
            base.StartCore();
            this.neiShiButton = this.GetChildComponent<Button>("ButtonNeiShi");
            this.tianFuButton = this.GetChildComponent<Button>("ButtonTianFu");
            this.neiShiButton.onClick.AddListener(this.NeiShiButtonClick);
            this.tianFuButton.onClick.AddListener(this.TianFuButtonClick);
            this.player = Global.Player;
            this.neiShiButton.gameObject.SetActive(false);
            this.tianFuButton.gameObject.SetActive(player.Level > 400);
        }

        private void TianFuButtonClick()
        {
            if (player.Level <= 400)
            {
                UIManager.ShowNormalDialog("当前界面暂未开启此功能，请道友飞升后再尝试", DialogButtons.OK | DialogButtons.Cancel);
                return;
            }

            // A null ZhongZu, or one with Id 0, counts as not chosen, so TianFuUI stays closed.
            if (player.ZhongZu == null || player.ZhongZu.Id == 0)
            {

                UIManager.ShowNormalDialog("此功能再道友选择种族之后开启", DialogButtons.OK | DialogButtons.Cancel);
                return;
            }
            UIManagerAdaptor.ShowUI<TianFuUI>();
        }

        private void NeiShiButtonClick()
        {
            // Uses the same level-400 cutoff as TianFu; above it, NeiShi opens ShuXingUI, though
            // the button is hidden at start.
            if (this.player.Level <= 400)
            {
                UIManager.ShowNormalDialog("当前界面暂未开启此功能，请道友飞升后再尝试", DialogButtons.OK | DialogButtons.Cancel);
                return;
            }
            UIManagerAdaptor.ShowUI<ShuXingUI>();
        }
    }
}
