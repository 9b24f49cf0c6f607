/*
 * Keeps one AcfInfo in a static field: an ACF file with its AISAC control names, its ACB/AWB cue
 * sheets and, for each sheet, its cues keyed by id. GetCueInfo fills that field by scanning a
 * folder for the first file with the .acf extension, and keeps the result until a caller forces a
 * reload. GetCueInfoInternal instead replaces the field with a fixed table of 23 cue sheets whose
 * ids run from 0 to 22. AcfInfo, AcbInfo and CueInfo all take id, name and comment from InfoBase
 * and form a tree: acfInfo, then acbInfoList, then each cueInfoList. acfInfo is public and static,
 * so every caller reads the same instance and can overwrite it, and nothing here locks it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// @addtogroup CRIATOM_CSHARP_TOOLTIP
/// @{

/// <summary>
/// CueSheetに依存するInfoのデータ
/// </summary>
public class CriAtomAcfInfo
{
	//------------------------------------------------------
	// static values
	//------------------------------------------------------
	public static AcfInfo acfInfo;

	//------------------------------------------------------
	// operator
	//------------------------------------------------------
	/// <summary>
	/// ファイルが読み込まれていないか判断する
	/// </summary>
	/// <returns>true of false.</returns>
	public static bool GetCueInfo(bool forceReload, string searchPath)
	{
		// The folder is scanned only when nothing is cached yet or the caller forces it. Otherwise
		// the cached AcfInfo is returned as it is, even if it came from a different searchPath.
		// A forced reload drops the cached AcfInfo first.
		if ((acfInfo == null) || forceReload) {
			acfInfo = null;
			// Directory.GetFiles lists only the files directly inside searchPath, not those in
			// subfolders, and each path it returns starts with searchPath. A null, empty or
			// missing folder makes it throw. acfInfo was already cleared above, so such a throw
			// leaves the cache null and does not bring back the old value.
			string[] filesBuffOrg = Directory.GetFiles(searchPath);
			foreach (string temp in filesBuffOrg) {
				// Backslashes become forward slashes before the extension is read. The test is an
				// exact, case-sensitive string match, so "Sound.ACF" is skipped, and so is
				// "Sound.acf.bak", whose extension is ".bak".
				if (Path.GetExtension(temp.Replace("\\", "/")) == ".acf") {
					// An ACF found on disk gets id 0, an empty comment, an empty GUID and an empty
					// DspBusSetting name. Only the name and file name come from the path. For
					// example, "Sound/ALLETRA.acf" gives name "ALLETRA" and acfPath "ALLETRA.acf".
					acfInfo = new CriAtomAcfInfo.AcfInfo(Path.GetFileNameWithoutExtension(temp), 0, string.Empty, Path.GetFileName(temp), string.Empty, string.Empty);
					// acfFilePath keeps the path exactly as GetFiles returned it, with the
					// searchPath prefix, while acfPath holds only the file name. The constructor
					// leaves acfFilePath empty, so in this method only this assignment fills it.
					acfInfo.acfFilePath = temp;
					// The first match wins. With several .acf files in one folder, the one chosen
					// depends on the order GetFiles returns, and that order is not guaranteed to
					// be sorted.
					break;
				}
			}
			// An empty folder, or one with no .acf file, leaves acfInfo null. That case is logged
			// here, and the method then returns false.
			if (acfInfo == null) {
				// Debug.Log writes at the normal log level, not as a warning or error, so
				// execution goes on. The path sits in quotes, so an empty or space-padded
				// searchPath shows up in the log.
				Debug.Log("CriAtomAcfInfo.acfInfo is null. \"" + searchPath + "\"");
			}
		}
		// The result is true whenever a cache exists, whether it came from this scan or an earlier
		// one. For example, a first call that finds a file returns true. A second call on an empty
		// folder with forceReload false also returns true, and the old data is still in place.
		return (acfInfo != null);
	}

	/// <summary>
	/// Replaces acfInfo with a new AcfInfo built from fixed values instead of reading the disk.
	/// Sheets are appended with ids 0 to 22 in order, so acbInfoList[i].id equals i for every
	/// entry, and acfFilePath stays empty. The earlier object is replaced rather than changed, so
	/// any reference to it held elsewhere keeps the old data.
	/// </summary>
	private static void GetCueInfoInternal()
	{
		// Unlike the disk scan, this call supplies a GUID and a DspBusSetting name. The name is
		// "ACF" and is not taken from the file name "ALLETRA.acf", so name and acfPath can differ
		// here.
		CriAtomAcfInfo.acfInfo = new CriAtomAcfInfo.AcfInfo("ACF", 0, string.Empty, "ALLETRA.acf", "795da307-a6a0-4be4-b3ac-ad21c2e559ce", "DspBusSetting_0");
		{
			// Sixteen names are appended in list order. Index 0 is "Any" and index 1 is
			// "Distance", and from index 2 to 15 each index matches the numeric suffix, so index 7
			// is "AisacControl07".
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("Any");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("Distance");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl02");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl03");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl04");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl05");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl06");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl07");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl08");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl09");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl10");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl11");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl12");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl13");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl14");
			CriAtomAcfInfo.acfInfo.aisacControlNameList.Add("AisacControl15");
		}
		CriAtomAcfInfo.acfInfo.acbInfoList.Clear();
		// acbTemp is reused by every block. Each block creates a sheet, appends it to acbInfoList,
		// and then fills its cue dictionary through the same reference. Cues added after the list
		// Add therefore still appear on the listed sheet.
		CriAtomAcfInfo.AcbInfo acbTemp = null;

		{
			// Each sheet gets an id, a name, an .acb and a matching .awb file name, and a GUID.
			// OutGameBGM has id 0 and sits at index 0 of acbInfoList.
			acbTemp = new CriAtomAcfInfo.AcbInfo("OutGameBGM", 0, string.Empty, "OutGameBGM.acb", "OutGameBGM.awb", "d561bc71-ea88-4167-b05f-514cfda31b93");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			// In this method each dictionary key equals the id of its CueInfo. Dictionary.Add
			// throws ArgumentException on a duplicate key. Adding a second cue with id 0 to the
			// same sheet would therefore stop the build partway, and acfInfo would be left holding
			// only the sheets and cues added so far.
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_menu", 0, string.Empty));

			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("bgm_result", 1, string.Empty));

		}

		{
			// The sheets with ids 1 to 5 each hold a single cue, "bgm_01", with id 0. The cue name
			// alone does not tell these sheets apart, so a lookup needs the sheet as well as the
			// cue.
			acbTemp = new CriAtomAcfInfo.AcbInfo("DiscoBGM", 1, string.Empty, "DiscoBGM.acb", "DiscoBGM.awb", "c3e8f9b1-e72f-4868-9dd0-58dc13933db9");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_01", 0, string.Empty));

		}

		{
			acbTemp = new CriAtomAcfInfo.AcbInfo("IndiaBGM", 2, string.Empty, "IndiaBGM.acb", "IndiaBGM.awb", "bf265a52-8f26-461a-bb22-5cd0046db739");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_01", 0, string.Empty));

		}

		{
			acbTemp = new CriAtomAcfInfo.AcbInfo("NyBGM", 3, string.Empty, "NyBGM.acb", "NyBGM.awb", "76162a0c-472d-4dca-927f-f235379356f5");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_01", 0, string.Empty));

		}

		{
			acbTemp = new CriAtomAcfInfo.AcbInfo("SpaceBGM", 4, string.Empty, "SpaceBGM.acb", "SpaceBGM.awb", "68a0f68d-9970-4ebd-a987-f4279c3012cd");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_01", 0, string.Empty));

		}

		{
			acbTemp = new CriAtomAcfInfo.AcbInfo("FeverBGM", 5, string.Empty, "FeverBGM.acb", "FeverBGM.awb", "5ff64a2c-77a3-4c74-9507-212082fdccc1");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm_01", 0, string.Empty));

		}

		{
			acbTemp = new CriAtomAcfInfo.AcbInfo("AutomatonsBGM", 6, string.Empty, "AutomatonsBGM.acb", "AutomatonsBGM.awb", "0aa0c27d-a463-4620-9982-7383b80c1209");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			// Keys are added as 1 to 5 and then 0, so "90_bgm_all" has id 0 but is added last.
			// Lookup by key is unaffected. Dictionary enumeration order is not defined by key, so
			// code that needs cues sorted by id must sort them itself.
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("100_bgm_all", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("110_bgm_all", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("120_bgm_all", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("130_bgm_all", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("140_bgm_all", 5, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("90_bgm_all", 0, string.Empty));

		}

		{
			// These six name and id pairs are the same as AutomatonsBGM's, but this sheet has its
			// own dictionary, so changing one sheet's cues does not change the other.
			acbTemp = new CriAtomAcfInfo.AcbInfo("OutOfTheBlueBGM", 7, string.Empty, "OutOfTheBlueBGM.acb", "OutOfTheBlueBGM.awb", "92589dc0-262b-4cde-bc8d-ef35ad56f2e9");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("100_bgm_all", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("110_bgm_all", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("120_bgm_all", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("130_bgm_all", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("140_bgm_all", 5, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("90_bgm_all", 0, string.Empty));

		}

		{
			// Four cues with ids 0 to 3, added in id order. "bgm_scoreup" is the only name here
			// not shared with BGM.
			acbTemp = new CriAtomAcfInfo.AcbInfo("BattleBGM", 8, string.Empty, "BattleBGM.acb", "BattleBGM.awb", "3d7513d2-1253-4d34-8d2b-50019fe29154");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm01", 0, string.Empty));

			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("bgm02", 1, string.Empty));

			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("bgm03", 2, string.Empty));

			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("bgm_scoreup", 3, string.Empty));

		}

		{
			// Holds the same first three name and id pairs as BattleBGM, without "bgm_scoreup".
			acbTemp = new CriAtomAcfInfo.AcbInfo("BGM", 9, string.Empty, "BGM.acb", "BGM.awb", "517cd9e2-c46d-4abc-a4c8-c1331ea84943");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm01", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("bgm02", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("bgm03", 2, string.Empty));
		}

		{
			// The same three cues as BGM, added in the order 1, 2, 0. Keyed lookups give the same
			// result as for BGM.
			acbTemp = new CriAtomAcfInfo.AcbInfo("BrazilBGM", 10, string.Empty, "BrazilBGM.acb", "BrazilBGM.awb", "5e7ec033-312e-43eb-8b73-27ea16932301");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("bgm02", 1, string.Empty));

			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("bgm03", 2, string.Empty));

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("bgm01", 0, string.Empty));

		}

		{
			// Fifteen cues with ids 0 to 14 and no gaps, added out of order. For example,
			// "on_heavy" with id 11 goes in before "chain" with id 10, and "bonus" with id 4 is
			// added late.
			acbTemp = new CriAtomAcfInfo.AcbInfo("CommonSE", 11, string.Empty, "CommonSE.acb", "CommonSE.awb", "bf74d963-f4c5-405c-99c1-1ff69dfeca2b");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(12, new CriAtomAcfInfo.CueInfo("attack_landing", 12, string.Empty));
			acbTemp.cueInfoList.Add(13, new CriAtomAcfInfo.CueInfo("attack_set", 13, string.Empty));
			acbTemp.cueInfoList.Add(14, new CriAtomAcfInfo.CueInfo("charge", 14, string.Empty));
		}

		{
			// Two cues, ids 0 and 1. This is the smallest sound-effect sheet in the table.
			acbTemp = new CriAtomAcfInfo.AcbInfo("OutGameSE", 12, string.Empty, "OutGameSE.acb", "OutGameSE.awb", "9baf54a3-01a5-400b-8683-3f5d7a6e1751");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("select_neg", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("select_pos", 1, string.Empty));

		}

		{
			// Twenty-one cues whose ids have gaps: 0 to 9, 20, 30 and 31, 40 to 43, 50 and 51, 60
			// and 61. The largest key is 61 while Count is 21, so ids are not indexes. A loop from
			// 0 to Count-1 would miss 61 and would hit absent keys such as 10, where the indexer
			// throws KeyNotFoundException, so TryGetValue or enumeration is needed.
			acbTemp = new CriAtomAcfInfo.AcbInfo("DiscoSE", 13, string.Empty, "DiscoSE.acb", "DiscoSE.awb", "1a3416fe-b0ab-458d-917b-c34bb7f01c56");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			// The same cue name can have a different id on different sheets. "dec" is 3 here but 5
			// in CommonSE, while "on" is 2 in both. A name-to-id lookup must therefore go through
			// the right sheet.
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("dec", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("fall", 4, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("lr", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("rot", 1, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_move", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_on", 9, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_select", 7, string.Empty));
			acbTemp.cueInfoList.Add(51, new CriAtomAcfInfo.CueInfo("sp_on_heavy", 51, string.Empty));
			acbTemp.cueInfoList.Add(50, new CriAtomAcfInfo.CueInfo("sp_chain", 50, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("bonus", 6, string.Empty));
			acbTemp.cueInfoList.Add(41, new CriAtomAcfInfo.CueInfo("attack_landing", 41, string.Empty));
			acbTemp.cueInfoList.Add(40, new CriAtomAcfInfo.CueInfo("attack_set", 40, string.Empty));
			acbTemp.cueInfoList.Add(60, new CriAtomAcfInfo.CueInfo("charge", 60, string.Empty));
			acbTemp.cueInfoList.Add(30, new CriAtomAcfInfo.CueInfo("fever_start", 30, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("scale", 5, string.Empty));
			acbTemp.cueInfoList.Add(20, new CriAtomAcfInfo.CueInfo("count", 20, string.Empty));
			acbTemp.cueInfoList.Add(31, new CriAtomAcfInfo.CueInfo("coin", 31, string.Empty));
			acbTemp.cueInfoList.Add(61, new CriAtomAcfInfo.CueInfo("skill_set", 61, string.Empty));
			acbTemp.cueInfoList.Add(42, new CriAtomAcfInfo.CueInfo("attack_warning", 42, string.Empty));
			acbTemp.cueInfoList.Add(43, new CriAtomAcfInfo.CueInfo("attack_damage", 43, string.Empty));
		}

		{
			// IndiaSE has exactly DiscoSE's 21 name and id pairs, but in its own dictionary. A
			// change meant for every such sheet must be repeated in each block.
			acbTemp = new CriAtomAcfInfo.AcbInfo("IndiaSE", 14, string.Empty, "IndiaSE.acb", "IndiaSE.awb", "3e84e7b8-d021-4d38-80e9-28daae878e7d");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("dec", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("fall", 4, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("lr", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("rot", 1, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_move", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_on", 9, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_select", 7, string.Empty));
			acbTemp.cueInfoList.Add(51, new CriAtomAcfInfo.CueInfo("sp_on_heavy", 51, string.Empty));
			acbTemp.cueInfoList.Add(50, new CriAtomAcfInfo.CueInfo("sp_chain", 50, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("bonus", 6, string.Empty));
			acbTemp.cueInfoList.Add(41, new CriAtomAcfInfo.CueInfo("attack_landing", 41, string.Empty));
			acbTemp.cueInfoList.Add(40, new CriAtomAcfInfo.CueInfo("attack_set", 40, string.Empty));
			acbTemp.cueInfoList.Add(60, new CriAtomAcfInfo.CueInfo("charge", 60, string.Empty));
			acbTemp.cueInfoList.Add(30, new CriAtomAcfInfo.CueInfo("fever_start", 30, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("scale", 5, string.Empty));
			acbTemp.cueInfoList.Add(20, new CriAtomAcfInfo.CueInfo("count", 20, string.Empty));
			acbTemp.cueInfoList.Add(31, new CriAtomAcfInfo.CueInfo("coin", 31, string.Empty));
			acbTemp.cueInfoList.Add(61, new CriAtomAcfInfo.CueInfo("skill_set", 61, string.Empty));
			acbTemp.cueInfoList.Add(42, new CriAtomAcfInfo.CueInfo("attack_warning", 42, string.Empty));
			acbTemp.cueInfoList.Add(43, new CriAtomAcfInfo.CueInfo("attack_damage", 43, string.Empty));
		}

		{
			// NySE has the same 21 pairs as DiscoSE and IndiaSE, including the gaps in its ids.
			acbTemp = new CriAtomAcfInfo.AcbInfo("NySE", 15, string.Empty, "NySE.acb", "NySE.awb", "67bc7a7a-e205-41dc-973f-e261b1a35a04");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("dec", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("fall", 4, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("lr", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("rot", 1, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_move", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_on", 9, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_select", 7, string.Empty));
			acbTemp.cueInfoList.Add(51, new CriAtomAcfInfo.CueInfo("sp_on_heavy", 51, string.Empty));
			acbTemp.cueInfoList.Add(50, new CriAtomAcfInfo.CueInfo("sp_chain", 50, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("bonus", 6, string.Empty));
			acbTemp.cueInfoList.Add(41, new CriAtomAcfInfo.CueInfo("attack_landing", 41, string.Empty));
			acbTemp.cueInfoList.Add(40, new CriAtomAcfInfo.CueInfo("attack_set", 40, string.Empty));
			acbTemp.cueInfoList.Add(60, new CriAtomAcfInfo.CueInfo("charge", 60, string.Empty));
			acbTemp.cueInfoList.Add(30, new CriAtomAcfInfo.CueInfo("fever_start", 30, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("scale", 5, string.Empty));
			acbTemp.cueInfoList.Add(20, new CriAtomAcfInfo.CueInfo("count", 20, string.Empty));
			acbTemp.cueInfoList.Add(31, new CriAtomAcfInfo.CueInfo("coin", 31, string.Empty));
			acbTemp.cueInfoList.Add(61, new CriAtomAcfInfo.CueInfo("skill_set", 61, string.Empty));
			acbTemp.cueInfoList.Add(42, new CriAtomAcfInfo.CueInfo("attack_warning", 42, string.Empty));
			acbTemp.cueInfoList.Add(43, new CriAtomAcfInfo.CueInfo("attack_damage", 43, string.Empty));
		}

		{
			// SpaceSE has the same 21 pairs again, with keys running up to 61.
			acbTemp = new CriAtomAcfInfo.AcbInfo("SpaceSE", 16, string.Empty, "SpaceSE.acb", "SpaceSE.awb", "8d7e56da-6a9c-4980-bdc5-84d58aad279b");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("dec", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("fall", 4, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("lr", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("rot", 1, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_move", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_on", 9, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_select", 7, string.Empty));
			acbTemp.cueInfoList.Add(51, new CriAtomAcfInfo.CueInfo("sp_on_heavy", 51, string.Empty));
			acbTemp.cueInfoList.Add(50, new CriAtomAcfInfo.CueInfo("sp_chain", 50, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("bonus", 6, string.Empty));
			acbTemp.cueInfoList.Add(41, new CriAtomAcfInfo.CueInfo("attack_landing", 41, string.Empty));
			acbTemp.cueInfoList.Add(40, new CriAtomAcfInfo.CueInfo("attack_set", 40, string.Empty));
			acbTemp.cueInfoList.Add(60, new CriAtomAcfInfo.CueInfo("charge", 60, string.Empty));
			acbTemp.cueInfoList.Add(30, new CriAtomAcfInfo.CueInfo("fever_start", 30, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("scale", 5, string.Empty));
			acbTemp.cueInfoList.Add(20, new CriAtomAcfInfo.CueInfo("count", 20, string.Empty));
			acbTemp.cueInfoList.Add(31, new CriAtomAcfInfo.CueInfo("coin", 31, string.Empty));
			acbTemp.cueInfoList.Add(61, new CriAtomAcfInfo.CueInfo("skill_set", 61, string.Empty));
			acbTemp.cueInfoList.Add(42, new CriAtomAcfInfo.CueInfo("attack_warning", 42, string.Empty));
			acbTemp.cueInfoList.Add(43, new CriAtomAcfInfo.CueInfo("attack_damage", 43, string.Empty));
		}

		{
			// FeverSE is the last sheet with the 21-cue layout. Its id is 17, while the sheets
			// after it return to 12 cues.
			acbTemp = new CriAtomAcfInfo.AcbInfo("FeverSE", 17, string.Empty, "FeverSE.acb", "FeverSE.awb", "6a531095-de5c-4558-a4ec-261e450ad504");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("dec", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("fall", 4, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("lr", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("rot", 1, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_move", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_on", 9, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_select", 7, string.Empty));
			acbTemp.cueInfoList.Add(51, new CriAtomAcfInfo.CueInfo("sp_on_heavy", 51, string.Empty));
			acbTemp.cueInfoList.Add(50, new CriAtomAcfInfo.CueInfo("sp_chain", 50, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("bonus", 6, string.Empty));
			acbTemp.cueInfoList.Add(41, new CriAtomAcfInfo.CueInfo("attack_landing", 41, string.Empty));
			acbTemp.cueInfoList.Add(40, new CriAtomAcfInfo.CueInfo("attack_set", 40, string.Empty));
			acbTemp.cueInfoList.Add(60, new CriAtomAcfInfo.CueInfo("charge", 60, string.Empty));
			acbTemp.cueInfoList.Add(30, new CriAtomAcfInfo.CueInfo("fever_start", 30, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("scale", 5, string.Empty));
			acbTemp.cueInfoList.Add(20, new CriAtomAcfInfo.CueInfo("count", 20, string.Empty));
			acbTemp.cueInfoList.Add(31, new CriAtomAcfInfo.CueInfo("coin", 31, string.Empty));
			acbTemp.cueInfoList.Add(61, new CriAtomAcfInfo.CueInfo("skill_set", 61, string.Empty));
			acbTemp.cueInfoList.Add(42, new CriAtomAcfInfo.CueInfo("attack_warning", 42, string.Empty));
			acbTemp.cueInfoList.Add(43, new CriAtomAcfInfo.CueInfo("attack_damage", 43, string.Empty));
		}

		{
			// Twelve cues with ids 0 to 11. For every name it shares with CommonSE the id is the
			// same, but it has none of CommonSE's ids 12 to 14.
			acbTemp = new CriAtomAcfInfo.AcbInfo("OutOfTheBlueSE", 18, string.Empty, "OutOfTheBlueSE.acb", "OutOfTheBlueSE.awb", "d0190d93-433a-4f39-b810-307758934c2a");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
		}

		{
			// The same twelve cues, this time added in id order from 0 to 11.
			acbTemp = new CriAtomAcfInfo.AcbInfo("BrazilSE", 19, string.Empty, "BrazilSE.acb", "BrazilSE.awb", "a079a78e-e324-492d-8344-aa6a9057e427");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
		}

		{
			// The same twelve name and id pairs as OutOfTheBlueSE, with "on_heavy" added before
			// "chain".
			acbTemp = new CriAtomAcfInfo.AcbInfo("AutomatonsSE", 20, string.Empty, "AutomatonsSE.acb", "AutomatonsSE.awb", "4e1edb4f-2206-45c8-8009-1d903fe7ae9e");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
		}

		{
			// The same twelve name and id pairs once more. Ids 7 to 9 are added last, after 10 and
			// 11.
			acbTemp = new CriAtomAcfInfo.AcbInfo("BattleSE", 21, string.Empty, "BattleSE.acb", "BattleSE.awb", "67b91082-a00c-4cc9-9c6f-b475627b2460");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));

		}

		{
			// The last sheet, with id 22. After it is appended acbInfoList has a Count of 23, and
			// its twelve cues use ids 0 to 11.
			acbTemp = new CriAtomAcfInfo.AcbInfo("SE", 22, string.Empty, "SE.acb", "SE.awb", "999c0f9f-813d-46e1-a24b-746c62c58909");
			CriAtomAcfInfo.acfInfo.acbInfoList.Add(acbTemp);

			acbTemp.cueInfoList.Add(0, new CriAtomAcfInfo.CueInfo("loop", 0, string.Empty));
			acbTemp.cueInfoList.Add(2, new CriAtomAcfInfo.CueInfo("on", 2, string.Empty));
			acbTemp.cueInfoList.Add(3, new CriAtomAcfInfo.CueInfo("rot", 3, string.Empty));
			acbTemp.cueInfoList.Add(4, new CriAtomAcfInfo.CueInfo("bonus", 4, string.Empty));
			acbTemp.cueInfoList.Add(5, new CriAtomAcfInfo.CueInfo("dec", 5, string.Empty));
			acbTemp.cueInfoList.Add(6, new CriAtomAcfInfo.CueInfo("fall", 6, string.Empty));
			acbTemp.cueInfoList.Add(1, new CriAtomAcfInfo.CueInfo("lr", 1, string.Empty));
			acbTemp.cueInfoList.Add(7, new CriAtomAcfInfo.CueInfo("warp_move", 7, string.Empty));
			acbTemp.cueInfoList.Add(8, new CriAtomAcfInfo.CueInfo("warp_on", 8, string.Empty));
			acbTemp.cueInfoList.Add(9, new CriAtomAcfInfo.CueInfo("warp_select", 9, string.Empty));
			acbTemp.cueInfoList.Add(10, new CriAtomAcfInfo.CueInfo("chain", 10, string.Empty));
			acbTemp.cueInfoList.Add(11, new CriAtomAcfInfo.CueInfo("on_heavy", 11, string.Empty));
		}

	}

	//------------------------------------------------------
	// definitions
	//------------------------------------------------------
	public class InfoBase
	{
		/// <summary>
		/// ID
		/// </summary>
		public int id;

		/// <summary>
		/// 名前
		/// </summary>
		public string name = "dummyCueSheet";

		/// <summary>
		/// コメント
		/// </summary>
		public string comment = string.Empty;
	}

	/// <summary>
	/// Acf情報
	/// </summary>
	public class AcfInfo : InfoBase
	{
		/// <summary>
		/// Acfへのパス
		/// </summary>
		public string acfPath = "dummyCueSheet.acf";

		/// <summary>
		/// Acb情報リスト
		/// </summary>
		public List<AcbInfo> acbInfoList = new List<AcbInfo>();

		/// <summary>
		/// Acb情報リスト（一時使用用）
		/// </summary>
		private List<AcbInfo> tmpAcbInfoList = new List<AcbInfo>();

		/// <summary>
		/// CriAtomのアプリケーション生成時に使ったGUID
		/// </summary>
		public string atomGuid = string.Empty;

		/// <summary>
		/// DspBusSetting
		/// </summary>
		public string dspBusSetting = "DspBusSetting_0";

		/// <summary>
		/// AisacControl
		/// </summary>
		public List<string> aisacControlNameList = new List<string>();

		/// <summary>
		/// Acfファイルへのパス
		/// </summary>
		public string acfFilePath = string.Empty;

		/// <summary>
		/// Field initializers run before this body, so defaults such as "dummyCueSheet.acf" and
		/// "DspBusSetting_0" are replaced by the arguments. Passing string.Empty for
		/// _dspBusSetting, as GetCueInfo does, leaves the field empty rather than at its default.
		/// acbInfoList and aisacControlNameList begin empty, and acfFilePath stays empty until a
		/// caller sets it.
		/// </summary>
		public AcfInfo(string n, int inId, string com, string inAcfPath, string _guid, string _dspBusSetting)
		{
			name = n;
			id = inId;
			comment = com;
			acfPath = inAcfPath;
			// The GUID is stored as given, without parsing or checks, so any text is accepted,
			// including an empty string.
			atomGuid = _guid;
			dspBusSetting = _dspBusSetting;
		}
	}

	/// <summary>
	/// Acb情報
	/// </summary>
	public class AcbInfo : InfoBase
	{
		/// <summary>
		/// Acbへのパス
		/// </summary>
		public string acbPath = "dummyCueSheet.acb";

		/// <summary>
		/// Awbへのパス
		/// </summary>
		public string awbPath = "dummyCueSheet_streamfiles.awb";

		/// <summary>
		/// CriAtomのアプリケーション生成時に使ったGUID
		/// </summary>
		public string atomGuid = string.Empty;

		/// <summary>
		/// キュー情報リスト
		/// </summary>
		public Dictionary<int, CueInfo> cueInfoList = new Dictionary<int, CueInfo>();

		/// <summary>
		/// Follows the same pattern as the AcfInfo constructor, so the default awbPath
		/// "dummyCueSheet_streamfiles.awb" is replaced. Nothing checks that the .acb and .awb names
		/// match. cueInfoList starts empty, and the caller fills it afterwards.
		/// </summary>
		public AcbInfo(string n, int inId, string com, string inAcbPath, string inAwbPath, string _guid)
		{
			name = n;
			id = inId;
			comment = com;
			acbPath = inAcbPath;
			awbPath = inAwbPath;
			atomGuid = _guid;
		}
	}

	/// <summary>
	/// Cue情報
	/// </summary>
	public class CueInfo : InfoBase
	{
		/// <summary>
		/// Carries only id, name and comment, with no file path. Nothing here makes the id equal
		/// the dictionary key it is stored under. GetCueInfoInternal keeps the two equal, so any
		/// new entry must do the same by hand.
		/// </summary>
		public CueInfo(string n, int inId, string com)
		{
			name = n;
			id = inId;
			comment = com;
		}
	}
}
/// @}
