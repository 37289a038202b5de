using System;
using UnityEngine;

/// <summary>
/// Network requests: the one listener set with onReturnHttp gets each finished WWW. Nothing in the
/// game sends a request, so it is only kept.
/// </summary>
public static class Http1
{
    static Action<WWW> _onReturnHttp;

    public static void onReturnHttp(Action<WWW> callback)
    {
        _onReturnHttp = callback;
    }
}
