/*
 * Downloads the version file, hands its text to DownloadAndInitializeStatus, and reports through a
 * callback whether a positive version was read. A failed download ends the intro and reports
 * false.
 */
using UnityEngine;
using UnityEngine.Events;

//バージョンとメッセージをダウンロードする
public class DownloadVersionAndMessage : SingletonMonoBehaviour<DownloadVersionAndMessage>
{
	//Versionを返却する
	private UnityAction<bool> callBackDownLoadVersionAndMessage = null;

	//バージョン情報をダウンロードする
	public static void StartDownloadVersionAndMessage(UnityAction<bool> callBack)
	{
		Instance.StartDownLoadVersionAndMessage(callBack);
	}

	//ダウンロードスタート
	private void StartDownLoadVersionAndMessage(UnityAction<bool> callBack)
	{
		callBackDownLoadVersionAndMessage = callBack;


		SingletonMonoBehaviour<ProgressPopup>.Instance.SetMaxDownLoadNum(0);


		//バージョン情報を読み込む
		FileDownloader.DownLoad(
			"https://patch-cdn.example/AB/version1.5.0",
			SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue,
			CallBackFinishDownLoad,
			true
		);
	}

	//結果を返却
	private void CallBackFinishDownLoad(bool success, string message)
	{
		if (success == false)
		{
			IntroDownload.EndIntro();

			//バージョンが古い場合であったりする
			callBackDownLoadVersionAndMessage.Invoke(false);
			return;
		}

		// On success, message holds the local path of the downloaded file, which is read back here
		// as text.
		string fileText = FileTools.ReadTextFile(message);

		//取得できたメッセージ
		bool result = DownloadAndInitializeStatus.SetVersionAndMessage(fileText);
		callBackDownLoadVersionAndMessage.Invoke(result);
	}
}
