/*
 * Sends one custom event to Unity Analytics, to Metaps, or to both, depending on type.
 */
using UnityEngine;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class TotalAnalytics
{
	public enum eType
	{
		All,	// 全て
		Unity,	// Unity Analytics
		Metaps,	// Metaps Analytics
	}

	public static void CustomEvent( string category, string name, object value, eType type = eType.All )
	{
		if( eType.All == type || eType.Unity == type )
		{
			Analytics.CustomEvent( category, new Dictionary<string, object>() { {name, value} } );
		}

		if( eType.All == type || eType.Metaps == type )
		{
			// value must be non-null. A string is sent as the label, and any other value goes to
			// ToInt32 along with name.
			if( typeof(string) == value.GetType() )
			{
				MetapsAnalyticsScript.TrackEvent( category, System.Convert.ToString(value) );
			}
			else
			{
				MetapsAnalyticsScript.TrackEvent( category, name, System.Convert.ToInt32(value) );
			}
		}
	}
}
