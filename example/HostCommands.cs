// The host's input commands, what a player does with the mouse and keyboard: click a button
// (the scene's Button whose onClick calls a method, or a Button field; a public or context-menu
// method no button calls is called), type into an input field, flip a toggle, pick a dropdown
// option. Buttons and fields a player could not use (hidden, not interactable, read-only) are
// refused. Targets are "Type[#n].member": the n-th live active object of a component type
// (0-based, in creation order).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace OpenCoop.Example
{
    public sealed partial class Host
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>The listeners an event calls, as the stand-in keeps them.</summary>
        private static readonly FieldInfo Listeners = typeof(UnityEventBase).GetField("calls", Members);

        private static Dictionary<string, Type> componentTypes;

        private void Click(string rest)
        {
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) throw new CommandError("click needs Type[#n].Method [args]");
            (Component target, string member) = Target(parts[0]);
            string[] args = parts.Skip(1).ToArray();

            Button button = FieldValue(target, member) as Button ?? (args.Length == 0 ? ButtonCalling(target, member) : null);
            if (button != null)
            {
                Usable(button, button.interactable ? null : "not interactable");
                Invoke(() => button.onClick.Invoke());
                return;
            }
            MethodInfo method = target.GetType().GetMethods(Members)
                .Where(m => m.Name == member && m.GetParameters().Length == args.Length)
                .FirstOrDefault(m => m.IsPublic || m.IsDefined(typeof(ContextMenu)));
            if (method != null)
            {
                ParameterInfo[] ps = method.GetParameters();
                object[] values = new object[args.Length];
                for (int i = 0; i < args.Length; i++) values[i] = Convert(args[i], ps[i].ParameterType);
                Invoke(() => method.Invoke(target, values));
                return;
            }
            throw new CommandError($"{target.GetType().Name} has no public method {member} taking {args.Length} argument(s) and no Button field {member}");
        }

        private void TypeText(string rest)
        {
            int space = rest.IndexOf(' ');
            string path = space < 0 ? rest : rest.Substring(0, space);
            string text = space < 0 ? "" : rest.Substring(space + 1);
            (Component target, string member) = Target(path);
            if (!(FieldValue(target, member) is InputField input))
                throw new CommandError($"{target.GetType().Name}.{member} is not an input field");
            Usable(input, input.readOnly ? "read-only" : null);
            Invoke(() => input.text = text);
        }

        private void Toggle(string rest)
        {
            (Component target, string member) = Target(rest);
            if (!(FieldValue(target, member) is Toggle toggle))
                throw new CommandError($"{target.GetType().Name}.{member} is not a Toggle");
            Invoke(() => toggle.isOn = !toggle.isOn);
        }

        private void Select(string rest)
        {
            string[] parts = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length != 2 || !int.TryParse(parts[1], out int index))
                throw new CommandError("select needs Type.field index");
            (Component target, string member) = Target(parts[0]);
            if (!(FieldValue(target, member) is TMP_Dropdown dropdown))
                throw new CommandError($"{target.GetType().Name}.{member} is not a TMP_Dropdown");
            if (dropdown.options.Count > 0 && (index < 0 || index >= dropdown.options.Count))
                throw new CommandError($"{target.GetType().Name}.{member} has {dropdown.options.Count} options, no option {index}");
            Invoke(() => dropdown.value = index);
        }

        /// <summary>The button of target's scene whose onClick calls target's method of that name, one a
        /// player can press first; null when no button calls it.</summary>
        private static Button ButtonCalling(Component target, string method)
        {
            Button[] buttons = target.gameObject.scene.GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<Button>(true))
                .Where(b => ((List<Delegate>)Listeners.GetValue(b.onClick)).Any(d => d.Target == (object)target && d.Method.Name == method))
                .ToArray();
            return buttons.FirstOrDefault(b => b.gameObject.activeInHierarchy && b.interactable) ?? buttons.FirstOrDefault();
        }

        /// <summary>Refuses, as a player's mouse would, a widget that is hidden or not usable (why).</summary>
        private static void Usable(Selectable widget, string whyNot)
        {
            if (!widget.gameObject.activeInHierarchy) throw new CommandError($"{widget.name} is not active");
            if (whyNot != null) throw new CommandError($"{widget.name} is {whyNot}");
        }

        /// <summary>"Type[#n].member": the n-th live active component of that type and the member name.</summary>
        private static (Component, string) Target(string path)
        {
            int dot = path.LastIndexOf('.');
            if (dot <= 0 || dot == path.Length - 1) throw new CommandError($"'{path}' is not Type[#n].member");
            string typeName = path.Substring(0, dot), member = path.Substring(dot + 1);
            int index = 0, hash = typeName.IndexOf('#');
            if (hash >= 0)
            {
                if (!int.TryParse(typeName.Substring(hash + 1), out index) || index < 0)
                    throw new CommandError($"'{typeName}' has a bad index");
                typeName = typeName.Substring(0, hash);
            }
            Type type = ComponentType(typeName);
            Component[] live = FindLive(type);
            if (index >= live.Length)
                throw new CommandError(live.Length == 0 ? $"no live active {typeName}" : $"only {live.Length} live active {typeName}, no #{index}");
            return (live[index], member);
        }

        internal static Component[] FindLive(Type type)
        {
            MethodInfo find = typeof(Object).GetMethod(nameof(Object.FindObjectsOfType), Type.EmptyTypes).MakeGenericMethod(type);
            return ((Array)find.Invoke(null, null)).Cast<Component>().ToArray();
        }

        private static Type ComponentType(string name)
        {
            if (componentTypes == null)
            {
                componentTypes = new Dictionary<string, Type>();
                foreach (Assembly a in new[] { typeof(Evlemex.UI.View).Assembly, typeof(GameObject).Assembly })
                    foreach (Type t in a.GetTypes().Where(t => typeof(Component).IsAssignableFrom(t) && !t.IsGenericTypeDefinition))
                    {
                        componentTypes.TryAdd(t.Name, t);
                        componentTypes.TryAdd(t.FullName, t);
                    }
            }
            return componentTypes.TryGetValue(name, out Type type) ? type : throw new CommandError($"unknown component type '{name}'");
        }

        private static object FieldValue(Component target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
                if (t.GetField(name, Members | BindingFlags.DeclaredOnly) is FieldInfo f) return f.GetValue(target);
            return null;
        }

        private static object Convert(string text, Type type)
        {
            try
            {
                if (type == typeof(string)) return text;
                if (type.IsEnum) return Enum.Parse(type, text, true);
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (!(e is CommandError))
            {
                throw new CommandError($"'{text}' is not a {type.Name}");
            }
        }

        /// <summary>Runs what the input triggers; an error thrown by the game is logged as Unity logs it.</summary>
        private static void Invoke(Action action)
        {
            try { action(); }
            catch (Exception e) when (!(e is CommandError))
            {
                Exception error = e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e;
                EngineLoop.Exceptions.Add(error);
                Debug.LogException(error);
            }
        }
    }
}
