// Stand-in for the Unity engine: Input. There is no touch screen, mouse or keyboard: the touches and the keys
// pressed or released this frame are the ones the host or a test sets through StandIn.Touch and StandIn.PressKey.
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27, Space = 32, X = 120, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		public static int touchCount { get { return StandIn.Touches.Length; } }
		public static Touch[] touches { get { return (Touch[])StandIn.Touches.Clone(); } }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetKey(KeyCode key) { return StandIn.KeysDown.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return StandIn.KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return StandIn.KeysUp.Contains(key); }
	}
}
