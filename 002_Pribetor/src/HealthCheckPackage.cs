/*
 * Checks a list of downloaded files one at a time and hands the callback the entries that must be
 * downloaded again. HealthCheck examines the entry at idx. Quick results go through NextFile,
 * which waits one frame; CRC results arrive from the calculator. Both paths end in CheckComplete,
 * which records a failure and advances idx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.IO;
using System.Linq;
using Mobcast.Coffee.Extensions;

public class HealthCheckPackage : SingletonMonoBehaviour<HealthCheckPackage>
{

	[SerializeField]
	private CRCCalculator calculator;

	private List<AdditionalFileVersion> validFileList;
	private List<AdditionalFileVersion> resultFileList;

	private UnityAction < List<AdditionalFileVersion> > healthCheckCallback;

	private int idx;

	public static void HealthCheck(List<AdditionalFileVersion> list , UnityAction< List<AdditionalFileVersion> > callback) {
		Instance.validFileList = list;
		Instance.StartHealthCheck(callback);
	}

	private void StartHealthCheck(UnityAction< List<AdditionalFileVersion> > callback) {
		idx     = 0;
		resultFileList = new List<AdditionalFileVersion>();
		healthCheckCallback = callback;
		HealthCheck();
	}

	private void HealthCheck() {
		if (validFileList.Count <= idx) {
			healthCheckCallback(resultFileList.Distinct().ToList());
			return;
		}

		SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue(0f);
		AdditionalFileVersion file    = validFileList[idx];
		// Zip entries always pass, and a missing file or a size mismatch fails. An expected Crc of
		// 0 passes without computing anything.
		if (file.type == AdditionalFileVersion.eFileType.zip) {
			NextFile(true);
			return;
		}
		string fileName = AdditionalFileVersionManager.FilePath(file);

		if (!File.Exists(fileName)) {
			NextFile(false);
			return;
		}

		FileInfo fileInfo = new FileInfo(fileName);
		long computedFileSize = fileInfo.Length;

		if (file.fileSize != computedFileSize) {
			NextFile(false);
			return;
		}

		if (file.Crc == 0) {
			NextFile(true);
			return;
		}
		calculator.Calc(fileName, OnCompleteClacCRC16, SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue);
	}

	private void NextFile(bool isOk) {
		StartCoroutine(CoNextFile(isOk));
	}
	private IEnumerator CoNextFile(bool isOk) {
		yield return null;
		CheckComplete(isOk);
	}

	private void OnCompleteClacCRC16(ushort crc) {
		AdditionalFileVersion file    = validFileList[idx];
		// A computed CRC of 0 also counts as a match.
		CheckComplete(crc == 0 || file.Crc == crc);
	}

	private void CheckComplete(bool isOk) {
		SingletonMonoBehaviour<ProgressPopup>.Instance.SetValue(1f);
		AdditionalFileVersion file    = validFileList[idx];
		if (!isOk) {
			// A file that came from a zip is reported as its parent zip, found by name. Distinct
			// at the end keeps that zip once even when several of its files fail.
			if (file.parentZipFileName == string.Empty) {
				resultFileList.Add(file);
			} else {
				resultFileList.Add(validFileList.First(c => c.name == file.parentZipFileName));
			}
		}
		++idx;
		HealthCheck();
	}
}
