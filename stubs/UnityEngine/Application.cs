// Stands in for Unity's UnityEngine.Application, Screen and SystemInfo: values the Player sets.
using System;
using System.IO;

namespace UnityEngine
{
    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string dataPath = AppContext.BaseDirectory;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string temporaryCachePath = Path.Combine(Path.GetTempPath(), "unity-cache");
        /// <summary>
        /// Fixed here at local-network reachability unless set; Unity reports the device's current
        /// network state.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    public static class Screen
    {
        public static int width = 960;
        public static int height = 640;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier = Environment.MachineName.ToLowerInvariant();
    }
}
