/*
 * Acts as a central service locator. Each property maps the selected enum value for one kind of
 * service to that service's singleton, and it does this again on every access, so changing a
 * Current field redirects later calls at once. InitOnAwake fixes the selections, logs which
 * implementation each service resolved to, then initialises analytics, reports the main-menu event
 * and initialises the shop. The other classes here reach loggers, analytics and achievements
 * through Singleton<Dispather>.GetInstance(). A getter returns null when its enum holds a value
 * its switch does not list.
 */
using UnityEngine;

public class Dispather : Singleton<Dispather>
{
    public enum Loggers
    {
        Debug,
        File,
        Network        
    };

    public enum AdProviders
    {        
        Unity,
        Dummy
    };

    public enum AnalyticsEngines
    {        
        Unity,
        Dummy
    };

    public enum LeaderboardsProviders
    {
        Dummy
    };

    public enum PlayerServicesProviders
    {
        Dummy
    };

    public enum AchievementsProviders
    {
        Dummy
    };

    public enum ShopEngines
    {
        Offline,
        Dummy
    };

    public enum Respawners
    {
        ZD2,
        ZD1
    };

    public Respawners CurrentRespawner;
    
    public AdProviders CurrentAd;
    public AnalyticsEngines CurrentAnalytics;
    public LeaderboardsProviders CurrentLeaderboards;
    public PlayerServicesProviders CurrentPlayerServices;
    public AchievementsProviders CurrentAchievements;
    public ShopEngines CurrentShop;

    /// <summary>
    /// The Network default stands only until InitOnAwake replaces it with Debug.
    /// </summary>
    public Loggers CurrentLogger = Loggers.Network;

    protected void InitOnAwake()
    {
        // Selections are set first because every getter below reads them; logging or initialising
        // before this point would resolve the field defaults instead.
        CurrentLogger = Loggers.Debug;        
        CurrentAd = AdProviders.Unity;
        CurrentAnalytics = AnalyticsEngines.Unity;
        CurrentLeaderboards = LeaderboardsProviders.Dummy;
        CurrentPlayerServices = PlayerServicesProviders.Dummy;
        CurrentAchievements = AchievementsProviders.Dummy;
        CurrentShop = ShopEngines.Offline;
        CurrentRespawner = Respawners.ZD2;

        // Each line logs the resolved type and passes the scene object of that type, if any, as
        // the log context; a null service would make GetType throw here, before any Init runs.
        Debug.Log("Respawner - " + Respawner.GetType() + "\n\n", FindObjectOfType(Respawner.GetType()));
        Debug.Log("Logger - " + Logger.GetType() + "\n\n", FindObjectOfType(Logger.GetType()));
        Debug.Log("Ad -" + Ad.GetType() + "\n\n",FindObjectOfType(Ad.GetType()));        
        Debug.Log("Analytics - " + Analytics.GetType() + "\n\n", FindObjectOfType(Analytics.GetType()));
        Debug.Log("Leaderboards - " + Leaderboards.GetType() + "\n\n", FindObjectOfType(Leaderboards.GetType()));
        Debug.Log("PlayServices - " + PlayerServices.GetType() + "\n\n", FindObjectOfType(PlayerServices.GetType()));
        Debug.Log("Achievements - " + Achievements.GetType() + "\n\n", FindObjectOfType(Achievements.GetType()));
        Debug.Log("Shop - " + Shop.GetType() + "n\n", FindObjectOfType(Shop.GetType()));
        Debug.Log("Signals - " + Signal.GetType() + "\n\n", FindObjectOfType(Signal.GetType()));

        // Analytics is initialised before its first Send, and the shop is initialised last.
        Analytics.Init();
        Analytics.Send(AnalyticsEvents.MainMenu);
        Shop.Init();
    }

    /// <summary>
    /// Both respawner values resolve to the same RespawnManagerMain instance.
    /// </summary>
    public IRespawner Respawner
    {
        get
        {
            switch (CurrentRespawner)
            {
                case Respawners.ZD1: return Singleton<RespawnManagerMain>.GetInstance();
                case Respawners.ZD2: return Singleton<RespawnManagerMain>.GetInstance();
            }
            return null;
        }
    }

    public ILogger Logger
    {
        get
        {
            switch (CurrentLogger)
            {
                case Loggers.Debug: return Singleton<DebugLogger>.GetInstance();
                case Loggers.File: return Singleton<FileLogger>.GetInstance();
                case Loggers.Network: return Singleton<NetworkLogger>.GetInstance();
            }
            return null;
        }
    }

    public IAdProvider Ad
    {
        get
        {
            switch (CurrentAd)
            {                
                case AdProviders.Dummy: return Singleton<DummyAdProvider>.GetInstance();
                case AdProviders.Unity: return Singleton<UnityAdProvider>.GetInstance();
            }
            return null;
        }
    }

    public IAnalytics Analytics
    {
        get
        {
            switch (CurrentAnalytics)
            {
                case AnalyticsEngines.Dummy: return Singleton<DummyAnalytics>.GetInstance();
                case AnalyticsEngines.Unity: return Singleton<UnityAnalytics>.GetInstance();
            }
            return null;
        }
    }

    public ILeaderboadrs Leaderboards
    {
        get
        {
            switch (CurrentLeaderboards)
            {                
                case LeaderboardsProviders.Dummy: return Singleton<DummyLeaderboards>.GetInstance();
            }
            return null;
        }
    }

    public IPlayerServices PlayerServices
    {
        get
        {
            switch (CurrentPlayerServices)
            {                
                case PlayerServicesProviders.Dummy: return Singleton<DummyPlayServices>.GetInstance();
            }
            return null;
        }
    }

    public IAchievements Achievements
    {
        get
        {
            switch (CurrentAchievements)
            {
                
                case AchievementsProviders.Dummy: return Singleton<DummyAchievements>.GetInstance();
            }
            return null;
        }
    }

    /// <summary>
    /// Unlike the other services, shops come from SingletonShop rather than Singleton.
    /// </summary>
    public IShop Shop
    {
        get
        {
            switch (CurrentShop)
            {                
                case ShopEngines.Dummy: return SingletonShop<DummyShop>.GetInstance();
                case ShopEngines.Offline: return SingletonShop<OfflineShop>.GetInstance();
            }
            return null;
        }
    }

    /// <summary>
    /// Signal has no selection field and always returns the Signals singleton.
    /// </summary>
    public ISignals Signal
    {
        get { return Singleton<Signals>.GetInstance(); }
    }
}
