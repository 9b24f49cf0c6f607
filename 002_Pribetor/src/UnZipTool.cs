/*
 * Unzips an archive on a new background thread, and callers poll IsCompleted or pass a callback.
 * completeFlag turns true only after FileTools.UnZip returns. The callback then runs on that
 * worker thread, not Unity's main thread.
 */
using UnityEngine;
using System.Security;
using System.Threading;
using UnityEngine.Events;
using LitJson;


public sealed class UnZipTool
{
	private Thread thread;
	private string zipFilePath;
	private string unZipDirectory;
	private UnityAction callBack;
	private bool completeFlag;

	/// <summary>
	/// Instances come only from UnZip, which also starts the thread.
	/// </summary>
	private UnZipTool() { }

	public static UnZipTool UnZip(string zipFilePath, string unZipDirectory , UnityAction callBack = null) {
		UnZipTool instance			 = new UnZipTool();
		instance.zipFilePath         = zipFilePath;
		instance.unZipDirectory      = unZipDirectory;
		instance.callBack            = callBack;
		instance.completeFlag        = false;

		instance.thread              = new Thread(instance.ThreadWork);
		instance.thread.Start();

		return instance;
	}

	public bool IsCompleted() {
		return completeFlag;
	}

	private void ThreadWork() {
		FileTools.UnZip(zipFilePath, unZipDirectory);

		thread = null;
		completeFlag = true;
		if (callBack != null) { callBack(); }
	}
}
