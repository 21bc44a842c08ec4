/*
 * Chooses a graphics quality tier and applies it to Unity's QualitySettings. Set reads the saved
 * QualityLevel. For Auto, DetectHardware scores system memory, video memory and screen size from 0
 * to 2 and takes the lowest score, and too few cores or a single-threaded GPU force Low.
 * SetQuality then calls the matching SetX method, which writes its tier back into the saved
 * settings. After detection the saved value is no longer Auto, so later Set calls reuse the chosen
 * tier.
 */
using UnityEngine;

public class GraphicsOptimizer : Singleton<GraphicsOptimizer>
{
    const string DEBUG_HEADER = "GraphisOptimizer ";
    /// <summary>
    /// These values double as the integers stored in settings and passed to Mathf.Min, so detection
    /// can only yield Low, Medium or High.
    /// </summary>
    public enum Performance
    {
        Auto = -1,
        Ultra = 4,
        VeryHigh = 3,
        High = 2,
        Medium = 1,
        Low = 0
    }

    [HideInInspector]
    public bool isLimitSkinnedMeshes = false;

    [HideInInspector]
    public bool isBloom;
    [HideInInspector]
    public bool isSSAO;


    public Performance PerformanceLevel = Performance.Auto;

    /// <summary>
    /// Recommended thresholds in MB, pixels and cores; DetectHardware compares against these values
    /// and their halves.
    /// </summary>
    public int SystemMemoryRecommended = 512;
    public int VideoMemoryRecommened = 128;
    public int ScreenSizeRecommended = 1024;
    public int ProcessorCoresRecommended = 2;

    [HideInInspector]
    public int VideoMemory;
    [HideInInspector]
    public int SystemMemory;
    [HideInInspector]
    public int MaxSreenSide;
    [HideInInspector]
    public int ProcessorCores;
    [HideInInspector]
    public bool hasMutithreadedGPU;
    [HideInInspector]
    public bool hasLowMemory;
    
    int VideoMemoryLevel;
    int SystemMemoryLevel;
    int ScreenSizeLevel;

    void Start()
    {
        Set();
    }

    public void Set()
    {
        PerformanceLevel =(Performance) PlayerBinaryDataManager.SettingsData.QualityLevel;
        if (PerformanceLevel == Performance.Auto)
        {
            DetectHardware();
        }
        SetQuality();
    }

    void DetectHardware()
    {
        VideoMemory = SystemInfo.graphicsMemorySize;
        SystemMemory = SystemInfo.systemMemorySize;
        MaxSreenSide = Mathf.Max(Screen.width, Screen.height);
        ProcessorCores = SystemInfo.processorCount;
        hasMutithreadedGPU = SystemInfo.graphicsMultiThreaded;
        // hasLowMemory means less than half the recommended memory, which is below 256 MB with the
        // default 512.
        hasLowMemory = SystemMemory < SystemMemoryRecommended / 2;
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Cores count ", ProcessorCores.ToString() });
        #region System memory check
        // Each tier allows a shortfall of 1/32 of the recommendation, using integer division. With
        // 512 MB, level 2 needs at least 496 MB and level 1 at least 240 MB, so 300 MB scores 1.
        if (SystemMemoryRecommended - SystemMemory <= SystemMemoryRecommended / 32) {
            SystemMemoryLevel = 2;
        }
        else if (SystemMemoryRecommended / 2 - SystemMemory <= SystemMemoryRecommended / 32)
        {
            SystemMemoryLevel = 1;
        }
        else
        {
            SystemMemoryLevel = 0;
        }
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "System memory ", SystemMemory.ToString(), "MB" });
        #endregion
        #region Video memory check
        // The same rule with the 128 MB default: level 2 from 124 MB, level 1 from 60 MB.
        if (VideoMemoryRecommened - VideoMemory <= VideoMemoryRecommened / 32)
        {
            VideoMemoryLevel = 2;
        }
        else if (VideoMemoryRecommened / 2 - VideoMemory <= VideoMemoryRecommened / 32)
        {
            VideoMemoryLevel = 1;
        }
        else
        {
            VideoMemoryLevel = 0;
        }
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Video memory ", VideoMemory.ToString(), "MB" });
        #endregion
        #region Screen size check
        if (hasMutithreadedGPU)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Multithreaded GPU" });
        }
        else
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Singlethreaded GPU" });
        }
        // The longest screen side is compared against 1024 and 512 by default, so a 1280x720
        // screen scores 2.
        if (MaxSreenSide >= ScreenSizeRecommended)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Screen size greater than 1024" });
            ScreenSizeLevel = 2;
        }
        else if (MaxSreenSide >= ScreenSizeRecommended / 2)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Screen size lower than 1024" });
            ScreenSizeLevel = 1;
        }
        else
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Screen size lower than 512" });
            ScreenSizeLevel = 0;
        }
        #endregion

        #region Setting performance level
        // Each tier tied for the highest score is logged, so more than one line can appear.
        if (SystemMemoryLevel >= VideoMemoryLevel && SystemMemoryLevel >= ScreenSizeLevel)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "System memory bound" });
        }
        if (VideoMemoryLevel >= SystemMemoryLevel && VideoMemoryLevel >= ScreenSizeLevel)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Video memory bound" });
        }
        if (ScreenSizeLevel >= SystemMemoryLevel && ScreenSizeLevel >= VideoMemoryLevel)
        {
            Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Screen size bound" });
        }
        // Example: memory 2, video 1 and screen 2 give Medium before the core and GPU checks.
        PerformanceLevel = (Performance)Mathf.Min(new[] { SystemMemoryLevel, VideoMemoryLevel, ScreenSizeLevel });
        // A core count of 0 skips this check.
        if (ProcessorCores > 0 && ProcessorCores < ProcessorCoresRecommended)
        {
            PerformanceLevel = Performance.Low;
        }
        if (!hasMutithreadedGPU)
        {
            PerformanceLevel = Performance.Low;
        }
        #endregion
    }

    void SetQuality()
    {
        // A saved value outside -1 to 4 matches no case, so no settings change. Auto never arrives
        // here from Set, because detection has already replaced it.
        switch (PerformanceLevel)
        {
            case Performance.Ultra:
                SetUltra();
                break;
            case Performance.VeryHigh:
                SetVeryHigh();
                break;
            case Performance.High:
                SetHigh();
                break;
            case Performance.Medium:
                SetMedium();
                break;
            case Performance.Low:
                SetLow();
                break;
        }
    }

    void SetUltra()
    {
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Ultra" });
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)Performance.Ultra;
        // masterTextureLimit 0 keeps full-resolution textures. Medium uses 1 and Low uses 2, and
        // each step drops the top mipmap level.
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        isLimitSkinnedMeshes = false;

    }

    void SetVeryHigh()
    {
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Very high" });
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)Performance.VeryHigh;
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        // Only Very high turns antialiasing off; the other tiers leave it as AA or other code set
        // it.
        QualitySettings.antiAliasing = 0;
        isLimitSkinnedMeshes = false;
    }

    void SetHigh()
    {
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "High" });
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)Performance.High;
        QualitySettings.masterTextureLimit = 0;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        isLimitSkinnedMeshes = false;
    }

    void SetMedium()
    {
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Medium" });
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)Performance.Medium;
        QualitySettings.masterTextureLimit = 1;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
        isLimitSkinnedMeshes = false;
    }

    void SetLow()
    {
        Dispather.GetInstance().Logger.WriteLog(new[] { DEBUG_HEADER, "Low" });
        PlayerBinaryDataManager.SettingsData.QualityLevel = (int)Performance.Low;
        QualitySettings.masterTextureLimit = 2;
        QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
        isLimitSkinnedMeshes = true;
    }

    public void AA(bool isOn)
    {
        // 4 selects four-sample MSAA, 0 disables it.
        QualitySettings.antiAliasing = isOn ? 4 : 0;
    }
}
