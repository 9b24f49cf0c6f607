using System.Collections.Generic;
using UnityEngine;

public class GameSkinManager : SingletonMonoBehaviour<GameSkinManager>
{
	[SerializeField]
	int currentSkinId;

	[SerializeField]
	int currentSkinDetailId;

	[SerializeField]
	int clearNum;

	List<int> skinIdList = new List<int>();
	List<int> skinDetailIdList = new List<int>();
	int indexer;
	List<Sprite> blockASpriteList;
	List<Sprite> blockBSpriteList;
	List<Sprite> blockColorSpriteList;
	readonly string blockSpriteName = "Block";
	readonly string blockColorName = "Block_Confirm";


	// Resumeダイアログから復元時に参照する
	[SerializeField]
	ResumeData resumeData;
	[System.Serializable]
	public class ResumeData
	{
		public List<int> skinIdList;
		public List<int> skinDetailIdList;
		public int indexer;
		public int currentSkinId;
		public int currentSkinDetailId;
		public int clearNum;
	}
	// =========================

	/// <summary>
	/// Gets the current skin identifier.
	/// </summary>
	/// <value>The current skin identifier.</value>
	public int CurrentSkinId { get { return currentSkinId; } }

	/// <summary>
	/// Gets the current skin detail identifier.
	/// </summary>
	/// <value>The current skin detail identifier.</value>
	public int CurrentSkinDetailId { get { return currentSkinDetailId; } }

	/// <summary>
	/// Gets the clear number.
	/// </summary>
	/// <value>The clear number.</value>
	public int ClearNum { get { return clearNum; } }

	/// <summary>
	/// Gets the block a sprite list.
	/// </summary>
	/// <value>The block a sprite list.</value>
	public List<Sprite> BlockASpriteList { get { return blockASpriteList; } }


	/// <summary>
	/// Gets the block b sprite list.
	/// </summary>
	/// <value>The block b sprite list.</value>
	public List<Sprite> BlockBSpriteList { get { return blockBSpriteList; } }

	/// <summary>
	/// Gets the block color sprite list.
	/// </summary>
	/// <value>The block color sprite list.</value>
	public List<Sprite> BlockColorSpriteList { get { return blockColorSpriteList; } }

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		SkinManager.Initialize();
		// Resets the count of cleared skins for the new session. The master data load is skipped
		// if it is already loaded.
		clearNum = 0;

		SetSoloChallengeId();
	}

	void SetSoloChallengeId()
	{
		skinIdList = PackageManager.GetPackageSKilIdListByLevel(GameInfomationManager.PackageId, GameInfomationManager.GameLevel);
		// Starts at the first skin of the package list, so the list must be non-empty. The detail
		// is picked by the current game level.
		currentSkinId = skinIdList[0];
		currentSkinDetailId = SkinManager.GetSkinDetailBySkinId(currentSkinId).SkinDetailId;
	}

	public void SingleSkinInitialize()
	{
		SkinManager.Initialize();
		clearNum = 0;

		SetSingleSkinId();
	}

	void SetSingleSkinId()
	{
		var skin = SkinManager.GetSkin(GameInfomationManager.SkinId);
		currentSkinId = skin.Id;
		skinDetailIdList = skin.SingleSkinDetailList;
		// Single-skin mode walks the skin's own detail list, starting at its first entry, and
		// keeps the skin id fixed.
		currentSkinDetailId = skinDetailIdList[0];
	}
		
	/// <summary>
	/// Nexts the skin.
	/// 
	/// </summary>
	public void NextSkin()
	{
		clearNum++;

		// Album mode moves to the next skin in the package list. When the list runs out, endless
		// mode bumps the round and restarts at index 0, and other levels end the game with a
		// clear.
		if (GameInfomationManager.GameMode == PlayerData.eGameMode.ALBUM) {
			indexer++;
			// Once GameClearFlag is set, running past the list end keeps the current skin.
			if (skinIdList.Count <= indexer && !SingletonMonoBehaviour<GameManager>.Instance.GameClearFlag) {
				if (GameInfomationManager.GameLevel == PlayerData.eGameLevel.ENDLESS) {
					GameInfomationManager.IncrementRoundNum();
					indexer = 0;
					SetSoloChallengeId();
				} else {
					SingletonMonoBehaviour<GameManager>.Instance.GameClear();
				}
			} else if (indexer < skinIdList.Count) {
				currentSkinId = skinIdList[indexer];
			}
		} else {
			var skinDetail = SkinManager.GetSkinDetail(currentSkinDetailId);

			// A RoundTo of 99 marks the last detail, so the detail never advances past it.
			if (skinDetail.RoundTo == 99) {
				return;
			} 
			// Advances only once the round number reaches this detail's RoundTo. The next entry
			// must exist in skinDetailIdList.
			if (skinDetail.RoundTo <= GameInfomationManager.RoundNum) {
				indexer++;
				currentSkinDetailId = skinDetailIdList[indexer];
			}
		}
	}

	/// <summary>
	/// Sets the skin block sprite.
	/// </summary>
	public void SetSkinBlockSprite()
	{
		blockASpriteList = new List<Sprite>();
		blockBSpriteList = new List<Sprite>();
		blockColorSpriteList = new List<Sprite>();

		var skin = SkinManager.GetSkin(currentSkinId);
		// i is 1 and 2, and j is 0 to 3. This loads four sprites per set, named like "Block1_0" to
		// "Block2_3", plus one colour sprite per set, "Block_Confirm1" and "Block_Confirm2".
		for (int i = 1; i < 3; ++i) {
			for (int j = 0; j < 4; ++j) {
				var spriteName = string.Format("{0}{1}_{2}", blockSpriteName, i, j);
				if (i == 1) {
					blockASpriteList.Add(AtlasCache.GetAtlasSprite(skin.AtlasName, spriteName, AtlasCache.eType.Game));
				} else {
					blockBSpriteList.Add(AtlasCache.GetAtlasSprite(skin.AtlasName, spriteName, AtlasCache.eType.Game));
				}
			}
			var colorSpriteName = string.Format("{0}{1}", blockColorName, i);
			blockColorSpriteList.Add(AtlasCache.GetAtlasSprite(skin.AtlasName, colorSpriteName, AtlasCache.eType.Game));
		}
	}

	/// <summary>
	/// Serialize this instance.
	/// </summary>
	public string Serialize()
	{
		// The stored lists are the same list objects, not copies. The JSON holds their values at
		// the time of this call.
		resumeData = new ResumeData();
		resumeData.skinIdList = this.skinIdList;
		resumeData.skinDetailIdList = this.skinDetailIdList;
		resumeData.indexer = this.indexer;
		resumeData.currentSkinId = this.CurrentSkinId;
		resumeData.currentSkinDetailId = this.CurrentSkinDetailId;
		resumeData.clearNum = this.ClearNum;
		return JsonUtility.ToJson(resumeData);
	}


	/// <summary>
	/// Deserialize the specified json.
	/// </summary>
	/// <param name="json">Json.</param>
	public void Deserialize(string json)
	{
		// Master data is loaded before restoring, so the later skin lookups by the restored ids
		// can succeed.
		SkinManager.Initialize();
		resumeData = new ResumeData();
		JsonUtility.FromJsonOverwrite(json, resumeData);
		this.skinIdList = resumeData.skinIdList;
		this.skinDetailIdList = resumeData.skinDetailIdList;
		this.indexer = resumeData.indexer;
		this.currentSkinId = resumeData.currentSkinId;
		this.currentSkinDetailId = resumeData.currentSkinDetailId;
		this.clearNum = resumeData.clearNum;
	}
}
