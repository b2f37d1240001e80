using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using MTD.Views;
using UnityEngine;
using UnityEngine.UI;

namespace MTD.Host
{
    /// <summary>
    /// The typed commands: call (what a button's onClick does), key (one frame), wait, show.
    /// Each command but wait and show is followed by one frame.
    /// </summary>
    public static class Commands
    {
        public const float FrameStep = 1f / 30f;

        public static void Frame()
        {
            EngineLoop.Step(FrameStep);
        }

        /// <summary>Runs one command line and returns what it prints.</summary>
        public static string Run(string line)
        {
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return string.Empty;
            }
            switch (words[0])
            {
                case "call":
                    return Call(words.Skip(1).ToArray());
                case "key":
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    Frame();
                    return string.Empty;
                case "wait":
                    EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameStep);
                    return string.Empty;
                case "show":
                    return Show();
                default:
                    return Fail("unknown command: " + words[0]);
            }
        }

        /// <summary>
        /// call Component[#n] Method [args]: the n-th active component of that type (from 1; the
        /// first by default; an inactive one when none is active) gets the method called with the
        /// arguments converted to its parameters.
        /// </summary>
        private static string Call(string[] words)
        {
            if (words.Length < 2)
            {
                return Fail("usage: call <Component>[#n] <Method> [args]");
            }
            string[] target = words[0].Split('#');
            int index = target.Length > 1 ? int.Parse(target[1]) - 1 : 0;
            var components = Components(target[0], false);
            if (components.Count == 0)
            {
                // As a scene button's onClick, a call can reach a panel that is not active yet.
                components = Components(target[0], true);
            }
            if (index >= components.Count)
            {
                return Fail("no active " + words[0]);
            }
            var component = components[index];
            string[] args = words.Skip(2).ToArray();
            var method = component.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == words[1] && m.GetParameters().Length >= args.Length
                    && m.GetParameters().Skip(args.Length).All(p => p.IsOptional));
            if (method == null)
            {
                return Fail("no method " + words[1] + " with " + args.Length + " arguments on " + target[0]);
            }
            var parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            method.Invoke(component, values);
            Frame();
            return string.Empty;
        }

        private static List<MonoBehaviour> Components(string typeName, bool includeInactive)
        {
            return EngineLoop.RootObjects
                .SelectMany(root => root.GetComponentsInChildren<MonoBehaviour>(includeInactive))
                .Where(c => c.GetType().Name == typeName)
                .ToList();
        }

        /// <summary>A command that cannot run is an error of the session, as the exit code tells.</summary>
        private static string Fail(string message)
        {
            Debug.LogError(message);
            return string.Empty;
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// What a player would see: every active view, with the texts under it that are shown,
        /// outside the views nested in it.
        /// </summary>
        public static string Show()
        {
            var output = new StringBuilder();
            foreach (var root in EngineLoop.RootObjects)
            {
                foreach (var view in root.GetComponentsInChildren<BaseUIView>())
                {
                    output.AppendLine("[" + Path(view.transform) + "]");
                    foreach (var text in view.GetComponentsInChildren<Text>())
                    {
                        if (text.GetComponentInParent<BaseUIView>() == view && !string.IsNullOrEmpty(text.text))
                        {
                            output.AppendLine("  " + text.name + ": " + text.text);
                        }
                    }
                }
            }
            return output.ToString();
        }

        private static string Path(Transform transform)
        {
            string path = transform.name;
            for (var parent = transform.parent; parent != null && parent.parent != null; parent = parent.parent)
            {
                if (parent.GetComponent<BaseUIView>() != null)
                {
                    path = parent.name + "/" + path;
                }
            }
            return path;
        }
    }
}
