/*
 * Holds the skill definitions as a Unity asset. ImportCsv appends one Skill per call to a
 * serialized list. SkillStarter.RunSkill looks a Skill up through SkillManager.GetSkill and uses
 * its Type to pick the action, and its Effect and EffectTime as that action's parameters.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillMaster : ScriptableObject
{
	[SerializeField]
	private List<Skill> skillList = new List<Skill>();

	public List<Skill> SkillList { get { return skillList; } }

	/// <summary>
	/// Appends without checking for an existing id, so importing the same rows twice leaves
	/// duplicate entries in SkillList.
	/// </summary>
	public void ImportCsv(Skill skill)
	{
		skillList.Add(skill);
	}

	[System.Serializable]
	public class Skill
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private string skillName;
		[SerializeField]
		private string skillDescription;
		[SerializeField]
		private float chargeTime;
		[SerializeField]
		private string iconName;
		[SerializeField]
		private SkillMaster.eTarget target;
		[SerializeField]
		private SkillMaster.eSkillType type;
		[SerializeField]
		private float effect;
		[SerializeField]
		private float effectTime;

		public Skill(
			int _id,
			string _name,
			string _description,
			float _chargeTime,
			string _iconName,
			SkillMaster.eTarget _target,
			SkillMaster.eSkillType _skillType,
			float _effect,
			float _effectTime
		)
		{
			this.id = _id;
			this.skillName = _name;
			this.skillDescription = _description;
			this.chargeTime = _chargeTime;
			this.iconName = _iconName;
			this.target = _target;
			this.type = _skillType;
			this.effect = _effect;
			this.effectTime = _effectTime;
		}

		public int Id { get { return id; } }
		public string SkillName { get { return skillName; } }
		/// <summary>
		/// The stored description goes through LocalizeManager.Text on each read, while SkillName
		/// is returned as stored and is the name RunSkill passes to the cut-in effect.
		/// </summary>
		public string SkillDescription { get { return LocalizeManager.Text(skillDescription); } }
		public float ChargeTime { get { return chargeTime; } }
		public string IconName { get { return iconName; } }
		public SkillMaster.eTarget Target { get { return target; } }
		public SkillMaster.eSkillType Type { get { return type; } }
		/// <summary>
		/// RunSkill passes Effect to ChangeFallFrame for Parachute, and uses EffectTime as the
		/// seconds before the fall frame is reset, or as the stop length for StopTimeLine.
		/// </summary>
		public float Effect { get { return effect; } }
		public float EffectTime { get { return effectTime; } }
	}

	/// <summary>
	/// The values are explicit and start at 1, so each member keeps its number even if the members
	/// are reordered.
	/// </summary>
	public enum eSkillType
	{
		CallChain = 1,
		CallShuffle = 2,
		SingleColor = 3,
		Parachute = 4,
		StopTimeLine = 5,
		UnderBom = 6,
		LineBom = 7
	}

	public enum eTarget
	{
		player,
		enemy,
		all
	}
}
