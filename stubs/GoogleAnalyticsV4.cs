// Stand-in for the analytics plug-in (GoogleAnalyticsV4): it sends nothing, and prints each screen and
// event it is given.
using GoogleAnalyticsV4_Internal;
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogScreen(string title) => print("Analytics screen: " + title);
    public void LogEvent(EventHitBuilder builder) => print("Analytics event: " + builder.category + " / " + builder.action);
}

namespace GoogleAnalyticsV4_Internal
{
    public class EventHitBuilder
    {
        internal string category, action;
        public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
        public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    }
}
