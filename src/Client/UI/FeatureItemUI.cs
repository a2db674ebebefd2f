/*
 * One row in a feature's item list. It shows an item's name, level count, upgrade cost and effect,
 * and has a button that sends an upgrade request. The creating list sets dataId, featureType and
 * hideStatus before Start; StartCore then caches widgets, subscribes to messages and renders once.
 * Two dirty flags split the work: the feature's action callback sets updateUI to redraw everything
 * from current data, and buff or exp changes set updateText to restart a per-second countdown on
 * the button. DestroyCore removes the same three listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Client.Network;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
  public abstract class FeatureItemUI : BaseUI
  {
    private Text nameText;
    private Text countText;
    private Button actionButton;
    private Text costText;
    private Text buffText;
    private Transform content;
    private Transform lockPanel;
    private Text noticeText;

    private FeatureType featureType;
    private Text actionButtonText;
    private String originalText;

    /// <summary>
    /// Both flags start true, so the first Update draws the row and starts the countdown.
    /// </summary>
    private bool updateText = true;
    private bool updateUI = true;

    private bool lowLevel = false;

    protected override void StartCore()
    {
      content = GetChildComponent<Transform>("ContentItem");
      lockPanel = GetChildComponent<Transform>("HideItem");
      noticeText = GetChildComponent<Text>("TextNotice");
      nameText = GetChildComponent<Text>("TextName");
      countText = GetChildComponent<Text>("TextCount");
      actionButton = GetChildComponent<Button>("ButtonAction");
      actionButtonText = actionButton.GetChildComponent<Text>("Text");
      // The bag copy of the label is the one UpdateButtonTime restores when the countdown ends;
      // UpdateCore swaps it for the level warning when needed.
      Set("originalText", actionButtonText.text);
      originalText = actionButtonText.text;
      buffText = GetChildComponent<Text>("TextBuff");
      costText = GetChildComponent<Text>("TextCost");
      actionButton.onClick.AddListener(Action);

      featureType = Get<FeatureType>("featureType");
      MessageCenter.AddMsgListener(Global.FeatureParametersGroup[featureType].ActionCallbackType, ActionCallback);
      MessageCenter.AddMsgListener("BuffChanged", this.ExpSpeedChanged);
      MessageCenter.AddMsgListener("ExpChanged", this.ExpSpeedChanged);
      // Renders at once instead of waiting for the owner's next frame.
      Update();
    }

    protected virtual string GetName(BuffFeatureData data)
    {
      return Helper.GetColoredText(data.Name, data.ColorId);
    }

    protected override void UpdateCore()
    {
      if (updateUI)
      {
        int dataId = Get<int>("dataId");
        BuffFeatureData data = Global.FeatureParametersGroup[featureType].BuffFeatureData.Find(d => d.Id == dataId);
        // Below RequiredLevel the row shows only the lock panel, with the name of the level that
        // unlocks it.
        if (Global.Player.Level < data.RequiredLevel)
        {
          content.gameObject.SetActive(false);
          lockPanel.gameObject.SetActive(true);
        }
        else
        {
          content.gameObject.SetActive(true);
          lockPanel.gameObject.SetActive(false);
        }

        LevelData levelData = GameData.Instance.Levels.Find(l => l.Level == data.RequiredLevel);
        if (levelData != null)
        {
          noticeText.text = string.Format("{0}{1}开启", levelData.Name, levelData.SubLevel);
        }

        this.nameText.text = this.GetName(data);
        BaseFeature feature = Global.GetBaseFeature(featureType);
        KeyValue<int, int> madeItem = feature.MadeItems.Get(dataId);

        int count = 0;
        if (madeItem != null)
        {
          count = madeItem.Value;
        }

        // A second gate that applies only to items above level 200, where each upgrade raises the
        // needed level by one. With RequiredLevel 210 and count 3 the player needs level 213, so
        // at 212 the button shows the warning and lowLevel blocks the countdown.
        if (data.RequiredLevel + count > Global.Player.Level && data.RequiredLevel > 200)
        {
          actionButtonText.text = "等级不足";
          Set("originalText", "等级不足");
          lowLevel = true;
        }
        else
        {
          actionButtonText.text = originalText;
          Set("originalText", originalText);
          lowLevel = false;
        }

        // At the cap the button is hidden and the full description is shown; when the list hides
        // maxed items, the row also deactivates itself. Below the cap, count indexes UpgradeExp to
        // get the next upgrade's cost.
        if (count == data.MaxCount)
        {
          actionButton.gameObject.SetActive(false);
          FeatureData featureData = GameData.Instance.Features.Find(f => f.Id == (int)featureType);
          costText.text = featureData.FullBuffDescription;

          bool hideStatus = Get<bool>("hideStatus");

          if (hideStatus)
          {
            SetActive(false);
          }
        }
        else
        {
          String remainExp = Global.GetExpDisplayString(data.UpgradeExp[count], Colors.Green);
          costText.text = String.Format("消耗{0}", remainExp);
        }

        countText.text = BuildDescription(count, data.MaxCount);

        if (feature.SingleBuffString.ContainsKey(dataId)) buffText.text = feature.SingleBuffString[dataId];
        else
        {
          FeatureData featureData = GameData.Instance.Features.Find(f => f.Id == (int)featureType);
          buffText.text = featureData.NoBuffDescription;
        }
        updateUI = false;
      }

      if (updateText)
      {
        int dataId = Get<int>("dataId");
        BuffFeatureData data = Global.FeatureParametersGroup[featureType].BuffFeatureData.Find(d => d.Id == dataId);

        BaseFeature feature = Global.GetBaseFeature(featureType);
        KeyValue<int, int> madeItem = feature.MadeItems.Get(dataId);

        int count = 0;
        if (madeItem != null)
        {
          count = madeItem.Value;
        }
        // The countdown's start values are stored in the bag so UpdateButtonTime can recompute
        // from them on each tick.
        if (count != data.MaxCount && !lowLevel)
        {
          Number expNeeded = data.UpgradeExp[count];
          var expCostSeconds = Global.GetExpCostSeconds(expNeeded);
          Set("remainSeconds", expCostSeconds);
          Set("startTime", Utility.GetTimestamp());
          AddRepeat("updateButton", UpdateButtonTime, 1);
        }

        updateText = false;
      }
    }

    private void UpdateButtonTime()
    {
      // Each tick recomputes from the start time instead of counting down, so late ticks don't
      // drift. The stored value and the timestamps share a unit, and their difference is divided
      // by 1000 before formatting. Once the result goes negative, the saved label returns and the
      // timer removes itself.
      Number remainSeconds = Get<Number>("remainSeconds");
      if (remainSeconds != null)
      {
        long s = Utility.GetTimestamp() - Get<long>("startTime");
        remainSeconds = (remainSeconds - s) / 1000d;
        if (remainSeconds < Number.Zero)
        {
          actionButtonText.text = Get<String>("originalText");
          RemoveRepeat("updateButton");
        }
        else
        {
          actionButtonText.text = Global.GetTimeFormat(remainSeconds);
        }
      }
    }

    protected override void DestroyCore()
    {
      MessageCenter.RemoveMsgListener(Global.FeatureParametersGroup[featureType].ActionCallbackType, ActionCallback);
      MessageCenter.RemoveMsgListener("BuffChanged", this.ExpSpeedChanged);
      MessageCenter.RemoveMsgListener("ExpChanged", this.ExpSpeedChanged);
    }

    private string BuildDescription(int currentCount, int maxCount)
    {
      // Features with level names show the name whose Id equals the count, turning the literal
      // \r\n text into line breaks, or ??? when there is no such entry; other features show a
      // fraction such as 3/10.
      var levelDatas = Global.FeatureParametersGroup[featureType].LevelData;

      if (levelDatas.Count > 0)
      {
        var levelData = levelDatas.Find(l => l.Id == currentCount);
        if (levelData != null)
          return levelData.Name.Replace("\\r\\n", "\r\n");
        return "???";
      }
      else
      {
        return string.Format("{0}/{1}", currentCount, maxCount);
      }
    }

    private void Action()
    {
      int id = Get<int>("dataId");
      BuffFeatureData data = Global.FeatureParametersGroup[featureType].BuffFeatureData.Find(d => d.Id == id);

      int count = 0;
      BaseFeature feature = Global.GetBaseFeature(featureType);
      KeyValue<int, int> madeItem = feature.MadeItems.Get(id);

      // A missing or capped entry leaves count at 0, so for a capped item the checks below use the
      // first upgrade's values.
      if (madeItem != null && madeItem.Value < data.MaxCount)
      {
        count = madeItem.Value;
      }
      if (data.RequiredLevel + count > Global.Player.Level && data.RequiredLevel > 200)
      {
        MessageManager.AddMessage("等级不足，请潜心修炼");
      }
      else if (Global.Player.Exp.CurrentExp >= data.UpgradeExp[count])
      {
        // Enough exp sends the feature's action request with the item id. The row redraws only
        // when the ActionCallbackType message registered in StartCore arrives and sets updateUI.
        var commonRequest = new CommonRequestModel(Global.FeatureParametersGroup[featureType].ActionType);
        commonRequest.Id = id;
        NetworkManager.Send(commonRequest);
      }
      else
      {
        MessageManager.AddMessage("修为不足，请潜心修炼");
      }
    }

    private void ActionCallback(object obj)
    {
      this.updateUI = true;
    }

    private void ExpSpeedChanged(object obj)
    {
      updateText = true;
    }
  }
}
