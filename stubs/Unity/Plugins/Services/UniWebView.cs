// Stand-in for the UniWebView plugin: a web view component that loads nothing and shows nothing,
// and the message type it would pass from a page.
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    private static string defaultUserAgent = string.Empty;

    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

#pragma warning disable CS0067 // no page is loaded, so no message is raised
    public event ReceivedMessageDelegate OnReceivedMessage;
#pragma warning restore CS0067

    public string url;

    public string userAgent { get { return defaultUserAgent; } }

    public static void SetUserAgent(string value)
    {
        defaultUserAgent = value;
    }

    public void Load()
    {
    }

    public void Show()
    {
    }

    public void Hide()
    {
    }
}

// A message from a page ("uniwebview://path?..."); this web view loads no page, so none arrives.
public struct UniWebViewMessage
{
    public string path { get; private set; }
}
