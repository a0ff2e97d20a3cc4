// Stands in for the game's missing art and prefabs: blank objects and assets made as the prefab would have held them.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        // How deep filled-in fields go (a component field's child gets its own fields filled, and so on).
        const int MaxDepth = 3;
        static int sDepth;
        // The scripts named on the roots of loaded .assetbundle prefabs (the panels).
        static readonly System.Collections.Generic.HashSet<Type> sBundleScripts = new System.Collections.Generic.HashSet<Type>();

        // A prefab asset standing for a missing one: not in the scene, and a placeholder tree.
        internal static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, true);
            go.mPrefabLike = true;
            return go;
        }

        // A prefab whose root carries the scripts named in 'scripts', one a line ('#' starts a comment); a line
        // "Script.field = path, ..." places what the field holds where the prefab had it: an array or list field gets
        // the objects at those paths under the root, one element a path (a list of numbers: the numbers); another
        // field's object moves to its path (or links to the object already there);
        // nothing after '=': the prefab left the field empty; a field of a value type or string gets the value written.
        // A line "Script.field.property = value" sets a value the prefab saved on what the field holds; the field's
        // script is the first of that name in the prefab.
        // A line "!path": the object there was saved hidden; "path @ x, y, z": its local position.
        // A line "path: Script, ..." puts scripts on the object at path; "path/Script.field = ..." wires one of them.
        internal static GameObject Prefab(string name, string scripts)
        {
            GameObject go = Prefab(name);
            foreach (string line in scripts.Split('\n'))
            {
                string entry = line.Trim();
                if (entry.Length == 0 || entry.StartsWith("#"))
                    continue;
                if (entry.Contains("="))
                {
                    Wire(go, entry);
                    continue;
                }
                if (entry.StartsWith("!"))
                {
                    go.transform.Find(entry.Substring(1).Trim()).gameObject.SetActive(false);
                    continue;
                }
                int at = entry.IndexOf('@');
                if (at > 0)
                {
                    string[] xyz = entry.Substring(at + 1).Split(',');
                    go.transform.Find(entry.Substring(0, at).Trim()).localPosition = new Vector3(float.Parse(xyz[0], CultureInfo.InvariantCulture),
                        float.Parse(xyz[1], CultureInfo.InvariantCulture), float.Parse(xyz[2], CultureInfo.InvariantCulture));
                    continue;
                }
                int colon = entry.IndexOf(':');
                GameObject holder = colon < 0 ? go : go.transform.Find(entry.Substring(0, colon).Trim()).gameObject;
                foreach (string each in entry.Substring(colon + 1).Split(','))
                {
                    Type type = ScriptType(each.Trim());
                    if (type != null)
                    {
                        if (holder == go)
                            sBundleScripts.Add(type);
                        holder.AddComponent(type);
                    }
                    else
                        Debug.LogError("The referenced script (" + each.Trim() + ") on prefab " + name + " is missing!");
                }
            }
            return go;
        }

        static void Wire(GameObject root, string line)
        {
            int eq = line.IndexOf('=');
            string left = line.Substring(0, eq).Trim();
            int slash0 = left.LastIndexOf('/');
            GameObject holder = slash0 < 0 ? root : root.transform.Find(left.Substring(0, slash0)).gameObject;
            string[] target = left.Substring(slash0 + 1).Split('.');
            Component script = null;
            foreach (Component c in holder.GetComponentsInChildren<Component>())
                if (c.GetType().Name == target[0] && script == null)
                    script = c;
            // the field may be declared by a base class of the script (a widget's texture: UIWidget.mTex)
            FieldInfo f = null;
            for (Type t = script == null || target.Length < 2 ? null : script.GetType(); f == null && t != null; t = t.BaseType)
                f = t.GetField(target[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null && target.Length == 3)
            {
                // "Script.field.member = value": a value the prefab saved on what the field holds
                object held = f.GetValue(script);
                PropertyInfo p = held.GetType().GetProperty(target[2]);
                p.SetValue(held, Convert.ChangeType(line.Substring(eq + 1).Trim(), p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
                return;
            }
            if (f == null || target.Length != 2)
            {
                Debug.LogError("Prefab " + root.name + ": no field " + left + " to place");
                return;
            }
            if (line.Substring(eq + 1).Trim().Length == 0)
            {
                Object filled = (Object)f.GetValue(script);
                if (filled != null)
                    Engine.DestroyImmediate(filled is Component ? ((Component)filled).gameObject : filled);
                f.SetValue(script, null);
                return;
            }
            string[] paths = line.Substring(eq + 1).Split(',');
            bool array = f.FieldType.IsArray;
            if (!array && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(IList).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(script, Convert.ChangeType(line.Substring(eq + 1).Trim(), f.FieldType, CultureInfo.InvariantCulture));
                return;
            }
            if (!array && !typeof(IList).IsAssignableFrom(f.FieldType))
            {
                Object held = (Object)f.GetValue(script);
                Transform t = held is GameObject ? ((GameObject)held).transform : ((Component)held).transform;
                string path = paths[0].Trim();
                Transform there = root.transform.FindExisting(path);
                if (there != null && there != t)
                {
                    // An object the prefab already holds there: the field links to it.
                    f.SetValue(script, f.FieldType == typeof(GameObject) ? there.gameObject : f.FieldType == typeof(Transform) ? (Object)there : Part(there.gameObject, f.FieldType));
                    Engine.DestroyImmediate(t.gameObject);
                    return;
                }
                int slash = path.LastIndexOf('/');
                t.SetParent(slash < 0 ? root.transform : root.transform.Find(path.Substring(0, slash)), false);
                t.name = path.Substring(slash + 1);
                return;
            }
            Type element = array ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            IList values = array ? Array.CreateInstance(element, paths.Length) : (IList)Activator.CreateInstance(f.FieldType);
            for (int i = 0; i < paths.Length; i++)
            {
                // a list of numbers holds the values the prefab saved
                Transform t = typeof(Object).IsAssignableFrom(element) ? root.transform.Find(paths[i].Trim()) : null;
                object value = t == null ? Convert.ChangeType(paths[i].Trim(), element, CultureInfo.InvariantCulture)
                    : element == typeof(GameObject) ? t.gameObject : element == typeof(Transform) ? (Object)t : Part(t.gameObject, element);
                if (array)
                    values[i] = value;
                else
                    values.Add(value);
            }
            f.SetValue(script, values);
        }

        // The object's component of that type, added when it has none (an abstract type cannot be added).
        internal static Component Part(GameObject go, Type type)
        {
            foreach (Component c in go.mComponents)
                if (type.IsInstanceOfType(c))
                    return c;
            return type.IsAbstract ? null : go.AddComponent(type);
        }

        static Type ScriptType(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name, false);
                if (type != null && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
                    return type;
            }
            return null;
        }

        internal static Object Asset(Type type, string name)
        {
            Object asset = (Object)Cloner.Create(type);
            asset.name = name;
            return asset;
        }

        internal static Transform BlankChild(Transform parent, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        // Fills a new component's empty serialized fields of Unity-object types: GameObject/Transform fields with a
        // blank child named after the field, component fields with such a child carrying the component (or the scene
        // object's script of that type, as a link, so that no second copy of a scene script runs), assets blank.
        internal static void FillFields(Component c)
        {
            if (sDepth >= MaxDepth)
                return;
            sDepth++;
            try
            {
                foreach (FieldInfo f in Cloner.SerializedFields(c.GetType()))
                {
                    if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(c) != null)
                        continue;
                    Object value = Make(c, f.FieldType, f.Name, f.DeclaringType);
                    if (value != null)
                        f.SetValue(c, value);
                }
            }
            finally
            {
                sDepth--;
            }
        }

        // The owner is in a placeholder tree, so Find makes the child when it is not there.
        static Object Make(Component owner, Type type, string name, Type declaring)
        {
            if (type == typeof(GameObject))
                return owner.transform.Find(name).gameObject;
            if (type == typeof(Transform))
                return owner.transform.Find(name);
            if (type.IsAbstract || type == typeof(Object))
                return null;
            // A field of the owner's own kind links to another such object met at run time (a target): never a part.
            if (type.IsInstanceOfType(owner))
                return null;
            // A script whose own link goes back to another kind of the field's declaring class than the owner (a VIP's ring on
            // an item or a map connection, VIPEffect.Target a player): the code sets both, where the owner is of that kind.
            foreach (FieldInfo back in Cloner.SerializedFields(type))
                if (declaring.IsAssignableFrom(back.FieldType) && !back.FieldType.IsInstanceOfType(owner))
                    return null;
            if (typeof(Component).IsAssignableFrom(type))
            {
                // The prefab's own script of that type, on the object or above it (project scripts only).
                for (Transform t = owner.transform; t != null && type.Assembly.GetName().Name == "Assembly-CSharp"; t = t.parent)
                    foreach (Component c in t.gameObject.mComponents)
                        if (type.IsInstanceOfType(c))
                            return c;
                // Elsewhere, a field of a bundle's root script type links to the open panel (its code sets it).
                if (sBundleScripts.Contains(type))
                    return null;
                MonoBehaviour scene = Engine.SceneScript(type);
                return scene != null ? scene : Part(owner.transform.Find(name).gameObject, type);
            }
            return Asset(type, name);
        }
    }
}
