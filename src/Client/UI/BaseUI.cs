/*
 * Base lifecycle for UI panels bound to a Unity GameObject. The owner calls Start once, Update
 * every frame and Destroy when done. Each of these wraps a subclass hook (StartCore, UpdateCore,
 * DestroyCore) in a catch that logs any failure with the type name. Child panels are added under a
 * lock to a pending list, which is copied into the list Update walks, so a new child starts
 * updating on the next frame. A string-keyed value bag carries settings from a creator to the
 * panel before Start, and named repeat timers run callbacks on a period counted from frame time.
 */
namespace DorraTec.Client.UI
{
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  using UnityEngine.UI;

  public abstract class BaseUI : IUI
  {
    private List<IUI> subUIs;
    private List<IUI> tempSubUIs;
    private bool active = true;
    private GameObject gameObject;
    /// <summary>
    /// Value bag used by Set and Get; creators fill it before Start, and Update also reads a
    /// one-shot "action" entry from it.
    /// </summary>
    private Dictionary<string, object> values = new Dictionary<string, object>();
    private Dictionary<string, RepeatAction> repeatActions = new Dictionary<string, RepeatAction>();
    private Button returnButton;
    public bool NeedUpdate = true;
    public bool Destroyed = false;
    /// <summary>
    /// Guards tempSubUIs, which AttachUIToChild and CreateChildUIFromPrefab append to while Update
    /// prunes it and copies it into subUIs.
    /// </summary>
    private object locker = new object();

    public BaseUI()
    {
      this.subUIs = new List<IUI>();
      this.tempSubUIs = new List<IUI>();
    }

    public void Destroy()
    {
      try
      {
        // Destroys the GameObject first, then runs the subclass cleanup (the feature panels
        // unsubscribe their message listeners there), then recurses into the children.
        UnityEngine.Object.Destroy(this.gameObject);
        this.DestroyCore();
        foreach (BaseUI ui in this.subUIs)
        {
          ui.Destroy();
        }
      }
      catch (Exception e)
      {
        LogManager.Log(this.GetType().FullName + ".destroy() " + e.Message + e.StackTrace);
      }
    }

    public void Start()
    {
      try
      {
        if (this.IsReturnable)
        {
          this.returnButton = this.GetChildComponent<Button>("ButtonReturn");
          this.returnButton.onClick.AddListener(() => { UIManager.HideIUI(this); });
        }
        this.StartCore();
      }
      catch (Exception e)
      {
        LogManager.Log(this.GetType().FullName + ".start() " + e.Message + e.StackTrace);
      }
    }

    public void Update()
    {
      try
      {
        // An inactive panel only hides its GameObject; its hooks, repeat timers and children all
        // pause until SetActive(true).
        this.gameObject.SetActive(this.active);
        if (this.active)
        {
          if (this.NeedUpdate) this.UpdateCore();

          // The timer table is rebuilt every frame, so entries flagged by RemoveRepeat drop out
          // after this pass, even when flagged from inside their own callback. With Seconds 1 and
          // 0.4 s frames after a firing, Elapsed goes 0.4, 0.8, 1.2, so it fires again on the
          // third frame and resets to 0.
          var newRepeatActions = new Dictionary<string, RepeatAction>();
          foreach (var pair in this.repeatActions)
          {
            var repeat = pair.Value;
            repeat.Elapsed += Time.deltaTime;
            if (repeat.Elapsed >= repeat.Seconds)
            {
              repeat.Elapsed = 0;
              repeat.Action.Invoke();
            }
            if (!repeat.Destroyed) newRepeatActions.Add(pair.Key, repeat);
          }
          this.repeatActions = newRepeatActions;


          var action = this.Get<Action>("action");
          if (action != null)
          {
            // The entry is removed before it runs, so the one-shot action fires once even if it
            // throws.
            this.values.Remove("action");
            action.Invoke();
          }


          lock (this.locker)
          {
            // Children flagged Destroyed, or whose GameObject is gone, are cleaned up here; i--
            // revisits the slot that the next entry shifted into. Every entry must be a BaseUI, or
            // the cast throws and the rest of this frame's update is skipped.
            for (int i = 0; i < this.tempSubUIs.Count; i++)
            {
              var ui = (BaseUI)this.tempSubUIs[i];
              if (ui.Destroyed || ui.gameObject == null)
              {
                ui.Destroy();
                this.tempSubUIs.Remove(ui);
                i--;
              }
            }

            // Walking a copy lets children register new sub-panels during their own Update without
            // changing the list being iterated.
            this.subUIs.Clear();
            this.subUIs.AddRange(this.tempSubUIs);
          }


          foreach (BaseUI ui in this.subUIs)
          {
            ui.Update();
          }
        }
      }
      catch (Exception ex)
      {
        LogManager.Log(this.GetType().FullName + ".update() " + ex.Message + ex.StackTrace);
      }
    }

    protected abstract void StartCore();

    protected virtual void DestroyCore()
    {
    }

    public virtual UIShowMode GetShowMode()
    {
      return UIShowMode.Normal;
    }

    public virtual UIHideMode GetHideMode()
    {
      return UIHideMode.Destroy;
    }

    protected virtual void UpdateCore()
    {
    }

    public void SetGameObject(GameObject gameObject)
    {
      this.gameObject = gameObject;
    }

    public GameObject GetGameObject()
    {
      return this.gameObject;
    }

    public bool GetActive()
    {
      return this.active;
    }

    public void SetActive(bool active)
    {
      this.active = active;
    }

    protected virtual bool IsReturnable
    {
      get
      {
        return false;
      }
    }

    public T GetChildComponent<T>(string childName) where T : Component
    {
      return UIManager.GetChildComponent<T>(this.gameObject, childName);
    }

    public GameObject GetChildComponent(string childName)
    {
      return UIManager.GetChildComponent(this.gameObject, childName);
    }


    public virtual bool IsMain()
    {
      return false;
    }


    public T AttachUIToChild<T>(string childName) where T : IUI
    {
      // Needs a public parameterless constructor. The panel wraps an existing child instead of a
      // new prefab, and it is started before it is registered.
      var ui = Activator.CreateInstance<T>();
      var child = UIManager.GetChildComponent(this.gameObject, childName);
      ui.SetGameObject(child);
      ui.Start();
      lock (this.locker)
      {
        this.tempSubUIs.Add(ui);
      }
      return ui;
    }

    public void CreateChildUIFromPrefab<T>(Transform parent, Action<T> action) where T : IUI
    {
      T uiOnce = UIManagerAdaptor.LoadUI<T>();
      lock (this.locker)
      {
        this.tempSubUIs.Add(uiOnce);
      }
      // The callback runs after parenting but before Start, so values it stores with Set are
      // visible in the child's StartCore.
      uiOnce.GetGameObject().transform.SetParent(parent, false);
      if (action != null)
        action(uiOnce);
      uiOnce.Start();
    }

    public void Set(string key, object value)
    {
      if (this.values.ContainsKey(key))
      {
        this.values[key] = value;
      }
      else
      {
        this.values.Add(key, value);
      }
    }
    /// <summary>
    /// Returns default(T) for a missing key. A stored value of another type makes the cast throw,
    /// so an int stored under a key can't be read back as long.
    /// </summary>
    public T Get<T>(string key)
    {
      if (this.values.ContainsKey(key))
      {
        return (T)this.values[key];
      }

      return default(T);
    }

    public void AddRepeat(string key, Action action, float seconds)
    {
      // Elapsed starts at Seconds, so the first call happens on the next active Update; reusing a
      // key replaces the old timer.
      this.repeatActions[key] = new RepeatAction() { Action = action, Seconds = seconds, Elapsed = seconds };
    }

    public void RemoveRepeat(string key)
    {
      // Only flags the entry, and Update drops it on its next pass; unknown keys are ignored.
      if (this.repeatActions.ContainsKey(key))
      {
        this.repeatActions[key].Destroyed = true;
      }
    }

    protected void SetToUpdate(object obj)
    {
      // The argument is ignored; the call only marks the panel so UpdateCore runs.
      this.NeedUpdate = true;
    }
  }
}
