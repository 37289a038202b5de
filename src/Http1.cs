using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Network requests: Request fetches a URL and hands the finished WWW (its text, or its error)
/// to the one listener set with onReturnHttp.
/// </summary>
public static class Http1
{
    static Action<WWW> _onReturnHttp;

    public static void onReturnHttp(Action<WWW> callback)
    {
        _onReturnHttp = callback;
    }

    /// <summary>
    /// Run as a coroutine: waits for the request to finish, then raises onReturnHttp.
    /// </summary>
    public static IEnumerator Request(string url)
    {
        WWW www = new WWW(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (_onReturnHttp != null)
        {
            _onReturnHttp(www);
        }
    }
}
