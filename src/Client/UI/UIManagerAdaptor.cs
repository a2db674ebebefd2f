using UnityEngine;

namespace DorraTec.Client.UI
{
    public class UIManagerAdaptor
    {
        public static void ShowUI<T>()
        {
            System.Type t = typeof(T);

            UIManager.ShowIUI(t.FullName);
        }

        public static T LoadUI<T>() where T : IUI
        {
            T ui = System.Activator.CreateInstance<T>();
            GameObject go = LoadPrefabControl<T>();
            ui.SetGameObject(go);
            return ui;
        }

        private static GameObject LoadPrefabControl<T>()
        {
            System.Type t = typeof(T);

            return UIManager.LoadPrefabControl(t.FullName);
        }

        public static void ApplySafeArea()
        {
#if UNITY_IOS || UNITY_ANDROID
            RectTransform tr = GameObject.Find(Config.Canvas).transform as RectTransform;

            Rect safeArea = Screen.safeArea;
            float scale = tr.rect.width / safeArea.width;

            var safeAreaHeight = scale * safeArea.height;
            var safeAreaPosY = scale * safeArea.y;
            var margin = tr.rect.height - safeAreaHeight - safeAreaPosY;

            tr.offsetMax = new Vector2(0, -margin);
            tr.offsetMin = new Vector2(0, safeAreaPosY);
#endif
        }

        public static void ChangeUIZoom(int percentage)
        {
#if UNITY_IOS || UNITY_ANDROID
            RectTransform tr = GameObject.Find(Config.Canvas).transform as RectTransform;

            var originScale = tr.localScale;
            tr.localScale = new Vector3(originScale.x, (float)percentage / 100, originScale.z);
#endif
        }
    }
}
