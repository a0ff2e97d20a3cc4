// Stands in for Unity's AndroidJavaClass/AndroidJavaObject and, behind them, the phone's SDK (sign-in, billing,
// device data). AndroidSdk holds what the Player sets: the account to sign in and the answers the SDK gives.
using System;

namespace UnityEngine
{
    public static class AndroidSdk
    {
        // The account signed in on the phone, and the SDK's sign-in for it: account -> "session!uid!pid" (null: refused).
        public static string Account;
        public static Func<string, string> SignIn;

        public static string Version = "1.0.0";
        public static float BatteryPercent = 1f;
        public static string GpuExtensions = "";
        public static string Mac = "02:00:00:00:00:00";
        public static string Imsi = "";

        // The Java side of the game's activity: the methods the scripts call, each with its plain answer.
        internal static object Call(string method, object[] args)
        {
            switch (method)
            {
                case "A_Login":
                    Engine.Post(Login);
                    return null;
                case "A_Message":
                    Debug.Log("[SDK] " + args[0]);
                    return null;
                case "A_ChargeCoin":
                    Debug.Log("[SDK] payment of " + args[1] + " not made: billing answers unpaid");
                    return null;
                case "A_QuitDialog":
                case "A_IsShowFloatView":
                case "A_CheckUpdate":
                case "A_AddNotify":
                case "A_SetNotifyEnabled":
                    return null;
                case "A_GetVersion":
                    return Version;
                case "A_GetBatteryPercent":
                    return BatteryPercent;
                case "A_GetExtensions":
                    return GpuExtensions;
                case "A_GetMac":
                    return Mac;
                case "A_GetDeviceId":
                case "A_GetAndroidId":
                case "A_GetSerialNumber":
                    return SystemInfo.deviceUniqueIdentifier;
                case "A_GetImsi":
                    return Imsi;
            }
            throw new InvalidOperationException("java.lang.NoSuchMethodError: " + method);
        }

        // Sign-in done: the SDK calls back U3D_TryLogin on "AF_Recieve" with "session!uid!pid".
        static void Login()
        {
            string answer = SignIn == null || Account == null ? null : SignIn(Account);
            if (answer == null)
            {
                Debug.Log("[SDK] sign-in refused for " + (Account ?? "(no account)"));
                return;
            }
            GameObject receiver = GameObject.Find("AF_Recieve");
            if (receiver != null)
                receiver.SendMessage("U3D_TryLogin", answer);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        public T Call<T>(string methodName, params object[] args)
        {
            return (T)AndroidSdk.Call(methodName, args);
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidSdk.Call(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)AndroidSdk.Call(methodName, args);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidSdk.Call(methodName, args);
        }

        // No Java object stands behind it, so there is nothing to release.
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string mClassName;

        public AndroidJavaClass(string className)
        {
            mClassName = className;
        }

        // UnityPlayer.currentActivity: the game's activity.
        public T GetStatic<T>(string fieldName)
        {
            if (mClassName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject();
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + mClassName + "." + fieldName);
        }
    }
}
