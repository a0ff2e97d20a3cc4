// The touch screen and the display: typed commands run between frames.
//   send PATH METHOD [ARG]  a button wired to METHOD on the object at PATH (ARG: the path of the button's object, or text)
//   type PATH TEXT          TEXT into the UIInput (or label) at PATH
//   wait SECONDS            run frames for that long
//   drag PATH DX DY         press the object at PATH, hold it half a second, move it by (DX, DY) and let go
//   show [PATH]             the active objects under PATH (all roots if none), with their texts and sprites
//   quit
// PATH is '/'-separated from a root, as GameObject.Find takes it; NAME#N is the Nth of the siblings so named (show
// marks the second and later ones).
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Commands
    {
        // Frames run while no command is waiting; the end of the input is a quit.
        public static void Run(TextReader input, TextWriter output)
        {
            BlockingCollection<string> lines = new BlockingCollection<string>();
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                    lines.Add(line);
                lines.CompleteAdding();
            });
            reader.IsBackground = true;
            reader.Start();
            while (!lines.IsCompleted)
            {
                string line;
                if (!lines.TryTake(out line))
                    Engine.Frame();
                else if (!Execute(line, output))
                    return;
            }
        }

        // One command; false for quit.
        public static bool Execute(string line, TextWriter output)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    float seconds;
                    if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        Engine.RunFor(seconds);
                    else
                        output.WriteLine("wait SECONDS");
                    return true;
                case "show":
                    output.Write(Show(words.Length > 1 ? line.Trim().Substring(5).Trim() : null));
                    return true;
                case "send":
                    if (words.Length < 3)
                        output.WriteLine("send PATH METHOD [ARG]");
                    else
                        Send(words[1], words[2], output);
                    return true;
                case "drag":
                    string[] by = words.Length > 2 ? words[2].Split(' ') : new string[0];
                    if (by.Length != 2)
                        output.WriteLine("drag PATH DX DY");
                    else
                        Drag(words[1], float.Parse(by[0], CultureInfo.InvariantCulture), float.Parse(by[1], CultureInfo.InvariantCulture), output);
                    return true;
                case "type":
                    if (words.Length < 2)
                        output.WriteLine("type PATH TEXT");
                    else
                        Type(words[1], words.Length > 2 ? words[2] : string.Empty, output);
                    return true;
            }
            output.WriteLine("unknown command: " + words[0]);
            return true;
        }

        static GameObject At(string path, TextWriter output)
        {
            GameObject go = Find(path);
            if (go == null)
                output.WriteLine("no active object at " + path);
            return go;
        }

        static GameObject Find(string path)
        {
            path = path.Trim('/');
            if (!path.Contains("#"))
                return GameObject.Find("/" + path);
            string[] parts = path.Split('/');
            GameObject go = GameObject.Find("/" + parts[0]);
            for (int i = 1; i < parts.Length && go != null; i++)
            {
                string[] name = parts[i].Split('#');
                int nth = name.Length > 1 ? int.Parse(name[1]) : 1;
                Transform t = go.transform;
                go = null;
                for (int c = 0; c < t.childCount && go == null; c++)
                    if (t.GetChild(c).name == name[0] && t.GetChild(c).gameObject.activeSelf && --nth == 0)
                        go = t.GetChild(c).gameObject;
            }
            return go;
        }

        // As a UIButtonMessage: the message carries the button's object (ARG's, else the target's own) or ARG's text.
        static void Send(string path, string rest, TextWriter output)
        {
            GameObject target = At(path, output);
            if (target == null)
                return;
            string[] parts = rest.Split(new[] { ' ' }, 2);
            object value = target;
            if (parts.Length > 1)
            {
                GameObject button = Find(parts[1]);
                value = button != null ? (object)button : parts[1];
            }
            target.SendMessage(parts[0], value, SendMessageOptions.DontRequireReceiver);
        }

        // As the touch screen through NGUI: OnPress(true), a hold, the object dragged by (dx, dy), OnPress(false).
        static void Drag(string path, float dx, float dy, TextWriter output)
        {
            GameObject go = At(path, output);
            if (go == null)
                return;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            Engine.RunFor(0.5f);
            go.transform.localPosition += new Vector3(dx, dy, 0f);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }

        static void Type(string path, string text, TextWriter output)
        {
            GameObject go = At(path, output);
            if (go == null)
                return;
            UIInput[] inputs = go.GetComponents<UIInput>();
            UILabel[] labels = go.GetComponents<UILabel>();
            if (inputs.Length > 0)
                inputs[0].text = text;
            else if (labels.Length > 0)
                labels[0].text = text;
            else
                output.WriteLine("no UIInput or UILabel at " + path);
        }

        // Active objects one a line, indented by depth, with what they show.
        public static string Show(string path)
        {
            StringBuilder sb = new StringBuilder();
            if (path == null)
            {
                foreach (GameObject root in Engine.Roots)
                    if (root.activeSelf)
                        Show(root.transform, 0, sb);
            }
            else
            {
                GameObject go = Find(path);
                if (go == null)
                    sb.AppendLine("no active object at " + path);
                else
                    Show(go.transform, 0, sb);
            }
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb)
        {
            sb.Append(' ', depth * 2).Append(t.name);
            int nth = 1;
            for (int i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
                if (t.parent.GetChild(i).name == t.name && t.parent.GetChild(i).gameObject.activeSelf)
                    nth++;
            if (nth > 1)
                sb.Append('#').Append(nth);
            foreach (UILabel label in t.gameObject.GetComponents<UILabel>())
                sb.Append("  UILabel: ").Append(Quote(label.text));
            foreach (UIInput input in t.gameObject.GetComponents<UIInput>())
                sb.Append("  UIInput: ").Append(Quote(input.text));
            foreach (NGUIHTML html in t.gameObject.GetComponents<NGUIHTML>())
                sb.Append("  NGUIHTML: ").Append(Quote(html.text));
            foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>())
                sb.Append("  UISprite: ").Append(sprite.spriteName);
            sb.AppendLine();
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf)
                    Show(t.GetChild(i), depth + 1, sb);
        }

        static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
        }
    }
}
