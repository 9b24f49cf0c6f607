/*
 * Collects app-wide constants: master data resource paths, the PlayerPrefs key, analytics tags,
 * save file locations and image resource paths. Fields built from Application paths are computed
 * once, when the class is first used. Paths under persistentDataPath hold saved player data, while
 * those under temporaryCachePath are scratch space.
 */
using UnityEngine;

public static class Global {

    /// <summary>
    /// エラー判定タイプ
    /// </summary>
    public enum NameErrorType
    {
        /// <summary>
        /// None means the name passed the check.
        /// </summary>
        None,
        ErrorNoName,
        ErrorContainBlockWord,
    }

    
	/// <summary>
	/// Built from constant strings, so the master paths are fixed at compile time and all share
	/// this base folder.
	/// </summary>
	public const string resoucesInternalMasterBasePath = "Common/InternalMasterIntl";
	public const string EnvironmentMasterPath = resoucesInternalMasterBasePath + "/Environment/EnvironmentMaster";
    public const string resoucesSkillMasterPath = resoucesInternalMasterBasePath + "/Skill/SkillMaster";
    public const string resoucesHowToPlayMasterPath = resoucesInternalMasterBasePath + "/Popup/HowToPlayMaster";
    public const string resoucesHelpMasterPath = resoucesInternalMasterBasePath + "/Popup/HelpMaster";

    // PlayerPrefs Key
    public const string PLAYERPREFS_KEY_PLAYED_GAME = "played";


    // アナリティックス
    public const string ANALYTICS_TAG_INITIALIZE_CATEGORY = "UT_Client_Initialize";
    /// <summary>
    /// The parameter name is shared by every initialization step. The step values mark the steps in
    /// order.
    /// </summary>
    public const string ANALYTICS_TAG_INITIALIZE_NAME = "step";
    public const string ANALYTICS_TAG_INITIALIZE_VALUE_STEP1 = "stepV2-1";// スタート
    public const string ANALYTICS_TAG_INITIALIZE_VALUE_STEP2 = "stepV2-2";// チュートリアルロゴ
    public const string ANALYTICS_TAG_INITIALIZE_VALUE_STEP3 = "stepV2-3";// タイトル通過
    public const string ANALYTICS_TAG_INITIALIZE_VALUE_STEP4 = "stepV2-4";// 進行先取得完了
    public const string ANALYTICS_TAG_INITIALIZE_VALUE_STEP5 = "stepV2-5";// シーン遷移


    public static readonly string playerDataPath = Application.persistentDataPath + "/player_data.dat";
    /// <summary>
    /// Holds the game history that MargeAndSave trims to its newest entries.
    /// </summary>
    public static readonly string GameLogPath = Application.persistentDataPath + "/game_history.dat";
    public static readonly string statisticsDataPath = Application.persistentDataPath + "/game_statistics.dat";
    public static readonly string packageStateDataPath = Application.persistentDataPath + "/package_state.dat";
    public static readonly string downloadVersionFilePath = Application.persistentDataPath + "/download_version.dat";
    public static string temporaryDirPath = Application.temporaryCachePath + "/tmp";// PackageLoader.szの中で使うので、外部からは呼ばないで。
    public static readonly string purchasedPackagePath
		= Application.persistentDataPath + "/purchased_package.dat";
    public static readonly string purchasedManagementPath
		= Application.persistentDataPath + "/purchased_management.dat";

    public static readonly string PackageDirPath = Application.persistentDataPath +"/package";
    public static readonly string appDataPath = Application.persistentDataPath +"/app_data.dat";

    public static readonly string MasterAssetBundleFileName = "master_intl.lab";
    public static readonly string MasterAssetBundlePath = PackageDirPath + "/" + Global.MasterAssetBundleFileName;
    /// <summary>
    /// D3 pads to at least three digits: package 7 gives ".../package/package007.lab", while 1234
    /// stays "package1234.lab".
    /// </summary>
    public static string PackageAssetBundlePath(int packageId)
    {
        return string.Format("{0}/package{1:D3}.lab", Global.PackageDirPath, packageId);
    }
    /// <summary>
    /// Uses the same naming as PackageAssetBundlePath with a "prepackage" prefix.
    /// </summary>
    public static string PackagePreLoadAssetBundlePath(int packageId)
    {
        return string.Format("{0}/prepackage{1:D3}.lab", Global.PackageDirPath, packageId);
    }

    /// <summary>
    /// Unlike the other directory paths, this one ends with a slash.
    /// </summary>
    public static readonly string unZipTemporary = Application.temporaryCachePath + "/unzip/";//unzipの時用
    public static readonly string soundBaseDir = Application.persistentDataPath + "/SOUND";
    public static readonly string soundDataBGMDir = soundBaseDir + "/BGM";
    public static readonly string soundDataSEDir = soundBaseDir + "/SE";
    public static readonly string soundDataINTRODir = soundBaseDir + "/INTRO";

    public static readonly string AchievementStatePath = Application.persistentDataPath + "/achievement_state.dat";

    public static readonly string skinStatePath = Application.persistentDataPath + "/skin_state.dat";

    public static readonly string userSettingsPath = Application.persistentDataPath + "/player_settings.dat";

    public static readonly string GameResumePath = Application.persistentDataPath + "/game_resume.dat";
    /// <summary>
    /// These are resource-relative paths, not file system paths. skinIconPath ends with an
    /// underscore, so it is used as a prefix.
    /// </summary>
    public static readonly string commonAtlasPath = "Common/Images/hd/CommonScene";
    public static readonly string skinIconPath = "Common/Images/hd/Jacket_";
    public static readonly string achievementIconAtlasImage = "Common/Images/hd/Icon_Achievement";
    public static readonly string achievementIconAtlasCommonImage = "Common/Images/hd/Icon_Achievement_Common";
	public static readonly string skillButtonPath = "Game/Images/hd/InGame_SkillButton";
	public static readonly string iconSkillPath = "Common/images/hd/Icon_Skill";
	public static readonly string howToPlayAtlasImage = "HowToPlay/Images/hd/HowToPlay";
    public static readonly string helpAtlasImage = "Help/Images/hd/Help";
}
