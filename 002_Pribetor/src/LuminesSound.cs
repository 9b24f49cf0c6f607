/// <summary>
/// Registers cue sheets from the downloaded sound folder.
/// </summary>
public static class LuminesSound
{
	/// <summary>
	/// Registers "Global.soundBaseDir/path.acb" as the cue sheet cueSheetName. The ACF at the top of the sound
	/// folder, found through CriAtomAcfInfo, is registered before the first sheet.
	/// </summary>
	public static void Load(string cueSheetName, string path)
	{
		if (CriAtomAcfInfo.acfInfo == null && System.IO.Directory.Exists(Global.soundBaseDir) && CriAtomAcfInfo.GetCueInfo(false, Global.soundBaseDir))
		{
			CriAtomEx.RegisterAcf(null, CriAtomAcfInfo.acfInfo.acfFilePath);
		}
		CriAtom.AddCueSheet(cueSheetName, Global.soundBaseDir + "/" + path + ".acb", string.Empty);
	}
}
