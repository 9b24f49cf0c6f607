using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 時間を表示するテキスト.
/// </summary>
public class Timer : SingletonMonoBehaviour<Timer>
{
	[SerializeField]
	private Text timeText;

	private bool isMove;
	private int timer;

	/// <summary>
	/// 入場時に時間を開始する.
	/// </summary>
	private IEnumerator Start()
	{
		do
		{
			//開始するまで待機する
			yield return new WaitWhile(() => !isMove);

			// DisplayTimer also writes its argument back into timer, so an outside call both shows
			// and resets the running count.
			DisplayTimer(timer);

			//1秒待機する
			yield return new WaitForSeconds(1.0f);

			timer++;
		}
		while (true);
	}

	/// <summary>
	/// マニュアルで開始する.
	/// </summary>
	public void TimerStart()
	{
		isMove = true;
	}

	/// <summary>
	/// マニュアルで停止する.
	/// </summary>
	public void TimerStop()
	{
		isMove = false;
	}

	/// <summary>
	/// タイマーのセット値を表示する.
	/// </summary>
	public void DisplayTimer(int time)
	{
		timer = time;

		// Hours do not wrap. For example 3725 seconds shows "01:02:05", and 360000 seconds shows
		// "100:00:00".
		timeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}",
			time / 60 / 60,
			time / 60 % 60,
			time % 60);
	}
}
