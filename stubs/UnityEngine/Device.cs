// Stand-in for the Unity engine: Screen, SystemInfo, SystemLanguage and the immediate-mode GUI. The device is
// a fixed Android phone with a 1080x1920 portrait screen; GUI calls draw nothing: their texts are kept for the frame
// (StandIn.GuiLabels).
namespace UnityEngine
{
	public enum SystemLanguage { English = 10, Japanese = 22 }

	public static class Screen
	{
		public static int width { get { return 1080; } }
		public static int height { get { return 1920; } }
	}

	public static class SystemInfo
	{
		public static string operatingSystem { get { return "Android OS 7.0 / API-24 (NRD90M/StandIn)"; } }
		public static int systemMemorySize { get { return 3072; } }
		public static int processorCount { get { return 8; } }
		public static int processorFrequency { get { return 2000; } }
		public static string deviceModel { get { return "StandIn Android Phone"; } }
	}

	public class GUI
	{
		public static void Label(Rect position, string text) { StandIn.GuiLabels.Add(text); }
		public static void Box(Rect position, string text) { StandIn.GuiLabels.Add(text); }
	}

	public class GUILayout
	{
		public static void Label(string text) { StandIn.GuiLabels.Add(text); }
	}
}
