/*
 * Keeps a small serializable record of the app version and the last news time in a local file.
 * Initialize loads the record; when no file exists it creates a default record and saves it.
 * WriteVersion and CheckAndSaveUpdateNews return false until the record is loaded.
 * ConvertLocalDataForVersion turns purchased packages into purchase records when the stored
 * version is below 1.5.0. CheckAndSaveUpdateNews reports whether a server time is newer than the
 * stored one.
 */
using System.IO;
using System;

/// <summary>
/// ローカルのアプリデータクラス.
/// </summary>
[Serializable]
public class LocalAppData
{
	//最後にゲットした通知の時間
	public string reciveNewsTime;
	//バージョン
	public string appVersion = "0.0.0";
}

/// <summary>
/// 端末ローカルファイルデータコントローラ.
/// アップデート専用.
/// </summary>
public static class LocalAppDataController
{
	public static LocalAppData localAppData;

	/// <summary>
	/// 初期化.
	/// memo:初回だと保存されていないのでnullが入っている.
	/// </summary>
	public static bool Initialize()
	{
		//ファイル読み込み
		localAppData = Load();

		if (localAppData == null)
		{
			localAppData = new LocalAppData();

			// A fresh record is written at once, so later runs find a file; a failed write makes
			// Initialize return false.
			if (Save() == false)
			{
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// バージョン保存.
	/// </summary>
	public static bool WriteVersion(string version)
	{
		//データが無いとき
		if (localAppData == null)
		{
			return false;
		}

		//値を更新して保存する
		localAppData.appVersion = version;
		return Save();
	}

	/// <summary>
	/// データ構造更新時.
	/// </summary>
	public static void ConvertLocalDataForVersion()
	{
		// A default record holds "0.0.0", so a first install counts as older than 1.5.0 and is
		// converted. For example, "1.4.2" is converted and "1.5.0" is not.
		var local = new Version(localAppData.appVersion);
		var next = new Version("1.5.0");

		if (local < next)
		{
			ConvertPackageToPurchase();
		}
	}

	/// <summary>
	/// パッケージ情報からパッチ情報に変換する.
	/// </summary>
	private static void ConvertPackageToPurchase()
	{
		foreach (PurchasedPackage purchasedPackage in PackageManager.PurchasedPackageList)
		{
			// Only packages flagged as purchased get their full Pack purchase marked paid.
			if (purchasedPackage.IsPurchased)
			{
				var purchase = PurchaseManager.GetPurchaseType(purchasedPackage.PackageId, PurchaseMaster.Purchase.eType.Pack);
				PurchaseManager.SetPaied(purchase);
			}
		}
	}

	/// <summary>
	/// ニュースに更新がないか確認する.
	/// </summary>
	/// <param name="timeStr">サーバーから返ってきた最終更新日時(string).</param>
	public static bool CheckAndSaveUpdateNews(string timeStr)
	{
		if (localAppData == null)
		{
			return false;
		}

		var isUpdate = false;

		//前回取得した時間が登録されているなら古いかどうか判別する
		if (string.IsNullOrEmpty(localAppData.reciveNewsTime))
		{
			//無いので入れる
			isUpdate = true;
		}
		else
		{
			//返ってきた時間とローカルの時間とくらべる
			DateTime lastReciveTime;
			DateTime reciveTime;

			//返ってきたデータのほうが時間が新しいなら更新がある
			if (DateTime.TryParse(localAppData.reciveNewsTime, out lastReciveTime) &&
				DateTime.TryParse(timeStr, out reciveTime) &&
				lastReciveTime < reciveTime)
			{
				isUpdate = true;
			}
		}

		// The server time is saved whether or not it was newer, so the next call compares against
		// it.
		localAppData.reciveNewsTime = timeStr;
		Save();

		//更新があるかどうか
		return isUpdate;
	}

	/// <summary>
	/// ローカルに保存する.
	/// </summary>
	private static bool Save()
	{
		//保存する
		string outError = null;

		if (FileSaver.Save(Global.appDataPath, localAppData, ref outError) == false)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// データロード.
	/// </summary>
	private static LocalAppData Load()
	{
		// A missing file gives null, which Initialize treats as a first run.
		if (File.Exists(Global.appDataPath) == false)
		{
			return null;
		}

		return FileSaver.Load<LocalAppData>(Global.appDataPath);
	}
}
