/*
 * Downloads a configured list of asset bundles into Unity's cache and shows combined progress on a
 * slider and a label. LoadBundles sends a HEAD request for each bundle to get its size and
 * last-modified time, then downloads the bundles one by one. The size, loaded, version and url
 * arrays run parallel to bundles and are allocated in Start.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Net;
using System.IO;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class AssetBundlesManager : Singleton<AssetBundlesManager>
{
    public TextMeshProUGUI text;
    public Slider progressbar;

    public string adress = "https://203.0.113.50/Android/";
    public string[] bundles;

    private long[] size;
    private long[] loaded;
    private int[] version;

    private string[] url;

    void Start()
    {
        size = new long[bundles.Length];
        loaded = new long[bundles.Length];
        version = new int[bundles.Length];
        url = new string[bundles.Length];
        StartCoroutine(LoadBundles());
    }

    IEnumerator LoadBundles()
    {
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < bundles.Length; i++)
        {
            // All HEAD requests finish before the first progress draw, so the total is known from
            // the start.
            TryToGetURL(i);
        }

        DrawProgress();

        for (int i = 0; i < bundles.Length; i++)
        {

            yield return StartCoroutine(LoadBundle(i));
        }
    }

    void TryToGetURL(int i)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(adress + bundles[i]);

        request.Method = "HEAD";

        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse)request.GetResponse();
        }
        catch (WebException)
        {
            // A server that cannot be reached or answers with an error leaves this bundle without
            // a URL, and the others still load.
            return;
        }
        size[i] = response.ContentLength;
        // A bundle changed on the server gets a new version, so the cached copy is replaced.
        version[i] = (int)new DateTimeOffset(response.LastModified).ToUnixTimeSeconds();
        response.Close();

        // url is set only after a successful HEAD. A failed bundle keeps null, so LoadBundle skips
        // it, and its size stays 0, so it drops out of the total.
        url[i] = adress + bundles[i];
    }
    

    IEnumerator LoadBundle(int i)
    {
        if (url[i] == null)
            yield break;
        WWW bundle = WWW.LoadFromCacheOrDownload(url[i], version[i]);

        while (!bundle.isDone)
        {
            // WWW progress runs from 0 to 1, so scaling the HEAD size gives the bytes loaded so
            // far. Once the download is done, loaded is set to the full size.
            loaded[i] = (long)(size[i] * bundle.progress);
            DrawProgress();
            yield return null;
        }
        loaded[i] = size[i];
        bundle.Dispose();
        DrawProgress();
    }

    void DrawProgress()
    {
        if (progressbar == null || text == null) return;

        long TotalSize = 0;
        long TotalLoaded = 0;

        for (int i = 0; i < size.Length; i++)
        {
            TotalSize += size[i];
        }

        for (int i = 0; i < loaded.Length; i++)
        {
            TotalLoaded += loaded[i];
        }

        float MbTotalSize = TotalSize / 1024.0f / 1024.0f;
        float MbTotalLoaded = TotalLoaded / 1024.0f / 1024.0f;
        // Example: with bundles of 10 MB and 30 MB, the first done and the second half loaded, the
        // label shows 25.0/40.0 Mb and the slider value is 0.625.
        float Progress = MbTotalLoaded / MbTotalSize;

        progressbar.value = Progress;
        text.text = string.Format("Downloaded {0:F1}/{1:F1} Mb",MbTotalLoaded,MbTotalSize);
    }
}
