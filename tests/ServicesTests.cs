/*
 * Checks which service implementations Dispather holds once the menu has loaded, and how its
 * Signal dispatcher treats added, removed and self-removing listeners.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void S8_DispatherPicksItsServicesAndStartsAnalyticsAndTheShop()
    {
        Game.Menu();
        var d = Dispather.GetInstance();
        // Once the menu has loaded, each service slot holds these exact types; the MainMenu
        // analytics event has been recorded and the shop has loaded its weapons.
        Assert.IsType<UnityAdProvider>(d.Ad);
        Assert.IsType<UnityAnalytics>(d.Analytics);
        Assert.IsType<OfflineShop>(d.Shop);
        Assert.IsType<DebugLogger>(d.Logger);
        Assert.IsType<DummyLeaderboards>(d.Leaderboards);
        Assert.IsType<DummyPlayServices>(d.PlayerServices);
        Assert.IsType<RespawnManagerMain>(d.Respawner);
        Assert.Contains(UnityEngine.Analytics.Analytics.Events, e => e.name == "MainMenu");
        Assert.True(d.Shop.Loaded);
        Assert.True(((CommonShop)d.Shop).WeaponsLoadedNow);
    }

    [Fact]
    public void S8_SignalsAddRemoveAndDispatch()
    {
        Game.Menu();
        var signals = Dispather.GetInstance().Signal;
        int calls = 0;
        Action listener = () => calls++;
        signals.AddListener(Signal.GPG_ShowInfo, listener);
        // Adding the same listener twice still gives one call per dispatch. RemoveListener and
        // RemoveAllListeners both stop it.
        signals.AddListener(Signal.GPG_ShowInfo, listener);
        signals.Dispatch(Signal.GPG_ShowInfo);
        Assert.Equal(1, calls);
        signals.RemoveListener(Signal.GPG_ShowInfo, listener);
        signals.Dispatch(Signal.GPG_ShowInfo);
        Assert.Equal(1, calls);
        signals.AddListener(Signal.GPG_ShowInfo, listener);
        signals.RemoveAllListeners(Signal.GPG_ShowInfo);
        signals.Dispatch(Signal.GPG_ShowInfo);
        Assert.Equal(1, calls);

        // A listener that removes itself during Dispatch does not stop the listener added after
        // it, so calls goes from 1 to 2.
        Action once = null;
        once = () => signals.RemoveListener(Signal.GPG_ShowInfo, once);
        signals.AddListener(Signal.GPG_ShowInfo, once);
        signals.AddListener(Signal.GPG_ShowInfo, listener);
        signals.Dispatch(Signal.GPG_ShowInfo);
        Assert.Equal(2, calls);
    }
}
