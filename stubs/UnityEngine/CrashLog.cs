// Stand-in for Unity's crash reporting (UnityEngine.CrashLog): nothing is reported.
namespace UnityEngine.CrashLog
{
	public static class CrashReporting
	{
		public static void Init(string cloudProjectId, string appVersion, string userId)
		{
		}
	}
}
