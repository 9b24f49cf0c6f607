/*
 * Fetches the file list for the current version and passes the changed entries to a callback. The
 * list file is downloaded, read as text and given to AdditionalFileVersionManager.Update, which
 * also stores it as the current list. The callback receives null when the download fails, so
 * callers must tell null apart from an empty list of changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

///マスターリスト、AssetBundle、Soundをダウンロードする
public class DownLoadAdditionalFileList : SingletonMonoBehaviour<DownLoadAdditionalFileList>
{
	//ダウンロードしたファイルのリストを返却する
	private UnityAction<List<AdditionalFileVersion>> callBackDownLoadAdditionalFile = null;

	//ファイルのリストをダウンロードする
	public static void StartDownloadListFile(UnityAction<List<AdditionalFileVersion>> callBack)
	{
		Instance.StartDownLoadAdditionalFile(callBack);
	}

	//ダウンロードスタート
	private void StartDownLoadAdditionalFile(UnityAction<List<AdditionalFileVersion>> callBack)
	{
		callBackDownLoadAdditionalFile = callBack;

		// /Version/listを読み込む
		FileDownloader.DownLoad(
			EnvironmentManager.GetDownloadFileListURI(DownloadAndInitializeStatus.Version),
			SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue,
			CallBackFinishDownLoadAdditionalList,
			false
		);
	}

	//ダウンロードリストを返却
	private void CallBackFinishDownLoadAdditionalList(bool success, string message)
	{
		if (success == false)
		{
			IntroDownload.EndIntro();

			//バージョンが古い場合であったりする
			callBackDownLoadAdditionalFile.Invoke(null);
			return;
		}

		// On success, message holds the local path of the downloaded list file, which is read back
		// here as text.
		string listContents = FileTools.ReadTextFile(message);


		//データを保存しつつ差分のあるリストだけを取得
		var changedList = AdditionalFileVersionManager.Update(listContents);

		//差分のあるリストを返す
		callBackDownLoadAdditionalFile.Invoke(changedList);
	}
}
