/*
 * Defines the bonus and combo kinds and computes one wave's score from its cleared square count.
 * CalcScore multiplies the square count by 40, then by the Bonus.Type value for that count, then
 * by a combo factor. Because None is 0, waves under 4 squares score 0. The combo factor comes from
 * sequenceBonus, the count of consecutive bonus waves, which is kept between calls. GetScore must
 * therefore be called once per wave in play order, and GetComboType reports the streak left by the
 * latest call. For example, 6 squares gives 240 × 6 = 1440, and as the third bonus wave in a row
 * it becomes 4320.
 */
using UnityEngine;

public class Bonus
{
	/// <summary>
	/// The numeric values double as score multipliers in CalcBonusScore.
	/// </summary>
	public enum Type : uint
	{
		None = 0u,
		Bonus = 4u,
		SuperBonus = 6u,
		UltraBonus = 9u,
		OneColor = 1000u,
		AllClear = 10000u
	}

	public enum Combo : uint
	{
		/// <summary>
		/// Combo values start at 1, so DoubleBonus through QuadrupleBonus are 2 to 4.
		/// </summary>
		None = 1u,
		DoubleBonus,
		TripleBonus,
		QuadrupleBonus
	}
}

public class OneWaveScore
{
	/// <summary>
	/// Number of consecutive waves that reached at least 4 squares.
	/// </summary>
	private uint sequenceBonus;

	private readonly uint oneSquareScore = 40u;

	private readonly uint halfSquareScore = 20u;

	/// <summary>
	/// Upper bound for the total score, applied by GameScore.
	/// </summary>
	public readonly uint limitScore = 999999999u;

	public uint GetScore(int squareNum)
	{
		return this.CalcScore(squareNum);
	}

	private uint CalcScore(int squareNum)
	{
		uint score = this.CalcBaseScore(squareNum);
		score = this.CalcBonusScore(score , squareNum);
		score = this.CalcComboBounsScore(score);
		return score;
	}

	/// <summary>
	/// 消した数×40
	/// </summary>
	/// <returns>The base score.</returns>
	private uint CalcBaseScore(int squareNum)
	{
		return (uint)(squareNum * this.oneSquareScore);
	}

	/// <summary>
	/// 今まで足したポイント×ボーナス分かける
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="squareNum">Square number.</param>
	private uint CalcBonusScore(uint score , int squareNum)
	{
		Bonus.Type bonusTypeBySquareNum = this.GetBonusTypeBySquareNum(squareNum);
		if (bonusTypeBySquareNum != Bonus.Type.None)
		{
			this.sequenceBonus += 1u;
		}
		else
		{
			this.sequenceBonus = 0u;
		}

		// The enum value is the multiplier, so 5 squares gives 200 × 4 = 800, and 3 squares gives
		// 0.
		return score * (uint)bonusTypeBySquareNum;
	}

	/// <summary>
	/// 今まで足したポイント×コンボ分かける
	/// </summary>
	/// <param name="score">Score.</param>
	private uint CalcComboBounsScore(uint score)
	{
		// A streak of 1 leaves the score unchanged, 2 or 3 multiplies by the streak, and 4 or more
		// is held at ×4.
		if (sequenceBonus >= 2u && sequenceBonus <4u)
		{
			score *= this.sequenceBonus;
		}
		else if(sequenceBonus >= 4u)
		{
			score *= 4u;
		}
		return score;
	}

	public Bonus.Type GetBonusTypeBySquareNum(int squareNum)
	{
		Bonus.Type result = Bonus.Type.None;
		if (squareNum >= 4 && squareNum < 6)
		{
			result = Bonus.Type.Bonus;
		}
		else if (squareNum >= 6 && squareNum < 9)
		{
			result = Bonus.Type.SuperBonus;
		}
		else if (squareNum >= 9)
		{
			result = Bonus.Type.UltraBonus;
		}
		return result;
	}

	/// <summary>
	/// Maps the current streak to its label: 2 is Double, 3 is Triple and 4 or more is Quadruple.
	/// </summary>
	public Bonus.Combo GetComboType()
	{
		Bonus.Combo result = Bonus.Combo.None;
		if (sequenceBonus == 2u)
		{
			result = Bonus.Combo.DoubleBonus;
		}
		else if (sequenceBonus == 3u)
		{
			result = Bonus.Combo.TripleBonus;
		}
		else if (sequenceBonus >= 4u)
		{
			result = Bonus.Combo.QuadrupleBonus;
		}
		return result;
	}
}
