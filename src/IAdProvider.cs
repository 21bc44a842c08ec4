/*
 * Rewarded-ad contract: an availability flag and a show call taking close and reward callbacks.
 */
using System;

public interface IAdProvider
{
    bool isRewardedAdAvailable { get; }
    void ShowRewardedAD(Action onclose, Action rewardCallback);
}
