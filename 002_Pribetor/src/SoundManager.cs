using System.Linq;

/// <summary>
/// Looks sounds up in the sound master.
/// </summary>
public static class SoundManager
{
	private static SoundMaster soundMaster;

	public static bool Initialize()
	{
		soundMaster = AssetBundleResouces.GetSoundMaster();
		return soundMaster != null;
	}

	/// <summary>null for an unknown id.</summary>
	public static SoundMaster.Sound GetSound(int soundId)
	{
		if (soundMaster == null)
		{
			Initialize();
		}
		return soundMaster.SoundList.FirstOrDefault(s => s.Id == soundId);
	}

	/// <summary>The cue sheet name of the sound.</summary>
	public static string GetSoundName(int id)
	{
		return GetSound(id).Name;
	}
}
