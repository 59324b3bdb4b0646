// Stand-in for Unity's WWW and WWWForm: a real HTTP request through one shared HttpClient (which honours
// the http_proxy setting), run in the background; coroutines yield on it until isDone.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }
    }

    public sealed class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool done;
        private string body = "";
        private string failure;

        public WWW(string url) : this(url, new HttpRequestMessage(HttpMethod.Get, url))
        {
        }

        public WWW(string url, WWWForm form) : this(url, new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) })
        {
        }

        private WWW(string url, HttpRequestMessage request)
        {
            this.url = url;
            Task.Run(() => Send(request));
        }

        public string url { get; }

        public bool isDone
        {
            get { return done; }
        }

        /// <summary>The response body ("" until done).</summary>
        public string text
        {
            get { return done ? body : ""; }
        }

        /// <summary>null on success, else the failure (HTTP status or network error).</summary>
        public string error
        {
            get { return done ? failure : null; }
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
            finally
            {
                request.Dispose();
                done = true;
            }
        }

        public void Dispose()
        {
        }
    }
}
