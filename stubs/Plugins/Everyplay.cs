// Stand-in for the Everyplay gameplay-recording plug-in, as on a device that supports none of it: nothing is
// recorded, the face camera has no permission and no session, and no video view opens (so WasClosed never comes).
public static class Everyplay
{
	public delegate void WasClosedDelegate();

	public static event WasClosedDelegate WasClosed;

	public static bool IsSupported() { return false; }
	public static bool IsRecordingSupported() { return false; }
	public static bool IsSingleCoreDevice() { return false; }
	public static bool IsReadyForRecording() { return false; }
	public static bool IsRecording() { return false; }
	public static bool IsPaused() { return false; }
	public static void SetLowMemoryDevice(bool state) { }
	public static void StartRecording() { }
	public static void StopRecording() { }
	public static void PauseRecording() { }
	public static void ResumeRecording() { }
	public static void SetMetadata(string key, object val) { }
	public static void PlayLastRecording() { }
	public static void FaceCamRequestRecordingPermission() { }
	public static bool FaceCamIsRecordingPermissionGranted() { return false; }
	public static void FaceCamStartSession() { }
	public static bool FaceCamIsSessionRunning() { return false; }
	public static void FaceCamStopSession() { }
}
