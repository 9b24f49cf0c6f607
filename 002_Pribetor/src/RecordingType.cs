public static class RecordingType
{
	/// <summary>The recording modes with the values of PlayerData.eRecordingType: Monitor is its On.</summary>
	public enum eType
	{
		Off,
		Monitor,
		FullOn,
	}
}
