// Stand-in for the CRI ADX2 audio middleware (a device: nothing is heard): cue sheets, the ACF and cue information.
using System.Collections.Generic;

/// <summary>The cue sheets registered by name. A registered sheet is a blank placeholder; its files are not read.</summary>
public static class CriAtom
{
	static readonly Dictionary<string, CriAtomCueSheet> cueSheets = new Dictionary<string, CriAtomCueSheet>();

	/// <summary>Registers a sheet; registering a name again replaces the earlier sheet.</summary>
	public static CriAtomCueSheet AddCueSheet(string name, string acbFile, string awbFile)
	{
		var sheet = new CriAtomCueSheet { name = name, acbFile = acbFile, acb = new CriAtomExAcb() };
		cueSheets[name] = sheet;
		return sheet;
	}

	/// <summary>null when no sheet of that name is registered.</summary>
	public static CriAtomCueSheet GetCueSheet(string name)
	{
		CriAtomCueSheet sheet;
		return name != null && cueSheets.TryGetValue(name, out sheet) ? sheet : null;
	}
}

public class CriAtomCueSheet
{
	public string name;
	public string acbFile;
	public CriAtomExAcb acb;
}

public static class CriAtomEx
{
	/// <summary>The ACF is not read.</summary>
	public static void RegisterAcf(CriFsBinder binder, string acfPath)
	{
	}

	public struct CueInfo
	{
		public int id;
		/// <summary>The cue's user data text; the stand-in's cues carry their tempo (BPM) here.</summary>
		public string userData;
		public ushort numBlocks;
	}
}

/// <summary>
/// A loaded cue sheet: a blank placeholder. Every cue id answers with the same fixed values: a block sequence of
/// 4 blocks, each 4 bars of 4/4 at 120 BPM, so a block lasts 8 s and loops until the next block is asked for.
/// </summary>
public class CriAtomExAcb
{
	const int Bpm = 120;
	const int Blocks = 4;
	const int BlockBars = 4;

	internal const long BlockMsec = BlockBars * 4 * 60000L / Bpm;

	public bool GetCueInfo(int cueId, out CriAtomEx.CueInfo info)
	{
		info = new CriAtomEx.CueInfo { id = cueId, userData = Bpm.ToString(), numBlocks = Blocks };
		return true;
	}
}
