// Stand-in for UnityEngine.WWW: downloads for real (http/https with HttpClient, file:// from disk) in the background; a coroutine that yields it waits until it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Task task;
        private long received;
        private long length = -1;

        public WWW(string url)
        {
            task = Task.Run(() => Download(url));
        }

        /// <summary>
        /// The version is ignored and nothing is cached, while Unity keeps the download in its
        /// cache under that version.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public bool isDone
        {
            get { return task.IsCompleted; }
        }

        public float progress
        {
            get
            {
                if (task.IsCompleted) return 1f;
                long total = Interlocked.Read(ref length);
                return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
            }
        }

        /// <summary>
        /// The download keeps no bytes, so nothing is left to free.
        /// </summary>
        public void Dispose()
        {
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        private async Task Download(string url)
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    await File.ReadAllBytesAsync(uri.LocalPath);
                    return;
                }
                using (HttpResponseMessage response = await Client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead))
                {
                    // A failed status, like any exception below, ends the download as a success
                    // would, with no error kept; Unity's WWW reports it in error.
                    if (!response.IsSuccessStatusCode)
                    {
                        return;
                    }
                    Interlocked.Exchange(ref length, response.Content.Headers.ContentLength ?? -1);
                    using (Stream stream = await response.Content.ReadAsStreamAsync())
                    {
                        byte[] buffer = new byte[81920];
                        int read;
                        while ((read = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                        {
                            Interlocked.Add(ref received, read);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
