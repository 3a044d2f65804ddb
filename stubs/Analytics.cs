// Stand-in for the analytics SDK behind FlurryAnalyticsController: it records and prints each event.
using System;
using System.Collections.Generic;

namespace AnalyticsSdk
{
	public static class Agent
	{
		public static readonly List<(string name, Dictionary<string, string> parameters)> Events = new List<(string, Dictionary<string, string>)>();

		public static void LogEvent(string _name, Dictionary<string, string> _parameters, bool _timed)
		{
			Events.Add((_name, _parameters));
			Console.WriteLine("[analytics] " + _name + (_timed ? " (timed)" : "") + " " + string.Join(", ", _parameters));
		}
	}
}
