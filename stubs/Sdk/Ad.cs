// Stand-in for the ad SDK: no ads are fetched or shown. LoadAd loads one at once ("onAdLoaded");
// ShowAd plays a loaded ad to its end ("onStarted", "onRewarded", "onClosed") and does nothing
// when none is loaded.
using System;

public static class Ad
{
    private static bool loaded;

    public static event Action<string> OnCallback;

    public static void LoadAd()
    {
        loaded = true;
        OnCallback?.Invoke("onAdLoaded");
    }

    public static void ShowAd()
    {
        if (!loaded)
        {
            return;
        }
        loaded = false;
        OnCallback?.Invoke("onStarted");
        OnCallback?.Invoke("onRewarded");
        OnCallback?.Invoke("onClosed");
    }
}
