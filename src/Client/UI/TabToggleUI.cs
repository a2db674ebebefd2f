/*
 * Sets up one tab toggle from stored values: its label from "name", its ToggleGroup from "group",
 * an optional onSelected callback that fires with this tab only when it turns on, and its start
 * state from "isOn". SetOn lets the owner switch it later.
 */
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class TabToggleUI : BaseUI
    {
        private Text nameText;
        protected override void StartCore()
        {
            nameText = GetChildComponent<Text>("Text");
            nameText.text = Get<string>("name");
            nameText.resizeTextForBestFit = false;

            var toggle = GetGameObject().GetComponent<UnityEngine.UI.Toggle>();
            toggle.group = Get<ToggleGroup>("group");

            var onSelected = Get<System.Action<TabToggleUI>>("onSelected");
            if (onSelected != null)
            {
                toggle.onValueChanged.AddListener((bool selected) =>
                {
                    if (selected)
                        onSelected(this);
                });
            }
            // The state is set after the listener is attached, so a tab that turns on here already
            // fires onSelected.
            toggle.isOn = Get<bool>("isOn");
        }

        public void SetOn(bool isOn)
        {
            var toggle = GetGameObject().GetComponent<UnityEngine.UI.Toggle>();
            toggle.isOn = isOn;
        }

    }
}
