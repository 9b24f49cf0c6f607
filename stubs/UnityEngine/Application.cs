// Stand-in for the Unity engine: Application reports the product's own settings (identifier, Android) and the data
// folders set through StandIn; OpenURL is only recorded in StandIn, Quit does nothing.
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string bundleIdentifier { get { return "com.example.game.intl"; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { Directory.CreateDirectory(StandIn.PersistentDataPath); return StandIn.PersistentDataPath; } }
		public static string temporaryCachePath { get { Directory.CreateDirectory(StandIn.TemporaryCachePath); return StandIn.TemporaryCachePath; } }
		public static NetworkReachability internetReachability { get { return StandIn.Reachability; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void OpenURL(string url) { StandIn.LastOpenedUrl = url; }
		public static void Quit() { }
	}
}
