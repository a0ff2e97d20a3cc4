// Stands in for Unity's UnityEngine.Object: names, Unity's "destroyed equals null" comparison, Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        string mName;
        internal bool mDestroyed;

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj != null)
                Engine.QueueDestroy(obj);
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        public static Object Instantiate(Object original)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            return Cloner.Instantiate(original);
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject root in Engine.Roots)
            {
                Component found = root.FindInTree(type);
                if (found != null)
                    return found;
            }
            return null;
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
                return false;
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only the bare type name is written, e.g. "Player (GameObject)", unlike Unity, which
            // includes the namespace, as in "Player (UnityEngine.GameObject)".
            return name + " (" + GetType().Name + ")";
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public readonly string componentMenu;

        public AddComponentMenu(string menuName)
        {
            componentMenu = menuName;
        }
    }
}
