// Stand-in for the Unity engine (UnityEngine): only the members that the client's scripts and
// its host call. A plain object tree that a console host can show and drive; it draws nothing.
// Prefabs and art are not written: Resources.Load gives a blank object, and a child or
// component that a lookup asks for is created blank the first time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// Takes effect at once here, detaching the object and marking it and its children
        /// destroyed, whereas Unity defers destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, false);
                go.MarkDestroyed();
            }
            else if (obj != null)
            {
                obj.destroyed = true;
            }
        }

        /// <summary>
        /// Copies only the name and the child tree, not components or position, and keeps the name
        /// unchanged, whereas Unity copies every component and adds "(Clone)" to the name; an
        /// original that is not a GameObject fails here.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var clone = (original as GameObject).Clone();
            clone.transform.SetParent(parent, false);
            return clone as T;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
    }

    public class MonoBehaviour : Component
    {
    }

    public class GameObject : Object
    {
        private readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public void SetActive(bool value)
        {
            active = value;
        }

        public IEnumerable<Component> GetComponents() => components;

        /// <summary>
        /// A missing component is added blank here, whereas Unity's GetComponent gives null.
        /// </summary>
        public T GetComponent<T>() where T : Component
        {
            var found = components.OfType<T>().FirstOrDefault();
            if (found == null)
            {
                found = Activator.CreateInstance<T>();
                found.gameObject = this;
                components.Add(found);
            }
            return found;
        }

        internal void MarkDestroyed()
        {
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            foreach (Transform child in transform.Children()) child.gameObject.MarkDestroyed();
        }

        internal GameObject Clone()
        {
            var clone = new GameObject(name);
            foreach (Transform child in transform.Children()) child.gameObject.Clone().transform.SetParent(clone.transform, false);
            return clone;
        }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        public Vector3 position { get; set; }

        /// <summary>
        /// worldPositionStays is ignored and position is never adjusted, unlike Unity.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            lock (typeof(Transform))
            {
                parent?.children.Remove(this);
                parent = newParent;
                newParent?.children.Add(this);
            }
        }

        /// <summary>Finds the child at a "A/B/C" path, creating what the blank prefab lacks.</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                var next = current.Children().FirstOrDefault(c => c.gameObject.name == part);
                if (next == null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(current, false);
                }
                current = next;
            }
            return current;
        }

        internal Transform[] Children()
        {
            lock (typeof(Transform)) return children.ToArray();
        }

        public IEnumerator GetEnumerator() => Children().GetEnumerator();
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static class Time
    {
        /// <summary>
        /// Nothing here advances it; it holds whatever the host assigns, unlike Unity, which
        /// updates it each frame.
        /// </summary>
        public static float deltaTime;
    }

    public static class Resources
    {
        public static Object Load(string path) => new GameObject(Path.GetFileName(path));
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and leaves the process running, unlike Unity's Quit, which closes
        /// the player.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>Keeps its values in a file beside the program, so that they survive a restart.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (var line in File.ReadAllLines(FilePath))
                        {
                            var parts = line.Split('\t');
                            values[Uri.UnescapeDataString(parts[0])] = Uri.UnescapeDataString(parts[1]);
                        }
                    }
                }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "")
        {
            lock (typeof(PlayerPrefs)) return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            lock (typeof(PlayerPrefs)) Values[key] = value;
        }

        public static void Save()
        {
            lock (typeof(PlayerPrefs))
                File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }

        /// <summary>Forgets what is held in memory, so the next read loads the file again.</summary>
        public static void Reload()
        {
            lock (typeof(PlayerPrefs)) values = null;
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (var listener in listeners.ToArray()) listener();
        }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var listener in listeners.ToArray()) listener(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Text : UIBehaviour
    {
        public string text = "";
        public bool resizeTextForBestFit;
    }

    public class Image : UIBehaviour
    {
        public float fillAmount;
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : UIBehaviour
    {
        private bool on;
        private ToggleGroup toggleGroup;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => toggleGroup;
            set
            {
                toggleGroup?.toggles.Remove(this);
                toggleGroup = value;
                value?.toggles.Add(this);
            }
        }

        /// <summary>Raises onValueChanged when it changes; turning on turns the group's others off.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (value && toggleGroup != null)
                {
                    foreach (var other in toggleGroup.toggles.ToArray())
                    {
                        if (other != this) other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class InputField : UIBehaviour
    {
        public string text = "";
        public int characterLimit;
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition;
    }
}
