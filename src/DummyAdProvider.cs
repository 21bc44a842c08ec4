/*
 * Stands in for an ad provider: it logs each request, reports ads as never loading and reports a
 * rewarded ad as always available. Showing a rewarded ad grants the reward at once, on the calling
 * thread, when a callback is given.
 */
using System;

public class DummyAdProvider : Singleton<DummyAdProvider>, IAdProvider
{
    public void InitAD()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("AD Inited");
    }

    public void LoadAD()
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("Load AD");                
    }

    public void ShowAD(Action onclose)
    {
        Singleton<Dispather>.GetInstance().Logger.WriteLog("ShowAD");
    }

    public void ShowRewardedAD(Action onclose, Action rewardCallback)
    { 
        Singleton<Dispather>.GetInstance().Logger.WriteLog("ShowRewardedAD");
        if (rewardCallback != null)
            rewardCallback();
    }

    public bool isAdLoading
    {
        get { return false; }
    }

    public bool isRewardedAdLoading
    {
        get { return false; }
    }

    /// <summary>
    /// Always true, so callers that check it can always offer the rewarded ad.
    /// </summary>
    public bool isRewardedAdAvailable
    {
        get { return true; }
    }
}
