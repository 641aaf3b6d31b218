// Stand-in for UnityEngine's WWW: file:// reads from disk; an http(s) URL goes to a plain in-memory
// stand-in of the track web service (no network): a post stores its body under the URL, a get answers
// the last body stored there or "404 Not Found". Either is done at once; a coroutine can yield it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly Dictionary<string, byte[]> service = new Dictionary<string, byte[]>();

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return false; } }

        public Texture2D texture
        {
            get
            {
                var tex = new Texture2D(2, 2);
                tex.LoadImage(bytes);
                return tex;
            }
        }

        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) bytes = File.ReadAllBytes(uri.LocalPath);
                else if (service.TryGetValue(url, out byte[] body)) bytes = body;
                else error = "404 Not Found";
            }
            catch (Exception e) { error = e.Message; }
        }

        public WWW(string url, byte[] postData)
        {
            service[url] = postData;
        }

        public void Dispose() { }

        internal static void ResetState() { service.Clear(); }
    }
}
