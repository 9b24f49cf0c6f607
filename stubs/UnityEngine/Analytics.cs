// Stand-in for Unity Analytics (a metrics service): events are accepted and nothing is sent.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
		}
	}
}
