// Stand-in for Unity's WWW and WWWForm: a real HTTP POST through one shared HttpClient (which honours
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

    public sealed class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private volatile bool done;
        private string body = "";

        /// <summary>POSTs the form.</summary>
        public WWW(string url, WWWForm form)
        {
            Task.Run(() => Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new FormUrlEncodedContent(form.fields) }));
        }

        internal bool isDone
        {
            get { return done; }
        }

        /// <summary>The response body ("" until done, and after a network failure).</summary>
        public string text
        {
            get { return done ? body : ""; }
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                using (HttpResponseMessage response = await client.SendAsync(request))
                {
                    body = await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
                // A network failure leaves the text empty.
            }
            finally
            {
                request.Dispose();
                done = true;
            }
        }
    }
}
