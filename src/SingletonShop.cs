using UnityEngine;

/// <summary>
/// Singleton for shops, which derive from CommonShop.
/// </summary>
public abstract class SingletonShop<T> : CommonShop where T : CommonShop
{
    private static T _instance;

    public static T GetInstance()
    {
        return Singleton<T>.Find(ref _instance);
    }

    private void Awake()
    {
        Singleton<T>.Register(ref _instance, this);
    }
}
