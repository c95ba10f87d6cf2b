// The typed commands of the host example, shared with the tests: "[<object>/]<Component>.<Method> [args]"
// calls a public handler as a button does, "type <Component>.<field> <text>" fills an input field,
// "press x y" / "drag x y" / "release" touch the joystick (screen points; it covers 0..200 on both
// axes, its centre at 100 100), "pause" / "resume" send OnApplicationPause and "show" prints the
// active screens and every text that is set. The host itself takes "wait <seconds>" and "quit".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public class Commands
    {
        /// <summary>Runs one typed line and returns what it prints.</summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            switch (words[0])
            {
                case "show": return Show();
                case "type": return Type(words[1], line.Trim().Split(' ', 3).ElementAtOrDefault(2) ?? "");
                case "press": return Touch("OnPointerDown", words);
                case "drag": return Touch("OnDrag", words);
                case "release": return Touch("OnPointerUp", words);
                case "pause": Engine.Broadcast("OnApplicationPause", true); return "";
                case "resume": Engine.Broadcast("OnApplicationPause", false); return "";
                default: return Press(words[0], words.Skip(1).ToArray());
            }
        }

        static string Show()
        {
            var text = new StringBuilder("screens:");
            foreach (var screen in Engine.Objects().Where(o => o.name.StartsWith("canvas_") && o.activeInHierarchy)) text.Append(' ').Append(screen.name);
            text.AppendLine();
            foreach (var script in Engine.Scripts().Where(s => s.gameObject.activeInHierarchy))
            {
                string value = script is Text label ? label.text : script is InputField field ? field.text : "";
                if (value != "") text.AppendLine($"  {Path(script.transform)}: {value}");
            }
            return text.ToString();
        }

        static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        static string Press(string target, string[] args)
        {
            int dot = target.LastIndexOf('.');
            if (dot < 0) return $"unknown command: {target}\n";
            var found = Find(target.Substring(0, dot), out string problem);
            if (found == null) return problem;
            var method = found.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Count(p => p.ParameterType != typeof(PointerEventData)) == args.Length);
            if (method == null) return $"{target} takes no {args.Length} arguments\n";
            int next = 0;
            var values = method.GetParameters().Select(p => p.ParameterType == typeof(PointerEventData)
                ? new PointerEventData() : Convert.ChangeType(args[next++], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
            try { method.Invoke(found, values); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return "";
        }

        static string Type(string target, string text)
        {
            int dot = target.LastIndexOf('.');
            var found = dot < 0 ? null : Find(target.Substring(0, dot), out _);
            if (found?.GetType().GetField(target.Substring(dot + 1))?.GetValue(found) is InputField field)
            {
                field.text = text;
                return "";
            }
            return $"no input field {target}\n";
        }

        static string Touch(string handler, string[] words)
        {
            var stick = Engine.Scripts().OfType<JoystickContainer>().FirstOrDefault(j => j.gameObject.activeInHierarchy);
            if (stick == null) return "the joystick is not shown\n";
            var data = new PointerEventData();
            if (words.Length == 3) data.position = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
            typeof(JoystickContainer).GetMethod(handler).Invoke(stick, new object[] { data });
            return "";
        }

        // "[<object>/]<Component>": the active component of that name, on the named object where several hold one.
        static MonoBehaviour Find(string name, out string problem)
        {
            string[] parts = name.Split('/');
            var candidates = Engine.Scripts().Where(s => s.GetType().Name == parts.Last() && s.gameObject.activeInHierarchy
                && (parts.Length == 1 || s.name == parts[0])).ToList();
            problem = candidates.Count == 0 ? $"no active {name}\n"
                : candidates.Count > 1 ? $"several hold {parts.Last()}: name one of {string.Join(", ", candidates.Select(c => c.name))}\n" : null;
            return problem == null ? candidates[0] : null;
        }
    }
}
