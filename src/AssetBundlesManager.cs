using UnityEngine;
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

    public string adress = "http://203.0.113.50/Android/";
    public string[] bundles;

    private long[] size;
    private long[] loaded;

    private string[] url;

    void Start()
    {
        size = new long[bundles.Length];
        loaded = new long[bundles.Length];
        url = new string[bundles.Length];
        StartCoroutine(LoadBundles());
    }

    IEnumerator LoadBundles()
    {
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < bundles.Length; i++)
        {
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

        HttpWebResponse response = (HttpWebResponse)request.GetResponse();
        size[i] = response.ContentLength;

        url[i] = adress + bundles[i];
    }
    

    IEnumerator LoadBundle(int i)
    {
        WWW bundle = WWW.LoadFromCacheOrDownload(url[i], 0);

        while (!bundle.isDone)
        {
            loaded[i] = (long)(size[i] * bundle.progress);
            DrawProgress();
            yield return null;
        }
        loaded[i] = size[i];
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
        float Progress = MbTotalLoaded / MbTotalSize;

        progressbar.value = Progress;
        text.text = string.Format("Downloaded {0:F1}/{1:F1} Mb",MbTotalLoaded,MbTotalSize);
    }
}
