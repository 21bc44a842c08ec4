// Stand-in for UnityEngine.Analytics.Analytics: CustomEvent records the event in Events and logs it; nothing is sent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Stand-in only: every event CustomEvent recorded, in order.
        /// </summary>
        public static readonly List<(string name, Dictionary<string, object> parameters)> Events = new List<(string name, Dictionary<string, object> parameters)>();

        public static void CustomEvent(string customEventName)
        {
            CustomEvent(customEventName, null);
        }

        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Dictionary<string, object> parameters = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            Events.Add((customEventName, parameters));
            Debug.Log("Analytics: " + customEventName + string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value)));
        }
    }
}
