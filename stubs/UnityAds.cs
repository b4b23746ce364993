// Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad is fetched or shown: an ad
// is ready while the service is initialized and the network is reachable, and an ad that is shown
// stays showing until the host ends it with one of the three results.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static ShowOptions s_Showing;

        public static bool isSupported { get { return true; } }

        public static bool isInitialized { get; private set; }

        public static bool allowPrecache { get; set; }

        public static bool isShowing { get { return s_Showing != null; } }

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return isInitialized && Application.internetReachability != NetworkReachability.NotReachable;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            s_Showing = options;
        }

        // The host's side: the ad being shown ends with this result.
        public static void End(ShowResult result)
        {
            ShowOptions options = s_Showing;
            s_Showing = null;
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(result);
            }
        }
    }
}
