/*
 * Lists the talents of the player's ZhongZu and shows the remaining talent points and the DaoXin
 * total. FillContent builds one TianFuItemUI per matching configured talent and passes it the
 * configuration under "tianFuData". The "TianFuDianChanged" message recomputes both numbers, and
 * UpdateCore writes them to the texts.
 */
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;
using DorraTec.Client.Network;

namespace DorraTec.Client.UI
{
    public class TianFuUI : BaseUI
    {
        private Text benYuanText;
        private Text daoXinText;
        private Transform contentTransform;

        private Player player;

        private string benYuanValue;
        private string daoXinValue;

        protected override bool IsReturnable { get { return true; } }

        protected override void StartCore()
        {
            benYuanText = GetChildComponent<Text>("TextBenYuan");
            daoXinText = GetChildComponent<Text>("TextDaoXin");
            contentTransform = GetChildComponent<Transform>("PanelContent/ScrollViewVertical/Viewport/Content");

            benYuanValue = benYuanText.text;
            daoXinValue = daoXinText.text;

            player = Global.Player;

            // Remaining points are the total minus those used, for example 12 total and 9 used
            // shows 3.
            benYuanValue = (player.TianFu.TotalTianFuDian - player.TianFu.UsedTianFuDian).ToString();
            daoXinValue = player.DaoXin.TotalCount.ToString();

            FillContent();

            // 天赋点发生变化
            MessageCenter.AddMsgListener("TianFuDianChanged", TianFuDianChanged);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("TianFuDianChanged", TianFuDianChanged);
        }

        protected override void UpdateCore()
        {
            benYuanText.text = benYuanValue;
            daoXinText.text = daoXinValue;

            NeedUpdate = false;
        }

        private void TianFuDianChanged(object obj)
        {
            benYuanValue = (player.TianFu.TotalTianFuDian - player.TianFu.UsedTianFuDian).ToString();
            daoXinValue = player.DaoXin.TotalCount.ToString();

            NeedUpdate = true;
        }

        private void FillContent()
        {
            UIManager.RemoveChildren(contentTransform);

            // No rows are built when the player has no ZhongZu or its Id is 0 or less.
            if (player.ZhongZu != null && player.ZhongZu.Id > 0)
            {
                for (int i = 0; i < GameData.Instance.TianFus.Count; i++)
                {
                    var pair = GameData.Instance.TianFus[i];

                    // Only configured talents whose ZhongZu equals the player's ZhongZu Id get a
                    // row, in configuration order.
                    if (pair.ZhongZu != player.ZhongZu.Id)
                        continue;

                    CreateChildUIFromPrefab<TianFuItemUI>(contentTransform, ui =>
                    {
                        ui.Set("tianFuData", pair);
                    });
                }
            }
        }
    }
}
