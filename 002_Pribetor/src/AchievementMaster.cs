/*
 * A ScriptableObject asset that holds the table of achievement condition rows. Rows are built with
 * the AchievementConditionTable constructor and appended one at a time through ImportCsv. Game
 * code then reads either the whole list or a single row by its AchievementId. Each row carries a
 * category and group, the package, skin and avatar ids it belongs to, an optional level and mode,
 * a target value, display data and the ids of its rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AchievementMaster : ScriptableObject
{
	[System.Serializable]
	public class AchievementConditionTable
	{
		[SerializeField] private int achievementId;
		/// <summary>
		/// Unity stores enum fields by their integer value, so reordering eCategory or eGroup
		/// members changes what rows in existing assets mean.
		/// </summary>
		[SerializeField] private AchievementMaster.eCategory category;
		[SerializeField] private AchievementMaster.eGroup group;
		[SerializeField] private int packageId;
		[SerializeField] private int skinId;
		[SerializeField] private int avatarId;
		[SerializeField] private PlayerData.eGameLevel level;
		/// <summary>
		/// useLevel and useMode are stored as separate flags beside level and mode; this class only
		/// exposes them and never combines them with the enum values.
		/// </summary>
		[SerializeField] private bool useLevel;
		[SerializeField] private PlayerData.eGameMode mode;
		[SerializeField] private bool useMode;
		[SerializeField] private long  value;
		[SerializeField] private int viewOrder;
		[SerializeField] private string iconFileName;
		[SerializeField] private string  title;
		[SerializeField] private string description;
		[SerializeField] private int priorytyNext;
		[SerializeField] private System.Collections.Generic.List<int> rewardIdList;

		/// <summary>
		/// NonSerialized keeps this field out of the asset, so it holds only runtime state and
		/// starts false.
		/// </summary>
		[System.NonSerialized]public bool isShowByRegion = false;

		/// <summary>
		/// The parameters list mode/useMode before level/useLevel, which is the reverse of the
		/// field order, so callers must pass them in this parameter order.
		/// </summary>
		public AchievementConditionTable (int achievementId, eCategory category, eGroup group, int packageId, int skinId, int avatarId, PlayerData.eGameMode mode, bool useMode, PlayerData.eGameLevel level, bool useLevel, long  value, int viewOrder, string iconFileName, string title, string description, int priorytyNext, List<int> rewardIdList)
		{
			this.achievementId = achievementId;
			this.category = category;
			this.group = group;
			this.packageId = packageId;
			this.skinId = skinId;
			this.avatarId = avatarId;
			this.level = level;
			this.useLevel = useLevel;
			this.mode = mode;
			this.useMode = useMode;
			this.value = value;
			this.viewOrder = viewOrder;
			this.iconFileName = iconFileName;
			this.title = title;
			this.description = description;
			this.priorytyNext = priorytyNext;
			this.rewardIdList = rewardIdList;
		}

		public int AchievementId { get { return this.achievementId; } }
		public AchievementMaster.eCategory Category { get { return this.category; } }
		public AchievementMaster.eGroup Group { get { return this.group; } }
		public int PackageId { get { return this.packageId; } }
		public int SkinId { get { return this.skinId; } }
		public int AvatarId { get { return this.avatarId; } }
		public PlayerData.eGameLevel Level { get { return this.level; } }
		public PlayerData.eGameMode Mode { get { return this.mode; } }
		public long Value { get { return this.value; } }
		public System.Collections.Generic.List<int> RewardIdList { get { return this.rewardIdList; } }

		public bool UseLevel { get { return this.useLevel; } }
		public bool UseMode { get { return this.useMode; } }
		public int ViewOrder { get { return this.viewOrder; } }

		public string IconFileName
		{
			get
			{
				return this.iconFileName;
			}
		}

		public string Title
		{
			get
			{
				// The stored title is not returned as it is: every read passes it through
				// LocalizeManager.Text, and Description does the same.
				return LocalizeManager.Text(this.title);
			}
		}

		public string Description
		{
			get
			{
				return LocalizeManager.Text(this.description);
			}
		}

		public int PriorityNext
		{
			get
			{
				return this.priorytyNext;
			}
		}
	}

	public enum eCategory
	{
		タイムライン1回で獲得したスコア,
		タイムライン1回で消したブロック数,
		チェインでつなげたブロック数,
		Lumi獲得数,
		アバタレベル,
		アバタ獲得数,
		スキル発動の累計回数,
		レベルクリア,
		消したsquare累計数,
		全消しした累計回数,
		総プレイ回数,
		総プレイ時間,
		単色消しした累計回数,
		累計獲得スコア,
		獲得スコア,
		スキンクリア,
		周回数,
	}

	/// <summary>
	/// Achievements.SelectTab casts a tab index straight to this enum, so the member order (0
	/// Avater through 4 Other) must match the tab order.
	/// </summary>
	public enum eGroup
	{
		Avater,
		Skin,
		Single,
		Album,
		Other
	}

	[SerializeField]
	private List<AchievementConditionTable> condList;
	
	public List<AchievementConditionTable> GetConditionList()
	{
		return this.condList;
	}
	
	/// <summary>
	/// Returns the first row whose AchievementId matches, so if ids are duplicated the earliest
	/// imported row wins; returns null when nothing matches.
	/// </summary>
	public AchievementConditionTable GetCondition (int id)
	{
		if (this.condList.Count (c => c.AchievementId == id) > 0) {
			return this.condList.First (c => c.AchievementId == id);
		}

		return null;
	}
	
	/// <summary>
	/// Creates the list on first use when the asset has none, then appends without checking for a
	/// duplicate id.
	/// </summary>
	public void ImportCsv (AchievementConditionTable cond)
	{
		if (this.condList == null) {
			this.condList = new List<AchievementConditionTable>();	
		}
		this.condList.Add(cond);
	}
}
