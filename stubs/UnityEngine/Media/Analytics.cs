// Stand-in for UnityEngine.Analytics (no service: each custom event is logged and kept in SentEvents).
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static readonly List<KeyValuePair<string, IDictionary<string, object>>> SentEvents = new List<KeyValuePair<string, IDictionary<string, object>>>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            var data = eventData == null ? null : new Dictionary<string, object>(eventData);
            SentEvents.Add(new KeyValuePair<string, IDictionary<string, object>>(customEventName, data));
            Debug.Log("Analytics: " + customEventName + (data == null ? "" : " " + string.Join(", ", data)));
            // Always Ok here, while Unity can report failures such as analytics being disabled.
            return AnalyticsResult.Ok;
        }

        internal static void ResetState() { SentEvents.Clear(); }
    }
}
