// Stand-in for UnityEngine.Events.UnityEvent<T0>: a list of runtime listeners called in order with one argument.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> calls;

        public void AddListener(UnityAction<T0> call)
        {
            if (calls == null) calls = new List<UnityAction<T0>>();
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls = null;
        }

        public void Invoke(T0 arg0)
        {
            if (calls == null) return;
            foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
        }
    }
}
