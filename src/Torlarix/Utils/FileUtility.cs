/*
 * Writes and reads whole object graphs with BinaryFormatter. File.Create overwrites an existing
 * file, and each stream is closed by using. The loaded object is returned through the ref
 * argument; OpenRead throws on a missing path, hence FileExists.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Torlarix.Utils
{
    public static class FileUtility
    {
        public static void SaveFileBinary(object obj, string path)
        {
            using (FileStream stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, obj);
        }

        public static void LoadFileBinary<T>(ref T obj, string path)
        {
            using (FileStream stream = File.OpenRead(path))
                obj = (T)new BinaryFormatter().Deserialize(stream);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(path);
        }
    }
}
