// The touch screen and the display: typed commands run between frames.
//   send PATH METHOD [ARG]  a button wired to METHOD on the object at PATH (ARG: the path of the button's object, or text)
//   type PATH TEXT          TEXT into the UIInput (or label) at PATH
//   wait SECONDS            run frames for that long
//   show [PATH]             the active objects under PATH (all roots if none), with their texts and sprites
//   drag PATH DX DY SECONDS a finger pressed on the object at PATH, dragged by (DX, DY) pixels, held SECONDS, released
//   tap X Y PATH METHOD [ARG]  a finger at screen point (X, Y), then what send does: the touched object's message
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
            // ReadLine blocks, so it runs on its own thread and frames go on meanwhile. As a
            // background thread it does not keep the process alive.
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
            // TryTake without a timeout returns at once, so each poll that finds no line runs one
            // frame. The loop ends once input is closed and every line is taken.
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
            // At most three words are split off, so words[2] keeps the rest with its spaces: "send
            // A B C" gives "send", "A", "B C".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, System.StringSplitOptions.RemoveEmptyEntries);
            // A line starting with '#' is a comment.
            if (words.Length == 0 || words[0].StartsWith("#"))
                return true;
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    float seconds;
                    // The invariant culture reads "0.5" the same on every machine.
                    if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        Engine.RunFor(seconds);
                    else
                        output.WriteLine("wait SECONDS");
                    return true;
                case "show":
                    // Substring(5) drops "show " from the trimmed line, so a path with spaces is
                    // kept whole.
                    output.Write(Show(words.Length > 1 ? line.Trim().Substring(5).Trim() : null));
                    return true;
                case "send":
                    if (words.Length < 3)
                        output.WriteLine("send PATH METHOD [ARG]");
                    else
                        Send(words[1], words[2], output);
                    return true;
                case "drag":
                    Drag(line.Trim().Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries), output);
                    return true;
                case "tap":
                    // Five pieces at most, so tap[4] holds METHOD with ARG after it, as Send takes
                    // them.
                    string[] tap = line.Trim().Split(new[] { ' ' }, 5, System.StringSplitOptions.RemoveEmptyEntries);
                    if (tap.Length < 5)
                        output.WriteLine("tap X Y PATH METHOD [ARG]");
                    else
                    {
                        Vector2 point = new Vector2(Number(tap[1]), Number(tap[2]));
                        Input.touches.Add(new Touch { position = point });
                        Input.mousePosition = point;
                        Send(tap[3], tap[4], output);
                    }
                    return true;
                case "hero":
                    // Substring(4) drops "hero"; the rest, spaces and all, is the name.
                    Hero.Tap(line.Trim().Substring(4).Trim(), output);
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
            // Lookups for an action may make prefab parts; show and the path joining in Send only
            // look.
            GameObject go = Find(path, true);
            if (go == null)
                output.WriteLine("no active object at " + path);
            return go;
        }

        static GameObject Find(string path)
        {
            return Find(path, false);
        }

        // make: inside a missing prefab's placeholder, a part not made yet is made as the prefab held it (Transform.Find).
        static GameObject Find(string path, bool make)
        {
            path = path.Trim('/');
            // GameObject.Find knows nothing of NAME#N, so such a path always takes the walk.
            if (!path.Contains("#") && GameObject.Find("/" + path) != null)
                return GameObject.Find("/" + path);
            string[] parts = path.Split('/');
            GameObject go = GameObject.Find("/" + parts[0]);
            return go != null ? Walk(go.transform, parts, 1, make) : null;
        }

        // The object at parts[i..] under t; a name may hold a '/' itself (the friend list's rows are "0/NAME").
        static GameObject Walk(Transform t, string[] parts, int i, bool make)
        {
            if (i == parts.Length)
                return t.gameObject;
            for (int j = i; j < parts.Length; j++)
            {
                // For parts "Friends", "0", "Bob" at i = 1, the names tried are "0", then "0/Bob".
                string[] name = string.Join("/", parts, i, j - i + 1).Split('#');
                int nth = 1;
                if (name.Length > 1 && !int.TryParse(name[1], out nth))
                    break;      // "N/child": NAME#N was tried above with its child, a longer name holds no number
                for (int c = 0; c < t.childCount; c++)
                    if (t.GetChild(c).name == name[0] && t.GetChild(c).gameObject.activeSelf && --nth == 0)
                    {
                        GameObject go = Walk(t.GetChild(c), parts, j + 1, make);
                        if (go != null)
                            return go;
                        // The Nth match led nowhere, so a longer name is tried instead of a later
                        // sibling.
                        break;
                    }
            }
            // Transform.Find also returns inactive children, hence the activeSelf test.
            Transform part = !make || parts[i].Contains("#") ? null : t.Find(parts[i]);
            return part != null && part.gameObject.activeSelf ? Walk(part, parts, i + 1, make) : null;
        }

        // As a UIButtonMessage: the message carries the button's object (ARG's, else the target's own), or ARG's number (as an
        // ActivityItem sends its id) or text.
        static void Send(string path, string rest, TextWriter output)
        {
            // A path may hold spaces ("Main Camera/..."): words join it until an object stands there.
            while (Find(path) == null && rest.Contains(" "))
            {
                path += " " + rest.Substring(0, rest.IndexOf(' '));
                rest = rest.Substring(rest.IndexOf(' ') + 1);
            }
            GameObject target = At(path, output);
            if (target == null)
                return;
            string[] parts = rest.Split(new[] { ' ' }, 2);
            object value = target;
            if (parts.Length > 1)
            {
                GameObject button = Find(parts[1], true);
                int id;
                // An object at ARG's path wins over a number, and a number over text, so "5" goes
                // as an int unless a root named 5 exists.
                value = button != null ? button : int.TryParse(parts[1], out id) ? (object)id : parts[1];
            }
            // With DontRequireReceiver, a method no component has is skipped without an error.
            target.SendMessage(parts[0], value, SendMessageOptions.DontRequireReceiver);
        }

        static float Number(string text)
        {
            // Unlike wait, a number that does not parse throws a FormatException out of Execute.
            return float.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        // As NGUI does for a finger on a collider: OnPress(true), a rest (a bag cell is picked up), OnDrag(delta), frames
        // while held, OnPress(false).
        static void Drag(string[] words, TextWriter output)
        {
            if (words.Length < 5)
            {
                output.WriteLine("drag PATH DX DY SECONDS");
                return;
            }
            GameObject go = At(words[1], output);
            if (go == null)
                return;
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            // Half a second of frames runs between press and drag.
            Engine.RunFor(0.5f);
            go.SendMessage("OnDrag", new Vector2(Number(words[2]), Number(words[3])), SendMessageOptions.DontRequireReceiver);
            Engine.RunFor(Number(words[4]));
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        }

        static void Type(string path, string text, TextWriter output)
        {
            GameObject go = At(path, output);
            if (go == null)
                return;
            UIInput[] inputs = go.GetComponents<UIInput>();
            UILabel[] labels = go.GetComponents<UILabel>();
            // The first UIInput takes the text before any label.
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
            // This counts the active siblings of the same name before t: a third active "Cell"
            // prints as "Cell#3", which Walk reads back.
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
            // Newlines are escaped so each object stays on one line; a null text prints as "".
            return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
        }
    }
}
