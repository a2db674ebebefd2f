/*
 * Feature screen for ZhuanSheng items, with an added button that opens LunHuiUI.
 */
namespace DorraTec.Client.UI
{
    using Data;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;
    using DorraTec.Client.Managers;

    public class ZhuanShengUI : FeatureUI<ZhuanShengItemUI>
    {
        private Button lunHuiButton;

        protected override FeatureType FeatureType
        {
            get
            {
                return FeatureType.ZhuanSheng;
            }
        }

        protected override void StartCore()
        {
            base.StartCore();
            this.lunHuiButton = this.GetChildComponent<Button>("ButtonLunHui");
            this.lunHuiButton.onClick.AddListener(delegate
            {
                UIManagerAdaptor.ShowUI<LunHuiUI>();
            });

            // The button shows only once the player's level reaches the RequiredLevel of the first
            // LunHui entry. This is checked once at start, not on updates.
            var isLunHuiAvailable = Global.Player.Level >= GameData.Instance.LunHuis[0].RequiredLevel;
            this.lunHuiButton.gameObject.SetActive(isLunHuiAvailable);
        }
    }


}
