/*
 * Runs a skill by id: it plays the cut-in effect and sound, then switches on the skill type to
 * call the block creator, player block or time line held by the singleton instance. Timed skills
 * are undone by coroutines started on that instance after a delay.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class SkillStarter : SingletonMonoBehaviour<SkillStarter>
{
	[SerializeField]
	CreateBlock createBlock;
	[SerializeField]
	PlayerBlock playerBlock;
	[SerializeField]
	TimeLine timeLine;

	public static void RunSkill(int skillId)
	{
		var skill = SkillManager.GetSkill(skillId);

		PlaySkillCutIn(skill.SkillName);
		switch (skill.Type) {
		case SkillMaster.eSkillType.CallChain:
			Instance.createBlock.SkillCreateSpecial(Block.SpecialType.Chain);
			break;
		case SkillMaster.eSkillType.CallShuffle:
			Instance.createBlock.SkillCreateSpecial(Block.SpecialType.Shuffle);
			break;
		case SkillMaster.eSkillType.SingleColor:
			Instance.createBlock.SkillSingleColor();
			break;
		case SkillMaster.eSkillType.UnderBom:
			// No Hit
			break;
		case SkillMaster.eSkillType.LineBom:
			// No Hit
			break;
		case SkillMaster.eSkillType.Parachute:
			// Parachute changes the fall frame at once, and ResetParachute restores it after
			// EffectTime seconds.
			Instance.playerBlock.ChangeFallFrame(skill.Effect, true);
			Instance.StartCoroutine(ResetParachute(skill.EffectTime));
			break;
		case SkillMaster.eSkillType.StopTimeLine:
			// StopTimeline only records the request. TimeLine.Reset, which runs on each two-bar
			// quantize, then stops the line and starts ResetStopTimeLine with the stored time.
			Instance.timeLine.StopTimeline(skill.EffectTime);
			break;
		}
	}

	static void PlaySkillCutIn(string skillName)
	{
		EffectManager.PlaySkillCuiInEffect(skillName);
		PlaySoundManager.PlayInGameSe(SeType.eInGameId.skillSet, Beat.Type.Beat8);
	}

	static IEnumerator ResetParachute(float time)
	{
		yield return new WaitForSeconds(time);
		Instance.playerBlock.ResetFallFrame();
	}
	public static IEnumerator ResetStopTimeLine(float time)
	{
		yield return new WaitForSeconds(time);
		Instance.timeLine.ResetSkillFlag();
	}
}
