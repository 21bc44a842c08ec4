/*
 * Base for screens built in code: Create makes a GameObject, parents it when a parent is given,
 * adds the component and calls Construct at once.
 */
using UnityEngine;
using RalvoVel;
using UnityEngine.UI;

public abstract class RuntimeMonoUI : MonoBehaviour
{
    public abstract void Construct();
    public abstract void Destruct();

    public static GameObject Create<T>(string objectName, Transform parent = null) where T:RuntimeMonoUI
    {
        GameObject _gameobject = new GameObject(objectName);
        if(parent != null)
        {
            _gameobject.transform.SetParent(parent);
        }
        _gameobject.AddComponent<T>().Construct();
        return _gameobject;
    }

    public static void RemoveAllWindows()
    {
        // Calls Destruct on every active screen in the scene.
        var uis = FindObjectsOfType<RuntimeMonoUI>();
        foreach(var ui in uis)
        {
            ui.Destruct();
        }
    }
}
