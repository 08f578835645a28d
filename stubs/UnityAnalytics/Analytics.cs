// Stand-in for Unity Analytics (UnityEngine.Analytics): there is no analytics service here, so custom events are logged and kept.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok, NotInitialized, AnalyticsDisabled, TooManyItems, SizeLimitReached, TooManyRequests, InvalidData, UnsupportedPlatform }

    public static class Analytics
    {
        /// <summary>Names of the custom events sent, in order.</summary>
        public static readonly List<string> SentEvents = new List<string>();

        static Analytics()
        {
            Engine.Resetting += () => SentEvents.Clear();
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            SentEvents.Add(customEventName);
            Debug.Log("Analytics: " + customEventName + " (" + (eventData == null ? 0 : eventData.Count) + " values)");
            return AnalyticsResult.Ok;
        }
    }
}
