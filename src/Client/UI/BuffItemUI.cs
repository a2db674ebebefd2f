/*
 * Shows one feature's buff as a name line and a buff line, and hides itself at start when the
 * player's buff string for its FeatureType is empty. It listens for BuffChanged and, when the
 * message carries its own type, shows itself again and sets NeedUpdate. UpdateCore then builds the
 * name, appends the total buff count when the feature asks for it, and copies the buff string.
 */
using DorraTec.Data;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class BuffItemUI : BaseUI
    {
        private Text nameText;
        private Text buffText;
        private FeatureType type;
        private string name;


        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("TextName");
            buffText = GetChildComponent<Text>("TextBuff");

            // The type comes from the value stored under "type" by whoever created this item, and
            // every later lookup uses it.
            type = Get<FeatureType>("type");

            if (string.IsNullOrEmpty(Global.Player.TotalBuffsString[type]))
            {
                SetActive(false);
            }

            MessageCenter.AddMsgListener("BuffChanged", BuffChanged);
        }

        protected override void DestroyCore()
        {
            MessageCenter.RemoveMsgListener("BuffChanged", BuffChanged);
        }

        protected override void UpdateCore()
        {
            var feature = GameData.Instance.Features.Find(f => f.Id == (int)type);
            name = feature.Name;
            if (feature.DisplayCount)
            {
                var buff = Global.GetBaseFeature(type);
                name += " " + buff.GetTotalBuffCount();
            }
            nameText.text = name;
            buffText.text = Global.Player.TotalBuffsString[type];
            NeedUpdate = false;
        }

        private void BuffChanged(object obj)
        {
            // Each item gets every BuffChanged message, so only a message for its own type brings
            // it back.
            if ((FeatureType)obj == type)
            {
                SetActive(true);
                NeedUpdate = true;
            }
        }
    }
}
