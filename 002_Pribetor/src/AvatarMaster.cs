using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Avatar table: level range, level table and texts of each avatar.
/// </summary>
public class AvatarMaster : ScriptableObject
{
	[SerializeField]
	private List<Avatar> avatarList = new List<Avatar>();

	public List<Avatar> AvatarList { get { return avatarList; } }

	/// <summary>
	/// Returns null when the id is missing.
	/// </summary>
	public Avatar GetAvatar(int avatarId)
	{
		return avatarList.FirstOrDefault(a => a.AvatarId == avatarId);
	}

	[System.Serializable]
	public class Avatar
	{
		[SerializeField]
		private int avatarId;
		[SerializeField]
		private int minLevel;
		[SerializeField]
		private int maxLevel;
		[SerializeField]
		private int avatarLevelTableId;
		[SerializeField]
		private string displayName;
		[SerializeField]
		private string avatarName;
		[SerializeField]
		private string avatarDescription;
		[SerializeField]
		private string avatarDescriptionCondition;

		public int AvatarId { get { return avatarId; } }
		public int MinLevel { get { return minLevel; } }
		public int MaxLevel { get { return maxLevel; } }
		public int AvatarLevelTableId { get { return avatarLevelTableId; } }
		public string DisplayName { get { return displayName; } }
		/// <summary>Part of the avatar's sprite names, e.g. "Avatar_" + AvatarName + "_L".</summary>
		public string AvatarName { get { return avatarName; } }
		/// <summary>
		/// The descriptions are stored as localisation keys and translated on every read.
		/// </summary>
		public string AvatarDescription { get { return LocalizeManager.Text(avatarDescription); } }
		public string AvatarDescriptionCondition { get { return LocalizeManager.Text(avatarDescriptionCondition); } }
	}
}
