/*
 * Drives app startup as a chain of callbacks: a fixed table of manager initializers runs in stages
 * keyed by its order value, with downloads in between. ExecutionInitialize runs the stage below
 * 100 and then goes online or offline by reachability. Online, it checks the version, fetches the
 * file list, health-checks and downloads master data, and reruns failed entries below 200. It then
 * waits for purchasing, health-checks and downloads the remaining files, runs every entry still
 * failed and ends in LastInitialize. Offline, it health-checks the locally kept files and ends in
 * EndOffline. Both end points set isInited last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.CrashLog;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using UniRx;

/// <summary>
/// The static fields isInited, isOnlyOneTimeInited and initStateList outlive the scene reload done
/// by ReStart, so they carry state from one startup pass into the next.
/// </summary>
public class GlobalInitializer : SingletonMonoBehaviour<GlobalInitializer>
{
	#region Variable

	/// <summary>
	/// アプリ起動時NPCのレベル
	/// </summary>
	[Header("注意:アプリ起動時に１度だけ設定されます")]
	[SerializeField]
	private PlayerData.eGameLevel gameLevel;

	/// <summary>
	/// アプリ起動時GameMode
	/// </summary>
	[SerializeField]
	private PlayerData.eGameMode gameMode;

	/// <summary>
	/// アプリ起動時PackageId
	/// </summary>
	[SerializeField]
	private int packageId;

	/// <summary>
	/// アプリ起動時AvatarId
	/// </summary>
	[SerializeField]
	private int avatarId;

	/// <summary>
	/// アプリ起動時SkinId
	/// </summary>
	[SerializeField]
	private int skinId;


	/// <summary>
	/// 初期化済みフラグ
	/// </summary>
	private static bool isInited = false;

	/// <summary>
	/// 一度だけ初期化済みフラグ
	/// </summary>
	private static bool isOnlyOneTimeInited = false;

	/// <summary>
	/// 初期化関数定義リスト
	/// </summary>
	private static List<InitializeState> initStateList = null;

	/// <summary>
	/// ダウンロード済みメタデータのバージョンが違った場合のリスト
	/// </summary>
	private List<AdditionalFileVersion> differntVersionList = null;
	#endregion Variable


	#region Property
	/// <summary>
	/// 起動時の初期化が完了したか
	/// </summary>
	public static bool IsInited { get { return isInited; } }
	#endregion Property


	#region Method
	/// <summary>
	/// 再起動
	/// </summary>
	public static void ReStart()
	{
		// The popup is hidden before the SplashScene reload, which runs startup again from the
		// beginning.
		SingletonMonoBehaviour<ProgressPopup>.Instance.Hide();

		isInited = false;
		// Set to true so the one-time block in ExecutionInitialize does not run again after a
		// restart.
		isOnlyOneTimeInited = true;

		PlaySoundManager.StopBgm();
		PlaySoundManager.ResetEvent();
		SceneManager.LoadScene("SplashScene");
	}

	/// <summary>
	/// 再起動
	/// </summary>
	public static void CleanAndReStart()
	{
		// The package and sound directories are emptied first, so the restarted pass finds those
		// files missing in its health checks and downloads them again.
		DeletePackageAndSoundFile();
		ReStart();
	}

	/// <summary>
	/// パッケージ本体を削除
	/// </summary>
	static void DeletePackageAndSoundFile()
	{
		FileTools.CleanDirectory(Global.PackageDirPath);
		FileTools.CleanDirectory(Global.soundBaseDir);
	}

	/// <summary>
	/// 各初期化処理を呼び出し用の定義リストを作成
	/// </summary>
	void RegisterInitilizeFunction()
	{
		// Each entry pairs an order with a function returning success. Entries below 100 run at
		// startup and entries below 200 run after master data is downloaded. Order 210 runs only
		// in the final pass, online or offline. LINQ OrderBy is stable, so equal orders keep the
		// order in which they are added here. At startup that gives EnvironmentManager (5), then
		// AdditionalFileVersionManager (10), then the order-20 entries top to bottom.
		var list = new List<InitializeState>();

		// DLしたファイルのバージョン管理
		list.Add(new InitializeState("AdditionalFileVersionManager", 10, () => { return AdditionalFileVersionManager.Initialize(); })); //!< jsonから読み込む

		//PUA環境の初期化
		list.Add(new InitializeState("EnvironmentManager", 5, () => { return EnvironmentManager.Initialize(); })); //!< LocalDataから読み込む

		// 多言語化初期化
		list.Add(new InitializeState("LocalizeManager", 20, () => { return LocalizeManager.Initialize(); })); //!< jsonから読み込む

		// PlayerDataの初期化
		list.Add(new InitializeState("PlayerData", 20, () => { return PlayerData.Initialize(); }));　//!< jsonから読み込む

		//PackageManagerの定義
		list.Add(new InitializeState("PackageManager", 110, () => { return PackageManager.InitializeAssetBundle(); }));
		// Local data for this manager runs at order 20 in the first stage. The asset bundle entry
		// added above runs at 110, only after the download.
		list.Add(new InitializeState("PackageManager", 20, () => { return PackageManager.InitializeLoacalData(); })); //!< jsonから読み込む

		//PurchaseManager初期化
		list.Add(new InitializeState("PurchaseManager", 110, () => { return PurchaseManager.InitializeAssetBundle(); }));
		list.Add(new InitializeState("PurchaseManager", 20, () => { return PurchaseManager.InitializeLoacalData(); })); //!< jsonから読み込む

		//スキルパッケージの初期化
		list.Add(new InitializeState("SkillManager", 110, () => { return SkillManager.Initialize(); }));  //!< assetbundleから読み込む

		//サンプルの初期化
		list.Add(new InitializeState("SoundManager", 110, () => { return SoundManager.Initialize(); }));

		//ランキングの初期化
		list.Add(new InitializeState("DefaultRankingManager", 110, () => { return DefaultRankingManager.Initialize(); })); //!< assetbundleから読み込む

		//アバターの初期化
		list.Add(new InitializeState("AvatarManager", 110, () => { return AvatarManager.Initialize(); })); //!< assetbundleから読み込む

		//ゲーム設定情報の確認
		list.Add(new InitializeState("GameInfomationManager", 20, () => { return GameInfomationManager.Intialize(); }));

		//インストール確認用のステート管理
		list.Add(new InitializeState("PackageStateManager", 20, () => { return PackageStateManager.Initialize(); })); //!< jsonから読み込む

		//実績の初期化
		list.Add(new InitializeState("AchievementManager", 110, () => { return AchievementManager.InitializeAssetBundle(); }));  //!< assetbundleから読み込む
		// As with the package and purchase managers, the asset bundle part of this manager (110)
		// runs later than its local data part (20).
		list.Add(new InitializeState("AchievementManager", 20, () => { return AchievementManager.InitializeLocalData(); }));  //!< jsonから読み込む

		//アセットバンドルデータ管理の初期化
		list.Add(new InitializeState("AssetBundleResouces", 100, () => { return AssetBundleResouces.Initialize(); }));  //!< assetbundleから読み込む

		// ユーザー設定の読み込み処理 (プレイヤーデータと分離しているため個別に初期化処理を記述)
		list.Add(new InitializeState("UserSettings", 20, () => { return UserSettings.Initialize(); }));  //!< jsonから読み込む

		//最初から表示するパッケージのインスタンス化
		list.Add(new InitializeState("AssetBundlePackageResouces", 210, () => { return AssetBundlePackageResouces.InstantiatePreLoadPackage(); }));

		//ブロック禁止登録
		list.Add(new InitializeState("BlockWordMaster", 110, () => { return BlockWordManager.Initialize(); }));  //!< assetbundleから読み込む

		//リージョン情報初期化
		list.Add(new InitializeState("RegionManager", 110, () => { return RegionManager.Initialize(); }));  //!< assetbundleから読み込む

		// パッケージマネージャーのリージョン情報
		list.Add(new InitializeState("PackageStateManager", 120, () => { return PackageManager.SetRegionInfo(); }));
		// 実績マネージャーのリージョン情報
		list.Add(new InitializeState("AchievementManager", 120, () => {  return AchievementManager.SetRegionInfo(); }));

		// スキンマネージャ
		list.Add(new InitializeState("SkinManager", 20, () => { return SkinManager.InitializeLoacalData(); }));

		// The list is static and built only when it is still null. After ReStart the same entries
		// and their isSuccess flags are reused.
		initStateList = list;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void ExecutionInitialize()
	{
		// 起動時に１度だけ
		if (!isInited)
		{
			// On a restart initStateList is already set, so the earlier entries and their flags
			// are kept.
			if (initStateList == null)
			{
				RegisterInitilizeFunction();
			}
			// Runs every entry below 100 again regardless of its flag. Entries at 100 or above
			// that succeeded in an earlier pass keep isSuccess and are skipped by the later
			// stages.
			StartInitialize();

			// Because both the first pass and ReStart set the flag, this block runs at most once
			// per process.
			if (!isOnlyOneTimeInited)
			{
				isOnlyOneTimeInited = true;

				CrashReporting.Init("YOUR_CRASH_REPORTING_APP_ID", "1.5.0", string.Empty);
				
				CleanIconBadge();
			}
		}

		// それぞれ中身のデータを変更するデータがあるのですべてのデータの初期化後に行う
		StartDownload();
	}

	/// <summary>
	/// 各初期化処理が通常終了しする処理
	/// </summary>
	void StartInitialize()
	{
		// Local app data is initialized before the staged entries run.
		LocalAppDataController.Initialize();

		// 開始時に初期化が必要なマネージャー
		foreach (var state in initStateList.Where(c => c.order < 100).OrderBy(c => c.order).ToList())
		{
			// The result overwrites the flag, so an entry that returns false here is retried by
			// each later stage.
			state.isSuccess = state.initializeFunc();
		}

		// The Step1 analytics event is sent only while no player is registered. LastInitialize
		// sends Step11 under the same condition.
		if (!PlayerData.IsPlayerRegistered())
		{
			TotalAnalytics.CustomEvent("UT_Client_Inilialize", "step", "Step1");
		}

		// 一時保存用のフォルダを作成
		if (!System.IO.Directory.Exists(Global.unZipTemporary))
		{
			System.IO.Directory.CreateDirectory(Global.unZipTemporary);
		}

		
		// 実績アイコンのAtlasは特別
		AtlasCache.DeleteAtlasByAtlasPath(Global.achievementIconAtlasImage);
	}

	/// <summary>
	/// 各初期化処理が通常終了しした後の処理
	/// </summary>
	void StartDownload()
	{
		// Only full unreachability goes offline directly. Any other reachability tries the version
		// check and can still fall back to offline through its callbacks.
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			StartOffLineInitialize();
		}
		else 
		{
			SingletonMonoBehaviour<ProgressPopup>.Instance.Show(ProgressPopup.eStatus.VersionCheck);

			DownloadVersionAndMessage.StartDownloadVersionAndMessage(OnDownLoadVersionAndMessageCallBack);
		}
	}

	/// <summary>
	/// Receives the version download result. Both a failed download and a non-null message from the
	/// version file show a dialog that continues offline.
	/// </summary>
	void OnDownLoadVersionAndMessageCallBack(bool res)
	{
		// ダウンロード出来ていない場合はオフラインモード
		if (!res)
		{
			// 強制的にオフラインモードに変更
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_01"), OnErrorToOffLineModeDialogCallBack);
			return;
		}
		// 保守中の場合はフレーメーションの表示
		else if(DownloadAndInitializeStatus.Message != null)
		{
			// バージョンファイルから取得したメッセージを表示
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), DownloadAndInitializeStatus.Message, OnErrorToOffLineModeDialogCallBack);
			return;
		}

		// Online initialization continues only when the download succeeded and no message was set.
		StartOnLineInitialize();
	}

	void OnErrorToOffLineModeDialogCallBack()
	{
		// The offline start is deferred through a coroutine instead of being called from inside
		// the dialog callback.
		StartCoroutine(CoStartOffLineInitialize());
	}
	IEnumerator CoStartOffLineInitialize()
	{
		// Waits one frame before starting offline.
		yield return null;
		StartOffLineInitialize();
	}


	/// <summary>
	/// 各初期化処理が通常終了しした後の処理
	/// </summary>
	void StartOnLineInitialize()
	{
		//起動時に表示するイントロ初期化
		if(!PlayerPrefs.HasKey("isFirst"))
		{
			// The key is written before the intro starts, so the intro is triggered only on a
			// launch where the key was absent.
			PlayerPrefs.SetInt("isFirst", 1);
			IntroDownload.StartIntro();
		}

		// ダウンロードの準備
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.FileListCheck);

		DownLoadAdditionalFileList.StartDownloadListFile(OnDownLoadAdditionalFileCallBack);
	}

	/// <summary>
	/// A null list means the file list download failed and leads to offline mode. Any other list,
	/// empty included, is kept for OnCompleteHelthCheckCallBack.
	/// </summary>
	void OnDownLoadAdditionalFileCallBack(List<AdditionalFileVersion> diffList)
	{
		// ダウンロード出来ていない場合はオフラインモード
		if (diffList == null)
		{
			// 強制的にオフラインモードに変更
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_02"), OnErrorToOffLineModeDialogCallBack);
			return;
		}

		// ダウンロードサーバ上にあるマスターファイルを取得
		differntVersionList = diffList;

		var masterfileList = AdditionalFileVersionManager.GetMasterFile();

		// ダウンロードしたマスタのファイルが壊れていないか確認する
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.FileCheck);

		// Only the master files are checked here. The callback receives the entries that are
		// missing or damaged.
		HealthCheckPackage.HealthCheck(masterfileList, OnHelthCheckMasterFileCallBack);
	}

	void OnHelthCheckMasterFileCallBack(List<AdditionalFileVersion> list)
	{
		// ヘルスチェクの結果ファイルが無いとか破損があるのでダウンロードを行う
		if (list.Count > 0)
		{
			SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.FileCheck);
			// Distinct drops repeated entries before the download.
			DownLoadAdditionalFile.StartDownloadFile(list.Distinct().ToList(), OnCompleteMasterDownload);
		}
		else
		{
			// When nothing needs downloading, the completion path runs directly with success.
			OnCompleteMasterDownload(true);
		}
	}

	void OnCompleteMasterDownload(bool success)
	{
		// A failed master download does not fall back to offline. The dialog restarts the whole
		// startup instead.
		if (!success)
		{
			//強制的に再起動させる
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_03"), ReStart);
			return;
		}

		// Reruns every entry below 200 whose flag is still false. That covers the 100, 110 and 120
		// entries and any entry below 100 that failed earlier. Order 210 is left for
		// OnCompleteDownload.
		foreach (var state in initStateList.Where(c => !c.isSuccess && c.order < 200).OrderBy(c => c.order).ToList())
		{
			state.isSuccess = state.initializeFunc();
		}

		StartCoroutine(OnInitializePurchasing());
	}

	/// <summary>
	/// 課金処理のチェック完了まで待つ
	/// </summary>
	IEnumerator OnInitializePurchasing()
	{
		SingletonMonoBehaviour<PurchaseManager>.Instance.InitializePurchasing();

		// Polls once per frame with no time limit. The health check starts only after purchasing
		// reports that it is initialized.
		while (!SingletonMonoBehaviour<PurchaseManager>.Instance.IsInitialized())
		{
			yield return null;
		}
		
		StartHelthCheck();
	}

	void StartHelthCheck()
	{
		// ダウンロード後にヘルスチェックを行う
		var defaultTarget = AdditionalFileVersionManager.GetFirstDownloadTargetFile();
		var defaultPackageTarget = AdditionalFileVersionManager.GetDownloadTargetPackageFile();

		// Union merges the first-download targets and the package targets, dropping duplicates.
		var targetfileList = defaultTarget.Union(defaultPackageTarget).ToList();

		SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.FileCheck);
		HealthCheckPackage.HealthCheck(targetfileList, OnCompleteHelthCheckCallBack);
	}

	void OnCompleteHelthCheckCallBack(List<AdditionalFileVersion> list)
	{
		// マスターデータを書き換えた場合は今回の更新でマスター以外のTargetを引っ張っているのでここで判断
		if (differntVersionList != null)
		{
			// Adds the changed entries from the file list that have a PackageId of 0 or less and
			// whose name does not contain the lowercase text "master". The master files were
			// already handled in OnCompleteMasterDownload.
			list.AddRange(differntVersionList.Where(c => c.PackageId <= 0 && c.name.IndexOf("master") < 0));
		}

		var firstList = list.Distinct().ToList();
		
		// ダウンロードの準備
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.Downloads);
		// The progress maximum is the deduplicated count. For example, three health-check results
		// plus two added entries, one of them already present, give four.
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetMaxDownLoadNum(firstList.Count);
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetProgressRate(0);

		// ダウンロードの開始
		DownLoadAdditionalFile.StartDownloadFile(firstList, OnCompleteDownload);
	}

	void OnCompleteDownload(bool success)
	{
		if (success) 
		{
			// File versions are saved only when the download succeeded. The initializers below
			// still run either way.
			AdditionalFileVersionManager.Save();
		}

		// ダウンロード後に初期化が必要なマネージャー
		foreach (var state in initStateList.Where(c => !c.isSuccess).OrderBy(c => c.order).ToList())
		{
			// Every entry still false runs here, including order 210, which no earlier stage
			// includes.
			state.isSuccess = state.initializeFunc();
		}

		// ニュースを受け取るタイミングが分からないので通知が間に合わないタイミングがあるとダメだが、一応５秒間だけ機会を与える
		ObservableWWW.GetWWW("https://patch-cdn.example/INFO/update_news_time.txt").Timeout(TimeSpan.FromSeconds(5)).Finally(LastInitialize).Subscribe(suc =>
		{
			// A response with an error text leaves UIHomeScene.IsViewNews untouched.
			if (!string.IsNullOrEmpty(suc.error))
			{
				return;
			}

			// The error handler below is empty and the request has a five-second timeout. Finally
			// calls LastInitialize on success, error or timeout alike.
			UIHomeScene.IsViewNews = LocalAppDataController.CheckAndSaveUpdateNews(suc.text);
		}, error => {});

	}


	/// <summary>
	/// The online end point reloads localization, sound data and local app data, then closes the
	/// loading UI and sets isInited last.
	/// </summary>
	void LastInitialize()
	{
		//言語管理の再ロード
		LocalizeManager.Initialize();
		// The language dictionary from asset bundles is added only after
		// LocalizeManager.Initialize has reloaded.
		LocalizeManager.LoadAdditionalLangDictionary(AssetBundleResouces.GetLangDictionary(LocalizeManager.GetCurrentLang()));

		// サウンドデータの登録
		RegistSoundData();

		//LocalAppData(上位互換用の保存領域)に情報を合わせて読み込む
		LocalAppDataController.ConvertLocalDataForVersion();

		//現在のバージョンを保存する
		LocalAppDataController.WriteVersion("1.5.0");

		// ローディングを開始しないと閉じれないので
		OutGameScene.HideBarrier();

		//イントロの切り替え用のボタンをセットアップする
		IntroDownload.SetActiveTaps();

		//ローディングポップアップを閉じる
		SingletonMonoBehaviour<ProgressPopup>.Instance.Hide();

		// 初期化済み
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Title);

		if (!PlayerData.IsPlayerRegistered())
		{
			TotalAnalytics.CustomEvent("UT_Client_Inilialize", "step", "Step11");
		}

		TotalAnalytics.CustomEvent("UT_Client_Play_Online", "on", 1);

		// The count raised by each offline start in EndOffline is reported here once online, then
		// reset to 0.
		if (PlayerData.GetOfflineNum() > 0)
		{
			TotalAnalytics.CustomEvent("UT_Client_Play_Offline", "off", PlayerData.GetOfflineNum());
			PlayerData.ChangeOfflineNum(0);
		}

		// 低スペッククライアント向け
		if(SpecChecker.IsLowSpeckDevice(SystemInfo.systemMemorySize, SystemInfo.operatingSystem))
		{
			// On a device judged low spec, quality is forced to Sd. EndOffline applies the same
			// rule.
			UserSettings.data.quality = UserSettings.eQuality.Sd;
			Everyplay.SetLowMemoryDevice(true); 
		}
		
		StartResume();

		// Set last, so IsInited stays false until every earlier step of this pass has run.
		isInited = true;
	}

	void StartOffLineInitialize()
	{
		// オフラインで初期化の完了していないものを初期化
		foreach (var state in initStateList.Where(c => !c.isSuccess).OrderBy(c => c.order).ToList())
		{
			// Reruns only the entries whose flag is still false, including order 210, without
			// downloading anything first.
			state.isSuccess = state.initializeFunc();
		}

		// まずは、すべてのダウンロードなしで始める場合のパッケージを取得して、
		// ダウンロードしてない場合は不完全なデータなので終了
		var OffLineModeFileList = AdditionalFileVersionManager.GetOffLineModeFile();

		// With no offline file list, null or empty, offline play cannot start and the only way
		// forward is a restart.
		if(OffLineModeFileList == null || OffLineModeFileList.Count == 0)
		{
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_03"), ReStart);
		}
		else
		{
			//オフラインでできるところまでプレイする処理
			SingletonMonoBehaviour<ProgressPopup>.Instance.SetStatus(ProgressPopup.eStatus.FileCheck);
			
			HealthCheckPackage.HealthCheck(OffLineModeFileList, OnHelthCheckOffLineFileCallBack);
		}
	}

	/// <summary>
	/// A null list or any missing or damaged file leads to a restart. An empty list shows the
	/// download error and then continues offline.
	/// </summary>
	void OnHelthCheckOffLineFileCallBack(List<AdditionalFileVersion> list)
	{
		// ヘルスチェックの結果ファイルが無いとか破損があるのにオフラインモードは警告をしてリスタート
		if (list == null || list.Count > 0)
		{
			SingletonMonoBehaviour<ProgressPopup>.Instance.Hide();
			OutGameScene.HideBarrier();

			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_03"), ReStart);
		}
		else 
		{
			// With all offline files intact, the error dialog is still shown, and offline play
			// starts when it closes.
			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_01"), EndOffline);
		}
	}

	void EndOffline()
	{
		SingletonMonoBehaviour<ProgressPopup>.Instance.Hide();
		OutGameScene.HideBarrier();

		// サウンドデータの登録
		RegistSoundData();

		//言語管理の再ロード
		LocalizeManager.Initialize();
		// Sound data is registered before localization reloads here, the reverse of the order in
		// LastInitialize.
		LocalizeManager.LoadAdditionalLangDictionary(AssetBundleResouces.GetLangDictionary(LocalizeManager.GetCurrentLang()));

		// オフラインモードの場合はココが通っている　６時解除とないデータは強制的にダメだが６時を過ぎると更新しないと使用できない
		PlayerData.ChangeOfflineNum(PlayerData.GetOfflineNum() + 1);

		// 初期化済み
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Title);
		
		// 低スペッククライアント向け
		if(SpecChecker.IsLowSpeckDevice(SystemInfo.systemMemorySize, SystemInfo.operatingSystem))
		{
			UserSettings.data.quality = UserSettings.eQuality.Sd;
			Everyplay.SetLowMemoryDevice(true); 
		}
		
		StartResume();

		// Offline startup also ends as initialized, so IsInited cannot tell the online and offline
		// paths apart.
		isInited = true;
	}

	void RegistSoundData()
	{
		// BGM, INTRO, SEそれぞれの登録
		foreach(var path in new string[] { Global.soundDataBGMDir, Global.soundDataINTRODir, Global.soundDataSEDir })
		{
			// Sound data is registered from three directories in this order: BGM, INTRO, SE.
			RegistSoundDatainDir(path);
		}
	}

	void RegistSoundDatainDir(string dirPath)
	{
		DirectoryInfo dir = new DirectoryInfo(dirPath);

		// 登録
		FileInfo[] tmpFiles = dir.GetFiles("*.acb", SearchOption.AllDirectories);

		foreach (FileInfo fileInfo in tmpFiles)
		{
			// The cue sheet is named after the file name without extension, so "title.acb" in any
			// subfolder is registered as "title".
			string sheetName = Path.GetFileNameWithoutExtension(fileInfo.Name);
			CriAtom.AddCueSheet(sheetName, fileInfo.FullName, string.Empty);
		}
	}

	void StartResume()
	{
		// Resuming happens only when a saved resume file exists and loads to a non-null value.
		if (!File.Exists(Global.GameResumePath))
		{
			return;
		}
		
		var resumeData = FileSaver.Load<GameManager.ResumeData>(Global.GameResumePath);
		if(resumeData != null)
		{
			// The saved score is restored before the dialog, so GameMode and GameLevel are already
			// set when the second action starts the game.
			GameInfomationManager.DeserializeOneGameScore(resumeData);

			var title = LocalizeManager.Text("RESUME_TITLE");
			var  message = LocalizeManager.Text("RESUME_MESSAGE");
			PopupMenuLoader.LoadSelectDialogPopup(title, message, () => {
				// The first action deletes the resume file, so no resume is offered on the next
				// start.
				File.Delete(Global.GameResumePath);
			}, () => {
				// The second action starts the game with the restored mode and level, leaving the
				// resume file in place.
				GameStarter.StartGame(GameInfomationManager.GameMode, GameInfomationManager.GameLevel);
				PopupMenuLoader.CloseTopMenu();
			});
		}
	}

	//バッチカウントを0にする
	[DllImport("__Internal", EntryPoint = "CleanIconBadge_")]
	private static extern void CleanIconBadge_();

	/// <summary>
	/// iPhoneアイコンのバッチ表示を消します
	/// </summary>
	public void CleanIconBadge()
	{
	}
	#endregion Method	


	#region Class,Enum,Struct
	/// <summary>
	/// Holds one staged initializer: its name, its stage order and whether its last run returned
	/// true.
	/// </summary>
	private class InitializeState
	{
		public string name;
		public int order;
		/// <summary>
		/// False until initializeFunc returns true. Only false entries are rerun after the first
		/// stage.
		/// </summary>
		public bool isSuccess;
		public Func<bool> initializeFunc;

		public InitializeState (string name, int order, Func<bool> func)
		{
			this.name = name;
			this.order = order;
			this.initializeFunc = func;
		}
	}
	
	#endregion Class,Enum,Struct
}
