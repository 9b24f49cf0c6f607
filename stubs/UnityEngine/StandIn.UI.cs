// Stand-in for the Unity engine: the input the host and tests give (see Input.cs), the listeners scene files wire
// (Events.cs), which the host's taps look up, and the texts the immediate-mode GUI drew (Device.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static partial class StandIn
	{
		/// <summary>The touches Input reports this frame.</summary>
		internal static Touch[] Touches = new Touch[0];
		/// <summary>The keys Input.GetKeyDown and GetKey report as pressed (held) this frame.</summary>
		internal static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
		/// <summary>The keys Input.GetKeyUp reports as released this frame.</summary>
		internal static readonly HashSet<KeyCode> KeysUp = new HashSet<KeyCode>();

		/// <summary>The texts of the labels and boxes that OnGUI drew in the last frame, in order.</summary>
		public static readonly List<string> GuiLabels = new List<string>();

		/// <summary>A finger on the screen: down at the first point, moved through the others and lifted, a frame each.</summary>
		public static void Touch(params Vector2[] path)
		{
			for (int i = 0; i < path.Length; i++) {
				Touches = new[] { new Touch { position = path[i], phase = i == 0 ? TouchPhase.Began : TouchPhase.Moved } };
				Step();
			}
			Touches = new[] { new Touch { position = path[path.Length - 1], phase = TouchPhase.Ended } };
			Step();
			Touches = new Touch[0];
		}

		/// <summary>A key pressed down for a frame and released the next.</summary>
		public static void PressKey(KeyCode key)
		{
			KeysDown.Add(key);
			Step();
			KeysDown.Remove(key);
			KeysUp.Add(key);
			Step();
			KeysUp.Remove(key);
		}

		/// <summary>A listener wired to the event as a scene or prefab file wires it: a copy of its object calls the copy of its target.</summary>
		public static void Wire(Events.UnityEvent e, Events.UnityAction call) { e.persistent.Add(call); }

		/// <summary>The listeners the event calls, in order: the wired ones, then those added in code.</summary>
		public static IEnumerable<Delegate> Listeners(Events.UnityEventBase e) { return e.persistent.Concat(e.calls); }
	}
}
