// Stand-in for the ad service: no ad is shown. Show reports Finished at once, or the result that the
// environment variable ADS_RESULT names (Failed, Skipped or Finished); the banner only remembers whether it shows.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result;
            if (!Enum.TryParse(Environment.GetEnvironmentVariable("ADS_RESULT"), out result)) result = ShowResult.Finished;
            showOptions.resultCallback(result);
        }

        public static class Banner
        {
            public static bool showing;
            public static void Show(string placementId) => showing = true;
            public static void Hide() => showing = false;
        }
    }
}
