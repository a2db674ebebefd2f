/*
 * Shows one gift: its title, and its message followed by the resource name, count and any unit in
 * green. The action button sends the gift's Ident to CharactorManager.GetGift. The gift is read
 * from the "gift" value each time, so the creator must Set it before the item starts.
 */
using UnityEngine.UI;
namespace DorraTec.Client.UI
{
    public class RewardItemUI : BaseUI
    {
        Text titleText;
        Button actionButton;
        Text descriptionText;

        protected override void StartCore()
        {
            titleText = GetChildComponent<Text>("TextName");
            actionButton = GetChildComponent<Button>("ButtonAction");
            descriptionText = GetChildComponent<Text>("TextBuff");

            actionButton.onClick.AddListener(GetGift);
        }

        protected override void UpdateCore()
        {
            var gift = Get<Data.TianDaoGift>("gift");

            titleText.text = gift.Title;

            // The resource is looked up by the gift's ResourceType id in the game data's resource
            // list.
            var resource = Data.GameData.Instance.ResourceTypes.Find(r => r.Id == gift.ResourceType);
            // An Exp gift is a duration, so the word for minutes is shown after its count; all
            // other resources have no unit.
            var pos = resource.Id == (int)Data.ResourceType.Exp ? "分钟" : "";
            // Produces name*count plus any unit; for example, an Exp gift with a count of 30 gives
            // the name, then *30, then the minutes word.
            descriptionText.text = gift.Message + Data.Helper.GetColoredText(string.Format("{0}*{1}{2}", resource.Name, gift.Count, pos), Data.Colors.Green);

            NeedUpdate = false;
        }

        void GetGift()
        {
            var gift = Get<Data.TianDaoGift>("gift");

            Managers.CharactorManager.GetGift(gift.Ident);
        }
    }
}
