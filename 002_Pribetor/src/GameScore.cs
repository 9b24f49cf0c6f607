/*
 * Keeps the running score for a play session and drives the score display and score effects.
 * CalcTiming is called once per wave with the number of cleared squares. It gets that wave's
 * points from GameInfomationManager, adds them to a local total capped at OneWaveScore.limitScore,
 * and shows a popup for larger gains. It then refreshes the displayed total, plays the bonus
 * effect at once and plays the combo effect after delayTime seconds. The bonus methods add their
 * points the same way. The score text is read from GameInfomationManager.GetScore(), not from the
 * local total.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameScore : MonoBehaviour
{
	private int totalScore;

	[SerializeField]
	private Text scoreText;

	[SerializeField]
	private Text addScoreText;

	[SerializeField]
	private Animator animator;

	/// <summary>
	/// Used here only for its limitScore cap.
	/// </summary>
	private OneWaveScore oneWaveScore = new OneWaveScore();

	[SerializeField,Header("コンボ遅延時間")]
	private float delayTime = 0.5f;

	/// <summary>
	/// 1ウェーブごとの消したマスから計算
	/// </summary>
	/// <param name="squareNum"></param>
	public void CalcTiming(int squareNum)
	{
		int waveScore = GameInfomationManager.AddScore(squareNum, 0);
		this.totalScore += waveScore;
		this.LimitTotalScore();
		this.PlayAddScoreEffect(waveScore);
		this.SetTotalScore();
		// Runs as a coroutine so the combo text can follow the bonus text after delayTime instead
		// of in the same frame.
		base.StartCoroutine(this.BonusEffectDelay());

	}

	private IEnumerator BonusEffectDelay()
	{
		this.BonusEffect();
		yield return new WaitForSeconds(this.delayTime);
		this.ComboEffect();
	}

	private void PlayAddScoreEffect(int addScore)
	{
		// Small gains skip the popup, so a gain of 10 changes only the total text while a gain of
		// 11 also animates.
		if (addScore > 10)
		{
			this.addScoreText.text = addScore.ToString();
			// Passing normalizedTime 0 restarts the animation from its first frame even if it is
			// still playing from an earlier wave.
			this.animator.Play("ScoreUp", 0, 0f);
		}
	}

	/// <summary>
	/// トータルスコア表示
	/// </summary>
	private void SetTotalScore()
	{
		// Scores at or above maxScore, or negative ones, show maxScore. The format pads to nine
		// digits with group separators, so 12345 shows as "000,012,345".
		if (GameInfomationManager.GetScore() >= GameInfomationManager.maxScore || GameInfomationManager.GetScore() < 0)
		{
			this.scoreText.text = string.Format("{0:000,000,000}", GameInfomationManager.maxScore);
		}
		else
		{
			this.scoreText.text = string.Format("{0:000,000,000}", GameInfomationManager.GetScore());
		}
	}
	private void LimitTotalScore()
	{
		// Clamps to the cap, so a total of 1,000,000,050 becomes 999,999,999.
		if (this.totalScore >= (int)this.oneWaveScore.limitScore)
		{
			this.totalScore = (int)this.oneWaveScore.limitScore;
		}
	}

	/// <summary>
	/// ボーナス文字
	/// </summary>
	private void BonusEffect()
	{
		Bonus.Type currentBonusType = GameInfomationManager.GetCurrentBonusType();
		if (currentBonusType != Bonus.Type.None)
		{
			// GetComponentInParent checks this object first, so this passes the object's own
			// Transform as the effect parent.
			EffectManager.PlayBonusEffect(base.GetComponentInParent<Transform>(),currentBonusType);
			PlaySoundManager.PlayInGameSe(SeType.eInGameId.bonus, Beat.Type.Beat8);
		}
	}
	/// <summary>
	/// コンボ文字
	/// </summary>
	private void ComboEffect()
	{
		Bonus.Combo currentComboType = GameInfomationManager.GetCurrentComboType();
		if (currentComboType != Bonus.Combo.None)
		{
			EffectManager.PlayComboEffect(base.GetComponentInParent<Transform>(),currentComboType);		
		}
	
	}
	/// <summary>
	/// オールクリアボーナス計算
	/// </summary>
	public void AllClearBonus()
	{
		this.totalScore += GameInfomationManager.AddAllCrearBounus();
		this.LimitTotalScore();
		this.SetTotalScore();
	}
	/// <summary>
	/// 一色消しボーナス計算
	/// </summary>
	public void OnlyColorBonus()
	{
		this.totalScore += GameInfomationManager.AddUniColorBounus();
		this.LimitTotalScore();
		this.SetTotalScore();
	}
	/// <summary>
	/// フリック落下ス計算
	/// </summary>
	public void FallBlockBonus(int gridNum)
	{
		this.totalScore += GameInfomationManager.AddSwipeFall(gridNum);
		this.SetTotalScore();
	}

	/// <summary>
	/// Plays a fixed Bonus effect followed by a DoubleBonus combo, independent of the current bonus
	/// and combo state.
	/// </summary>
	public void TestBonusEffect()
	{
		base.StartCoroutine(this.TestBonusEffectDelay());
	}

	private IEnumerator TestBonusEffectDelay()
	{
		EffectManager.PlayBonusEffect(base.GetComponentInParent<Transform>() , Bonus.Type.Bonus);
		PlaySoundManager.PlayInGameSe(SeType.eInGameId.bonus, Beat.Type.Beat8);
		yield return new WaitForSeconds(this.delayTime);
		EffectManager.PlayComboEffect(base.GetComponentInParent<Transform>(),Bonus.Combo.DoubleBonus);
	}
}
