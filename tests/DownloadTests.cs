/*
 * Tests the menu's bundle download against a local HTTP server. BundleServer answers each
 * requested file name from a supplied function on a background thread. MenuWithBundles points the
 * game at the server through two environment variables while the menu loads, and RunUntil steps
 * engine frames until the progress bar reaches 1. The tests then check the progress text, and that
 * a missing bundle is skipped while the others still download.
 */
using System;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    /// <summary>
    /// A loopback HTTP server for the bundles: each path is answered with its bytes, or 404.
    /// </summary>
    sealed class BundleServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Address;

        public BundleServer(Func<string, byte[]> files)
        {
            // Next(20000) gives 0 to 19999, so the port lies in 20000 to 39999. The prefix ends in
            // a slash, as HttpListener requires, and only paths below it are served.
            int port = 20000 + new System.Random().Next(20000);
            Address = "http://127.0.0.1:" + port + "/Android/";
            listener.Prefixes.Add(Address);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext blocks until a request arrives. Once Dispose closes the listener
                    // it throws, and the thread ends.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    // Only the last URL segment, the file name, goes to the callback. A null
                    // result becomes a 404 with length 0, and HEAD requests get the length but no
                    // body.
                    byte[] body = files(context.Request.Url.Segments[^1]);
                    context.Response.StatusCode = body == null ? 404 : 200;
                    context.Response.ContentLength64 = body == null ? 0 : body.Length;
                    if (body != null && context.Request.HttpMethod != "HEAD")
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// The menu as it loads with the settings naming the server and two bundles.
    /// </summary>
    static AssetBundlesManager MenuWithBundles(string address)
    {
        // The finally block clears both variables once the menu has loaded, even if loading
        // throws, so later menu loads see no bundles.
        Environment.SetEnvironmentVariable("GAME_BUNDLES_URL", address);
        Environment.SetEnvironmentVariable("GAME_BUNDLES", "weapons.bundle,levels.bundle");
        try
        {
            Game.Menu();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_BUNDLES_URL", null);
            Environment.SetEnvironmentVariable("GAME_BUNDLES", null);
        }
        return UnityEngine.Object.FindObjectOfType<AssetBundlesManager>();
    }

    static void RunUntil(Func<bool> done)
    {
        // At most 600 frames with 5 ms sleeps between them, about three seconds plus frame time.
        // The loop ends without failing, and the asserts after it report a timeout.
        for (int i = 0; i < 600 && !done(); i++)
        {
            EngineLoop.Frame();
            Thread.Sleep(5);
        }
    }

    [Fact]
    public void D1_BundlesDownloadWithProgress()
    {
        // 300 KiB plus 224 KiB is 536,576 bytes, which the progress text is expected to round to
        // 0.5/0.5 Mb.
        using (var server = new BundleServer(name => new byte[name == "weapons.bundle" ? 300 * 1024 : 224 * 1024]))
        {
            var manager = MenuWithBundles(server.Address);
            RunUntil(() => manager.progressbar.value >= 1f);
            Assert.Contains("Text \"Downloaded 0.5/0.5 Mb\"", Game.Do("show"));
            Assert.Equal(1f, manager.progressbar.value);
            // Once the manager is destroyed, loading the menu again must not bring a new one back.
            UnityEngine.Object.Destroy(manager.gameObject);
            Game.Menu();
            Assert.Null(UnityEngine.Object.FindObjectOfType<AssetBundlesManager>());
        }
    }

    [Fact]
    public void AMissingBundleIsSkippedAndTheOthersDownload()
    {
        // Only weapons.bundle is served and levels.bundle gets a 404, so the totals cover just
        // 307,200 bytes, shown as 0.3/0.3 Mb.
        using (var server = new BundleServer(name => name == "weapons.bundle" ? new byte[300 * 1024] : null))
        {
            var manager = MenuWithBundles(server.Address);
            RunUntil(() => manager.progressbar.value >= 1f);
            Assert.Equal(1f, manager.progressbar.value);
            Assert.Equal("Downloaded 0.3/0.3 Mb", manager.text.text);
            UnityEngine.Object.Destroy(manager.gameObject);
            // Destroy takes effect at the end of a frame, so one frame is run before the server is
            // disposed.
            EngineLoop.Frame();
        }
    }
}
