// Stand-in for UnityEngine's WWW: file:// read from disk at once, http(s) through HttpClient in the background; a coroutine can yield it.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient http = new HttpClient();
        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;

        public string url { get; private set; }
        public bool isDone { get { return done; } }
        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !done; } }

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
            this.url = url;
            try
            {
                var uri = new Uri(url);
                if (!uri.IsFile) { Task.Run(() => Fetch(uri)); return; }
                bytes = File.ReadAllBytes(uri.LocalPath);
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        async Task Fetch(Uri uri)
        {
            try
            {
                using (HttpResponseMessage response = await http.GetAsync(uri, cancel.Token))
                {
                    if (response.IsSuccessStatusCode) bytes = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.Message; }
            done = true;
        }

        public void Dispose() { cancel.Cancel(); }
    }
}
