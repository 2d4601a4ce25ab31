// Stand-in for the Unity Analytics service (analytics SDK): prints what it is given; nothing is sent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId) { Console.WriteLine("Analytics start: " + appId); }

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			List<string> data = new List<string>();
			foreach (KeyValuePair<string, object> pair in eventData) data.Add(pair.Key + "=" + pair.Value);
			Console.WriteLine("Analytics event: " + customEventName + " " + string.Join(", ", data));
		}
	}
}
