// Stand-in for Unity's UnityEngine.Application: platform, connection, scene loads and quit.
// The data folder is the environment variable UNITY_PERSISTENT_DATA_PATH, or one under the user's data folder.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2,
    }

    public static class Application
    {
        private static string _persistentDataPath;

        public static RuntimePlatform platform { get; set; }
        public static NetworkReachability internetReachability { get; set; }
        public static int targetFrameRate { get; set; }
        public static string loadedLevelName { get; internal set; }
        public static int loadedLevel { get; internal set; }

        static Application()
        {
            Reset(null);
        }

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void OpenURL(string url)
        {
            // Unlike Unity, which opens the address in the system browser, this only logs the URL.
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            Engine.Broadcast("OnApplicationQuit", null);
            Host.QuitRequested = true;
        }

        internal static void Reset(string dataPath)
        {
            // Every reset reports Android and local-network reachability, whatever machine runs
            // the code, whereas Unity reports the platform and network it is really running on.
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            loadedLevelName = "";
            loadedLevel = -1;
            _persistentDataPath = dataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");
        }
    }
}
