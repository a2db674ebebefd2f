/*
 * Modal explore screen: its return button hides it, and its map and random buttons open
 * ExploreMapUI and ExploreRandomUI on top. InitializeMaps empties the MapContent container at
 * start and again on each update that UpdateMapList requests by setting NeedUpdate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
	public class ExploreUI : BaseUI
	{
		private Text progressText;
		private Button returnButton;
		private Button mapButton;
		private Button randomButton;

		public override UIShowMode GetShowMode()
		{
			return UIShowMode.Modal;
		}

		protected override void StartCore()
		{
			progressText = GetChildComponent<Text>("TextSweepProgress");
			returnButton = GetChildComponent<Button>("ButtonReturn");
			mapButton = GetChildComponent<Button>("ButtonMap");
			randomButton = GetChildComponent<Button>("ButtonRandom");
			
			returnButton.onClick.AddListener(() => UIManager.HideIUI(this));
			mapButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ExploreMapUI>());
			randomButton.onClick.AddListener(() => UIManagerAdaptor.ShowUI<ExploreRandomUI>());

			InitializeMaps();
		}

		protected override void DestroyCore()
		{
		}

		protected override void UpdateCore()
		{
			// The flag is cleared first so each request rebuilds the map list once.
			NeedUpdate = false;
			InitializeMaps();
		}

		private void InitializeMaps()
		{
			// The container is looked up on every call rather than kept in a field.
			var content = GetChildComponent<Transform>("MapContent");
			UIManager.RemoveChildren(content);
		}

		private void UpdateMapList(object obj)
		{
			NeedUpdate = true;
		}
	}
}
