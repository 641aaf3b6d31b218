// Stand-in for UnityEngine's Application (data folder settable by the host; OpenURL only logs).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        public static int targetFrameRate { get; set; } = -1;

        internal static void ResetState() => targetFrameRate = -1;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null) SetPersistentDataPath(null);
                return dataPath;
            }
        }

        public static void SetPersistentDataPath(string path)
        {
            dataPath = path ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "UnityStandIn");
            Directory.CreateDirectory(dataPath);
        }

        /// <summary>
        /// Only logs the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}
