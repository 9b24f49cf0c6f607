/*
 * Serves package master data loaded from an asset bundle and answers lookups by package, skin,
 * avatar and region. The master is held in a static field. GetPackage, GetPackageBySkinId,
 * GetPackageByAvatarId and GetRegionPackageList load it on first use, while GetValidPackageList,
 * GetRegionPurchasePackageList and GetRegionChildPackageList expect it already loaded.
 * SetRegionInfo must run after the master is loaded, because the region lists filter on the
 * isShowByRegion flag it sets. Purchase records are read from a save file on each access, and
 * other purchase state comes from PurchaseManager.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class PackageManager
{
	#region Field

	//	マスターデータ群
	private static PackageMaster master;

	/// <summary>
	/// Holds the last purchase records read; the PurchasedPackageList getter overwrites it on every
	/// access.
	/// </summary>
	private static List<PurchasedPackage> purchasedPackageList;

	#endregion

	#region accessor

	/// <summary>パッケージの購入記録</summary>
	public static List<PurchasedPackage> PurchasedPackageList
	{
		get
		{
			// Reads the save file on every get and replaces the cached field with the result.
			purchasedPackageList = FileSaver.Load<List<PurchasedPackage>>(Global.purchasedPackagePath);

			// A null load result becomes a new empty list, which is not written to disk here.
			if(purchasedPackageList == null)
			{
				purchasedPackageList = new List<PurchasedPackage>();
			}
	
			return purchasedPackageList;
		}
	}

	#endregion

	public static string PackageAssetFileName(int id)
	{
		// D3 pads to at least three digits: id 7 gives "package007.lab" and id 1234 gives
		// "package1234.lab".
		return string.Format("package{0:D3}.lab", id);
	}

	public static string PrePackageAssetFileName(int id)
	{
		return string.Format("prepackage{0:D3}.lab", id);
	}

	public static string PackageSoundFileName(int id)
	{
		return string.Format("sound{0:D3}", id);
	}

	/// <summary>AssetBundleからマスターをロード</summary>
	public static bool InitializeAssetBundle()
	{
		// The field is assigned even when the bundle returns null, so a failed load leaves master
		// null and the later lazy loads try again.
		master = AssetBundleResouces.GetPackageMaster();
		if (master == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>ローカルデータからロード</summary>
	public static bool InitializeLoacalData()
	{
		// Performs no loading and always reports success.
		return true;
	}

	/// <summary>地域情報をセット</summary>
	public static bool SetRegionInfo()
	{
		//プレイヤーの地域IDを取得
		var region = RegionManager.GetPlayerRegion();
		if (region == null)
		{
			return false;
		}

		//地域情報取得
		var regioninfo = RegionManager.GetRegion(region.RegionId);
		// Fails without changes if the region is unknown or the master is not loaded yet, so
		// InitializeAssetBundle has to run first.
		if (regioninfo == null || null == master)
		{
			return false;
		}
		
		// Only sets flags to true, and packages outside the region keep whatever flag they had.
		// Running this for a second region therefore adds to the first region's visible set.
		foreach(var package in master.PackageList.Where(p => regioninfo.PackageIdList.Contains(p.Id)))
		{
			package.isShowByRegion = true;
		}

		return true;
	}

	/// <summary>指定したパッケージを取得</summary>
	public static PackageMaster.Package GetPackage(int id)
	{
		if (master == null)
		{
			InitializeAssetBundle();
		}

		// Returns null when no package has this id.
		return master.PackageList.FirstOrDefault(c => c.Id == id);
	}

	/// <summary>購入済みのパッケージリストを取得</summary>
	public static IEnumerable<PackageMaster.Package> GetValidPackageList()
	{
		//無料パック+購入済みパックをリストアップ
		return
			master.PackageList.Where(p => p.BuiltIn)
			.Union(master.PackageList.Where(p => PurchaseManager.GetValidPurchasedList().Any(vp => PurchaseManager.GetPurchase(vp).PackageId == p.Id)));
	}

	/// <summary>指定したパッケージに入っているすべてのスキンIDリストを取得</summary>
	public static List<int> GetPackgaeAllSkinId(int packageId)
	{
		var package = GetPackage(packageId);
		// An Album returns its own hard-level list, not a copy. A parentless Single gathers its
		// children's skins, a Single with a parent returns its own hard list, and any other type
		// gives an empty list.
		if (package.Type == PackageMaster.Package.eType.Album)
		{
			return package.HardSkinIdList;
		}
		else if (package.Type == PackageMaster.Package.eType.Single)
		{
			if (package.ParentId == 0)
			{
				//親がいないSingleタイプのスキンのとき
				List<int> list = new List<int>();
				// Only children flagged visible for the region are included, in master order, and
				// each is resolved through this same method. Example: visible children with hard
				// lists [1,2] and [3] give a new list [1,2,3].
				foreach (var child in GetRegionChildPackageList(package.Id))
				{
					list.AddRange(GetPackgaeAllSkinId(child.Id));
				}
				return list;
			}

			return package.HardSkinIdList;
		}
		else
		{
			return new List<int>();
		}
	}

	public static List<int> GetPackageSKilIdListByLevel(int packageId, PlayerData.eGameLevel level)
	{
		var package = GetPackage(packageId);
		// ENDLESS and any other level fall through to the hard list, as HARD does.
		switch (level)
		{
		case PlayerData.eGameLevel.EASY:
			return package.EasySkinIdList;
		case PlayerData.eGameLevel.NORMAL:
			return package.NormalSkinIdList;
		case PlayerData.eGameLevel.HARD:
			return package.HardSkinIdList;
		default:
			return package.HardSkinIdList;
		}
	}

	/// <summary>指定したスキンが含まれるパッケージを取得</summary>
	public static PackageMaster.Package GetPackageBySkinId(int skinId)
	{
		if (master == null)
		{
			InitializeAssetBundle();
		}
		// Only hard lists are searched, and the first package in master order that holds the skin
		// wins.
		return master.PackageList.FirstOrDefault(p => p.HardSkinIdList.Contains(skinId));
	}

	public static int GetStageNumberBySkinId(int skinId)
	{
		var package = GetPackageBySkinId(skinId);
		// Gives a 1-based stage number: index 2 gives stage 3. A skin missing from the list gives
		// index 0, so it also returns 1, as does a skin that no pack's hard list holds.
		if (package == null) return 1;
		return package.HardSkinIdList.Select((s, idx) => new { s, idx }).Where(s => s.s == skinId).Select(s => s.idx).FirstOrDefault() + 1;
	}

	public static string GetPackageNameBySkinId(int skinId)
	{
		var package = GetPackageBySkinId(skinId);
		if (package == null) return null;

		return package.PackageName;
	}

	/// <summary>指定したアバターが含まれるパッケージを取得</summary>
	public static PackageMaster.Package GetPackageByAvatarId(int avatarId)
	{
		if (master == null)
		{
			InitializeAssetBundle();
		}
		// Returns the first package in master order whose avatar list holds the id, or null if
		// none does.
		return master.PackageList.FirstOrDefault(p => p.AvatarIdList.Contains(avatarId));
	}

	/// <summary>地域で表示するパッケージリストを取得(Show状態かの確認をしない)</summary>
	public static IEnumerable<PackageMaster.Package> GetRegionPackageList()
	{
		// Tries a lazy load and returns null, not an empty sequence, when the master still cannot
		// be loaded. The Where is deferred, so flags set after this call are seen when the result
		// is enumerated.
		if (master == null && !InitializeAssetBundle())
		{
			return null;
		}
		return master.PackageList.Where(p => p.isShowByRegion);
	}

	/// <summary>地域で表示する任意のパッケージリストを取得</summary>
	public static IEnumerable<PackageMaster.Package> GetRegionPurchasePackageList(bool isIncludeTrial = true)
	{
		// Unlike GetRegionPackageList, this does not try to load the master, so callers get null
		// until it is loaded.
		if (master == null)
		{
			return null;
		}

		// With isIncludeTrial false, every valid visible package passes. With it true, an Album
		// passes only if PurchaseManager.IsPaiedPack says so, and other types always pass.
		return GetValidPackageList()
			.Where(p => p.isShowByRegion)
			.Where(p => !isIncludeTrial || p.Type != PackageMaster.Package.eType.Album || PurchaseManager.IsPaiedPack(p.Id));
	}

	/// <summary>地域で表示する親の子パッケージリストを取得</summary>
	public static IEnumerable<PackageMaster.Package> GetRegionChildPackageList(int parentId)
	{
		// The query is deferred and has no null check, so the master must be loaded before
		// enumeration, and results follow the isShowByRegion flags at that time.
		return master.PackageList
			.Where(p => p.isShowByRegion && p.ParentId == parentId);
	}
}
