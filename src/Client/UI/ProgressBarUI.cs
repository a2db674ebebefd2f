/*
 * A countdown bar. Initialize sets elapsed and total times in milliseconds, and each UpdateCore
 * adds the frame time and redraws the remaining time and the fill. When elapsed reaches total, the
 * bar hides and calls OnFinished once. The background starts hidden in StartCore and is shown only
 * while time remains.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
    public class ProgressBarUI : BaseUI
    {
        /// <summary>
        /// These public fields are overwritten with the child components when StartCore runs.
        /// </summary>
        public Image ImageProcess;
        public Text TextTime;
        public GameObject ImageBg;

        /// <summary>
        /// Called once when the countdown ends, then cleared, so a later pass through the else
        /// branch does not call it again.
        /// </summary>
        public Action OnFinished;

        private float elapsed;
        private float total;
        private bool displayMax;

        protected override void StartCore()
        {
            ImageProcess = GetChildComponent<Image>("ImageBg/ImageProcess");
            TextTime = GetChildComponent<Text>("ImageBg/TextTime");
            ImageBg = GetChildComponent("ImageBg");
            Hide();
        }

        /// <summary>
        /// Takes milliseconds. With a total of 0, or elapsed already at or past total, the next
        /// update hides the bar and fires OnFinished at once.
        /// </summary>
        public void Initialize(int elapsedMilliseconds, int totalMilliseconds, bool displayMax = true)
        {
            elapsed = elapsedMilliseconds;
            total = totalMilliseconds;
            this.displayMax = displayMax;
        }

        protected override void UpdateCore()
        {
            if (elapsed < total)
            {
                Show();
                if (displayMax)
                {
                    TextTime.text = string.Format("{0}/{1}", GetFormattedTime(total - elapsed), GetFormattedTime(total));
                }
                else
                {
                    TextTime.text = GetFormattedTime(total - elapsed);
                }
                // The fill shows the remaining share: 2500 of 10000 ms elapsed gives 0.75. It is
                // computed before elapsed advances, so each frame shows the value from the start
                // of that frame.
                ImageProcess.fillAmount = (total - elapsed) / total;
                elapsed += Time.deltaTime * 1000;
            }
            else
            {
                Hide();
                if (OnFinished != null)
                {
                    OnFinished();
                    OnFinished = null;
                }
            }
        }

        /// <summary>
        /// Picks coarser formats as the time grows: 75000 ms gives "01:15" and 9500 ms gives "9.5".
        /// At an hour or more the hh field holds only the hours within a day.
        /// </summary>
        private string GetFormattedTime(float milliseconds)
        {
            if (milliseconds >= 3600000)
            {
                return TimeSpan.FromMilliseconds(milliseconds).ToString(@"hh\:mm\:ss");
            }
            else if (milliseconds >= 60000)
            {
                return TimeSpan.FromMilliseconds(milliseconds).ToString(@"mm\:ss");
            }
            else if (milliseconds >= 10000)
            {
                return TimeSpan.FromMilliseconds(milliseconds).ToString(@"ss\.f");
            }
            else
            {
                return TimeSpan.FromMilliseconds(milliseconds).ToString(@"s\.f");
            }
        }

        private void Show()
        {
            ImageBg.SetActive(true);
        }

        private void Hide()
        {
            ImageBg.SetActive(false);
        }
    }
}
