/*
 * GetSkill looks up skills by id in the skill master and returns the first match, or the default
 * value when no id matches.
 */
using System.Linq;

public class SkillManager
{
	public static bool Initialize()
	{
		return true;
	}

	public static SkillMaster.Skill GetSkill(int id)
	{
		return AssetBundleResouces.GetSkillMaster().SkillList.FirstOrDefault<SkillMaster.Skill>(c => c.Id == id);
	}
}
