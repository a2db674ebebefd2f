/*
 * A feature screen parameterised by the row panel type. It has a tab for each unlocked location
 * that has items for this feature, a scrolling list of rows for the selected location, the
 * location's combined effect text and the player's current exp. StartCore builds the tabs and
 * restores the player's "hide maxed items" choice from player config. Selecting a tab rebuilds the
 * rows, and the toggle both saves the choice and hides tabs whose items are all maxed. The changed
 * flag, set by a new selection or by the feature's action callback, limits effect text refreshes
 * to times when it may differ.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Data;

namespace DorraTec.Client.UI
{
  public abstract class FeatureUI<T> : BaseUI where T : FeatureItemUI
  {
    private ScrollRect scrollView;
    private int locationId;
    private Text expText;
    private Text buffText;
    private Text nameText;
    private Toggle hideFullToggle;
    private TabToggleUI selectedLocation;
    private List<TabToggleUI> allLocations;

    private bool changed = true;

    protected abstract FeatureType FeatureType
    {
      get;
    }

    protected override bool IsReturnable
    {
      get
      {
        return true;
      }
    }

    protected override void StartCore()
    {
      nameText = this.GetChildComponent<Text>("Header/TextName");
      scrollView = this.GetChildComponent<ScrollRect>("PanelContent/ScrollViewVertical");
      buffText = this.GetChildComponent<Text>("PanelBuff/TextBuff");
      expText = this.GetChildComponent<Text>("PanelExp/TextExp");
      hideFullToggle = GetChildComponent<Toggle>("PanelItemTitle/ToggleOption");
      hideFullToggle.onValueChanged.AddListener(HideStatusChanged);
      var group = GetChildComponent<ToggleGroup>("TabBarToggleGroupWeiMian");
      var content = group.GetChildComponent<Transform>("Content");
      UIManager.RemoveChildren(content);

      // Levels is indexed by level minus one, so the player's level must be at least 1; locations
      // up to that level's LocationId count as unlocked.
      LevelData levelData = GameData.Instance.Levels[Global.Player.Level - 1];
      List<LocationData> locations = GameData.Instance.Locations.FindAll(l => l.Id <= levelData.LocationId);
      Action<TabToggleUI> action = this.LocationSelected;
      allLocations = new List<TabToggleUI>();
      foreach (LocationData location in locations)
      {
        List<BuffFeatureData> buffs = Global.FeatureParametersGroup[FeatureType].BuffFeatureData.FindAll(d => d.LocationId == location.Id);
        // Locations with no items for this feature get no tab.
        if (buffs.Count == 0)
        {
          continue;
        }
        // allLocations is filled inside the callback, before each tab's Start, in the same order
        // as the locations.
        CreateChildUIFromPrefab<TabToggleUI>(content, ui =>
        {
          ui.Set("group", group);
          ui.Set("onSelected", action);
          ui.Set("name", location.Name);
          ui.Set("locationId", location.Id);
          this.allLocations.Add(ui);
        });
      }
      // The toggle listener is already attached, so setting isOn to a different value here runs
      // HideStatusChanged. A missing entry is saved as "0", meaning maxed items are shown.
      var hideInfo = Game.GetPlayerConfigItem(Global.FeatureItemHiddenStatus);
      if (hideInfo != null && hideInfo.ContainsKey(FeatureType.ToString()))
      {
        this.hideFullToggle.isOn = hideInfo[FeatureType.ToString()] == "1";
      }
      else
      {
        Game.UpdatePlayerConfig(Global.FeatureItemHiddenStatus, FeatureType.ToString(), "0");
      }

      FeatureData featureData = GameData.Instance.Features.Find(f => f.Id == (int)FeatureType);
      this.nameText.text = featureData.Name;

      MessageCenter.AddMsgListener(Global.FeatureParametersGroup[FeatureType].ActionCallbackType, ActionCallback);
    }

    protected override void DestroyCore()
    {
      MessageCenter.RemoveMsgListener(Global.FeatureParametersGroup[FeatureType].ActionCallbackType, ActionCallback);
    }

    private void HideStatusChanged(bool isOn)
    {
      Game.UpdatePlayerConfig(Global.FeatureItemHiddenStatus, FeatureType.ToString(), isOn ? "1" : "0");
      this.ShowHideFullLocations();
    }

    protected override void UpdateCore()
    {
      if (changed)
      {
        var feature = Global.GetBaseFeature(FeatureType);

        if (feature.LocationsBuffString.ContainsKey(this.locationId)) this.buffText.text = feature.LocationsBuffString[this.locationId];
        else
        {
          FeatureData featureData = GameData.Instance.Features.Find(f => f.Id == (int)FeatureType);
          this.buffText.text = featureData.NoBuffDescription;
        }

        changed = false;
      }
      // Exp can change without any message to this screen, so it is redrawn every frame.
      this.expText.text = Global.GetExpDisplayString(Global.Player.Exp.CurrentExp, Colors.Green);
    }

    private void ShowHideFullLocations()
    {
      if (hideFullToggle.isOn)
      {
        LevelData levelData = GameData.Instance.Levels[Global.Player.Level - 1];
        List<LocationData> locations = GameData.Instance.Locations.FindAll(l => l.Id <= levelData.LocationId);
        TabToggleUI first = null;
        for (int i = 0; i < locations.Count; i++)
        {
          LocationData locationData = locations[i];
          List<BuffFeatureData> buffs = Global.FeatureParametersGroup[FeatureType].BuffFeatureData.FindAll(d => d.LocationId == locationData.Id);
          if (buffs.Count == 0)
          {
            continue;
          }
          var feature = Global.GetBaseFeature(FeatureType);
          // data is the first item not yet at its cap; null means every item in this location is
          // maxed.
          var data = buffs.Find(d =>
          {
            KeyValue<int, int> madeItem = feature.MadeItems.Get(d.Id);
            return madeItem == null || madeItem.Value != d.MaxCount;
          });
          TabToggleUI ui = null;
          foreach (var u in this.allLocations)
          {
            if (u.Get<int>("locationId") == locationData.Id)
            {
              ui = u;
              break;
            }
          }
          // A fully maxed location's tab is hidden unless it is the last tab, so that one always
          // stays. The first visible tab becomes the fallback selection.
          if (data == null && allLocations.IndexOf(ui) != this.allLocations.Count - 1)
          {
            ui.SetActive(false);
          }
          else
          {
            if (first == null) first = ui;
          }
        }
        // If the selected tab was just hidden, selection moves to the first visible one; otherwise
        // the current list is rebuilt so maxed rows disappear.
        if (selectedLocation != null)
        {
          if (!selectedLocation.GetActive())
          {
            first.SetOn(true);
            this.LocationSelected(first);
          }
          else
          {
            this.LocationSelected(selectedLocation);
          }
        }
        else
        {
          if (first != null) first.SetOn(true);
        }
      }
      else
      {
        // Turning hiding off shows every tab again and rebuilds the selected list with maxed rows
        // included.
        foreach (TabToggleUI gameObject in this.allLocations)
        {
          gameObject.SetActive(true);
        }
        this.LocationSelected(selectedLocation);
      }
    }

    private void LocationSelected(TabToggleUI tabToggleUI)
    {
      this.selectedLocation = tabToggleUI;
      this.locationId = tabToggleUI.Get<int>("locationId");
      List<BuffFeatureData> buffs = Global.FeatureParametersGroup[FeatureType].BuffFeatureData.FindAll(d => d.LocationId == this.locationId);
      Transform content = scrollView.GetChildComponent<Transform>("Content");
      UIManager.RemoveChildren(content);

      bool added = false;
      // 1 is the top of the scroll range, so each new list starts scrolled up.
      this.scrollView.verticalNormalizedPosition = 1;
      foreach (var data in buffs)
      {
        // The list stops after the first locked item, which is still added as a preview. With
        // RequiredLevels 10, 20 and 30 and player level 15, rows 10 and 20 are created and row 30
        // is not.
        if (added)
        {
          break;
        }
        if (hideFullToggle.isOn)
        {
          var feature = Global.GetBaseFeature(FeatureType);
          KeyValue<int, int> madeItem = feature.MadeItems.Get(data.Id);

          int count = 0;
          if (madeItem != null)
          {
            count = madeItem.Value;
          }

          // With hiding on, capped rows are skipped before the level check, so they never count as
          // the locked preview.
          if (count == data.MaxCount)
          {
            continue;
          }
        }
        if (data.RequiredLevel > Global.Player.Level)
        {
          added = true;
        }
        // Rows read these values in their StartCore.
        this.CreateChildUIFromPrefab<T>(content, (ui) =>
        {
          ui.Set("dataId", data.Id);
          ui.Set("featureType", this.FeatureType);
          ui.Set("hideStatus", this.hideFullToggle.isOn);
        });
      }

      // Marks the effect text for refresh on the next UpdateCore.
      this.changed = true;
    }

    private void ActionCallback(object obj)
    {
      this.changed = true;
    }
  }
}
