/*
 * Row panel that, once at Start, shows its content when the player's level reaches the "level"
 * value set by its creator, and otherwise shows a lock panel naming the level that opens it; later
 * level changes don't update it.
 */
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
  public abstract class LockableItemUI : BaseUI
  {
    private Transform content;
    private Transform lockPanel;
    private Text noticeText;

    protected override void StartCore()
    {
      content = GetChildComponent<Transform>("ContentItem");
      lockPanel = GetChildComponent<Transform>("HideItem");
      noticeText = GetChildComponent<Text>("HideItem/TextNotice");
      var level = Get<int>("level");
      if (Global.Player.Level < level)
      {
        content.gameObject.SetActive(false);
        lockPanel.gameObject.SetActive(true);
      }
      else
      {
        content.gameObject.SetActive(true);
        lockPanel.gameObject.SetActive(false);
      }

      LevelData levelData = GameData.Instance.Levels.Find(l => l.Level == level);
      if (levelData != null)
      {
        noticeText.text = string.Format("{0}{1}开启", levelData.Name, levelData.SubLevel);
      }
    }
  }
}
