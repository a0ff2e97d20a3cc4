// Stands in for Unity's UnityEngine.Resources and UnityEngine.AssetBundle: the game's art is missing, so each load
// gives a blank placeholder named after the asset (see Placeholders); a prefab's scripts and wiring, where the client's
// data gives them, in StreamingAssets/Resources/PATH.assetbundle (a bundle's form).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        // Loaded assets by path (and type, for non-prefabs); what nothing refers to any more goes at UnloadUnusedAssets.
        static readonly Dictionary<string, WeakReference<Object>> sLoaded = new Dictionary<string, WeakReference<Object>>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (!typeof(Object).IsAssignableFrom(type))
                return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            string key = prefab ? path : path + "|" + type.FullName;
            Object asset = Cached(key);
            if (asset == null)
            {
                string wiring = Path.Combine(Application.streamingAssetsPath, "Resources", path + ".assetbundle");
                asset = prefab ? Placeholders.Prefab(name, File.Exists(wiring) ? File.ReadAllText(wiring) : "") : Placeholders.Asset(type, name);
                sLoaded[key] = new WeakReference<Object>(asset);
            }
            if (!typeof(Component).IsAssignableFrom(type))
                return asset;
            // A prefab without that component gets one added here, unlike Unity, where Load then
            // gives null.
            return Placeholders.Part((GameObject)asset, type);
        }

        static Object Cached(string key)
        {
            WeakReference<Object> weak;
            Object asset;
            if (sLoaded.TryGetValue(key, out weak) && weak.TryGetTarget(out asset) && asset != null)
                return asset;
            return null;
        }

        public static void UnloadUnusedAssets()
        {
            GC.Collect();
            List<string> dead = new List<string>();
            foreach (KeyValuePair<string, WeakReference<Object>> pair in sLoaded)
                if (Cached(pair.Key) == null)
                    dead.Add(pair.Key);
            foreach (string key in dead)
                sLoaded.Remove(key);
        }

        internal static void Clear()
        {
            sLoaded.Clear();
        }
    }

    public sealed class AssetBundle : Object
    {
        Object mMainAsset;

        internal AssetBundle(string name, Object mainAsset)
        {
            this.name = name;
            mMainAsset = mainAsset;
        }

        public Object mainAsset
        {
            get { return mMainAsset; }
        }

        // As Unity: the bundle is gone; with true, so are the objects loaded from it.
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mMainAsset != null)
                Engine.DestroyImmediate(mMainAsset);
            mMainAsset = null;
            mDestroyed = true;
        }
    }
}
