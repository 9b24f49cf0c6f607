using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Level tables of the avatars: one row per table and level. Exp is the total experience at which the level
/// is reached, so it grows with the level.
/// </summary>
public class AvatarLevelTableMaster : ScriptableObject
{
	[SerializeField]
	private List<AvatarLevelTable> avatarLevelTableList = new List<AvatarLevelTable>();

	/// <summary>
	/// Returns null when the table has no such level.
	/// </summary>
	public AvatarLevelTable GetAvatarLevelTableData(int tableId, int level)
	{
		return avatarLevelTableList.FirstOrDefault(t => t.AvatarLevelTableId == tableId && t.Level == level);
	}

	/// <summary>
	/// The levels above level that totalExp reaches, in level order; empty when none is reached.
	/// </summary>
	public List<AvatarLevelTable> GetNextAvatarLevelTableList(int tableId, int level, int totalExp)
	{
		return avatarLevelTableList.Where(t => t.AvatarLevelTableId == tableId && t.Level > level && t.Exp <= totalExp)
			.OrderBy(t => t.Level).ToList();
	}

	/// <summary>
	/// True when the table has no level above level.
	/// </summary>
	public bool IsLast(int tableId, int level)
	{
		return GetAvatarLevelTableData(tableId, level + 1) == null;
	}

	[System.Serializable]
	public class AvatarLevelTable
	{
		[SerializeField]
		private int avatarLevelTableId;
		[SerializeField]
		private int level;
		[SerializeField]
		private int exp;
		[SerializeField]
		private int scoreValue;
		[SerializeField]
		private int skillId1;
		[SerializeField]
		private int skillId2;
		[SerializeField]
		private int lumi;

		public int AvatarLevelTableId { get { return avatarLevelTableId; } }
		public int Level { get { return level; } }
		public int Exp { get { return exp; } }
		/// <summary>Base score of the level: the game's score divided by it gives the experience earned.</summary>
		public int ScoreValue { get { return scoreValue; } }
		/// <summary>Skill of each slot at this level; 0 when the slot has none yet.</summary>
		public int SkillId1 { get { return skillId1; } }
		public int SkillId2 { get { return skillId2; } }
		/// <summary>Lumi given on reaching this level.</summary>
		public int Lumi { get { return lumi; } }
	}
}
