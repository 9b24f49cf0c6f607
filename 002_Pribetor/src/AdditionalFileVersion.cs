/*
 * Describes one entry of the downloadable-file list and parses entries from comma-separated text.
 * CreateList splits the text into lines and skips blank lines and lines that start with '#'. It
 * passes each remaining line to Create, which splits the line into trimmed columns indexed by
 * eCSVCol and drops the line if the column count is wrong. Entries are compared field by field
 * with Equal. After creation, only SetFileSize changes an entry.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

[Serializable]
public class AdditionalFileVersion
{
	public enum eFileType
	{
		asset,
		zip,

		bgm,
		se,
		intro,
	}

	/// <summary>
	/// Column positions in a list line. The number of members, seven, is also the exact column
	/// count that Create requires.
	/// </summary>
	private enum eCSVCol
	{
		Name = 0,
		Version = 1,
		ZipName = 2,
		PackageId = 3,
		FileType = 4,
		Crc = 5,
		FileSize = 6,
	}

	public string name                  { get; private set; }
	public int version                  { get; private set; }
	public string parentZipFileName     { get; private set; }
	public int PackageId					{ get; private set; }
	public eFileType type               { get; private set; }
	public ushort Crc					{ get; private set; }
	public Int64 fileSize				{ get; private set; }



	/// <summary>
	/// Returns the member of T whose name matches key exactly, with case counted. Otherwise it
	/// returns default(T), which for eFileType is asset.
	/// </summary>
	public static T StringToEnum<T>(string key)
	{
		var enumTypes = Enum.GetNames(typeof(T));
		foreach (string str in enumTypes)
		{
			if (str == key)
			{
				return ((T)Enum.Parse(typeof(T), key));
			}
		}

		return default(T);
	}


	public static AdditionalFileVersion Create(string str)
	{
		var list = str.Split(',').Select(c => c.Trim()).ToList();

		if (list.Count != Enum.GetNames(typeof(eCSVCol)).Length)
		{
			return null;
		}

		string fileName = list[(int)eCSVCol.Name];
		// The name master.lab is replaced by Global.MasterAssetBundleFileName, which is the name
		// the manager's GetMasterFile searches for.
		if (fileName == "master.lab")
		{
			fileName = Global.MasterAssetBundleFileName;
		}

		string zipName = list[(int)eCSVCol.ZipName];
		int packageId = int.Parse(list[(int)eCSVCol.PackageId]);
		var fileType = StringToEnum<eFileType>(list[(int)eCSVCol.FileType]);
		string crc = list[(int)eCSVCol.Crc];
		long fileSize = long.Parse(list[(int)eCSVCol.FileSize]);
		
		// Version is parsed only for files that are not inside a zip. Zip members keep -1, so the
		// manager's version > 0 filter leaves them out of change lists. For example,
		// "a.lab,3,,-1,asset,1F,100" gets version 3. "b.acb,,snd.zip,-1,se,1F,100" gets -1, and
		// its empty Version column is never parsed.
		int version = -1;
		if (zipName == string.Empty)
		{
			version = int.Parse(list[(int)eCSVCol.Version]);
		}

		// Crc is read as hexadecimal, so "1F" becomes 31.
		return new AdditionalFileVersion()
		{
			name = fileName,
			version = version,
			parentZipFileName = zipName,
			type = fileType,
			PackageId = packageId,
			Crc = Convert.ToUInt16(crc, 16),
			fileSize = fileSize,
		};
		
	}

	public static List<AdditionalFileVersion> CreateList(string downloadListFileStr)
	{
		var resultList = new List<AdditionalFileVersion>();

		// Trimming each line also strips a trailing '\r', so text with CRLF line endings parses
		// the same way.
		var strings = downloadListFileStr.Split('\n').Select(c => c.Trim()).ToList();
		foreach (var str in strings)
		{
			if (str.Length == 0) continue;
			if (str.IndexOf('#') == 0) continue;

			var file = Create(str);
			if (file == null) continue;
			resultList.Add(file);
		}

		return resultList;
	}

	/// <summary>
	/// Compares all seven fields. The manager uses this to decide whether a downloaded entry
	/// differs from the saved one with the same name.
	/// </summary>
	public bool Equal(AdditionalFileVersion other)
	{
		return name == other.name
		       && version == other.version
		       && parentZipFileName == other.parentZipFileName
		       && type == other.type
		       && PackageId == other.PackageId
			   && Crc == other.Crc
			   && fileSize == other.fileSize
			   ;
	}

	public void SetFileSize(long fileSize)
	{
		this.fileSize = fileSize;
	}
}
