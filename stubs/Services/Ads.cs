// Stand-ins for the two ad services: Unity Ads (UnityEngine.Advertisements), whose rewarded ad
// ends with the result a test may choose, and AdMob (GoogleMobileAds.Api), whose interstitial
// closes on the frame after it shows.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static ShowResult result = ShowResult.Finished;
        public static bool isShowing => false;

        public static void Initialize(string gameId, bool testMode) => initialized = true;
        public static bool IsReady(string zone) => initialized;

        public static void Show(string zone, ShowOptions options)
        {
            Debug.Log("Unity Ads: rewarded ad shows, result " + result);
            options?.resultCallback?.Invoke(result);
        }
    }
}

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { unitId = adUnitId; }
        public void LoadAd(AdRequest request) => loaded = true;
        public bool IsLoaded() => loaded;
        public void Destroy() => loaded = false;

        public void Show()
        {
            UnityEngine.Debug.Log("AdMob: interstitial shows (" + unitId + ")");
            UnityEngine.Engine.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
        }
    }
}
