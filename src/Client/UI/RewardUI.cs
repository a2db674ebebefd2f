/*
 * Lists the player's gifts. At start it empties the scroll content and asks CharactorManager to
 * retrieve gifts. Each RETREIVEGIFT message flags a rebuild that creates one RewardItemUI per
 * entry in Global.Player.TianDaoGifts. The listener is added at start and removed on destroy.
 */
using UnityEngine;
using DorraTec.Client.Managers;
using DorraTec.Client;

namespace DorraTec.Client.UI
{
    public class RewardUI : BaseUI
    {
        Transform content;

        protected override bool IsReturnable => true;

        protected override void StartCore()
        {
            content = GetChildComponent<Transform>("ScrollViewVertical/Viewport/Content");
            UIManager.RemoveChildren(content);
            CharactorManager.RetreiveGifts();

            MessageCenter.AddMsgListener("RETREIVEGIFT", GiftRetreived);
        }

        protected override void UpdateCore()
        {
            // Old rows are removed first, so each rebuild replaces the list rather than appending
            // to it.
            UIManager.RemoveChildren(content);

            foreach (var gift in Global.Player.TianDaoGifts)
            {
                CreateChildUIFromPrefab<RewardItemUI>(content, (ui) => {
                    ui.Set("gift", gift);
                });
            }
            NeedUpdate = false;
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("RETREIVEGIFT", GiftRetreived);
        }

        void GiftRetreived(object obj)
        {
            NeedUpdate = true;
        }
    }
}
