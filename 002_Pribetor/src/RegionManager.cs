/*
 * Loads the region and country masters from the asset bundle and answers lookups in them, loading
 * the masters on first use. Initialize stops at the first missing master, so the region master can
 * be set while the country master stays null.
 */
using UnityEngine;
using System.Linq;

public static class RegionManager
{
	private static RegionMaster regionMaster;
	private static CountryMaster countryMaster;

	private static string prefsKey = "countryId";

	public static bool Initialize()
	{
		regionMaster = AssetBundleResouces.GetRegionMaster();
		if(regionMaster == null)
		{
			return false;
		}

		countryMaster = AssetBundleResouces.GetCountryMaster();
		if (countryMaster == null)
		{
			return false;
		}

		return true;
	}

	/// <summary>地域データのマスターバージョンを取得する</summary>
	/// <returns>マスターバージョン</returns>
	public static int GetMasterVersion()
	{
		if (regionMaster == null)
		{
			Initialize();
		}
		return regionMaster.Version;
	}

	/// <summary>地域IDのセーブデータを作成</summary>
	/// <param name="countryId">地域ID</param>
	public static void SetRegion(int countryId)
	{
		PlayerPrefs.SetInt(prefsKey, countryId);
	}

	/// <summary>プレイヤーの地域情報を取得する</summary>
	/// <returns>地域情報</returns>
	public static RegionMaster.Region GetPlayerRegion()
	{
		// Returns null when the masters cannot be loaded, instead of failing later.
		if (regionMaster == null && !Initialize())
		{
			return null;
		}

		//プレイヤーの地域IDを取得
		int regionId = 4;
		// The lookup uses the fixed regionId above and returns null if no region in the master has
		// it.
		return regionMaster.RegionList.FirstOrDefault(c => c.RegionId == regionId);
	}

	/// <summary>指定した地域の情報を取得</summary>
	/// <param name="regionId">地域ID</param>
	/// <returns>地域情報</returns>
	public static RegionMaster.Region GetRegion(int regionId)
	{
		if (regionMaster == null && !Initialize())
		{
			return null;
		}
		return regionMaster.RegionList.FirstOrDefault(c => c.RegionId == regionId);
	}

	/// <summary>地域番号から国情報を取得する</summary>
	/// <param name="countryId">国ID</param>
	/// <returns>国情報</returns>
	public static CountryMaster.Country GetCountry(int countryId)
	{
		if (countryMaster == null)
		{
			Initialize();
		}
		return countryMaster.CountryList.FirstOrDefault(c => c.CountryId == countryId);
	}
}
