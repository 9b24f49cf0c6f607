using UnityEngine;

/// <summary>
/// Runs the star animation and stops it once the event count reaches the lumi index; at the maximum
/// of 5 or more it is never stopped.
/// </summary>
public class LumiCountStoper : MonoBehaviour
{
	// アニメーター
	private Animator ani;
	// 停止位置
	private int stopLoc;
	// 光のカウント用
	private int cnt = -1;

	// ルミの最大値
	private readonly int maxLumi = 5;

	// シーンが開かれた時のコールバック
	void Awake()
	{
		// コンポーネントを取ってくる
		this.ani = GetComponent<Animator>();
	}

	// 点灯するルミのインデックスを受け取る
	public void SetStopLoc(int lumiNum)
	{
		// 停止位置を格納
		this.stopLoc = lumiNum;
		// アニメーション開始
		this.ani.Play("StarArray", 0, 0.0f);
	}

	// アニメーションイベントが発行されたときのコールバック
	public void OnAnimationEvent()
	{
		// ルミが最大値の場合
		if (this.stopLoc >= this.maxLumi) { return; }

		// カウント
		this.cnt++;

		// カウントが表示したい停止位置に達した時
		if (this.stopLoc <= this.cnt)
		{
			// アニメーションを停止
			this.ani.Stop();
		}
	}
}
