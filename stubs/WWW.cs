// Stand-in for Unity's WWW: fetches http(s) and file URLs for real, in the background.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        /// <summary>
        /// Requests give up after 20 seconds with an error; Unity's WWW has no timeout.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        private readonly Task task;

        public string error { get; private set; }
        public byte[] bytes { get; private set; } = new byte[0];
        public bool isDone => this.task.IsCompleted;
        public string text => Encoding.UTF8.GetString(this.bytes);

        public Texture2D texture
        {
            get
            {
                Texture2D texture = new Texture2D(2, 2);
                texture.LoadImage(this.bytes);
                return texture;
            }
        }

        public WWW(string url)
        {
            this.task = Task.Run(() => this.Fetch(url));
        }

        private async Task Fetch(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    this.bytes = await File.ReadAllBytesAsync(uri.LocalPath);
                    return;
                }
                using HttpResponseMessage response = await client.GetAsync(uri);
                this.bytes = await response.Content.ReadAsByteArrayAsync();
                if ((int)response.StatusCode >= 400)
                {
                    this.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                this.error = e.Message;
            }
        }
    }
}
