// Stand-in for the Unity engine: the settings of the input (see Input.cs) and the listeners scene files wire (Events.cs).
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

		/// <summary>A listener wired to the event as a scene or prefab file wires it: a copy of its object calls the copy of its target.</summary>
		public static void Wire(Events.UnityEvent e, Events.UnityAction call) { e.persistent.Add(call); }
	}
}
