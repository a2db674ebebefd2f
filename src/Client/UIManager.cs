/*
 * ShowIUI(string) creates a UI by reflection from its type name, instantiates its prefab under the
 * canvas, starts it, and adds it to shownUIs, the list Update walks each frame. The canvas object
 * is created on first use. The loading view is created on the first Update, and its visibility
 * follows a volatile flag. ShowLoadingUI and HideLoadingUI only set that flag, and the main thread
 * applies it on the next frame. Dialogs are plain objects under the canvas that destroy themselves
 * when any button is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorraTec.Client;
using DorraTec.Client.UI;

/// <summary>
/// Shows and hides the UIs under the canvas, updates the shown ones each frame, and holds the
/// dialog and loading views. Only the loading view may be asked for from worker threads.
/// </summary>
public static class UIManager
{
    private static readonly List<IUI> shownUIs = new List<IUI>();
    private static GameObject canvas;
    private static GameObject loading;
    /// <summary>
    /// Written by any thread and read only in Update on the main thread; volatile makes the latest
    /// write visible there.
    /// </summary>
    private static volatile bool loadingShown;

    public static GameObject Canvas
    {
        get
        {
            // Unity's == is true for a destroyed GameObject, so a canvas that was destroyed is
            // created again here.
            if (canvas == null)
            {
                canvas = new GameObject(Config.Canvas);
            }
            return canvas;
        }
    }

    public static void ShowIUI(string fullTypeName)
    {
        // The type is looked up in UIManager's own assembly by its full name, and it needs a
        // public parameterless constructor.
        var ui = (IUI)Activator.CreateInstance(typeof(UIManager).Assembly.GetType(fullTypeName));
        ui.SetGameObject(LoadPrefabControl(fullTypeName));
        // This overload passes ui.Start, so a new UI runs Start. ShowIUI(IUI) passes null, which
        // reshows an existing UI without starting it again.
        ShowIUI(ui, ui.Start);
    }

    public static void ShowIUI(IUI ui)
    {
        ShowIUI(ui, null);
    }

    /// <summary>Other UIs are hidden before the new one starts, so what its start shows stays.</summary>
    private static void ShowIUI(IUI ui, Action start)
    {
        if (ui.GetShowMode() == UIShowMode.HideOther)
        {
            HideOther(ui);
        }
        start?.Invoke();
        // The UI is activated after its start and then listed, so its first Update comes on the
        // next UIManager.Update.
        ui.SetActive(true);
        shownUIs.Add(ui);
    }

    public static void HideIUI(IUI ui)
    {
        // The UI is removed from the list first, so Update stops calling it whichever hide mode
        // applies.
        shownUIs.Remove(ui);
        if (ui.GetHideMode() == UIHideMode.Destroy)
        {
            ui.Destroy();
        }
        else
        {
            // The UI and its GameObject are both deactivated but kept, so ShowIUI(ui) can show it
            // again.
            ui.SetActive(false);
            ui.GetGameObject().SetActive(false);
        }
    }

    public static void HideOther(IUI ui)
    {
        // The list is copied first because HideIUI removes entries while the loop runs.
        foreach (var other in shownUIs.ToArray())
        {
            if (other != ui) HideIUI(other);
        }
    }

    public static void Update()
    {
        // The list is copied so a UI's Update can show or hide UIs without breaking the loop.
        foreach (var ui in shownUIs.ToArray())
        {
            ui.Update();
        }
        // The loading view is created here on the main thread; passing false to SetParent keeps
        // its local transform.
        if (loading == null)
        {
            loading = new GameObject("Loading");
            loading.transform.SetParent(Canvas.transform, false);
        }
        // Applies the latest flag from ShowLoadingUI or HideLoadingUI once per frame.
        loading.SetActive(loadingShown);
    }

    public static GameObject LoadPrefabControl(string fullTypeName)
    {
        var prefab = Resources.Load(Game.AppSetting.PrefabsPath[fullTypeName]);
        // Every prefab is instantiated as a child of the canvas.
        return (GameObject)UnityEngine.Object.Instantiate(prefab, Canvas.transform);
    }

    public static T GetChildComponent<T>(GameObject gameObject, string path) where T : Component
    {
        // Transform.Find takes a slash-separated path relative to the object and gives null when
        // nothing matches, so a missing child throws here.
        return gameObject.transform.Find(path).gameObject.GetComponent<T>();
    }

    public static GameObject GetChildComponent(GameObject gameObject, string path)
    {
        return gameObject.transform.Find(path).gameObject;
    }

    /// <summary>
    /// Extension form, so any component can look up its own object's children.
    /// </summary>
    public static T GetChildComponent<T>(this Component component, string path) where T : Component
    {
        return GetChildComponent<T>(component.gameObject, path);
    }

    public static void RemoveChildren(Transform parent)
    {
        foreach (Transform child in parent)
        {
            // Unity delays Destroy until the end of the frame, so the children still exist while
            // this loop runs.
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// A dialog with the message and one button per flag; every button closes it, and OK, Yes and
    /// Confirm call onOk first.
    /// </summary>
    public static void ShowNormalDialog(string message, DialogButtons buttons = DialogButtons.OK, Action onOk = null)
    {
        var dialog = new GameObject("Dialog");
        dialog.transform.SetParent(Canvas.transform, false);
        GetChildComponent<Text>(dialog, "Text").text = message;
        void AddButton(DialogButtons flag, string name, bool confirms)
        {
            // Each flag wires its own buttons. OKCancel (3) wires ButtonOK and ButtonCancel, and
            // YesNo wires both ButtonYes and ButtonNo.
            if ((buttons & flag) == 0) return;
            GetChildComponent<Button>(dialog, name).onClick.AddListener(() =>
            {
                // The dialog's destruction is requested before onOk runs.
                UnityEngine.Object.Destroy(dialog);
                if (confirms) onOk?.Invoke();
            });
        }
        AddButton(DialogButtons.OK, "ButtonOK", true);
        AddButton(DialogButtons.Cancel, "ButtonCancel", false);
        AddButton(DialogButtons.YesNo, "ButtonYes", true);
        AddButton(DialogButtons.YesNo, "ButtonNo", false);
        AddButton(DialogButtons.Confirm, "ButtonConfirm", true);
    }

    public static void ShowLoadingUI()
    {
        // Takes effect on the next UIManager.Update.
        loadingShown = true;
    }

    public static void HideLoadingUI()
    {
        loadingShown = false;
    }
}
