/*
 * Shows Unity Ads placements and limits finished rewarded views with a counter and a timestamp
 * kept in PlayerPrefs. ShowRewardedAD stores the caller's callbacks in fields. Unity Ads then
 * calls HandleShowResult when the view ends, which runs the close callback, hides the loader and,
 * on a finished view, counts it, stamps the time and grants the reward. isRewardedAdAvailable
 * reads that counter and timestamp and resets the counter once a full day has passed.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdProvider : Singleton<UnityAdProvider>, IAdProvider
{
    /// <summary>
    /// Number of finished rewarded views allowed before the one-day wait applies.
    /// </summary>
    private const int dayLimit = 20;

    private enum Prefs { UnityAdsRewardedCounter, UnityAdsTimestamp };

    private Action rewardCallback;
    private Action closeCallback;

    public bool isAdLoading
    {
        get { return !Advertisement.IsReady(); }
    }

    public bool isRewardedAdLoading
    {
        get { return !Advertisement.IsReady("rewardedVideo"); }
    }

    public bool isRewardedAdAvailable
    {
        get
        {
            if (!Advertisement.IsReady("rewardedVideo"))
                return false;

            // Example: the 20th finished view at 10:00 stamps the time. At 09:59 the next day Days
            // is 0, so this returns false; from 10:00 it is 1 and the counter resets. The getter
            // therefore writes PlayerPrefs.
            if (PlayerPrefs.GetInt(Prefs.UnityAdsRewardedCounter.ToString(), 0) >= dayLimit)
            {
                // With no stored timestamp, the "0" default gives tick 0, far in the past, so the
                // counter resets.
                DateTime prevTime = new DateTime(Convert.ToInt64(PlayerPrefs.GetString(Prefs.UnityAdsTimestamp.ToString(), "0")));
                if (DateTime.Now.Subtract(prevTime).Days > 0)
                {
                    PlayerPrefs.SetInt(Prefs.UnityAdsRewardedCounter.ToString(), 0);
                    PlayerPrefs.Save();

                    return true;
                }
                return false;
            }
            return true;            
        }
    }

    public void InitAD()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Not implemented in UnityAdProvider");
    }

    public void LoadAD()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Not implemented in UnityAdProvider");
    }

    public void ShowAD(Action onclose)
    {
        // When the video placement is not ready, nothing happens and onclose never runs.
        if (Advertisement.IsReady("video"))
        {
            Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.ShowAd);
            Advertisement.Show("video", new ShowOptions { resultCallback = result => { if (onclose != null) onclose(); } });
            // The loader is hidden right after Show; onclose runs when the ad reports its result.
            Singleton<PlayServices>.GetInstance().HideLoader();
        }
    }

    public void ShowRewardedAD(Action onclose, Action callback)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };

            // The callbacks live in fields because HandleShowResult is shared; a second call
            // before the first ad ends replaces them.
            rewardCallback = callback;
            closeCallback = onclose;

            // The count sent is the number of finished views before this one; the daily cap is not
            // checked in this method.
            Singleton<Dispather>.GetInstance().Analytics.Send(AnalyticsEvents.ShowRewardedAd, new AnalyticsData("count", PlayerPrefs.GetInt(Prefs.UnityAdsRewardedCounter.ToString(), 0)));
            
            Advertisement.Show("rewardedVideo", options);
        }        
    }

    private void HandleShowResult(ShowResult result)
    {
        if (closeCallback != null)
            closeCallback();

        Singleton<PlayServices>.GetInstance().HideLoader();

        switch (result)
        {
            case ShowResult.Finished:
                Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad was successfully shown.");

                // Only a finished view counts toward the limit and refreshes the timestamp, so the
                // one-day wait runs from the latest finished view.
                PlayerPrefs.SetInt(Prefs.UnityAdsRewardedCounter.ToString(), PlayerPrefs.GetInt(Prefs.UnityAdsRewardedCounter.ToString(), 0) + 1);
                PlayerPrefs.SetString(Prefs.UnityAdsTimestamp.ToString(), DateTime.Now.Ticks.ToString());
                PlayerPrefs.Save();
                if (rewardCallback != null)
                    rewardCallback();
                break;
            case ShowResult.Skipped:
                Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Singleton<Dispather>.GetInstance().Logger.WriteLog("The ad failed to be shown.");
                break;
        }
    }    
}
