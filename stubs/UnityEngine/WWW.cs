// Stand-in for the Unity engine: WWW, a POST through HttpClient that a coroutine can yield on.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();
        private readonly Task _request;

        /// <summary>
        /// Null or empty on success, else the transport error or the HTTP status.
        /// </summary>
        public string error { get; private set; }

        /// <summary>
        /// The reply body.
        /// </summary>
        public string text { get; private set; }

        /// <summary>
        /// Unity's WWW exposes isDone publicly; this stub keeps it internal.
        /// </summary>
        internal bool isDone
        {
            get { return _request.IsCompleted; }
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            _request = Post(url, postData, headers);
        }

        private async Task Post(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                using (HttpRequestMessage message = new HttpRequestMessage(HttpMethod.Post, url))
                {
                    message.Content = new ByteArrayContent(postData);
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value))
                        {
                            message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                    }

                    using (HttpResponseMessage response = await client.SendAsync(message, _cancellation.Token).ConfigureAwait(false))
                    {
                        text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                        {
                            error = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
            _cancellation.Cancel();
        }
    }
}
