/*
 * Holds skin definitions as a Unity asset filled by ImportCsv. Each Skin names its atlas, BGM and
 * prefab and links to SkinDetailMaster rows. It keeps one detail id per game level, which
 * GetSkinDetailId resolves for SkinManager.GetSkinDetailBySkinId. It also keeps an ordered list
 * for single-skin play: GameSkinManager starts at its first entry and NextSkin steps through it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinMaster : ScriptableObject
{
	[SerializeField]
	private List<Skin> skinList = new List<Skin>();

	public List<Skin> SkinList { get { return skinList; } }

	public void ImportCsv(Skin skin)
	{
		skinList.Add(skin);
	}

	[System.Serializable]
	public class Skin
	{
		[SerializeField]
		private int id;
		[SerializeField]
		private string skinName;
		[SerializeField]
		private string displayName;
		[SerializeField]
		private string skinPrefab;
		[SerializeField]
		private int bgmId;
		[SerializeField]
		private int seId;
		[SerializeField]
		private int avatarId;
		/// <summary>
		/// GameSkinManager.SetSkinBlockSprite loads the current skin's block sprites from this
		/// atlas.
		/// </summary>
		[SerializeField]
		private string atlasName;
		[SerializeField]
		private int skinDetailEasy;
		[SerializeField]
		private int skinDetailNormal;
		[SerializeField]
		private int skinDetailHard;
		[SerializeField]
		private int skinDetailExpert;
		/// <summary>
		/// The constructor stores the given list reference, and GameSkinManager then holds this
		/// same list as its skinDetailIdList.
		/// </summary>
		[SerializeField]
		private List<int> singleSkinDetaileList;
		[SerializeField]
		private int version;

		public Skin(
			int _id,
			string _skinName,
			string _displayName,
			string _skinPrefab,
			int _bgmId,
			int _seId,
			int _avatarId,
			string _atlasName,
			int _skinDetailEasy,
			int _skinDetailNormal,
			int _skinDetailHard,
			int _skinDetailExpert,
			List<int> _singleSkinDetaileList
		)
		{
			this.id = _id;
			this.skinName = _skinName;
			this.displayName = _displayName;
			this.skinPrefab = _skinPrefab;
			this.bgmId = _bgmId;
			this.seId = _seId;
			this.avatarId = _avatarId;
			this.atlasName = _atlasName;
			this.skinDetailEasy = _skinDetailEasy;
			this.skinDetailNormal = _skinDetailNormal;
			this.skinDetailHard = _skinDetailHard;
			this.skinDetailExpert = _skinDetailExpert;
			this.singleSkinDetaileList = _singleSkinDetaileList;
		}

		public int Id { get { return id; } }
		public string SkinName { get { return skinName; } }
		public string DisplayName { get { return displayName; } }
		public string SkinPrefab { get { return skinPrefab; } }
		public int BgmId { get { return bgmId; } }
		public int SeId { get { return seId; } }
		public int AvatarId { get { return avatarId; } }
		public string AtlasName { get { return atlasName; } }
		public int SkinDetailEasy { get { return skinDetailEasy; } }
		public int SkinDetailNormal { get { return skinDetailNormal; } }
		public int SkinDetailHard { get { return skinDetailHard; } }
		public int SkinDetailExpert { get { return skinDetailExpert; } }
		public List<int> SingleSkinDetailList { get { return singleSkinDetaileList; } }

		/// <summary>
		/// ENDLESS shares EXPERT's detail id, and any level not listed falls back to the Easy id.
		/// </summary>
		public int GetSkinDetailId(PlayerData.eGameLevel gameLevel)
		{
			switch (gameLevel) {
			case PlayerData.eGameLevel.EASY:
				return skinDetailEasy;
			case PlayerData.eGameLevel.NORMAL:
				return skinDetailNormal;
			case PlayerData.eGameLevel.HARD:
				return skinDetailHard;
			case PlayerData.eGameLevel.ENDLESS:
			case PlayerData.eGameLevel.EXPERT:
				return skinDetailExpert;
			}
			return skinDetailEasy;
		}

		/// <summary>
		/// Returns the same list object as SingleSkinDetailList.
		/// </summary>
		public List<int> GetSkinDetailIdList()
		{
			return singleSkinDetaileList;
		}
	}
}
