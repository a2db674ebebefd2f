/*
 * The contract UIManager drives: start, per-frame update, activation, and removal. The show mode
 * and hide mode decide how UIManager shows the UI and what hiding it does.
 */
using UnityEngine;

namespace DorraTec.Client.UI
{
    public interface IUI
    {
        void SetGameObject(GameObject gameObject);
        GameObject GetGameObject();
        void Start();
        void Update();
        void Destroy();
        void SetActive(bool active);
        UIShowMode GetShowMode();
        UIHideMode GetHideMode();
    }

    public enum UIShowMode
    {
        Normal,
        HideOther,
        Modal,
    }

    public enum UIHideMode
    {
        Destroy,
        Hide,
    }
}
