// Stand-in for Firebase Storage (no server: one in-memory bucket).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Firebase.Storage
{
    public class FirebaseStorage
    {
        internal static Dictionary<string, byte[]> Bucket = new Dictionary<string, byte[]>();

        internal static void ResetState() => Bucket.Clear();

        public static FirebaseStorage DefaultInstance { get; } = new FirebaseStorage();

        /// <summary>
        /// The url is ignored and the one bucket is returned; Firebase gives the instance for the
        /// named bucket.
        /// </summary>
        public static FirebaseStorage GetInstance(string url) => DefaultInstance;

        public StorageReference RootReference => new StorageReference("");

        public StorageReference GetReference(string path) => RootReference.Child(path);
    }

    public class StorageReference
    {
        readonly string path;

        internal StorageReference(string path) { this.path = path; }

        public StorageReference Child(string pathString) => new StorageReference(string.Join("/", (path + "/" + pathString).Split('/', StringSplitOptions.RemoveEmptyEntries)));

        /// <summary>
        /// customMetadata, cancelToken and previousSessionUri are not read, and each 64 KiB step
        /// reports an UploadState without the byte counts that Firebase's UploadState carries.
        /// </summary>
        public Task<StorageMetadata> PutBytesAsync(byte[] bytes, MetadataChange customMetadata = null, IProgress<UploadState> progressHandler = null,
            CancellationToken cancelToken = default, Uri previousSessionUri = null)
        {
            for (long sent = 0; sent < bytes.Length;)
            {
                sent = Math.Min(bytes.Length, sent + 65536);
                progressHandler?.Report(new UploadState());
            }
            FirebaseStorage.Bucket[path] = (byte[])bytes.Clone();
            return Task.FromResult(new StorageMetadata());
        }

        public Task<byte[]> GetBytesAsync(long maxDownloadSizeBytes)
        {
            if (!FirebaseStorage.Bucket.TryGetValue(path, out var data)) return FirebaseException.Fault<byte[]>(-13010, "Object does not exist at location.");
            if (data.Length > maxDownloadSizeBytes) return FirebaseException.Fault<byte[]>(-13000, "The object is larger than the maximum download size.");
            return Task.FromResult((byte[])data.Clone());
        }

        // The address is a file:// copy of the object, so it can really be downloaded.
        public Task<Uri> GetDownloadUrlAsync()
        {
            if (!FirebaseStorage.Bucket.TryGetValue(path, out var data)) return FirebaseException.Fault<Uri>(-13010, "Object does not exist at location.");
            string file = Path.Combine(Path.GetTempPath(), "firebase-storage-" + Environment.ProcessId, path);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
            return Task.FromResult(new Uri(file));
        }
    }

    public class MetadataChange
    {
    }

    public class StorageMetadata
    {
        internal StorageMetadata() { }
    }

    public class UploadState
    {
        internal UploadState() { }
    }
}
