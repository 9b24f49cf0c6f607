/*
 * Keeps three master tables loaded from asset bundles in static fields and answers avatar,
 * game-avatar stage and level-score lookups from them. Initialize loads the tables in a fixed
 * order and stops at the first one that comes back null. Several getters call it again when their
 * table is still null. Others read the tables without that check, so they rely on an earlier
 * successful load. Ownership comes from PlayerData, and RegistDefaultAvatart registers a paid
 * package's avatars that are not achievement rewards.
 */
using UnityEngine;
using System.Linq;
using System;

public class AvatarManager {
  private static GameAvatarMaster gameAvatarMaster;
  private static AvatarMaster avatarMaster;
  private static AvatarLevelTableMaster avatarLevelMaster;

  public AvatarManager() {
  }

  /// <summary>
  /// Returns false at the first null table and skips loading the tables after it, so a later field
  /// can stay null or keep an earlier value.
  /// </summary>
  public static bool Initialize() {

    gameAvatarMaster = AssetBundleResouces.GetGameAvatarMaster();
    if (gameAvatarMaster == null) {
      return false;
    }
    avatarLevelMaster = AssetBundleResouces.GetAvatarLevelTableMaster();
    if (avatarLevelMaster == null) {
      return false;
    }
    avatarMaster = AssetBundleResouces.GetAvatarMaster();
    if (avatarMaster == null) {
      return false;
    }
    return true;
  }

  public static AvatarMaster GetAvatarMaster() {
    return avatarMaster;
  }

  public static GameAvatarMaster GetGameAvatarMaster() {
    return gameAvatarMaster;
  }

  public static AvatarMaster.Avatar GetAvatar(int avatarId) {
    if (avatarMaster == null) {
      Initialize();
    }
    return avatarMaster.GetAvatar(avatarId);
  }

  public static GameAvatarMaster.GameAvatar GetGameAvatar(int gameAvatarId) {
    if (gameAvatarMaster == null) {
      Initialize();
    }
    return gameAvatarMaster.GetGameAvatar(gameAvatarId);
  }

  public static int GetGameAvatarIdBySkinId(int skinId) {
    if (gameAvatarMaster == null) {
      Initialize();
    }
    // Index 0 of the skin's avatar's game-avatar list is taken as its first stage, so that list
    // must not be empty.
    return gameAvatarMaster.GetGameAvatarList(SkinManager.GetSkin(skinId).AvatarId)[0].GameAvatarId;
  }

  public static GameAvatarMaster.GameAvatar GetFirstGameAvatarByAvatarId(int avatarId) {
    if (gameAvatarMaster == null) {
      Initialize();
    }
    var list = gameAvatarMaster.GetGameAvatarList(avatarId);
    return list[0];
  }

  public static GameAvatarMaster.GameAvatar GetGameAvatarLastStage(int avatarId) {
    if (gameAvatarMaster == null) {
      Initialize();
    }
    return gameAvatarMaster.GetGameAvatarLastStage(avatarId);
  }

  public static GameAvatarMaster.GameAvatar GetNextGameAvatar(int avatarId, int stage) {
    // Returns the first match in list order whose stage is higher, not necessarily the next stage
    // number. It returns null when there is none, as at the last stage.
    return gameAvatarMaster.GameAvatarList.FirstOrDefault(gameAvatar => (gameAvatar.AvatarId == avatarId && gameAvatar.Stage > stage));
  }

  public static int HasAvatarNum() {
    var avatars = avatarMaster.AvatarList;

    int hasAvatarNum = 0;

    // Counts master avatars for which the player has a status entry.
    for (int i = 0; i < avatars.Count; i++) {
      var avatarStatus = PlayerData.GetAvatarStatus(avatars[i].AvatarId);
      if (avatarStatus != null) {
        hasAvatarNum++;
      }
    }
    return hasAvatarNum;
  }

  public static int GetAvatarScore(int avatarId) {
    var avatarStatus = PlayerData.GetAvatarStatus(avatarId);
    if (avatarStatus == null) {
      // デフォルトのコーディング力のスコア
      return 40;
    }

    var avatar = GetAvatar(avatarId);
    // The score is the level-table row for the avatar's table id at the player's current level.
    var avatarLevel = avatarLevelMaster.GetAvatarLevelTableData(avatar.AvatarLevelTableId, avatarStatus.Level);
    return avatarLevel.ScoreValue;
  }

  public static void RegistDefaultAvatart(int packageId) {
    // Unpaid packages register nothing.
    if (!PurchaseManager.IsPaiedPack(packageId)) {
      return;
    }
    var avatarIds = PackageManager.GetPackage(packageId).AvatarIdList;

    foreach (var avatarId in avatarIds) {
      if (IsDefaultAvatar(avatarId)) {
        var avatar = GetAvatar(avatarId);
        PlayerData.RegisterAvatar(avatar.AvatarId, avatar.MinLevel, 0, true);
      }
    }
  }

  private static bool IsDefaultAvatar(int avatarId) {
    if (avatarMaster.GetAvatar(avatarId) == null) {
      return false;
    }
    // An id used as the Param of an Avatar reward is earned through achievements, so it is not
    // default. Ids absent from the avatar master are excluded too.
    return !AchievementManager.RewardMaster.RewardList.Where(c => c.Type == RewardMaster.eRewardType.Avatar).Select(c => c.Param).Contains(avatarId);
  }
}
