/*
 * Keeps the current downloadable-file list in a static field that its methods share, and answers
 * queries on it. Initialize must run first: it creates the package and sound directories and loads
 * the saved list, using an empty list when nothing is loaded. Update replaces the list with one
 * parsed from downloaded text and returns the entries that changed compared with the previous
 * list. The Get methods filter the list by package id, name or parent zip. Save writes the list
 * back and stores its hash in the cloud variables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public static class AdditionalFileVersionManager
{
	/// <summary>
	/// Null until Load runs. Load and Update set it, and the Get methods and Save read it.
	/// </summary>
	private static List<AdditionalFileVersion> downloadList;

	//最初に呼び出す必要があります
	public static bool Initialize()
	{
		//AssetBundle用のディレクトリがあるか確認して、なければ作る
		string[] dirPaths = new[]
		{
			Global.PackageDirPath,
			Global.soundBaseDir,
			Global.soundDataBGMDir,
			Global.soundDataINTRODir,
			Global.soundDataSEDir,
		};

		foreach (var dir in dirPaths)
		{
			if (Directory.Exists(dir) == false)
			{
				Directory.CreateDirectory(dir);
			}
		}

		Load();

		return true;
	}


	//ダウンロードファイルリストを更新する
	public static List<AdditionalFileVersion> Update(string txt)
	{
		var list = AdditionalFileVersion.CreateList(txt);
		// The difference must be taken before downloadList is overwritten, because
		// CreateDifferentList compares against the old list.
		var changedList = CreateDifferentList(list);
		downloadList = list;
		return changedList;
	}

	//リストの差分をとる
	private static List<AdditionalFileVersion> CreateDifferentList(List<AdditionalFileVersion> lastList)
	{
		List<AdditionalFileVersion> newFiles = new List<AdditionalFileVersion>();

		// Only entries with a positive version are checked, which leaves out zip members (version
		// -1). An entry is reported when no saved entry has its name, or when the first saved
		// entry with that name differs in any field. For example, a saved a.lab v3 against a new
		// a.lab v4 reports a.lab.
		foreach (var file in lastList.Where(c => c.version > 0))
		{
			if (downloadList.Where(c => c.name == file.name).Any())
			{
				var savedFile = downloadList.Where(c => c.name == file.name).First();
				if (file.Equal(savedFile))
				{
					continue;
				}
			}
			newFiles.Add(file);
		}

		return newFiles;
	}

	//マスターファイルを返す
	public static List<AdditionalFileVersion> GetMasterFile()
	{
		if (downloadList == null) return null;

		// Matches by substring, so every entry whose name contains the master file name is
		// returned.
		return downloadList.Where(c => c.name.IndexOf(Global.MasterAssetBundleFileName) >= 0).ToList();
	}

	//初回ダウンロードリストを返す
	public static IEnumerable<AdditionalFileVersion> GetFirstDownloadTargetFile()
	{
		if (downloadList == null) return null;

		// Entries with a negative package id make up the first-download set. The query runs lazily
		// over the list object that is current at the time of this call.
		return downloadList.Where(c => c.PackageId < 0);
	}

	//パッケージダウンロードリストを返す
	public static IEnumerable<AdditionalFileVersion> GetDownloadTargetPackageFile()
	{
		if (downloadList == null) return null;

		// GetValidPackageList is called once here, but the id projection is enumerated again each
		// time Contains tests an entry.
		var validPackageIdList = PackageManager.GetValidPackageList().Select(p => p.Id);

		return downloadList.Where(c => validPackageIdList.Contains(c.PackageId));
	}

    /// <summary>
    /// 指定したZipファイルに含まれるファイルリストを返す。
    /// </summary>
    public static List<AdditionalFileVersion> GetZipChild(string zipFileName)
    {
        // Children are found by their parentZipFileName column, which must equal the zip entry's
        // own name.
        return downloadList.Where(c => c.parentZipFileName == zipFileName).ToList();
    }

    //サーバーと通信できないときに使用するファイル一覧
	public static List<AdditionalFileVersion> GetOffLineModeFile()
	{
		if (downloadList == null) return null;

		//個別ダウンロードするもの
		var singleFiles = downloadList.Where(c => c.PackageId < 0);

		//パッケージダウンロード対象のもの
		var packageFiles = downloadList.Where
			(
				c => c.PackageId > 0
						&& PackageManager.GetPackage(c.PackageId) != null
						&& PackageManager.GetPackage(c.PackageId).BuiltIn
			);

		// An entry with package id 0 belongs to neither set. The two sets cannot overlap, so each
		// selected entry appears once in the result.
		return singleFiles.Union(packageFiles).Distinct().ToList();
	}

	//AdditionalFileVersionにしたがうファイルのパスを返します
	public static string FilePath(AdditionalFileVersion file)
	{
		string path = string.Empty;
		// Zip entries have no install path of their own and return null. Every other type gets its
		// directory plus the name; for example, a bgm entry a.acb gives soundDataBGMDir +
		// "/a.acb".
		switch (file.type)
		{
			case AdditionalFileVersion.eFileType.zip:

				//おかしいので抜ける
				return null;

			case AdditionalFileVersion.eFileType.asset:
				path = Global.PackageDirPath + "/" + file.name;
				break;
			case AdditionalFileVersion.eFileType.bgm:
				path = Global.soundDataBGMDir + "/" + file.name;
				break;
			case AdditionalFileVersion.eFileType.se:
				path = Global.soundDataSEDir + "/" + file.name;
				break;
			case AdditionalFileVersion.eFileType.intro:
				path = Global.soundDataINTRODir + "/" + file.name;
				break;
		}

		return path;
	}

	//ファイルのセーブとクラウドへのセーブを同時に行ってくれる関数
	public static void Save()
	{
		string hash = null;

		// FileSaver fills hash through the ref parameter. The hash is stored and the cloud save is
		// triggered only when the local save returns true.
		bool result = FileSaver.Save(
			Global.downloadVersionFilePath,
			downloadList,
			ref hash
		);

		if (result)
		{
			Pribetor.CloudOnce.CloudVariables.DownloadVersion = hash;
			SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
		}
	}

	private static void Load()
	{
		// When FileSaver returns null, the list starts empty. As a result, the next Update reports
		// every entry that has a positive version.
		downloadList = FileSaver.Load<List<AdditionalFileVersion>>(Global.downloadVersionFilePath);
		if (downloadList == null)
		{
			downloadList = new List<AdditionalFileVersion>();
		}
	}
}
