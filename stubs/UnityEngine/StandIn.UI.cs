// Stand-in for the Unity engine: the settings of the input (see Input.cs).
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>The touches Input reports (none by default).</summary>
		public static Touch[] Touches = new Touch[0];
		/// <summary>The keys Input.GetKeyDown and GetKey report as pressed (held) this frame.</summary>
		public static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		/// <summary>The keys Input.GetKeyUp reports as released this frame.</summary>
		public static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();
	}
}
