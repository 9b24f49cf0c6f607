using System.Linq;

/// <summary>
/// Looks sounds up in the sound master.
/// </summary>
public static class SoundManager
{
	public static bool Initialize()
	{
		return AssetBundleResouces.GetSoundMaster() != null;
	}

	/// <summary>null for an unknown id.</summary>
	public static SoundMaster.Sound GetSound(int soundId)
	{
		return AssetBundleResouces.GetSoundMaster().SoundList.FirstOrDefault(s => s.Id == soundId);
	}

	/// <summary>The cue sheet name of the sound.</summary>
	public static string GetSoundName(int id)
	{
		return GetSound(id).Name;
	}
}
