// Stand-in for UnityEngine.Resources: text files under Resources/ in the output, and the all-objects query.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load<Object>(path); }
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
            if (file == null) return null;
            // Files are read only as text here, so a request for any other asset type gives null.
            return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
        }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Engine.SceneObjects(type, true).ToArray(); }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return FindObjectsOfTypeAll(typeof(T)).Cast<T>().ToArray(); }
    }
}
