// Stand-in for the Unity engine: what a coroutine may yield, and WWW, which really fetches
// http(s) and file:// addresses (at once, so a coroutine sees it done on its next step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Stopped;
        internal bool Done;
        internal double ResumeAt;
        internal int ResumeFrame;
        internal bool AtEndOfFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private byte[] _bytes = new byte[0];

        public WWW(string url)
        {
            responseHeaders = new Dictionary<string, string>();
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    _bytes = File.ReadAllBytes(new Uri(url).LocalPath);
                    responseHeaders["Content-Type"] = url.EndsWith(".png", StringComparison.OrdinalIgnoreCase) ? "image/png" : "text/plain";
                }
                else
                {
                    // The request runs to its end inside the constructor and blocks the caller for
                    // up to the ten-second timeout, whereas Unity's WWW downloads in the
                    // background; isDone is therefore always true.
                    using (var response = Client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        foreach (var header in response.Headers.Concat(response.Content.Headers))
                        {
                            responseHeaders[header.Key] = string.Join(", ", header.Value);
                        }
                        _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                responseHeaders.Clear();
            }
            Debug.Log("WWW: " + url + (error == null ? "" : " failed: " + error));
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }
        public string text { get { return Encoding.UTF8.GetString(_bytes); } }

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(_bytes);
                return texture;
            }
        }

        public void Dispose()
        {
        }
    }
}
