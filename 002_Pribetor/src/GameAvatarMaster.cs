using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// In-game forms of the avatars: each avatar has one row per stage, naming the prefab shown at that stage.
/// </summary>
public class GameAvatarMaster : ScriptableObject
{
	[SerializeField]
	private List<GameAvatar> gameAvatarList = new List<GameAvatar>();

	public List<GameAvatar> GameAvatarList { get { return gameAvatarList; } }

	/// <summary>
	/// Returns null when the id is missing.
	/// </summary>
	public GameAvatar GetGameAvatar(int gameAvatarId)
	{
		return gameAvatarList.FirstOrDefault(g => g.GameAvatarId == gameAvatarId);
	}

	/// <summary>
	/// The avatar's forms in stage order, so the first is its first stage.
	/// </summary>
	public IList<GameAvatar> GetGameAvatarList(int avatarId)
	{
		return gameAvatarList.Where(g => g.AvatarId == avatarId).OrderBy(g => g.Stage).ToList();
	}

	public GameAvatar GetGameAvatarLastStage(int avatarId)
	{
		return GetGameAvatarList(avatarId).LastOrDefault();
	}

	[System.Serializable]
	public class GameAvatar
	{
		[SerializeField]
		private int gameAvatarId;
		[SerializeField]
		private int avatarId;
		[SerializeField]
		private int stage;
		[SerializeField]
		private string avatarPrefab;

		public int GameAvatarId { get { return gameAvatarId; } }
		public int AvatarId { get { return avatarId; } }
		public int Stage { get { return stage; } }
		/// <summary>Asset name of the prefab in the avatar's package bundle.</summary>
		public string AvatarPrefab { get { return avatarPrefab; } }
	}
}
