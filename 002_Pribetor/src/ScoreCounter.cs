/*
 * Counts a score or high score up on its Text in up to eleven values, 0.3 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour
{
	private enum eScoreKind
	{
		Score, // スコア
		HiScore, // ハイスコア
	}

	// スコアタイプ
	[SerializeField]
	private eScoreKind ScoreKind;

	// テスト
	[SerializeField]
	private bool isTest;
	[SerializeField]
	private int scoreForTest;

	/// <summary>
	/// スコアのテキスト
	/// </summary>
	private Text scoreText;

	/// <summary>
	/// スコア値
	/// </summary>
	private int score;

	/// <summary>
	/// カウント用リスト
	/// </summary>
	private IList<int> countList = new List<int>();

	private void Awake()
	{
		this.scoreText = GetComponent<Text>();

		switch(ScoreKind)
		{
			case eScoreKind.Score:
				this.score = GameInfomationManager.GetScore();
				break;
			case eScoreKind.HiScore:
				this.score = GameInfomationManager.GetStatisticsDataAccess().GetCurrentHiscore();
				break;
		}
	}

	void Start()
	{
		// 第一要素
		int step = score / 10;

		// A score under 10 gives step 0, which would never advance, so step 1 is used; a score of
		// 0 keeps step 0 and breaks at once.
		if (step == 0 && score > 0)
		{
			step = 1;
		}

		// リストの初期化
		int cnt = step;
		// For 1234 the step is 123, giving 123, 246, …, 1230, then 1234 is appended. For 50 the
		// loop reaches 50 and breaks, and 50 is appended again, so the final value shows twice.
		for (int i = 0; i < 10; i++)
		{
			// 現在のカウントがスコアに達していたら終わりにする
			countList.Add(cnt);
			if (cnt >= score)
			{
				break;
			}
			// カウント値に１０分の一を加える
			cnt += step;
			// もしスコアより超えていたら
			if (cnt > score)
			{
				// 最後の値をスコアにしてしまう
				cnt = score;
			}
		}
		countList.Add(score);

		// リストに入れられたスコアを反映する
		StartCoroutine(this.CoCountUpScore());
	}

	private IEnumerator CoCountUpScore()
	{
		foreach (var s in countList)
		{
			this.DisplayScore(s);
			yield return new WaitForSeconds(0.3f);
		}
	}

	private void DisplayScore(int s)
	{
		// The #,0 format groups thousands by the current culture, e.g. 1234 shows as 1,234.
		this.scoreText.text = string.Format("{0:#,0}", s);
	}
}
