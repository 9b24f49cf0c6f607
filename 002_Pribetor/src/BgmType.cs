public static class BgmType
{
	/// <summary>Cue ids of bank "OutGameBGM" (CriAtomAcfInfo): bgm_menu 0, bgm_result 1.</summary>
	public enum eBgmType
	{
		Menu = 0,
		Result = 1,
	}
}
