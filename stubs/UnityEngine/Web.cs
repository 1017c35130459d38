// Stand-in for the Unity engine: web requests (real HTTP through HttpClient, so HTTP_PROXY applies),
// asynchronous operations and scene loading.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal int scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    // A request is answered before the frame that started it ends, so runs repeat.
    static class Http
    {
        internal static (string text, string error) send(HttpRequestMessage request)
        {
            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                using HttpResponseMessage response = client.Send(request);
                string text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                return response.IsSuccessStatusCode ? (text, null) : (text, (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException)
            {
                return ("", e.Message);
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string text { get; }
        public string error { get; }
        /// <summary>
        /// Fixed at true because the request already finished in the constructor, unlike Unity,
        /// where WWW loads in the background and isDone turns true only later.
        /// </summary>
        public bool isDone => true;
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            (text, error) = Http.send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
            foreach (var h in headers)
                if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            (text, error) = Http.send(request);
        }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);

        // Nothing native is held here.
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        readonly string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            (string text, string e) = Http.send(new HttpRequestMessage(HttpMethod.Get, url));
            downloadHandler.text = text;
            error = e;
            // Comes back done because the request ran synchronously, unlike Unity, where the
            // operation completes over later frames.
            return new UnityWebRequestAsyncOperation { isDone = true, progress = 1f };
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built once the operation has run a few frames.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.loading = new AsyncOperation { scene = sceneBuildIndex };
    }
}
