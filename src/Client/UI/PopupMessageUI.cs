/*
 * A floating text popup that shows the "message" string, tinted with the "color" string if one is
 * given. It starts raised according to its "index", drifts upward every update and hides itself
 * after about two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class PopupMessageUI : BaseUI
    {
        /// <summary>
        /// Seconds left before the popup hides itself; UpdateCore counts it down with
        /// Time.deltaTime.
        /// </summary>
        private float duration = 2;
        private Text messageText;

        protected override void StartCore()
        {
            messageText = GetChildComponent<Text>("Text");
            messageText.text = Get<string>("message");
            string color = Get<string>("color");
            // Each index step raises the start position by 0.02 * 3000 = 60 units, so index 2
            // starts 120 units higher and stacked popups do not overlap.
            GetGameObject().transform.position += new Vector3(0, 0.02f * Get<int>("index") * 3000, 0);
            if (!string.IsNullOrEmpty(color))
            {
                // Wraps the text in a rich-text color tag; a null or empty color leaves it plain.
                messageText.text = string.Format("<color={0}>{1}</color>", color, messageText.text);
            }
        }


        protected override void UpdateCore()
        {
            duration -= Time.deltaTime;
            // The rise is a fixed 0.02 per update call, so its speed depends on the frame rate,
            // unlike the countdown.
            GetGameObject().transform.position += new Vector3(0, 0.02f, 0);
            if (duration <= 0)
            {
                UIManager.HideIUI(this);
            }
        }
    }
}
