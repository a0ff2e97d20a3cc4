// Stands in for Unity's message calls: methods of scripts found by name (any access), with 0 or 1 argument.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Find(Type type, string name)
        {
            MethodInfo[] found;
            if (sMethods.TryGetValue((type, name), out found))
                return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1)
                        continue;
                    if (!list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
                }
            }
            found = list.ToArray();
            sMethods[(type, name)] = found;
            return found;
        }

        static MethodInfo Pick(MethodInfo[] methods, object value)
        {
            if (value != null)
                foreach (MethodInfo m in methods)
                    if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                        return m;
            foreach (MethodInfo m in methods)
                if (m.GetParameters().Length == 0)
                    return m;
            if (value == null)
                foreach (MethodInfo m in methods)
                    return m;
            return null;
        }

        static object Invoke(MethodInfo m, object target, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // SendMessage's call on one script: false when the script has no method of that name.
        internal static bool Call(MonoBehaviour mb, string name, object value)
        {
            MethodInfo[] methods = Find(mb.GetType(), name);
            if (methods.Length == 0)
                return false;
            MethodInfo m = Pick(methods, value);
            if (m == null)
                Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": no overload takes " + value.GetType().Name);
            else
                Invoke(m, mb, value);
            return true;
        }

        // Calls a method by name (StartCoroutine/Invoke) and gives back what it returned.
        internal static object CallReturning(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = Pick(Find(mb.GetType(), name), value);
            return m == null ? null : Invoke(m, mb, value);
        }

        internal static bool Has(MonoBehaviour mb, string name)
        {
            foreach (MethodInfo m in Find(mb.GetType(), name))
                if (m.GetParameters().Length == 0)
                    return true;
            return false;
        }

        // A player-loop message (Awake, Start, Update...): called when the script declares it without parameters.
        internal static object Lifecycle(MonoBehaviour mb, string name)
        {
            foreach (MethodInfo m in Find(mb.GetType(), name))
                if (m.GetParameters().Length == 0)
                    return Invoke(m, mb, null);
            return null;
        }
    }
}
