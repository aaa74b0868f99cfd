// Stands in for UnityEngine.Networking (UnityWebRequest, DownloadHandler): real requests through HttpClient, a host named in WEB_HOSTS sent to the address given there.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        private static readonly HttpClient client = new HttpClient();

        private string url, method;
        private HttpContent content;

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        /// <summary>Sends the fields url-encoded, as Unity does for a string dictionary.</summary>
        public static UnityWebRequest Post(string uri, Dictionary<string, string> formFields)
        {
            return new UnityWebRequest { url = uri, method = "POST", content = new FormUrlEncodedContent(formFields) };
        }

        /// <summary>The operation is done once the answer or the error is in; awaits resume on the main thread's context.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            Send(operation);
            return operation;
        }

        private async void Send(UnityWebRequestAsyncOperation operation)
        {
            try
            {
                using HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), Routed(url)) { Content = content };
                using HttpResponseMessage response = await client.SendAsync(message);
                if (downloadHandler != null) downloadHandler.text = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    isHttpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            operation.Complete();
        }

        // WEB_HOSTS=host=http://address[,host=http://address]: a request for such a host goes to that address instead (a stand-in server on this machine).
        private static string Routed(string url)
        {
            Uri uri = new Uri(url);
            foreach (string pair in (Environment.GetEnvironmentVariable("WEB_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] hostAndAddress = pair.Split('=', 2);
                if (hostAndAddress[0] == uri.Host) return hostAndAddress[1].TrimEnd('/') + uri.PathAndQuery;
            }
            return url;
        }

        public void Dispose()
        {
            content?.Dispose();
        }
    }
}
