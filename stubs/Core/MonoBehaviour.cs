// Stand-in for Unity's MonoBehaviour: script life-cycle flags, coroutines and timed invokes.
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Unity's StopCoroutine, InvokeRepeating, CancelInvoke and IsInvoking have no counterpart
    /// here.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }

        public void Invoke(string methodName, float time) { Coroutines.AddInvoke(this, methodName, time); }
    }
}
