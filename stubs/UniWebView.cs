// Stand-in for the UniWebView plug-in, a native web view that is not rebuilt: Load checks the
// address and reports the result at once; Show and Hide write what a view would do.
using System;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public event LoadCompleteDelegate OnLoadComplete;

    public void Load(string url)
    {
        Console.WriteLine("[web] load " + url);
        bool success = Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        OnLoadComplete?.Invoke(this, success, success ? null : "not an http or https address: " + url);
    }

    public void Show() => Console.WriteLine("[web] show");
    public void Hide() => Console.WriteLine("[web] hide");
    public void CleanCache() => Console.WriteLine("[web] clean cache");
}
