// Stands in for UnityEngine.WWW: a real HTTP request (GET, or POST with form or raw data) made with
// System.Net.Http on a background task started at construction; isDone turns true when it has finished. Only
// loopback hosts are reached (the game's server stand-in runs on 127.0.0.1); any other host fails with an error.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        // Only loopback hosts are reached, so no proxy is ever wanted.
        static readonly HttpClient s_Client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };

        // Requests started and not yet finished (EngineHost.RequestsInFlight).
        internal static int s_InFlight;

        volatile bool m_IsDone;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        string m_Text;
        Texture2D m_Texture;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form != null ? form.data : null, form != null ? form.headers : null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Interlocked.Increment(ref s_InFlight);
            Task.Run(() => Fetch(url, postData, headers));
        }

        async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                    throw new ArgumentException("malformed URL: " + url);
                if (!IsLoopback(uri))
                    throw new InvalidOperationException("only loopback hosts are reachable here, not " + uri.Host);
                HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
                string contentType = null;
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            contentType = h.Value;
                        else
                            request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                }
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request).ConfigureAwait(false))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                        m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.GetBaseException().Message;
            }
            finally
            {
                m_IsDone = true;
                Interlocked.Decrement(ref s_InFlight);
            }
        }

        static bool IsLoopback(Uri uri)
        {
            if (uri.IsLoopback)
                return true;
            IPAddress address;
            return IPAddress.TryParse(uri.Host, out address) && IPAddress.IsLoopback(address);
        }

        public bool isDone { get { return m_IsDone; } }

        public string error { get { return m_IsDone ? m_Error : null; } }

        public string text
        {
            get
            {
                if (!m_IsDone)
                    return "";
                if (m_Text == null)
                    m_Text = TextAsset.Decode(m_Bytes);
                return m_Text;
            }
        }

        // Images are not decoded here: a blank texture stands for what was downloaded.
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                    m_Texture = new Texture2D(2, 2);
                return m_Texture;
            }
        }
    }
}
