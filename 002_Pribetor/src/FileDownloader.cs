/*
 * Downloads a file through WWW into the temporary directory, reporting progress and the outcome
 * through callbacks. A coroutine on the singleton polls progress every half second. In retry mode
 * a stalled or failed download shows a retry/restart dialog instead of calling back, and the
 * static retry fields let Retry start the same request again. These fields and IsOk are static and
 * overwritten on every start, so overlapping downloads share them.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections.Generic;
using UnityEngine.Events;


public class FileDownloader : SingletonMonoBehaviour<FileDownloader> {

	private const float intervalUpdateProgress = 0.5f;

	[Header("プログレスの進行が止まってからのタイムアウト時間[s]")]
	[SerializeField]
	private float timeOutStopProgress;

	private static string reTryUri;
	private static UnityAction<float> reTryProgress;
	private static UnityAction<bool,string> reTryCallback;
	private int countStops;
	private float prevProgress = -1f;
	/// <summary>
	/// Appended as ?q= when useQuery is set, so the request URL changes. ClearServerCache sets it
	/// to the current time to the minute, so two calls in the same minute give the same value.
	/// </summary>
	private static string queryString = DateTime.Now.GetHashCode().ToString();

	public static bool IsOk{ get; private set;}


	void Start() {
		IsOk                  = false;
		if (!File.Exists(Global.temporaryDirPath	)) {
			Directory.CreateDirectory(Global.temporaryDirPath);
		}
	}

	public static void ClearServerCache() {
		queryString = DateTime.Now.ToString("yyyyMMddhhmm");
	}

	public static void DownLoad(string uri,UnityAction<float> progress, UnityAction<bool,string> callback, bool useQuery = false) {
		Instance.StartCoroutine(Instance.CoDownLoad(uri, progress, false, callback, useQuery));
	}

	public static void DownLoadWithRetry(string uri,UnityAction<float> progress, UnityAction<bool,string> callback) {
		Instance.StartCoroutine(Instance.CoDownLoad(uri, progress, true, callback, false));
	}

	private IEnumerator CoDownLoad(string uri,UnityAction<float> progress,bool doRetry, UnityAction<bool,string> callback, bool useQuery) {
		reTryUri                = uri;
		reTryProgress           = progress;
		reTryCallback           = callback;
		IsOk              		= false;
		countStops              = 0;
		string resuletMessage   = string.Empty;
		string downloadUri      = uri;
		if (useQuery) {
			downloadUri += "?q=" + queryString;
		}

		using (WWW www =new WWW (downloadUri)){
			while (!www.isDone) {
				yield return new WaitForSeconds(intervalUpdateProgress);
				progress.Invoke(www.progress);
				// A stall in retry mode ends the coroutine after the dialog, so callback is not
				// invoked for this attempt.
				if (doRetry && CheckProgressStop(www.progress)) {
				PopupMenuLoader.LoadSelectTwoButtonDialogPopup(
							LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_05"), 
							LocalizeManager.Text("COMMON_RETRY"), LocalizeManager.Text("COMMON_RESTART"), CallbackReTry,CallReStart);
				yield break;
				}
				yield return null;
			}

			if (!string.IsNullOrEmpty(www.error)) {
				IsOk = false;
				if (doRetry) {
					PopupMenuLoader.LoadSelectTwoButtonDialogPopup(
						LocalizeManager.Text("COMMON_ERROR"), LocalizeManager.Text("ERROR_DOWNLOAD_DESC_06"), 
						LocalizeManager.Text("COMMON_RETRY"), LocalizeManager.Text("COMMON_RESTART"), CallbackReTry,CallReStart);
				yield break;
				}
				resuletMessage      = www.error;
			} else {
				// The file is named after uri, not downloadUri, so the ?q= query never enters the
				// file name; an existing file of that name is replaced.
				string resultFilePath   = Global.temporaryDirPath + "/" + Path.GetFileName(uri);
				resuletMessage      = resultFilePath;

				if (File.Exists(resultFilePath)) {
					File.Delete(resultFilePath);
				}
				File.WriteAllBytes(resultFilePath, www.bytes);
				IsOk = true;
			}
		}
		callback.Invoke(IsOk, resuletMessage);
	}

	static void CallbackReTry() {
		DownLoadWithRetry(reTryUri,reTryProgress,reTryCallback);
	}
	static void CallReStart() {
		GlobalInitializer.ReStart();
		reTryProgress.Invoke(0f);
	}

	public static void ClearTmporaryFile() {
		FileTools.CleanDirectory(Global.temporaryDirPath);
	}

	/// <summary>
	/// Counts polls since progress last changed; prevProgress starting at -1 makes the first poll a
	/// change. With timeOutStopProgress 10, 20 unchanged polls bring the count to 21, and 0.5 × 21
	/// = 10.5 &gt; 10, so the download counts as stalled.
	/// </summary>
	private bool CheckProgressStop(float progress) {
		if (prevProgress != progress) {
			countStops = 0;
			prevProgress = progress;
		}
		++countStops;

		return (intervalUpdateProgress * countStops) > this.timeOutStopProgress;
	}
}
