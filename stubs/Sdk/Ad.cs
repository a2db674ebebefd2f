// Stand-in for the ad SDK: no ads are fetched or shown. ShowAd plays an ad at once through
// OnCallback: with nothing loaded it loads one ("onAdLoaded"); with one loaded it plays it to
// its end ("onStarted", "onRewarded", "onClosed").
using System;

public static class Ad
{
    private static bool loaded;

    public static event Action<string> OnCallback;

    public static void ShowAd()
    {
        if (!loaded)
        {
            loaded = true;
            OnCallback?.Invoke("onAdLoaded");
            return;
        }
        loaded = false;
        OnCallback?.Invoke("onStarted");
        OnCallback?.Invoke("onRewarded");
        OnCallback?.Invoke("onClosed");
    }
}
