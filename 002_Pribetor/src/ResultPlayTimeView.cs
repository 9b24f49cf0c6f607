/*
 * Shows the last game's play time as mm:ss by adding it to a zero DateTime; any hours are not
 * shown.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// リザルト画面でのプレイ時間を表示する
/// </summary>
public class ResultPlayTimeView : MonoBehaviour
{
	// プレイ時間を表示するテキスト
	private Text timeText;

	private void Start()
	{
		this.timeText = GetComponent<Text>();
		this.timeText.text = new DateTime(0).Add(GameInfomationManager.GetPlayTimeSpan()).ToString("mm:ss");
	}
}
