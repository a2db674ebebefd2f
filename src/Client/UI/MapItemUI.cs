/*
 * Map entry widget that binds its name, description and stage texts, three sweep texts and its
 * boss, explore and sweep buttons by child path. StartCore hides the sweep texts and all three
 * buttons after wiring the click handlers, then runs Update once. UpdateMap asks for a later
 * update by setting NeedUpdate.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
	public class MapItemUI : BaseUI
	{
		/// <summary>
		/// Public, so other code can reach these widgets directly; StartCore replaces whatever they
		/// hold with the prefab's children.
		/// </summary>
		public Text nameText;
		public Text descriptionText;
		public Text stageText;
		public Text sweepText;
		public Text sweepProgressText;
		public Text sweepTimeText;
		public Button bossButton;
		public Button exploreButton;
		public Button sweepButton;

		protected override void StartCore()
		{
			nameText = GetChildComponent<Text>("TextName");
			descriptionText = GetChildComponent<Text>("TextDescription");
			stageText = GetChildComponent<Text>("TextStage");
			bossButton = GetChildComponent<Button>("ButtonBoss");
			exploreButton = GetChildComponent<Button>("ButtonExplore");
			sweepButton = GetChildComponent<Button>("ButtonSweep");
			sweepText = GetChildComponent<Text>("TextSweep");
			sweepProgressText = GetChildComponent<Text>("TextSweepProgress");
			sweepTimeText = GetChildComponent<Text>("TextSweepTime");
			sweepText.gameObject.SetActive(false);
			sweepProgressText.gameObject.SetActive(false);
			sweepTimeText.gameObject.SetActive(false);
			exploreButton.onClick.AddListener(ExploreButtonClick);
			bossButton.onClick.AddListener(BossButtonClick);
			sweepButton.onClick.AddListener(SweepButtonClick);
			bossButton.gameObject.SetActive(false);
			exploreButton.gameObject.SetActive(false);
			sweepButton.gameObject.SetActive(false);
			// Runs only after every field is bound and the hidden items are switched off.
			Update();
		}

		protected override void DestroyCore()
		{
		}

		protected override void UpdateCore()
		{
		}

		private void ExploreButtonClick()
		{
		}

		private void BossButtonClick()
		{
		}

		private void SweepButtonClick()
		{
		}

		private void UpdateMap(object obj)
		{
			NeedUpdate = true;
		}
	}
}
