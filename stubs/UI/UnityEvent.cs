// Stand-in for UnityEngine.Events.UnityEvent: a list of runtime listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] private List<UnityAction> calls;

        public void AddListener(UnityAction call)
        {
            if (calls == null) calls = new List<UnityAction>();
            calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            calls = null;
        }

        /// <summary>
        /// Calls only AddListener listeners, while Unity also calls the event's serialized,
        /// persistent ones.
        /// </summary>
        public void Invoke()
        {
            if (calls == null) return;
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
