// Stand-in for Unity's WWW: a real HTTP GET through .NET's HttpClient (which honours http_proxy),
// or a local file for file://, jar:file:// and plain paths. Not Unity's code.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> task;
        long received, length = -1;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("http://") || url.StartsWith("https://"))
                task = Task.Run(() => Get(url));
            else
                task = Task.Run(() => File.ReadAllBytes(url.Replace("jar:file://", "").Replace("file://", "")));
        }

        async Task<byte[]> Get(string address)
        {
            using (HttpResponseMessage response = await client.GetAsync(address, HttpCompletionOption.ResponseHeadersRead))
            {
                if (!response.IsSuccessStatusCode)
                    throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
                length = response.Content.Headers.ContentLength ?? -1;
                var body = new MemoryStream();
                using (Stream stream = await response.Content.ReadAsStreamAsync())
                {
                    var buffer = new byte[8192];
                    int n;
                    while ((n = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        body.Write(buffer, 0, n);
                        received += n;
                    }
                }
                return body.ToArray();
            }
        }

        public bool isDone { get { return task.IsCompleted; } }

        /// <summary>Null on success, else what went wrong (an HTTP error status included).</summary>
        public string error
        {
            get
            {
                if (!task.IsCompleted || task.Status == TaskStatus.RanToCompletion) return null;
                Exception e = task.Exception.GetBaseException();
                return e.Message;
            }
        }

        public byte[] bytes { get { return task.Status == TaskStatus.RanToCompletion ? task.Result : new byte[0]; } }

        /// <summary>The body as UTF-8, a leading byte order mark kept.</summary>
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        public float progress
        {
            get
            {
                if (task.IsCompleted) return 1f;
                return length > 0 ? (float)received / length : 0f;
            }
        }

        /// <summary>Nothing is drawn: the texture takes the image's name and, for a PNG, its size.</summary>
        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] data = bytes;
            texture.name = url;
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                texture.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                texture.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
        }

        public void Dispose() { }
    }
}
