// Stand-in for the Unity engine: UnityWebRequest (GET only). GAME_NETWORK=none fails every request
// with a network error; GAME_WEB_MAP "host=folder[;host=folder...]" answers a mapped host from
// folder + URL path (that file, or that file + ".json"); any other URL is a real HTTP GET with a
// short timeout, whose failure is a network error as on a phone without network.
using System;
using System.IO;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Each request here gives up after five seconds, while a Unity request waits with no
        /// timeout unless its timeout property is set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        private readonly string url;

        private UnityWebRequest(string url)
        {
            this.url = url;
        }

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        // The answer is in when this returns; the operation is done.
        public AsyncOperation SendWebRequest()
        {
            if (Application.NetworkOff)
            {
                Fail(true, "Cannot resolve destination host");
            }
            else
            {
                var uri = new Uri(url);
                string folder = MappedFolder(uri.Host);
                if (folder != null)
                {
                    string file = Path.Combine(folder, uri.AbsolutePath.TrimStart('/'));
                    if (File.Exists(file) || File.Exists(file += ".json"))
                    {
                        downloadHandler.text = File.ReadAllText(file);
                    }
                    else
                    {
                        Fail(false, "HTTP/1.1 404 Not Found");
                    }
                }
                else
                {
                    Fetch();
                }
            }
            return new AsyncOperation { isDone = true };
        }

        void Fetch()
        {
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        Fail(false, "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase);
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is System.Threading.Tasks.TaskCanceledException || e is InvalidOperationException)
            {
                Fail(true, e.Message);
            }
        }

        void Fail(bool network, string message)
        {
            isNetworkError = network;
            isHttpError = !network;
            error = message;
        }

        static string MappedFolder(string host)
        {
            string map = Environment.GetEnvironmentVariable("GAME_WEB_MAP");
            if (string.IsNullOrEmpty(map))
            {
                return null;
            }
            foreach (string entry in map.Split(';'))
            {
                int eq = entry.IndexOf('=');
                if (eq > 0 && string.Equals(entry.Substring(0, eq).Trim(), host, StringComparison.OrdinalIgnoreCase))
                {
                    return entry.Substring(eq + 1).Trim();
                }
            }
            return null;
        }

        /// <summary>
        /// Empty in this stub; Unity's Dispose releases the request's native resources and its
        /// handlers.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
