// Stand-in for Unity's web requests, written from this project's calls; HttpClient does the work.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal Task task;
        public bool isDone => task.IsCompleted;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequest
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }

        /// <summary>
        /// Requests here give up after 30 seconds with ConnectionError, unlike Unity, whose timeout
        /// defaults to 0, meaning no limit.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        public string url { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        public AsyncOperation SendWebRequest() => new AsyncOperation { task = Send() };

        async Task Send()
        {
            try
            {
                using HttpResponseMessage response = await client.GetAsync(url);
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)response.StatusCode;
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }
    }
}
