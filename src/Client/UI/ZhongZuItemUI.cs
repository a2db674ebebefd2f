/*
 * Renders one row of the race list: the parent screen hands in the race data, id-to-name maps and
 * population through Set, and UpdateCore turns them into name, count, description, hostile-race
 * and bonus texts. UpdateCore clears NeedUpdate after drawing, so the row is redrawn only when a
 * ChangeZhongZu message sets it again. The select button opens a confirmation dialog that asks
 * CharactorManager to switch to this race.
 */
using DorraTec.Client.Managers;
using DorraTec.Data;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class ZhongZuItemUI : BaseUI
    {
        private Text zhongZuText;
        private Text populationsText;
        private Button selectButton;
        private Text descriptionText;
        private Text diDuiText;
        private Text buffText;
        private ZhongZuData zhongZuData;

        protected override void StartCore()
        {
            zhongZuText = this.GetChildComponent<Text>("PanelTwoTextAndButton/TextName");
            populationsText = this.GetChildComponent<Text>("PanelTwoTextAndButton/TextCount");
            selectButton = this.GetChildComponent<Button>("PanelTwoTextAndButton/ButtonAction");
            descriptionText = this.GetChildComponent<Text>("PanelFillTwoText/TextDescription");
            diDuiText = this.GetChildComponent<Text>("PanelFillTwoText/TextDiDui");
            buffText = this.GetChildComponent<Text>("PanelFillTwoText/TextBuffer");

            selectButton.onClick.AddListener(SelectButtonClick);

            MessageCenter.AddMsgListener("ChangeZhongZu", ZhongZuChanged);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("ChangeZhongZu", ZhongZuChanged);
        }

        protected override void UpdateCore()
        {
            // A player who never changed race can select one only above level 300; after that the
            // button shows while the reincarnation count is at least ChangedCount, so ChangedCount
            // 2 needs two reincarnations.
            if (Global.Player.ZhongZu.ChangedCount == 0)
            {
                selectButton.gameObject.SetActive(Global.Player.Level > 300);
            }
            else
            {
                selectButton.gameObject.SetActive(Global.Player.LunHui.LunHuis.Count > Global.Player.ZhongZu.ChangedCount - 1);
            }

            Dictionary<int, string> shuxingTypes = Get<Dictionary<int, string>>("shuXingTypes");
            Dictionary<int, string> zhongZuNames = Get<Dictionary<int, string>>("zhongZuNames");
            zhongZuData = Get<ZhongZuData>("zhongZu");
            zhongZuText.text = zhongZuData.Name;
            populationsText.text = Get<int>("population").ToString();
            // Description and feature are joined onto separate lines.
            descriptionText.text = string.Join("\r\n", zhongZuData.Description, zhongZuData.Feature);
            diDuiText.text = GetAdditionalDescription(zhongZuData.HostileRaceIds, zhongZuNames, "敌对种族：");
            // The bonus line lists the boosted property names and then appends the race's
            // percentage, e.g. "…，加成10%".
            buffText.text = $"{GetAdditionalDescription(zhongZuData.BuffPropertyIds, shuxingTypes, "种族加成：")}，加成{zhongZuData.Buff}%";

            NeedUpdate = false;
        }

        private void SelectButtonClick()
        {
            // The dialog warns that a patriarch loses the post and that forbidden-land progress is
            // recalculated from the new race's reputation; the change request is sent only on Yes.
            UIManager.ShowNormalDialog("是否选择成为" + Helper.GetColoredText(zhongZuData.Name, Colors.Green) + "?\r\n" +
                "1. 族长换种族后将被去掉族长职位\r\n" +
                "2.换种族后禁地进度会根据于新的种族声望重新计算", DialogButtons.YesNo, () =>
                {
                    CharactorManager.ChangeZhongZu(zhongZuData.Id);
                });
        }

        /// <summary>
        /// Writes the title followed by each id's name and a full-width comma, then trims the
        /// trailing comma: ids [3, 7] give title + name3 + "，" + name7. With no ids only the title
        /// remains, and an id absent from the map makes the Dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        private string GetAdditionalDescription(IEnumerable<int> ids, Dictionary<int, string> names, string descriptionTitle)
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(descriptionTitle);
            foreach (var item in ids)
            {
                builder.Append(names[item]);
                builder.Append("，");
            }

            return builder.ToString().TrimEnd('，');
        }

        private void ZhongZuChanged(object obj)
        {
            NeedUpdate = true;
        }
    }
}
