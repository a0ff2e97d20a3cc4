// Stands in for Unity's player: the scene's root objects and the frame loop (Start, FixedUpdate, Update, Invoke,
// coroutines, LateUpdate, Destroy at the end of the frame), paced at FrameRate frames a second of real time.
// Not a Unity type: the Player program and the tests drive the game through it, on one thread.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        // Frames a second the loop keeps to (real time).
        const float FrameRate = 30f;

        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        static readonly List<GameObject> sSceneObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> sScripts = new List<MonoBehaviour>();
        static readonly List<Object> sDestroyQueue = new List<Object>();
        static readonly List<Invocation> sInvokes = new List<Invocation>();
        static readonly Queue<Action> sPosted = new Queue<Action>();
        static double sLastFrame = -1;

        sealed class Invocation
        {
            internal MonoBehaviour mOwner;
            internal string mMethod;
            internal float mAt;
        }

        // The scene's root objects, in the order they were made.
        public static GameObject[] Roots
        {
            get { return sRoots.FindAll(g => !g.mDestroyed).ToArray(); }
        }

        // Marks a scene object the Player makes as standing for a missing prefab: components added to it get their
        // empty inspector fields filled, and absent children/components are made on first use (see Placeholders).
        // Its scripts are what fields of their types, filled later, link to (mark before adding the scripts).
        public static void MarkPrefabLike(GameObject go)
        {
            go.mPrefabLike = true;
            sSceneObjects.Add(go);
        }

        // The script of that type on a scene object the Player made: what the scene's fields of that type linked to.
        internal static MonoBehaviour SceneScript(Type type)
        {
            foreach (GameObject go in sSceneObjects)
                if (!go.mDestroyed)
                    foreach (Component c in go.mComponents)
                        if (c is MonoBehaviour && type.IsInstanceOfType(c))
                            return (MonoBehaviour)c;
            return null;
        }

        public static void RunFor(float seconds)
        {
            double end = Time.Now + seconds;
            do
                Frame();
            while (Time.Now < end);
        }

        // One frame, started no sooner than 1/FrameRate seconds after the previous one.
        public static void Frame()
        {
            double frameTime = 1.0 / FrameRate;
            if (sLastFrame >= 0)
            {
                double wait = sLastFrame + frameTime - Time.Now;
                if (wait > 0)
                    Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
            double now = Time.Now;
            Time.BeginFrame(sLastFrame < 0 ? (float)frameTime : (float)(now - sLastFrame));
            sLastFrame = now;

            for (int n = sPosted.Count; n > 0; n--)
                Guard(sPosted.Dequeue());
            StartPending();
            float delta = Time.deltaTime;
            while (Time.sFixedTime + Time.FixedDeltaTime <= Time.time)
            {
                Time.sFixedTime += Time.FixedDeltaTime;
                Time.deltaTime = Time.FixedDeltaTime;
                CallAll("FixedUpdate");
            }
            Time.deltaTime = delta;
            CallAll("Update");
            RunInvokes();
            Coroutines.Resume();
            CallAll("LateUpdate");
            FlushDestroy();
            Input.EndFrame();
        }

        // Destroys every scene object and drops all pending work (as loading an empty scene would).
        public static void Reset()
        {
            foreach (GameObject root in Roots)
                DestroyImmediate(root);
            sRoots.Clear();
            sSceneObjects.Clear();
            sScripts.Clear();
            sDestroyQueue.Clear();
            sInvokes.Clear();
            sPosted.Clear();
            Coroutines.Clear();
            Resources.Clear();
            Input.EndFrame();
            Time.Reset();
            sLastFrame = -1;
        }

        // Runs an action at the start of the next frame (the phone SDK's answers come this way).
        internal static void Post(Action action)
        {
            sPosted.Enqueue(action);
        }

        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        // Enabled, on an object live in the scene: the loop calls it.
        static bool Live(MonoBehaviour mb)
        {
            return !mb.mDestroyed && mb.enabled && mb.gameObject.LifeActive;
        }

        static void StartPending()
        {
            bool any;
            do
            {
                any = false;
                foreach (MonoBehaviour mb in sScripts.ToArray())
                {
                    if (mb.mStarted || !Live(mb))
                        continue;
                    mb.mStarted = true;
                    any = true;
                    IEnumerator routine = Messages.Lifecycle(mb, "Start") as IEnumerator;
                    if (routine != null)
                        Coroutines.Start(mb, routine, null);
                }
            }
            while (any);
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in sScripts.ToArray())
                if (mb.mStarted && Live(mb))
                    Messages.Lifecycle(mb, message);
        }

        // A script on an object that became active in the scene: Awake once, then OnEnable if enabled.
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.mAwoken)
            {
                mb.mAwoken = true;
                sScripts.Add(mb);
                Messages.Lifecycle(mb, "Awake");
            }
            if (mb.enabled && !mb.mEnableCalled && !mb.mDestroyed && mb.gameObject.LifeActive)
            {
                mb.mEnableCalled = true;
                Messages.Lifecycle(mb, "OnEnable");
            }
        }

        // Its object left the scene's live part: coroutines stop, and OnDisable if OnEnable was called.
        static void Deactivate(MonoBehaviour mb)
        {
            Coroutines.Stop(mb, null);
            Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.mEnableCalled)
            {
                mb.mEnableCalled = false;
                Messages.Lifecycle(mb, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.mAwoken || !mb.gameObject.LifeActive)
                return;
            if (mb.enabled)
                Activate(mb);
            else
                Disable(mb);
        }

        // Called after an object's active flag or parent changed; 'before' is whether it was live in the scene.
        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool after = go.LifeActive;
            if (before == after)
                return;
            if (after)
                ActivateTree(go);
            else
                DeactivateTree(go);
        }

        static void ActivateTree(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.mDestroyed && go.LifeActive)
                    Activate(mb);
            }
            foreach (Transform child in go.transform.Children())
                if (child.gameObject.LifeActive)
                    ActivateTree(child.gameObject);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                    Deactivate(mb);
            }
            foreach (Transform child in go.transform.Children())
                if (child.gameObject.mActiveSelf)
                    DeactivateTree(child.gameObject);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!sDestroyQueue.Contains(obj))
                sDestroyQueue.Add(obj);
        }

        static void FlushDestroy()
        {
            while (sDestroyQueue.Count > 0)
            {
                Object[] batch = sDestroyQueue.ToArray();
                sDestroyQueue.Clear();
                foreach (Object obj in batch)
                    DestroyImmediate(obj);
            }
        }

        internal static void DestroyImmediate(Object obj)
        {
            if (obj.mDestroyed)
                return;
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                DestroyTree(go);
                go.transform.Detach();
                sRoots.Remove(go);
            }
            else if (component is Transform)
                Debug.LogError("Can't destroy Transform component of '" + component.name + "'.");
            else if (component != null)
            {
                DestroyComponent(component);
                if (component.mGameObject != null)
                    component.mGameObject.mComponents.Remove(component);
            }
            else
                obj.mDestroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.mComponents.ToArray())
                DestroyComponent(c);
            foreach (Transform child in go.transform.Children())
                DestroyTree(child.gameObject);
            go.mDestroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && !mb.mDestroyed)
            {
                Deactivate(mb);
                if (mb.mAwoken)
                    Messages.Lifecycle(mb, "OnDestroy");
                sScripts.Remove(mb);
                CancelInvoke(mb, null);
            }
            c.mDestroyed = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invocation inv = new Invocation();
            inv.mOwner = owner;
            inv.mMethod = method;
            inv.mAt = Time.time + delay;
            sInvokes.Add(inv);
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            sInvokes.RemoveAll(inv => ReferenceEquals(inv.mOwner, owner) && (method == null || inv.mMethod == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in sInvokes.ToArray())
            {
                if (!sInvokes.Contains(inv) || Time.time < inv.mAt)
                    continue;
                sInvokes.Remove(inv);
                if (inv.mOwner.mDestroyed)
                    continue;
                if (!Messages.Has(inv.mOwner, inv.mMethod))
                    Debug.LogError("Trying to Invoke method: " + inv.mOwner.GetType().Name + "." + inv.mMethod + " couldn't be called.");
                else
                    Messages.CallReturning(inv.mOwner, inv.mMethod, null);
            }
        }
    }
}
