/*
 * Counts cleared block rows; outside fever, each row also adds to PlayInfo.TempSquareNum, the
 * count that Fever compares against its threshold.
 */
using UnityEngine;
using DG.Tweening;

public class GameEvent : MonoBehaviour
{
	[SerializeField]private Grid grid;
	[SerializeField]private SkillManager skill;
	[SerializeField]private Fever fever;
	private bool isSingleGameClear = false;
	private int breakOneWaveBlockRowNum = 0;
	private int breakBlockRowNum = 0;

	private void AddBreakBlockRow(bool isForceFever = false)
	{
		breakOneWaveBlockRowNum++;
		if(!Fever.feverFlag)
		{
			breakBlockRowNum++;
			PlayInfo.TempSquareNum++;
		}
	}
}
