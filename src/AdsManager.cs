using UnityEngine.Advertisements;

/// <summary>
/// Shows rewarded videos and the banner, and reports "success" or "fail" to the last callback given.
/// </summary>
public class AdsManager
{
    private System.Action<string> callback;

    public void updateCallback(System.Action<string> callback)
    {
        this.callback = callback;
    }

    public void onClickShowAds()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = handleShowResult;
        Advertisement.Show("rewardedVideo", options);
    }

    public void onClickShowAdsOnce()
    {
        onClickShowAds();
    }

    public void onClickShowHideBanner(bool show)
    {
        if (show)
            Advertisement.Banner.Show("banner");
        else
            Advertisement.Banner.Hide();
    }

    private void handleShowResult(ShowResult result)
    {
        if (callback != null)
            callback(result == ShowResult.Finished ? "success" : "fail");
    }
}
