// Stand-in for Unity's legacy WWW (UnityEngine): a real HTTP GET through one shared HttpClient that uses $HTTP_PROXY; with no network, an error.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        private static readonly object gate = new object();
        private static HttpClient client;
        private static string clientProxy;

        private readonly Task<string[]> reply;   // { text, error }

        public WWW(string url)
        {
            this.url = url;
            // As on a device with no network: an error and no text.
            reply = Application.internetReachability == NetworkReachability.NotReachable
                ? Task.FromResult(new[] { string.Empty, "Cannot resolve destination host" })
                : Get(Client(), url);
        }

        public string url { get; private set; }
        public bool isDone { get { return reply.IsCompleted; } }
        public string text { get { return reply.Result[0]; } }
        public string error { get { return reply.Result[1]; } }

        // Waits here for the reply (the client gives up after 15 s); then the coroutine goes on.
        public override bool keepWaiting
        {
            get
            {
                reply.Wait();
                return false;
            }
        }

        public static string EscapeURL(string s)
        {
            return HttpUtility.UrlEncode(s);
        }

        // Made again only when $HTTP_PROXY changes (tests may point it at another stand-in server).
        private static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? Environment.GetEnvironmentVariable("http_proxy");
            lock (gate)
            {
                if (client == null || proxy != clientProxy)
                {
                    HttpClientHandler handler = new HttpClientHandler();
                    handler.UseProxy = !string.IsNullOrEmpty(proxy);
                    if (handler.UseProxy) handler.Proxy = new WebProxy(proxy);
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(15) };
                    clientProxy = proxy;
                }
                return client;
            }
        }

        private static async Task<string[]> Get(HttpClient http, string url)
        {
            try
            {
                using (HttpResponseMessage response = await http.GetAsync(url).ConfigureAwait(false))
                {
                    string body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                    if (response.IsSuccessStatusCode) return new[] { body, null };
                    return new[] { body, (int)response.StatusCode + " " + response.ReasonPhrase };
                }
            }
            catch (Exception e)
            {
                return new[] { string.Empty, e.Message };
            }
        }
    }
}
