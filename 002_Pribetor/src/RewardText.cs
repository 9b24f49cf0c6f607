/*
 * Moves one reward line across the screen. Initialize places it at x 1000 with its text and lumi
 * flag. After a delay, SlideIn moves it left by moveSpeed each frame until x reaches 0. SlideOut
 * keeps it moving left until it passes x -1000.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardText : MonoBehaviour
{
	/// <summary>テキスト</summary>
	[SerializeField]
	private Text text;

	/// <summary>ルミオブジェクト</summary>
	[SerializeField]
	private GameObject lumi;

	/// <summary>ルミかどうか</summary>
	private bool isLumi;

	/// <summary>スタート地点</summary>
	private Vector2 initLocalPosition = new Vector2(1000.0f, 0.0f);

	/// <summary>エンド地点</summary>
	private Vector2 endLocalPosition = new Vector2(-1000.0f, 0.0f);

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="text"></param>
	public void Initialize(string text, bool isLumi)
	{
		// 座標の初期化
		this.transform.localPosition = new Vector2(this.initLocalPosition.x, this.transform.localPosition.y);
		// テキストの設定
		this.text.text = text;
		// ルミオブジェクトの表示を切り替えておく
		this.lumi.SetActive(isLumi);
		// ルミかどうかを格納しておく
		this.isLumi = isLumi;
	}

	/// <summary>
	/// スライドさせながらインする
	/// </summary>
	/// <param name="waitTime">待機時間</param>
	/// <param name="moveSpeed">移動速度</param>
	/// <returns></returns>
	public IEnumerator SlideIn(float waitTime, float moveSpeed)
	{
		yield return new WaitForSeconds(waitTime);
		do
		{
			// Each step waits a frame first, so the first move comes one frame after the delay,
			// and the loop always moves at least once.
			yield return null;

			this.transform.localPosition =
				new Vector2(this.transform.localPosition.x - moveSpeed, this.transform.localPosition.y);
		}
		while (this.transform.localPosition.x > 0);

		// The line is set to exactly 0 because the last step can overshoot; e.g. from x 30 with
		// speed 40 it would stop at -10.
		this.transform.localPosition = new Vector2(0.0f, this.transform.localPosition.y);
		this.lumi.SetActive(isLumi);
	}

	/// <summary>
	/// スライドさせながらアウトする
	/// </summary>
	/// <param name="waitTime">待機時間</param>
	/// <param name="moveSpeed">移動速度</param>
	/// <returns></returns>
	public IEnumerator SlideOut(float waitTime, float moveSpeed)
	{
		yield return new WaitForSeconds(waitTime);
		do
		{
			yield return null;

			this.transform.localPosition =
				new Vector2(this.transform.localPosition.x - moveSpeed, this.transform.localPosition.y);
		}
		while (this.transform.localPosition.x > this.endLocalPosition.x);
	}
}
