// Stands in for Unity's UnityEngine.GameObject: a node of the object tree with its components and active flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        readonly Transform mTransform;
        internal bool mActiveSelf = true;
        internal bool mIsAsset;
        internal bool mPrefabLike;
        int mLayer;
        string mTag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            mIsAsset = asset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            if (!asset)
                Engine.sRoots.Add(this);
        }

        public Transform transform
        {
            get { return mTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public int layer
        {
            get { return mLayer; }
            set { mLayer = value; }
        }

        public string tag
        {
            get { return mTag; }
            // Any string is accepted as a tag here, unlike Unity, which throws a UnityException
            // for a tag that is not defined in the project.
            set { mTag = value; }
        }

        public bool activeSelf
        {
            get { return mActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = mTransform.parent;
                return mActiveSelf && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value)
                return;
            bool before = LifeActive;
            mActiveSelf = value;
            Engine.ActiveChanged(this, before);
        }

        // Not in a prefab/placeholder asset (those have no player loop).
        internal bool InScene
        {
            get { return !mTransform.root.gameObject.mIsAsset; }
        }

        // Active in a scene: its scripts get the player loop's calls.
        internal bool LifeActive
        {
            get { return !mDestroyed && activeInHierarchy && InScene; }
        }

        // Inside a tree standing for a missing prefab: lookups make what the prefab would have held.
        internal bool InPlaceholderTree
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parent)
                    if (t.gameObject.mPrefabLike)
                        return true;
                return false;
            }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            Component c = (Component)Cloner.Create(type);
            c.mGameObject = this;
            mComponents.Add(c);
            if (InPlaceholderTree)
                Placeholders.FillFields(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && LifeActive)
                Engine.Activate(mb);
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in mComponents)
                if (c is T)
                    return (T)c;
            // When no component of the type is found and the object lies in a placeholder tree,
            // this stub adds a new one and returns it, unlike Unity, which returns null; the
            // audio, collider, renderer and particleSystem getters go through this path too.
            return AddMissing<T>();
        }

        // Inside a placeholder tree, a component the missing prefab would have carried is added on first use.
        T AddMissing<T>() where T : Component
        {
            if (!mDestroyed && !typeof(T).IsAbstract && InPlaceholderTree)
                return (T)AddComponent(typeof(T));
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (c is T)
                    list.Add((T)c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = (T)FindInTree(typeof(T));
            // As with GetComponent, a miss inside a placeholder tree adds the component to this
            // object itself, where Unity would return null.
            return found != null ? found : AddMissing<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> list = new List<T>();
            CollectInTree(list);
            return list.ToArray();
        }

        internal Component FindInTree(Type type)
        {
            if (!activeInHierarchy)
                return null;
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c))
                    return c;
            for (int i = 0; i < mTransform.childCount; i++)
            {
                Component found = mTransform.GetChild(i).gameObject.FindInTree(type);
                if (found != null)
                    return found;
            }
            return null;
        }

        void CollectInTree<T>(List<T> list) where T : Component
        {
            if (!activeInHierarchy)
                return;
            foreach (Component c in mComponents)
                if (c is T)
                    list.Add((T)c);
            for (int i = 0; i < mTransform.childCount; i++)
                mTransform.GetChild(i).gameObject.CollectInTree(list);
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        // As Unity: every script on the object with a method of that name (any access, 0 or 1 parameter) is called;
        // messages are not sent to inactive objects.
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value)
        {
            bool received = false;
            for (Transform t = mTransform; t != null; t = t.parent)
                received |= t.gameObject.Deliver(methodName, value);
            if (!received && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        bool Deliver(string methodName, object value)
        {
            if (mDestroyed || !activeInHierarchy)
                return false;
            bool received = false;
            foreach (Component c in mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.mDestroyed && Messages.Call(mb, methodName, value))
                    received = true;
            }
            return received;
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (name.StartsWith("/"))
            {
                string path = name.Substring(1);
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject root in Engine.Roots)
                {
                    if (root.name != first || !root.activeInHierarchy)
                        continue;
                    if (slash < 0)
                        return root;
                    Transform t = root.transform.FindExisting(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
                return null;
            }
            foreach (GameObject root in Engine.Roots)
            {
                GameObject found = root.FindByPath(name);
                if (found != null)
                    return found;
            }
            return null;
        }

        // The first active object in this tree whose path ends with 'path'.
        GameObject FindByPath(string path)
        {
            if (!activeInHierarchy)
                return null;
            if (path.IndexOf('/') < 0 ? name == path : EndsWithPath(path))
                return this;
            for (int i = 0; i < mTransform.childCount; i++)
            {
                GameObject found = mTransform.GetChild(i).gameObject.FindByPath(path);
                if (found != null)
                    return found;
            }
            return null;
        }

        bool EndsWithPath(string path)
        {
            string[] parts = path.Split('/');
            Transform t = mTransform;
            for (int i = parts.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != parts[i])
                    return false;
            return true;
        }
    }
}
