/*
 * Downloads a list of file entries one at a time and installs each one before starting the next.
 * StartDownloadFile stores the list and the callback. DownloadAdditionalFile then takes the head
 * of the list and fetches it from the version's base URI with retries, reporting progress to the
 * popup. On success, an asset is copied into the package directory; a zip is extracted by a
 * coroutine and its members are copied into the sound directories. Both paths then call
 * DownloadAdditionalFile again. The callback gets true when the list runs out, or false on the
 * first failed download.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System.Linq;
using UnityEngine.Events;

public class DownLoadAdditionalFile : SingletonMonoBehaviour<DownLoadAdditionalFile>
{
	/// <summary>
	/// Entries are removed from the front as each download starts. This is the caller's own list
	/// object, so the caller sees it being emptied.
	/// </summary>
	private List<AdditionalFileVersion> downloadFileList;
	private UnityAction<bool> fileDownloadCallBack;
	/// <summary>
	/// The entry whose download is in progress. The completion handler reads it to know what to
	/// install.
	/// </summary>
	private AdditionalFileVersion currentDownloadFile;


	//ダウンロードしたファイルのパス
	private Dictionary<AdditionalFileVersion, string> downloadedFileDic = new Dictionary<AdditionalFileVersion, string>();


	public static void StartDownloadFile(List<AdditionalFileVersion> list, UnityAction<bool> callBack)
	{
		Instance.StartDownLoad(list, callBack);
	}

	//ダウンロード開始
	private bool StartDownLoad(List<AdditionalFileVersion> list, UnityAction<bool> callBack)
	{
		downloadedFileDic = new Dictionary<AdditionalFileVersion, string>();

		fileDownloadCallBack = callBack;
		downloadFileList = list;

		//ダウンロード処理に流しこむ
		DownloadAdditionalFile();

		return true;
	}

	private void DownloadAdditionalFile()
	{
		// An empty list ends the chain. If the input list is empty, the callback fires at once,
		// inside the start call.
		if (downloadFileList.Count < 1)
		{
			fileDownloadCallBack.Invoke(true);
			return;
		}

		currentDownloadFile = downloadFileList[0];
		downloadFileList.RemoveAt(0);

		string fileName = currentDownloadFile.name;

		string urlString =
			EnvironmentManager.GetDownloadDataBaseUri(DownloadAndInitializeStatus.Version)
			+ "/" + fileName;

		ProgressPopup.Instance.SetValue(0);


		// The completion handler's message is the downloaded file's local path on success, or
		// error text on failure.
		FileDownloader.DownLoadWithRetry(
			urlString, 
			SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue,
			OnCompleteDownloadAdditionalFile);
	}

	//ファイルをDLしたら呼び出す
	private void OnCompleteDownloadAdditionalFile(bool result, string message)
	{
		ProgressPopup.Instance.CountUpProgressRate();

		//失敗は落とす
		if (result == false)
		{
			// A failure stops the chain, and the remaining entries stay unfetched in
			// downloadFileList.
			IntroDownload.EndIntro();

			PopupMenuLoader.LoadDialogPopup(
			   LocalizeManager.Text("COMMON_ERROR"), 
				"Download Faild:" + message,
				() =>
				{
				}
				);
			fileDownloadCallBack.Invoke(false);
			return;
        }

        InstallFile(currentDownloadFile, message);
    }

    private void InstallFile(AdditionalFileVersion downloadedFile, string path)
	{
		// Each case starts the next download itself once its file is in place; the zip case does
		// so only after extraction finishes.
		switch (downloadedFile.type)
		{
			case AdditionalFileVersion.eFileType.asset:
				{
					FileTools.CopyToUnderDir(path, Global.PackageDirPath);

					FileDownloader.ClearTmporaryFile();

					//次のファイルをDLする
					DownloadAdditionalFile();
				}
				break;
			case AdditionalFileVersion.eFileType.zip:
				StartCoroutine(IEUnZip(downloadedFile, path));
				break;
		}
	}

	//ZIPファイルを解凍するまで待てる関数
	private IEnumerator IEUnZip(AdditionalFileVersion file, string zipFilePath)
	{
		//解凍処理
		var task = UnZipTool.UnZip(zipFilePath, Global.unZipTemporary, null);

		//解凍が終わるまでストップ
		yield return new WaitUntil(() => { return task.IsCompleted(); });

		// Members are found through the manager by matching parentZipFileName to this zip's name,
		// so the manager must already hold the list that includes them.
		InstallSoundFile(file, zipFilePath);

		//次のファイルをダウンロードする
		DownloadAdditionalFile();
	}

	//解凍した音声を配置
	private void InstallSoundFile(AdditionalFileVersion file, string zipFilePath)
	{
		var zipInnerFileList = AdditionalFileVersionManager.GetZipChild(file.name);
		foreach (var zipInnerFile in zipInnerFileList)
		{
			//zipファイルからコピーしていく

			string soundFilePath = Global.unZipTemporary + "/" + zipInnerFile.name;
			string destDir = string.Empty;
			// Only bgm, intro and se members are copied, each from unZipTemporary/<name>. Any
			// other type skips to the next member.
			switch (zipInnerFile.type)
			{
				case AdditionalFileVersion.eFileType.bgm:
					destDir = Global.soundDataBGMDir;
					break;
				case AdditionalFileVersion.eFileType.intro:
					destDir = Global.soundDataINTRODir;
					break;
				case AdditionalFileVersion.eFileType.se:
					destDir = Global.soundDataSEDir;
					break;
				default:
					continue;
			}

			FileTools.CopyToUnderDir(soundFilePath, destDir);
		}
		// The ACF at the top of the archive goes to the top of the sound folder, where LuminesSound looks for it.
		foreach (string acf in Directory.GetFiles(Global.unZipTemporary, "*.acf"))
		{
			FileTools.CopyToUnderDir(acf, Global.soundBaseDir);
		}

		//解凍用のファイルと解凍用ディレクトリは不必要なので削除
		FileTools.CleanDirectory(Global.unZipTemporary);
		// Clearing the directory first is needed, because Directory.Delete without the recursive
		// flag throws on a non-empty directory.
		Directory.Delete(Global.unZipTemporary);
	}
}
