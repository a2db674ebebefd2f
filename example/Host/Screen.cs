/*
 * Lets a console read and operate the engine's UI as text. Show walks the canvas depth first and
 * prints one line per active object, giving its path and markers for its Text, InputField, Toggle
 * and Button components. Find turns such a path back into an object by splitting it on slashes and
 * picking the indexed sibling at each step. Click and Type resolve a path with Find, then fire the
 * component's handlers through Raise, which logs an exception instead of letting it escape to the
 * caller.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The engine's screen and input for a console: the objects under the canvas as paths (a
    /// repeated sibling name gets its index, as in Name[1]), and clicks and typing by path.
    /// </summary>
    public static class Screen
    {
        public static string Show()
        {
            var output = new StringBuilder();
            // Only the canvas's children start paths, so the canvas's own name never appears in
            // one. Find also starts its search at the canvas.
            foreach (Transform child in UIManager.Canvas.transform) Show(child, "", output);
            return output.ToString();
        }

        public static bool Click(string path)
        {
            var target = Find(path);
            if (target == null) return false;
            // When an object has both a Toggle and a Button, only the Toggle is used. Clicking a
            // toggle always turns it on; clicking an already-on toggle leaves it on.
            if (target.GetComponents().OfType<Toggle>().FirstOrDefault() is Toggle toggle) Raise(() => toggle.isOn = true);
            else if (target.GetComponents().OfType<Button>().FirstOrDefault() is Button button) Raise(button.onClick.Invoke);
            else return false;
            return true;
        }

        public static bool Type(string path, string text)
        {
            // Returns false both when the path finds nothing and when the object has no
            // InputField.
            if (!(Find(path)?.GetComponents().OfType<InputField>().FirstOrDefault() is InputField field)) return false;
            // The text is set before onEndEdit fires, so a handler that reads field.text sees the
            // new value.
            field.text = text;
            Raise(() => field.onEndEdit.Invoke(text));
            return true;
        }

        /// <summary>As the engine's event system does, an exception that a handler throws is logged and the game goes on.</summary>
        private static void Raise(Action handlers)
        {
            try
            {
                handlers();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>The active object at a path that Show prints, or null.</summary>
        public static GameObject Find(string path)
        {
            Transform current = UIManager.Canvas.transform;
            foreach (var part in path.Split('/'))
            {
                var name = part;
                int index = 0;
                // For "Name[1]", the last '[' is at 4, so name is "Name" and the digits are
                // Substring(5, 7 - 4 - 2 = 1), which is "1". A part without brackets keeps index
                // 0, the first sibling of that name, which matches how Show prints a name that is
                // unique.
                if (part.EndsWith("]"))
                {
                    name = part.Substring(0, part.LastIndexOf('['));
                    index = int.Parse(part.Substring(name.Length + 1, part.Length - name.Length - 2));
                }
                // ElementAtOrDefault gives null when there are fewer siblings of that name than
                // the index needs.
                current = current.Cast<Transform>().Where(c => c.gameObject.name == name).ElementAtOrDefault(index);
                // An inactive object anywhere on the path hides everything below it. This matches
                // Show, which skips inactive objects and their children.
                if (current == null || !current.gameObject.activeSelf) return null;
            }
            return current.gameObject;
        }

        private static string NameOf(Transform t)
        {
            // Inactive siblings are counted too, and Find counts the same way, so an index doesn't
            // shift when a sibling is hidden. For example, three children named Item whose first
            // is inactive print as Item[1] and Item[2].
            var siblings = t.parent.Cast<Transform>().Where(s => s.gameObject.name == t.gameObject.name).ToList();
            return siblings.Count > 1 ? $"{t.gameObject.name}[{siblings.IndexOf(t)}]" : t.gameObject.name;
        }

        private static void Show(Transform t, string prefix, StringBuilder output)
        {
            // Returning here also skips every descendant of an inactive object.
            if (!t.gameObject.activeSelf) return;
            var path = prefix + NameOf(t);
            output.Append(path);
            foreach (var component in t.gameObject.GetComponents())
            {
                // Carriage returns are dropped and newlines are written as \n, so each object
                // stays on one line. Null text prints as empty quotes.
                if (component is Text text) output.Append(" \"" + (text.text ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"");
                if (component is InputField input) output.Append(" [input: " + input.text + "]");
                if (component is Toggle toggle) output.Append(toggle.isOn ? " [on]" : " [off]");
                if (component is Button) output.Append(" [button]");
            }
            output.AppendLine();
            // Children extend the parent's printed path with a slash, which is the form Find
            // splits.
            foreach (Transform child in t) Show(child, path + "/", output);
        }
    }
}
