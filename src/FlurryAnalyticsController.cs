/*
 * A singleton that passes each analytics event, with its string parameters, to the SDK agent.
 */
using System.Collections.Generic;

/// <summary>Hands each event on to the analytics SDK.</summary>
public class FlurryAnalyticsController
{
    private static FlurryAnalyticsController instance;
    public static FlurryAnalyticsController Instance { get { if (instance == null) instance = new FlurryAnalyticsController(); return instance; } }

    public void LogEvent(string _eventName, Dictionary<string, string> _parameters)
    {
        // The form with two arguments logs the event as not timed.
        LogEvent(_eventName, _parameters, false);
    }

    public void LogEvent(string _eventName, Dictionary<string, string> _parameters, bool _isTimed)
    {
        AnalyticsSdk.Agent.LogEvent(_eventName, _parameters, _isTimed);
    }
}
