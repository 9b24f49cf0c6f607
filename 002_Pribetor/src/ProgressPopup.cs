/*
 * Shows a progress bar, a percentage and a status line for download and install steps.
 * Show(eStatus) resets the counters and the bar, then sets the status text. Callers then set a
 * maximum with SetMaxDownLoadNum or AddMaxDownLoadNum and advance with CountUpProgressRate or
 * SetProgressRate.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressPopup : SingletonMonoBehaviour<ProgressPopup> {
	[SerializeField]
	private Slider progressBar;

	[SerializeField]
	private Text progressRate;

	[SerializeField]
	private Text statusMessage;

	/// <summary>
	/// Static, so the counters are shared by every instance and reset by each Show or Hide.
	/// </summary>
	private static int maxNum;
	private static int progressRateNum;

	public enum eStatus {
		VersionCheck,
		FileListCheck,
		FileCheck,
		Downloads,
		DownloadsPackage,
		Install,
	}

	private eStatus currentStatus;

	/// <summary>
	/// Indexed by (int)eStatus, so the entries must stay in the enum's order.
	/// </summary>
	private string[] statusMessageArray = new string[]{
		"Checking Version..."
		,"Checking File List..."
		,"Checking Files..."
		,"Downloading..."
		,"Package Downloading..."
		,"Installing..."
	};

	private void Show(bool isShow) {
		progressBar.gameObject.SetActive(isShow);
		progressRate.gameObject.SetActive(isShow);
		statusMessage.gameObject.SetActive(isShow);

		maxNum = 0;
		progressRateNum = 0;
		progressBar.value = 0;
		SetProgressRate(progressRateNum);
	}

	public void Show(eStatus status) {
		Show(true);
		SetStatus(status);
	}

	public void Hide() {
		Show(false);
	}

	public void SetValue(float v) {
		progressBar.value = v;
	}

	public void SetMaxDownLoadNum(int num) {
		maxNum = num;
		// The percentage text is visible only in the two download statuses. SetStatus hides it
		// again, so call this after SetStatus.
		progressRate.gameObject.SetActive(currentStatus == eStatus.Downloads || currentStatus == eStatus.DownloadsPackage);
	}

	public void AddMaxDownLoadNum(int num) {
		maxNum += num;
	}

	public void SetProgressRate(int num) {
		progressRateNum = num;

		// With no maximum set, the text is left blank instead of dividing by zero.
		if (maxNum == 0) {
			progressRate.text = string.Empty;
			return;
		}

		if (num > maxNum) {
			num = maxNum;
		}

		// Integer division: 3 of 8 gives 300/8 = 37, shown as "37 %". Only the displayed value is
		// capped, not the stored count.
		progressRate.text = string.Format("{0} %", (num*100/maxNum));
	}

	public void CountUpProgressRate() {
		SetProgressRate(progressRateNum + 1);
	}

	public void SetStatus(eStatus status) {
		this.currentStatus = status;
		progressRate.gameObject.SetActive(false);
		statusMessage.text = statusMessageArray[(int)currentStatus];
	}
}
