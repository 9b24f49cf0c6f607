/*
 * Loads the master data objects from the master asset bundle once and hands them out through
 * static getters. Initialize opens the bundle, loads every master, unloads the bundle with
 * Unload(false) and reports success only if the required masters were found. Until that has run,
 * every getter returns null. Language dictionaries are not stored; each request opens the master
 * bundle again.
 */
using System.IO;
using UnityEngine;

public static class AssetBundleResouces
{
	/// <summary>
	/// 初期化済みかどうか
	/// </summary>
	private static bool doneInit;

	/// <summary>
	/// パッケージマスタ
	/// </summary>
	private static PackageMaster packageMaster;

	/// <summary>
	/// リージョンマスタ
	/// </summary>
	private static RegionMaster regionMaster;

	/// <summary>
	/// 国マスタ
	/// </summary>
	private static CountryMaster countryMaster;

	/// <summary>
	/// アイテムマスタ
	/// </summary>
	private static PurchaseMaster purchaseMaster;

	/// <summary>
	/// アバターマスタ
	/// </summary>
	private static AvatarMaster avatarMaster;

	/// <summary>
	/// ゲームアバターマスタ
	/// </summary>
	private static GameAvatarMaster gameAvatarMaster;

	/// <summary>
	/// アバターレベルテーブルマスタ
	/// </summary>
	private static AvatarLevelTableMaster avatarLevelTableMaster;

	/// <summary>
	/// アチーブメントマスタ
	/// </summary>
	private static AchievementMaster achievementMaster;

	/// <summary>
	/// 報酬マスタ
	/// </summary>
	private static RewardMaster rewardMaster;
	
	/// <summary>
	/// スキンマスタ
	/// </summary>
	private static SkinMaster skinMaster;

	/// <summary>
	/// スキン詳細マスタ
	/// </summary>
	private static SkinDetailMaster skinDetailMaster;

	/// <summary>
	/// サウンドマスタ
	/// </summary>
	private static SoundMaster soundMaster;

	/// <summary>
	/// ランキングデフォルトマスタ
	/// </summary>
	private static DefaultRankingMaster defaultRankingMaster;

	/// <summary>
	/// Webページマスタ
	/// </summary>
	private static WebPageMaster webPageMaster;

	/// <summary>
	/// NGワードマスタ
	/// </summary>
	private static BlockWordMaster blockWordMaster;

	/// <summary>
	/// スキルマスタ
	/// </summary>
	private static SkillMaster skillMaster;

	/// <summary>
	/// 初期化
	/// </summary>
	public static bool Initialize()
	{
		// Returns false both when it has already run and when loading fails, so false alone does
		// not tell the caller whether the masters are usable.
		if(doneInit)
		{
			return false;
		}
		doneInit = true;

		if(!InitMasterAssets())
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// マスターアセット読み込み
	/// </summary>
	public static bool InitMasterAssets()
	{
		// Opens the bundle synchronously and loads sixteen masters by their asset names. It can
		// also be called directly, without the doneInit guard, and each call loads the masters
		// again and replaces the stored ones.
		if(!File.Exists(Global.MasterAssetBundlePath))
		{
			return false;
		}

		AssetBundle masterAssetBundle = AssetBundle.LoadFromFile(Global.MasterAssetBundlePath);
		if(masterAssetBundle == null)
		{
			return false;
		}

		packageMaster = masterAssetBundle.LoadAsset<PackageMaster>("PackageMaster");
		regionMaster = masterAssetBundle.LoadAsset<RegionMaster>("RegionMaster");
		countryMaster = masterAssetBundle.LoadAsset<CountryMaster>("CountryMaster");
		purchaseMaster = masterAssetBundle.LoadAsset<PurchaseMaster>("PurchaseMaster");
		avatarMaster = masterAssetBundle.LoadAsset<AvatarMaster>("AvatarMaster");
		gameAvatarMaster = masterAssetBundle.LoadAsset<GameAvatarMaster>("GameAvatarMaster");
		avatarLevelTableMaster = masterAssetBundle.LoadAsset<AvatarLevelTableMaster>("AvatarLevelTableMaster");
		achievementMaster = masterAssetBundle.LoadAsset<AchievementMaster>("AchievementMaster");
		rewardMaster = masterAssetBundle.LoadAsset<RewardMaster>("RewardMaster");
		skinMaster = masterAssetBundle.LoadAsset<SkinMaster>("SkinMaster");
		skinDetailMaster = masterAssetBundle.LoadAsset<SkinDetailMaster>("SkinDetailMaster");
		soundMaster = masterAssetBundle.LoadAsset<SoundMaster>("SoundMaster");
		defaultRankingMaster = masterAssetBundle.LoadAsset<DefaultRankingMaster>("DefaultRankingMaster");
		webPageMaster = masterAssetBundle.LoadAsset<WebPageMaster>("WebPageMaster");
		blockWordMaster = masterAssetBundle.LoadAsset<BlockWordMaster>("BlockWordMaster");
		skillMaster = masterAssetBundle.LoadAsset<SkillMaster>("SkillMaster");
		// Unload(false) keeps the loaded master objects alive after the bundle is released.
		masterAssetBundle.Unload(false);

		// Only ten masters are required for success. The skin, skin detail, sound, default
		// ranking, web page and skill masters may be null while this still returns true.
		return packageMaster != null && regionMaster != null && countryMaster != null && purchaseMaster != null
			&& avatarMaster != null && gameAvatarMaster != null && avatarLevelTableMaster != null && achievementMaster != null
			&& rewardMaster != null && blockWordMaster != null;
	}

	/// <summary>
	/// パッケージマスタを取得します
	/// </summary>
	public static PackageMaster GetPackageMaster()
	{
		return packageMaster;
	}

	/// <summary>
	/// リージョンマスタを取得します
	/// </summary>
	public static RegionMaster GetRegionMaster()
	{
		return regionMaster;
	}

	/// <summary>
	/// 国マスタを取得します
	/// </summary>
	public static CountryMaster GetCountryMaster()
	{
		return countryMaster;
	}

	/// <summary>
	/// アイテムマスタを取得します
	/// </summary>
	public static PurchaseMaster GetPurchaseMaster()
	{
		return purchaseMaster;
	}

	/// <summary>
	/// アバターマスタを取得します
	/// </summary>
	public static AvatarMaster GetAvatarMaster()
	{
		return avatarMaster;
	}

	/// <summary>
	/// ゲームアバターマスタを取得します
	/// </summary>
	public static GameAvatarMaster GetGameAvatarMaster()
	{
		return gameAvatarMaster;
	}

	/// <summary>
	/// アバターレベルテーブルマスタを取得します
	/// </summary>
	public static AvatarLevelTableMaster GetAvatarLevelTableMaster()
	{
		return avatarLevelTableMaster;
	}

	/// <summary>
	/// アチーブメントマスタを取得します
	/// </summary>
	public static AchievementMaster GetAchievementMaster()
	{
		return achievementMaster;
	}

	/// <summary>
	/// 報酬マスタを取得します
	/// </summary>
	public static RewardMaster GetRewardMaster()
	{
		return rewardMaster;
	}

	/// <summary>
	/// スキンマスタを取得します
	/// </summary>
	public static SkinMaster GetSkinMaster()
	{
		return skinMaster;
	}

	/// <summary>
	/// スキン詳細マスタを取得します
	/// </summary>
	public static SkinDetailMaster GetSkinDetailMaster()
	{
		return skinDetailMaster;
	}

	/// <summary>
	/// サウンドマスタを取得します
	/// </summary>
	public static SoundMaster GetSoundMaster()
	{
		return soundMaster;
	}

	/// <summary>
	/// ランキングデフォルトマスタを取得します
	/// </summary>
	public static DefaultRankingMaster GetDefaultRankingMaster()
	{
		return defaultRankingMaster;
	}

	/// <summary>
	/// Webページマスタを取得します
	/// </summary>
	public static WebPageMaster GetWebPageMaster()
	{
		return webPageMaster;
	}

	/// <summary>
	/// NGワードマスタを取得します
	/// </summary>
	public static BlockWordMaster GetBlockWordMaster()
	{
		return blockWordMaster;
	}

	/// <summary>
	/// スキルマスタを取得します
	/// </summary>
	public static SkillMaster GetSkillMaster()
	{
		return skillMaster;
	}

	/// <summary>
	/// Loads the LangDictionary named after the enum value, for example SystemLanguage.Japanese
	/// gives "Japanese". It opens and unloads the master bundle on every call and caches nothing,
	/// so callers should keep the result.
	/// </summary>
	public static LangDictionary GetLangDictionary(SystemLanguage lang)
	{
		AssetBundle langAssetBundle = AssetBundle.LoadFromFile(Global.MasterAssetBundlePath);
		LangDictionary langDictionary = langAssetBundle.LoadAsset<LangDictionary>(lang.ToString());
		langAssetBundle.Unload(false);
		return langDictionary;
	}
}
