/*
 * Modal panel whose only behaviour is a return button that hides it through UIManager.
 */
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorraTec.Client.UI
{
	public class ExploreMapUI : BaseUI
	{
		private Button returnButton;

		public override UIShowMode GetShowMode()
		{
			return UIShowMode.Modal;
		}

		protected override void StartCore()
		{
			returnButton = GetChildComponent<Button>("ButtonReturn");
			returnButton.onClick.AddListener(() => UIManager.HideIUI(this));
		}
	}
}
