using System.Reflection;
using UnityEngine;

/// <summary>
/// Singleton for shops, which derive from CommonShop.
/// </summary>
public abstract class SingletonShop<T> : CommonShop where T : CommonShop
{
    private static T _instance;

    public static T GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<T>();
            if (_instance == null)
                _instance = new GameObject(typeof(T).Name).AddComponent<T>();
        }
        return _instance;
    }

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            Destroy(this);
            return;
        }
        _instance = this as T;
        if (!(this is IDestroyable))
            DontDestroyOnLoad(gameObject);

        MethodInfo init = GetType().GetMethod("InitOnAwake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (init != null)
            init.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
