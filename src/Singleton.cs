using System.Reflection;
using UnityEngine;

/// <summary>
/// One live instance of T: found in the scene or made on first use. It survives scene loads unless
/// T is IDestroyable.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _instance;

    public static T GetInstance()
    {
        return Find(ref _instance);
    }

    private void Awake()
    {
        Register(ref _instance, this);
    }

    internal static TInstance Find<TInstance>(ref TInstance instance) where TInstance : MonoBehaviour
    {
        if (instance == null)
        {
            instance = FindObjectOfType<TInstance>();
            if (instance == null)
                instance = new GameObject(typeof(TInstance).Name).AddComponent<TInstance>();
        }
        return instance;
    }

    /// <summary>
    /// Makes self the live instance, or destroys it when another one lives and lets the live one
    /// take the new scene's wiring; then calls the live instance's InitOnAwake, if it has one.
    /// </summary>
    internal static void Register<TInstance>(ref TInstance instance, MonoBehaviour self) where TInstance : MonoBehaviour
    {
        if (instance != null && instance != self)
        {
            Destroy(self);
            self = instance;
        }
        else
        {
            instance = self as TInstance;
            if (!(self is IDestroyable))
                DontDestroyOnLoad(self.gameObject);
        }

        MethodInfo init = self.GetType().GetMethod("InitOnAwake", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (init != null)
            init.Invoke(self, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
