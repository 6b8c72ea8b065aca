// The host's `screen` command: what a player would see. Every active view (Evlemex.UI.View) and
// list entry (lobby players, server buttons, friends, chat messages) with the texts, input fields,
// toggles, dropdowns and buttons active under it, and the colours the game sets on them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Evlemex.OpenCoop;
using Evlemex.OpenCoop.Views;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace OpenCoop.Example
{
    public sealed partial class Host
    {
        /// <summary>Component types shown as their own block: views and list entries.</summary>
        private static readonly Type[] ScreenRoots =
        {
            typeof(Evlemex.UI.View), typeof(PreGameLobbyPlayer), typeof(PreGameMirrorLobbyPlayer),
            typeof(BaseServerButton), typeof(BaseOnlineServerButton), typeof(Friend), typeof(ChatMessage)
        };

        /// <summary>The text `screen` prints.</summary>
        public string ScreenText()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "== screen: {0} at {1:0.00} s (frame {2})",
                SceneManager.GetActiveScene().name, Time.time, Time.frameCount));
            var gameObjects = new HashSet<GameObject>(ScreenRoots.SelectMany(FindLive).Select(c => c.gameObject));
            int shown = 0;
            foreach (GameObject root in gameObjects.OrderBy(g => g.GetInstanceID()))
            {
                if (Ancestors(root).Any(gameObjects.Contains)) continue;
                Print(root, 0, sb);
                shown++;
            }
            if (shown == 0) sb.AppendLine("(no view is shown)");
            return sb.ToString();
        }

        private static IEnumerable<GameObject> Ancestors(GameObject go)
        {
            for (Transform t = go.transform.parent; t != null; t = t.parent) yield return t.gameObject;
        }

        /// <summary>One line per text, input, toggle, dropdown, button or entry on go ("Name/" for a
        /// panel holding only other things), then its active children, indented.</summary>
        private static void Print(GameObject go, int depth, StringBuilder sb)
        {
            string pad = new string(' ', 2 * depth);
            int before = sb.Length;
            foreach (Component c in go.GetComponents<Component>())
            {
                string line = Describe(c);
                if (line != null) sb.Append(pad).AppendLine(line);
            }
            if (sb.Length == before) sb.Append(pad).Append(go.name).AppendLine("/");
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1, sb);
        }

        private static string Describe(Component c)
        {
            switch (c)
            {
                case Behaviour b when !b.enabled: return null;
                case TMP_Text t: return $"text {c.name}: \"{t.text}\"{Colour(t.color)}";
                case InputField i: return $"input {c.name}: \"{i.text}\"{(i.readOnly ? " (read-only)" : "")}";
                case Toggle t: return $"toggle {c.name}: {(t.isOn ? "on" : "off")}";
                case TMP_Dropdown d:
                    string chosen = d.value >= 0 && d.value < d.options.Count ? d.options[d.value].text : "-";
                    return $"dropdown {c.name}: {d.value} {chosen} [{string.Join(", ", d.options.Select(o => o.text))}]";
                case Button b:
                    return $"button {c.name}{(b.interactable ? "" : " (not interactable)")}{(b.image != null ? Colour(b.image.color) : "")}";
                case RawImage r: return $"image {c.name}: {(r.texture != null ? $"{r.texture.width}x{r.texture.height}" : "none")}";
                case Graphic _: return null;
            }
            return ScreenRoots.Any(t => t.IsInstanceOfType(c)) ? $"[{c.GetType().Name}] {c.name}" : null;
        }

        /// <summary>" (green)" and the like; nothing for plain white.</summary>
        private static string Colour(Color c)
        {
            (string name, Color colour)[] named =
                { ("white", Color.white), ("red", Color.red), ("green", Color.green), ("blue", Color.blue) };
            foreach (var (name, colour) in named)
                if (Math.Abs(c.r - colour.r) < 0.01f && Math.Abs(c.g - colour.g) < 0.01f && Math.Abs(c.b - colour.b) < 0.01f && Math.Abs(c.a - colour.a) < 0.01f)
                    return name == "white" ? "" : $" ({name})";
            return string.Format(CultureInfo.InvariantCulture, " (rgba {0:0.##} {1:0.##} {2:0.##} {3:0.##})", c.r, c.g, c.b, c.a);
        }
    }
}
