// Stand-in for the Unity engine: the settings of the input and the screen (see Input.cs, Device.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>The touches Input reports (none by default).</summary>
		public static Touch[] Touches = new Touch[0];
		/// <summary>The keys Input.GetKeyUp reports as released (e.g. KeyCode.Escape, Android's back key).</summary>
		public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
		/// <summary>The keys Input.GetKeyDown reports as pressed.</summary>
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		public static int ScreenWidth = 1080, ScreenHeight = 1920;
	}
}
