/*
 * Tracks game achievements: it holds the achievement master table, the reward master table and the
 * player's per-achievement state, and unlocks achievements by comparing thresholds in the master
 * rows against statistics and game results. Start-up must run InitializeAssetBundle to load both
 * masters, InitializeLocalData to load the saved state, and SetRegionInfo to mark region-visible
 * rows. Almost every query filters on isShowByRegion, so until SetRegionInfo runs those queries
 * return empty lists. At game over, CheckAchievement(bool, int) clears the shared
 * lastAchivedIdList and then records this round's unlocks in it. The parameterless
 * CheckAchievement adds to that same list, and DistributeReward and the last-game counters read it
 * back. Every check path ends with SaveState, which writes the state locally and, only on success,
 * pushes it to cloud storage.
 */
using UnityEngine;
using System.Collections.Generic;
using System_Object = System.Object; // C#4.0からは修飾していないと競合防止のため「Object」定義不可
using System.Linq;

/// <summary>
/// 実績マネージャクラス
/// </summary>
public static class AchievementManager
{
    /// <summary>実績のマスタ情報</summary>
    static AchievementMaster master = null;
    /// <summary>報酬のマスタ情報</summary>
    static RewardMaster rewardMaster = null;
    /// <summary>実績のユーザーデータ</summary>
    static AchievementState state = null;

    /// <summary>
    /// ユーザーデータ保持用のクラス
    /// </summary>
    [System.Serializable]
    public class AchievementState
    {
        
        /// <summary>バージョン</summary>
        int version;
        /// <summary>ユーザー実績情報</summary>
        public Dictionary<int, State> tbl;
        

        /// <summary>
        /// コンストラクタ.
        /// 初期化
        /// </summary>
        public AchievementState()
        {
            // Keyed by achievement id. An id with no entry counts as neither achieved nor
            // confirmed in IsAchieved and IsConfirmed, and GetNoAchievedAchievement treats it as
            // not achieved.
            tbl = new Dictionary<int, AchievementState.State>();
        }

        /// <summary>
        /// ユーザーデータ保持のためのクラス
        /// </summary>
        [System.Serializable]
        public class State
        {
            /// <summary>実績解除したか</summary>
            public bool isAchieved;
            /// <summary>実績について確認したか(OKボタンを押したか)</summary>
            public bool isConfirmed;

            /// <summary>
            /// コンストラクタ.
            /// 初期化
            /// </summary>
            public State()
            {
                // A new entry starts unachieved and unconfirmed. SetAchieve creates the entry and
                // then sets isAchieved itself.
                isAchieved = false;
                isConfirmed = false;
            }
        }
    }

    /// <summary>
    /// Holds the ids passed to SetAchieve since the last ResetUpdateList, in unlock order, and it
    /// does not check for duplicates. The Lumi, avatar and skin counters apply Distinct to it.
    /// DistributeReward and GetLastAchivedIdList walk it exactly as stored.
    /// </summary>
    static readonly List<int> lastAchivedIdList = new List<int>(); // 最新で達成した実績のリスト
    

    #region 外から使用する関数

    /// <summary>
    /// 初期化(アセットバンドル)
    /// </summary>
    /// <returns>処理成否</returns>
    public static bool InitializeAssetBundle()
    {
        // Most of the public queries below dereference master without a null check, so they throw
        // until this load has succeeded.
        master = AssetBundleResouces.GetAchievementMaster();
        if (master == null)
        {
            return false;
        }

        // Loaded only after the achievement master succeeds. If this load fails, master stays set
        // while rewardMaster stays null, and the reward-based queries then fail.
        rewardMaster = AssetBundleResouces.GetRewardMaster();
        if (rewardMaster == null)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 初期化(ローカルデータ)
    /// </summary>
    /// <returns>処理成否</returns>
    public static bool InitializeLocalData()
    {
        // Always reports success, because LoadState swaps a null load result for an empty state.
        LoadState();
        return true;
    }

    /// <summary>
    /// 地域情報設定
    /// </summary>
    /// <returns>処理成否</returns>
    public static bool SetRegionInfo()
    {
        RegionMaster.Region selectedRegion;
        selectedRegion = RegionManager.GetPlayerRegion();
        if (selectedRegion == null)
        {
            return false;
        }
        RegionMaster.Region region = RegionManager.GetRegion(selectedRegion.RegionId);
        // The master check lets this return false, instead of throwing, when the asset bundle has
        // not been loaded.
        if (region == null || null == master)
        {
            return false;
        }

        // 地域対象のパッケージが含まれている場合は対象とする
        foreach (var achievement in master.GetConditionList().Where(c => c.PackageId == -1 || region.PackageIdList.Contains(c.PackageId)))
        {
            // A PackageId of -1 makes a row visible in every region. This method only ever sets
            // the flag to true, so calling it again for another region leaves the earlier rows
            // visible.
            achievement.isShowByRegion = true;
        }

        return true;
    }

    /// <summary>
    /// ステート情報をセーブする
    /// </summary>
    public static void SaveState()
    {
        // Save writes the state to the local path and hands back the serialized text through the
        // ref argument.
        string savedData = null;
        if (FileSaver.Save(Global.AchievementStatePath, state, ref savedData))
        {
            // The serialized text reaches the cloud variable only when the local save succeeded. A
            // failed local save pushes nothing.
            Pribetor.CloudOnce.CloudVariables.AchievementState = savedData;
            AlletraCloud.Instance.SaveToClousStorage();
        }
    }

    /// <summary>
    /// ステート情報をロードする
    /// </summary>
    static void LoadState()
    {
        // A null load result is replaced with an empty state. This keeps every later state.tbl
        // access from hitting a null state.
        state = FileSaver.Load<AchievementState>(Global.AchievementStatePath);
        if (null == state)
        {
            state = new AchievementState();
        }
    }
    
    /// <summary>
    /// 次回ゲームオーバー時のための情報リセットを行う
    /// </summary>
    static void ResetUpdateList()
    {
        // Called at the start of CheckAchievement(bool, int), so the list afterwards holds only
        // unlocks from the game being checked.
        lastAchivedIdList.Clear();
    }

    /// <summary>
    /// 未達成の実績を取得する
    /// </summary>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetNoAchievedAchievement()
    {
        // Built in two passes, which the two AddRange calls join. First come rows that have a
        // table entry with isAchieved false, then rows with no entry at all, each group in master
        // order. For example, with entries {1: not achieved, 2: achieved} and rows 1, 2, 3, the
        // result is [1, 3].
        List<AchievementMaster.AchievementConditionTable> noAchievedList = new List<AchievementMaster.AchievementConditionTable>();
        noAchievedList.AddRange(master.GetConditionList()
            .Where(c => c.isShowByRegion && state.tbl.ContainsKey(c.AchievementId) && state.tbl[c.AchievementId].isAchieved == false)
            .ToList());
        noAchievedList.AddRange(master.GetConditionList()
            .Where(c => c.isShowByRegion && !state.tbl.ContainsKey(c.AchievementId))
            .ToList());
        return noAchievedList;
    }

    /// <summary>
    /// 指定カテゴリの未達成の実績を取得する
    /// </summary>
    /// <param name="category"></param>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetNoAchievedAchievement(AchievementMaster.eCategory category)
    {
        // Uses the same two-pass order as the overload above, with each pass also restricted to
        // the given category. The unlock checks below all start from this list.
        List<AchievementMaster.AchievementConditionTable> noAchievedList = new List<AchievementMaster.AchievementConditionTable>();
        noAchievedList.AddRange(master.GetConditionList()
            .Where(c => c.isShowByRegion && state.tbl.ContainsKey(c.AchievementId) && state.tbl[c.AchievementId].isAchieved == false && c.Category == category)
            .ToList());
        noAchievedList.AddRange(master.GetConditionList()
            .Where(c => c.isShowByRegion && !state.tbl.ContainsKey(c.AchievementId) && c.Category == category)
            .ToList());
        return noAchievedList;
    }

    /// <summary>
    /// 達成済みの実績を取得する
    /// </summary>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetAchievedAchievement()
    {
        // Only region-visible rows count here. GetCurrentLumiCount and GetGameModeLumi inherit
        // that filter.
        return master.GetConditionList().Where(c => c.isShowByRegion && state.tbl.ContainsKey(c.AchievementId) && state.tbl[c.AchievementId].isAchieved == true).ToList();
    }

    /// <summary>
    /// 未確認（取得済みだがOKボタンを押していない）の実績を取得する
    /// </summary>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetNoConfirmedAchievement()
    {
        // The explicit ContainsKey comes before the isConfirmed indexer read, and &&
        // short-circuits. That stops the indexer from being reached for a missing id.
        return master.GetConditionList().Where(c => c.isShowByRegion && state.tbl.ContainsKey(c.AchievementId) && IsAchieved(c.AchievementId) && state.tbl[c.AchievementId].isConfirmed == false).ToList();
    }

    /// <summary>
    /// 指定グループの実績のリストを取得
    /// </summary>
    /// <param name="group"></param>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetGroupAchievementList(AchievementMaster.eGroup group)
    {
        // Returns every region-visible row in the group, with no regard to achieved state.
        return master.GetConditionList().Where(c => c.isShowByRegion && c.Group == group).ToList();
    }

    /// <summary>
    /// 指定アルバムの実績のリストを取得
    /// </summary>
    /// <param name="packageId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetAlbumAchievementList(int packageId, PlayerData.eGameLevel level, AchievementMaster.eGroup group)
    {
        // A row must match all of group, package and level. Mode is not compared.
        return master.GetConditionList().Where(c => c.isShowByRegion && c.Group == group && c.PackageId == packageId && c.Level == level).ToList();
    }

    /// <summary>
    /// 指定スキンの実績のリストを取得（ソロプレイ）
    /// </summary>
    /// <param name="skinId"></param>
    /// <returns></returns>
    public static List<AchievementMaster.AchievementConditionTable> GetSingleAchievementList(int skinId, AchievementMaster.eGroup group)
    {
        // Matches on group and skin only, within region-visible rows.
        return master.GetConditionList().Where(c => c.isShowByRegion && c.Group == group && c.SkinId == skinId).ToList();
    }

    /// <summary>
    /// 全実績LUMI獲得数
    /// </summary>
    /// <returns></returns>
    public static int GetMaxLumiCount()
    {
        // Sums across every master row, with no region or state filter, unlike
        // GetCurrentLumiCount. For example, row A with rewards [Lumi 50, Avatar] and row B with
        // [Lumi 30] gives 80.
        var lumiRewards = master.GetConditionList()
            .SelectMany(c => rewardMaster.GetRewardListByIdList(c.RewardIdList))
            .Where(c => c.Type == RewardMaster.eRewardType.Lumi);

        return lumiRewards.Sum(r => r.Param);
    }

    /// <summary>
    /// 獲得済実績LUMI獲得数
    /// </summary>
    /// <returns></returns>
    public static int GetCurrentLumiCount()
    {
        // Same Lumi sum, but only over achieved, region-visible rows.
        var lumiRewards = GetAchievedAchievement()
            .SelectMany(c => rewardMaster.GetRewardListByIdList(c.RewardIdList))
            .Where(c => c.Type == RewardMaster.eRewardType.Lumi);
        
        return lumiRewards.Sum(r => r.Param);
    }

    /// <summary>
    /// 前回のゲームで獲得したLumi数
    /// </summary>
    /// <returns></returns>
    public static int GetLastGameLumiCount()
    {
        // Distinct makes an id recorded twice in this round count once. Each id is mapped back to
        // its master row with GetCondition.
        var lumiRewards = lastAchivedIdList.Distinct()
            .SelectMany(c => rewardMaster.GetRewardListByIdList(master.GetCondition(c).RewardIdList))
            .Where(c => c.Type == RewardMaster.eRewardType.Lumi);
            
        return lumiRewards.Sum(r => r.Param);
    }

    /// <summary>
    /// 前回のゲームで獲得したアバタ個数
    /// </summary>
    /// <returns></returns>
    public static int GetLastGameAvatarCount()
    {
        // Counts Avatar reward entries across the distinct ids, so two entries that grant the same
        // avatar add 2.
        var avatarRewards = lastAchivedIdList.Distinct()
            .SelectMany(c => rewardMaster.GetRewardListByIdList(master.GetCondition(c).RewardIdList))
            .Where(c => c.Type == RewardMaster.eRewardType.Avatar);

        return avatarRewards.Count();
    }

    /// <summary>
    /// 前回のゲームで獲得したスキン個数
    /// </summary>
    /// <returns></returns>
    public static int GetLastGameSkinCount()
    {
        // Counts Skin reward entries the same way the avatar counter does.
        var skinRewards = lastAchivedIdList.Distinct()
            .SelectMany(c => rewardMaster.GetRewardListByIdList(master.GetCondition(c).RewardIdList))
            .Where(c => c.Type == RewardMaster.eRewardType.Skin);
        return skinRewards.Count();
    }

    /// <summary>
    /// 指定順にソートした全実績を取得する
    /// </summary>
    /// <returns></returns>
    public static List<int> GetSortedAllAchievement()
    {
        // Sorted by ViewOrder ascending, ignoring region and state. Equal ViewOrder values keep
        // master order, because OrderBy is stable.
        return master.GetConditionList().OrderBy(c => c.ViewOrder).Select(c => c.AchievementId).ToList();
    }

    /// <summary>
    /// 実績を達成済に設定する
    /// </summary>
    /// <param name="achievementId"></param>
    public static void SetAchieve(int achievementId)
    {
        // Entries are created lazily, so only achievements that have ever been set or loaded
        // appear in tbl. Nothing is saved here; the CheckAchievement paths call SaveState after
        // their checks.
        if (state.tbl.ContainsKey(achievementId) == false)
        {
            state.tbl[achievementId] = new AchievementState.State();
        }

        state.tbl[achievementId].isAchieved = true;
        // The id is appended even if it was already achieved, which is how duplicates can enter
        // the list.
        lastAchivedIdList.Add(achievementId);
        
        System.Type cloudOnceType = typeof(Pribetor.CloudOnce.Achievements);
        // Finds the platform achievement by property name. For example, id 12 looks up a public
        // static property named "AchievementId_12".
        System.Reflection.PropertyInfo idProperty = cloudOnceType.GetProperty("AchievementId_" + achievementId,
            System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
        // If no such property exists, only the local state changes and no platform unlock is sent.
        if (idProperty != null)
        {
            // The property is static, so GetValue ignores its target argument. The as cast yields
            // null if the value is not a UnifiedAchievement.
            AlletraCloud.Instance.UnlockAchievement(idProperty.GetValue(cloudOnceType, null) as Pribetor.CloudOnce.Internal.UnifiedAchievement);
        }
    }

    /// <summary>
    /// 実績を「確認済」に設定する
    /// </summary>
    /// <param name="achievementId"></param>
    public static void SetConfirm(int achievementId)
    {
        // Ids with no table entry are ignored and nothing is saved. Confirming therefore has
        // effect only after SetAchieve, or after a loaded state that holds the id.
        if (state.tbl.ContainsKey(achievementId) == false)
        {
            return;
        }

        state.tbl[achievementId].isConfirmed = true;
        // Unlike SetAchieve, a confirmation is saved right away.
        SaveState();
    }

    /// <summary>
    /// 実績を達成しているか
    /// </summary>
    /// <returns></returns>
    public static bool IsAchieved(int achievementId)
    {
        // Missing ids count as not achieved, with no exception.
        return state.tbl.ContainsKey(achievementId) && state.tbl[achievementId].isAchieved == true;
    }

    /// <summary>
    /// 「確認済」か
    /// </summary>
    /// <returns></returns>
    public static bool IsConfirmed(int achievementId)
    {
        // Missing ids count as not confirmed.
        return state.tbl.ContainsKey(achievementId) && state.tbl[achievementId].isConfirmed == true;
    }

    /// <summary>
    /// 指定実績のアイコンの名前を取得
    /// </summary>
    /// <param name="achievementId"></param>
    /// <returns></returns>
    public static string GetIconName(int achievementId)
    {
        // Linear search over the master rows. An unknown id returns an empty string rather than
        // null, and GetTitle and GetDescription behave the same way.
        AchievementMaster.AchievementConditionTable achievement = master.GetConditionList().Find(c => c.AchievementId == achievementId);
        if (achievement == null)
        {
            return string.Empty;
        }
        return achievement.IconFileName;
    }

    /// <summary>
    /// 指定実績のタイトルを取得
    /// </summary>
    /// <param name="achievementId"></param>
    /// <returns></returns>
    public static string GetTitle(int achievementId)
    {
        AchievementMaster.AchievementConditionTable achievement = master.GetConditionList().Find(c => c.AchievementId == achievementId);
        if (achievement == null)
        {
            return string.Empty;
        }
        return achievement.Title;
    }

    /// <summary>
    /// 指定実績の説明を取得
    /// </summary>
    /// <param name="achievementId"></param>
    /// <returns></returns>
    public static string GetDescription(int achievementId)
    {
        AchievementMaster.AchievementConditionTable achievement = master.GetConditionList().Find(c => c.AchievementId == achievementId);
        if (achievement == null)
        {
            return string.Empty;
        }
        return achievement.Description;
    }

    /// <summary>
    /// 報酬情報を取得する
    /// </summary>
    /// <returns></returns>
    public static List<RewardMaster.Reward> GetRewardList(int achievementId)
    {
        // An unknown id returns null, not an empty list.
        AchievementMaster.AchievementConditionTable achievement = master.GetConditionList().Find(c => c.AchievementId == achievementId);
        if (achievement == null)
        {
            return null;
        }
        List<int> rewardIdList = achievement.RewardIdList;
        // Each reward id is resolved through rewardMaster.GetReward. The results are ordered by
        // the declaration order of the reward Type enum.
        return rewardIdList.Select(c => rewardMaster.GetReward(c)).OrderBy(c => c.Type).ToList();
    }

    /// <summary>
    /// 指定報酬の説明(実績が保持している)を取得する
    /// </summary>
    /// <returns></returns>
    public static string GetAchievementDescByRewardParamAndType(int param, RewardMaster.eRewardType type)
    {
        // Takes the first reward in master order whose type and param both match. For example,
        // type Skin with param 7 finds the reward that grants skin 7.
        RewardMaster.Reward reward = rewardMaster.RewardList.FirstOrDefault(r => r.Type == type && r.Param == param);
        if (reward == null) { return null; }

        // If several rows list that reward id, only the first row's description is returned. The
        // result is null when no row lists it.
        var achievements = master.GetConditionList().Where(a => a.RewardIdList.Contains(reward.Id));
        return achievements.Select(a => a.Description).FirstOrDefault();
    }
    
    /// <summary>
    /// 対象のモードによる獲得LUMIの総計
    /// </summary>
    /// <param name="packageId"></param>
    /// <param name="mode"></param>
    /// <param name="level"></param>
    /// <param name="skinId"></param>
    /// <returns></returns>
    public static int GetGameModeLumi(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
    {
        List<List<int>> achieveRewards;
        // Album mode narrows achieved rows by package, mode and level. Every other mode narrows by
        // skin and mode, and ignores packageId and level.
        if (mode == PlayerData.eGameMode.ALBUM)
        {
            achieveRewards = GetAchievedAchievement().Where(
                a => a.PackageId == packageId
                     && a.Mode == mode
                     && a.Level == level)
                .Select(a => a.RewardIdList)
                .ToList();
        }
        else
        {
            achieveRewards = GetAchievedAchievement().Where(
                a => a.SkinId == skinId
                     && a.Mode == mode)
                .Select(a => a.RewardIdList)
                .ToList();
        }

        var lumiRewards = achieveRewards.SelectMany(r => rewardMaster.GetRewardListByIdList(r))
            .Where(r => r.Type == RewardMaster.eRewardType.Lumi);

        return lumiRewards.Sum(r => r.Param);
    }

    /// <summary>
    /// 指定パッケージの獲得LUMIの総計(アルバムオンリー)
    /// </summary>
    /// <param name="packageId"></param>
    /// <returns></returns>
    public static int GetTotalPackageLumi(int packageId)
    {
        // Counts every album-mode row for the package, achieved or not and regardless of region.
        // This gives the maximum Lumi the package can award.
        var achieveRewards = master.GetConditionList().Where(
            c => c.PackageId == packageId
                 && c.UseMode == true
                 && c.Mode == PlayerData.eGameMode.ALBUM)
            .Select(c => c.RewardIdList)
            .ToList();

        var lumiRewards = achieveRewards.SelectMany(r => rewardMaster.GetRewardListByIdList(r))
            .Where(r => r.Type == RewardMaster.eRewardType.Lumi);

        return lumiRewards.Sum(r => r.Param);
    }

    /// <summary>
    /// 次のチャレンジ対象実績を取得する
    /// </summary>
    /// <returns></returns>
    public static List<int> GetNextChallengeIdList()
    {
        // Returns at most 10 ids, lowest PriorityNext first. Ties keep the two-pass order of
        // GetNoAchievedAchievement, because OrderBy is stable.
        return GetNoAchievedAchievement().OrderBy(a => a.PriorityNext).Take(10).Select(a => a.AchievementId).ToList();
    }

    /// <summary>
    /// スキンIDが実績リストに含まれているか
    /// </summary>
    /// <param name="skinId"></param>
    /// <returns></returns>
    public static bool IsSkinIdInReward(int skinId)
    {
        // Searches the whole reward master, not just achieved rows. It only asks whether any Skin
        // reward's Param equals skinId.
        return rewardMaster.RewardList
            .Where(r => r.Type == RewardMaster.eRewardType.Skin)
            .Select(r => r.Param)
            .Contains(skinId);
    }

    /// <summary>
    /// 報酬の配布、ステータス更新などを行う
    /// </summary>
    public static void DistributeReward()
    {
        //バッファ上の実績リストから報酬を取得して配布する
        for (int i = 0; i < lastAchivedIdList.Count; i++)
        {
            // Walks every recorded id, duplicates included, so each occurrence grants its rewards
            // again.
            AchievementMaster.AchievementConditionTable aTable = master.GetCondition(lastAchivedIdList[i]);
            for (int ii = 0; ii < aTable.RewardIdList.Count; ii++)
            {
                RewardMaster.Reward reward = rewardMaster.GetReward(aTable.RewardIdList[ii]);
                // Lumi needs no action in this loop, and reward types without a case are skipped
                // silently.
                switch (reward.Type)
                {
					case RewardMaster.eRewardType.Lumi:  // ここでは何もない
                        break;
                    case RewardMaster.eRewardType.Avatar:
                        // The reward Param is used as an avatar id. The avatar is registered at
                        // its own MinLevel, with the remaining arguments passed as written.
                        AvatarMaster.Avatar avatar = AvatarManager.GetAvatar(reward.Param);
                        PlayerData.RegisterAvatar(avatar.AvatarId, avatar.MinLevel, 0, true);
                        break;
                    case RewardMaster.eRewardType.Skin:
                        // For Skin rewards, Param is the skin id to unlock.
                        SkinManager.SetUnlocked(reward.Param);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 達成した最新の実績のリストを取得
    /// </summary>
    /// <returns></returns>
	public static List<AchievementMaster.AchievementConditionTable> GetLastAchivedIdList()
	{
        // Maps the ids back to master rows in unlock order, keeping duplicates. The size of the
        // result equals lastAchivedIdList.Count.
        List<AchievementMaster.AchievementConditionTable> ret = new List<AchievementMaster.AchievementConditionTable>();
        for (int i = 0; i < lastAchivedIdList.Count; ++i)
        {
            ret.Add(master.GetCondition(lastAchivedIdList[i]));
        }
		return ret;
	}

    /// <summary>
    /// 指定IDの実績のReward情報を取得
    /// </summary>
    /// <param name="rewardId"></param>
    /// <returns></returns>
    public static RewardMaster.Reward GetReward(int rewardId)
    {
        return rewardMaster.GetReward(rewardId);
    }
    #endregion

    
    #region プロパティ

    /// <summary>報酬のマスタ情報</summary>
    public static RewardMaster RewardMaster { get { return rewardMaster; } }

    #endregion

    #region privateな関数

    /// <summary>
    /// 総プレイ時間による実績解除check
    /// </summary>
    /// <param name="span">プレイ時間</param>
    static void CheckAchievementPlayTime(System.TimeSpan span)
    {
        // Value is read as seconds. For example, Value 3600 unlocks once total play time reaches
        // one hour.
        var achievments = GetNoAchievedAchievement(AchievementMaster.eCategory.総プレイ時間);
        foreach (AchievementMaster.AchievementConditionTable c in achievments)
        {
            if (System.TimeSpan.FromSeconds(c.Value) <= span)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// スコア累計による実績解除check
    /// </summary>
    /// <param name="sumScore">累計スコア</param>
    static void CheckAchievementScore(long sumScore)
    {
        // Only global rows qualify: no level, no mode, and PackageId of 0 or less. Rows tied to a
        // package or mode are handled by the per-mode score checks.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.累計獲得スコア)
            .Where(c => c.UseLevel == false && c.UseMode == false && c.PackageId <= 0);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= sumScore)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// チャレンジによるスコアの実績解除check
    /// </summary>
    /// <param name="packageId">パッケージID</param>
    /// <param name="mode">ゲームモード</param>
    /// <param name="level">レベル</param>
    /// <param name="score">スコア</param>
    static void CheckAchievementChallengeModeScore(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int score)
    {
        // Only album games count. A row must match this game's level, mode and package exactly,
        // and unlocks when its Value is at most the score.
        if (mode != PlayerData.eGameMode.ALBUM)
        {
            return;
        }

        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.獲得スコア)
                .Where(c => c.UseLevel == true
                            && c.Level == level
                            && c.UseMode == true
                            && c.Mode == mode
                            && c.PackageId == packageId);
        foreach (var c in achievements)
        {
            if (c.Value <= score)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }

    /// <summary>
    /// チャレンジによるスコアの実績解除check(ソロプレイ用)
    /// </summary>
    /// <param name="mode">ゲームモード</param>
    /// <param name="score">スコア</param>
    static void CheckAchievementSingleSkinModeScore(int skinId, PlayerData.eGameMode mode, int score)
    {
        // Only single-skin games count. Rows match on mode and skin, with no level or package
        // test.
        if (mode != PlayerData.eGameMode.SINGLE_SKIN)
        {
            return;
        }

        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.獲得スコア)
            .Where(c => c.UseMode == true
                        && c.Mode == mode
                        && c.SkinId == skinId);
        foreach (var c in achievements)
        {
            if (c.Value <= score)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    
    /// <summary>
    /// Lumi獲得による実績解除check
    /// </summary>
    /// <param name="lumiNum">獲得したLumi数</param>
    static void CheckAchievementLumi(int lumiNum)
    {
        // Like the other threshold checks, this unlocks every not-yet-achieved row whose Value is
        // at most the given count.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.Lumi獲得数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= lumiNum)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// プレイ回数による実績解除check
    /// </summary>
    /// <param name="mode">ゲームモード</param>
    /// <param name="playNum">プレイ回数</param>
    static void CheckAchievementPlayNum(PlayerData.eGameMode mode, int playNum)
    {
        // Trial plays never unlock anything. Rows must be mode-specific and for this mode, and are
        // compared with that mode's play count.
        if (mode == PlayerData.eGameMode.TRIAL)
        {
            return;
        }
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.総プレイ回数).Where(c => c.Mode == mode && c.UseMode == true);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= playNum)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// アバタ獲得数により実績を解除する
    /// </summary>
    public static void CheckAchievementAvatarNum()
    {
        // This is public, unlike the other checks. The parameterless CheckAchievement also calls
        // it during game-over processing.
        int avatarNum = AvatarManager.HasAvatarNum();
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.アバタ獲得数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= avatarNum)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    
    /// <summary>
    /// アバタレベルにより実績解除check
    /// </summary>
    /// <param name="avatarId">アバタId</param>
    static void CheckAchievementAvatarLevel(int avatarId)
    {
        // 今現在のレベルを取得する
        int level = PlayerData.GetAvatarStatus(avatarId).Level;

        // Only rows for this avatar are checked. Value is a level threshold against the avatar's
        // current level, so Value 10 unlocks at level 10 or above.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.アバタレベル).Where(c => c.AvatarId == avatarId);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= level)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    
    /// <summary>
    /// 消したsquare累計数により実績解除check
    /// </summary>
    /// <param name="squareNum">消したsquare数</param>
    static void CheckAchievementSquareNum(long squareNum)
    {
        // Compares the cumulative cleared-square total with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.消したsquare累計数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= squareNum)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// タイムライン1回で獲得したスコアにより実績解除check
    /// </summary>
    /// <param name="timeLineScore">1回で獲得したスコア</param>
    static void CheckAchievementTimeLineScore(int timeLineScore)
    {
        // Compares the best single-wave score from the statistics with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.タイムライン1回で獲得したスコア);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= timeLineScore)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// タイムライン1回で消したブロック数により実績解除check
    /// </summary>
    /// <param name="timeLineBlockNum">消したブロック数</param>
    static void CheckAchievementTimeLineBlockNum(long timeLineBlockNum)
    {
        // Compares the largest single-wave square count from the statistics with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.タイムライン1回で消したブロック数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= timeLineBlockNum)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// 全消し累計回数により実績解除check
    /// </summary>
    /// <param name="num">累計回数</param>
    static void CheckAchievementAllClearTimes(long num)
    {
        // Compares the cumulative all-clear bonus count with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.全消しした累計回数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= num)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// 単色消し累計回数により実績解除check
    /// </summary>
    /// <param name="num">累計回数</param>
    static void CheckAchievementUniColorClearTimes(long num)
    {
        // Compares the cumulative single-colour bonus count with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.単色消しした累計回数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= num)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// スキル発動累計回数により実績解除check
    /// </summary>
    /// <param name="num">累計回数</param>
    static void CheckAchievementSkillUseTimes(long num)
    {
        // Compares the cumulative skill-use count with each row's Value.
        var achievements = GetNoAchievedAchievement(AchievementMaster.eCategory.スキル発動の累計回数);
        foreach (AchievementMaster.AchievementConditionTable c in achievements)
        {
            if (c.Value <= num)
            {
                SetAchieve(c.AchievementId);
            }
        }
    }
    /// <summary>
    /// レベルクリアによる実績解除check
    /// </summary>
    /// <param name="isGameClear">ゲームのクリアに成功したか</param>
    /// <param name="packageId">パッケージID</param>
    /// <param name="mode">ゲームモード</param>
    /// <param name="level">レベル</param>
    static void CheckAchievementLevelClear(bool isGameClear, int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level)
    {
        // Only a successful album-mode game can unlock a level-clear row or touch the package's
        // level unlock.
        if (isGameClear == false || mode != PlayerData.eGameMode.ALBUM)
        {
            return;
        }

        // Find takes only the first matching row, so any second row with the same package, mode
        // and level stays locked here.
        AchievementMaster.AchievementConditionTable achievement = GetNoAchievedAchievement(AchievementMaster.eCategory.レベルクリア)
            .Find(c => c.UseLevel == true
                && c.Level == level
                && c.UseMode == true
                && c.Mode == mode
                && c.PackageId == packageId);

        if (achievement != null)
        {
            SetAchieve(achievement.AchievementId);
        }

        // This runs whether or not an achievement matched. UnLockLevel is called only when the
        // cleared level equals the package's current unlock level.
        if (PackageStateManager.GetUnLockLevel(packageId) == level)
        {
            PackageStateManager.UnLockLevel(packageId);
        }
    }

    /// <summary>
    /// スキンクリアによる実績解除check
    /// </summary>
    /// <param name="packageId">パッケージID</param>
    /// <param name="mode">ゲームモード</param>
    /// <param name="level">レベル</param>
    static void CheckAchievementSkinClear(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level)
    {
        // num is used as a count of leading skins in the package's skin order, clamped to the list
        // length. For example, skins [5, 8, 9] with num 2 target skins 5 and 8. A num of 0 or less
        // targets none.
        int num = GameInfomationManager.GetStatisticsDataAccess().BestClearSkinNo(packageId, mode, level, -1);
        List<int> skinIdList = PackageManager.GetPackgaeAllSkinId(packageId);
        List<int> targetList = new List<int>();
        if (num >= skinIdList.Count)
        {
            num = skinIdList.Count;
        }
        for (int i = 0; i < num; i++)
        {
            targetList.Add(skinIdList[i]);
        }
        // Every not-yet-achieved skin-clear row whose SkinId is in the target list unlocks. The
        // nested loops compare each row against each target.
        List<AchievementMaster.AchievementConditionTable> achievelist = GetNoAchievedAchievement(AchievementMaster.eCategory.スキンクリア);
        for (int ach = 0; ach < achievelist.Count; ach++)
        {
            for (int targ = 0; targ < targetList.Count; targ++)
            {
                if (achievelist[ach].SkinId == targetList[targ])
                {
                    SetAchieve(achievelist[ach].AchievementId);
                }
            }
        }
    }
    /// <summary>
    /// スキンごとのラウンド数による実績解除check
    /// </summary>
    /// <param name="packageId">パッケージID</param>
    /// <param name="mode">ゲームモード</param>
    /// <param name="level">レベル</param>
    /// <param name="skinId">スキンID</param>
    static void CheckAchievementSkinRoundNum(int packageId, PlayerData.eGameMode mode, PlayerData.eGameLevel level, int skinId)
    {
        // The round count is read for this package, mode, level and skin. Rows are filtered only
        // by package and skin, then compared by Value.
        int num = GameInfomationManager.GetStatisticsDataAccess().GetRoundNum(packageId, mode, level, skinId);
        List<AchievementMaster.AchievementConditionTable> ach = GetNoAchievedAchievement(AchievementMaster.eCategory.周回数).Where(x => x.PackageId == packageId && x.SkinId == skinId).ToList<AchievementMaster.AchievementConditionTable>();
        for (int a = 0; a < ach.Count; a++)
        {
            if(ach[a].Value <= num)
            {
                SetAchieve(ach[a].AchievementId);
            }
        }
    }
    

    /// <summary>
    /// ゲームオーバー時にゲーム内容による実績解除check
    /// </summary>
    /// <param name="gameClear">クリアに成功したか</param>
    /// <param name="score">ゲーム内で獲得したスコア</param>
    public static void CheckAchievement(bool gameClear, int score)
    {
        // The list is cleared first, and the parameterless overload never clears it. That overload
        // must therefore run after this one, or its unlocks would be wiped from lastAchivedIdList.
        ResetUpdateList();
        CheckAchievementChallengeModeScore(GameInfomationManager.PackageId, GameInfomationManager.GameMode,
            GameInfomationManager.GameLevel, score);
        CheckAchievementSingleSkinModeScore(GameInfomationManager.SkinId, GameInfomationManager.GameMode, score);
        CheckAchievementLevelClear(gameClear, GameInfomationManager.PackageId, GameInfomationManager.GameMode, GameInfomationManager.GameLevel);
        // Saves once, after all three checks have run.
        SaveState();
    }
    /// <summary>
    /// ゲームオーバー時に統計情報を更新した後に、実績解除checkする
    /// </summary>
    public static void CheckAchievement()
    {
        // Reads the statistics as they stand, so they must be updated for the finished game before
        // this is called.
        StatisticsDataAccess stat = GameInfomationManager.GetStatisticsDataAccess();
        CheckAchievementPlayTime(stat.GetPlayTimeSpanAll());                                                        // 総プレイ時間
        CheckAchievementScore(stat.GetSumScoreAll());                                                               // 累計スコア
        CheckAchievementLumi(stat.GetAllLumi());                                                                    // Lumi獲得数
        CheckAchievementPlayNum(GameInfomationManager.GameMode, stat.GetPlayTimes(GameInfomationManager.GameMode)); // プレイ回数
        CheckAchievementSquareNum(stat.GetClearSquare());                                                           // 消したsquare数
        CheckAchievementTimeLineScore(stat.GetOneWaveMaxScore());                                                   // 1回で獲得したスコア
        CheckAchievementTimeLineBlockNum(stat.GetClearSquareMax());                                                 // 1回で消したブロック数
        // アバター獲得数
        CheckAchievementAvatarNum();
        // 全消し達成累計回数
        CheckAchievementAllClearTimes(stat.GetAllClearBounusCount());
        // 単色消し達成累計回数
        CheckAchievementUniColorClearTimes(stat.GetUniColorBounusCount());
        // スキル発動累計回数
        CheckAchievementSkillUseTimes(stat.GetUseSkillCount());
        // スキンクリア
        CheckAchievementSkinClear(GameInfomationManager.PackageId, GameInfomationManager.GameMode, GameInfomationManager.GameLevel);
        // 周回数
        CheckAchievementSkinRoundNum(GameInfomationManager.PackageId, GameInfomationManager.GameMode, GameInfomationManager.GameLevel, GameInfomationManager.SkinId);
        // All unlocks from the checks above are persisted together here.
        SaveState();
    }
    /// <summary>
    /// アバタにより実績解除check(選択中のアバタを使用)
    /// </summary>
    public static void CheckAvatarLevelAchievement()
    {
        // Checks only the currently selected avatar's level.
        CheckAchievementAvatarLevel(PlayerData.GetSelectAvatarId());
        // Grants rewards for every id currently in lastAchivedIdList, not only for unlocks made by
        // this call.
        DistributeReward();
        // Saving comes last, so both the new unlocks and any confirmations made before this call
        // are persisted.
        SaveState();
    }

    #endregion

}
