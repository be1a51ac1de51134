/*
 * Stand-in for Unity Analytics: no service is reached. Each custom event is kept in SentEvents
 * and written to the log.
 */
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, InvalidData }

    public static class Analytics
    {
        public static readonly List<string> SentEvents = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var parts = new List<string>();
            if (eventData != null) foreach (var pair in eventData) parts.Add(pair.Key + "=" + pair.Value);
            string entry = customEventName + "(" + string.Join(", ", parts) + ")";
            SentEvents.Add(entry);
            Debug.Log("[Analytics] " + entry);
            return AnalyticsResult.Ok;
        }
    }
}
