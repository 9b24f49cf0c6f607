using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Cloud = Pribetor.CloudOnce.Cloud;

namespace Pribetor.Tests
{
	/// <summary>Cloud save, platform achievements and leaderboards through AlletraCloud, held in a scene.</summary>
	[Collection("Game")]
	public class CloudTests
	{
		// A small master bundle: package 3 (album, skin 301) shown in region 4, two avatars, and achievement 30
		// for a single-skin score of 100 or more on skin 301.
		const string Masters = """
			{
			  "PackageMaster": { "packageList": [ { "id": 3, "type": 1, "easySkinIdList": [], "normalSkinIdList": [], "hardSkinIdList": [301], "avatarIdList": [] } ] },
			  "RegionMaster": { "regionList": [ { "regionId": 4, "packageIdList": [3] } ] },
			  "PurchaseMaster": { "purchaseList": [] },
			  "AvatarMaster": { "avatarList": [ { "avatarId": 1, "minLevel": 1, "avatarLevelTableId": 1 }, { "avatarId": 2, "minLevel": 1, "avatarLevelTableId": 1 } ] },
			  "GameAvatarMaster": { "gameAvatarList": [] },
			  "AvatarLevelTableMaster": { "avatarLevelTableList": [ { "avatarLevelTableId": 1, "level": 1, "scoreValue": 100 } ] },
			  "AchievementMaster": { "condList": [ { "achievementId": 30, "category": 14, "group": 2, "packageId": 3, "skinId": 301, "mode": 3, "useMode": true, "level": 4, "value": 100, "rewardIdList": [] } ] },
			  "RewardMaster": { "rewardList": [] }
			}
			""";

		[Fact]
		public void DataSavedWhileSignedInIsRestoredFromTheCloudAfterTheLocalFilesAreLost()
		{
			Setup(true);
			Object.FindObjectOfType<OptionMenuGamedataPopup>().OnActiveCloudSaveButton(1);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Dialog().OnCancelClick();
			StandIn.Step();
			int hiScore = PlayGame(4);

			// A new install: the local files are gone, and a game played before the restore stays local.
			DeleteLocalFiles();
			PlayerData.Initialize();
			AchievementManager.InitializeLocalData();
			Assert.True(PlayGame(1) < hiScore);
			Assert.False(AchievementManager.IsAchieved(30));

			Object.FindObjectOfType<TitleGameDataRestorePopup>().OnTapDownloadButton();
			Dialog().OnSuccessClick();
			StandIn.Step();
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));

			// The restart asked for: the managers read the restored files again.
			PlayerData.Initialize();
			GameInfomationManager.Intialize();
			AchievementManager.InitializeLocalData();
			Assert.Equal("Alice", PlayerData.GetPlayerName());
			Assert.Equal(hiScore, GameInfomationManager.GetStatisticsDataAccess().GetHiscore(3, PlayerData.eGameMode.SINGLE_SKIN, PlayerData.eGameLevel.ENDLESS, 301));
			Assert.True(AchievementManager.IsAchieved(30));
		}

		[Fact]
		public void AFinishedSingleSkinGameSendsItsAchievementAndBothLeaderboardScores()
		{
			Setup(true);
			int score = PlayGame(4);

			Assert.Contains("ACHIEVEMENT_ID_30", Cloud.Achievements.Unlocked);
			Assert.True(Cloud.Leaderboards.Scores["LEADERBOARD_ID_SINGLE_HIGH_SCORE_3"] >= score);
			Assert.True(Cloud.Leaderboards.Scores["LEADERBOARD_ID_SINGLE_SKIN_HIGH_SCORE"] >= score);
		}

		[Fact]
		public void AnUnlockWhileSignedOutIsSentAfterSignIn()
		{
			Setup(false);
			PlayerData.ChangeIsActiveCloudSave(true);
			AchievementManager.SetAchieve(31);
			Assert.DoesNotContain("ACHIEVEMENT_ID_31", Cloud.Achievements.Unlocked);

			Object.FindObjectOfType<AlletraGoogleSignInOut>().OnClickGPGSButton();
			Assert.Contains("ACHIEVEMENT_ID_31", Cloud.Achievements.Unlocked);
		}

		/// <summary>Clean data, signed out, the masters loaded as GlobalInitializer does, a registered player, and the
		/// cloud initialized as the title screen does (signing in on its own when the player chose so).</summary>
		static void Setup(bool autoSignIn)
		{
			StandIn.DestroyAll();
			Cloud.SignOut();
			PlayerPrefs.DeleteAll();
			DeleteLocalFiles();
			if (File.Exists(Cloud.Storage.CloudFilePath)) { File.Delete(Cloud.Storage.CloudFilePath); }
			Directory.CreateDirectory(Global.PackageDirPath);
			File.WriteAllText(Global.MasterAssetBundlePath, Masters);
			AssetBundleResouces.InitMasterAssets();
			PackageManager.InitializeAssetBundle();
			PurchaseManager.InitializeAssetBundle();
			AvatarManager.Initialize();
			RegionManager.Initialize();
			AchievementManager.InitializeAssetBundle();
			PackageManager.SetRegionInfo();
			AchievementManager.SetRegionInfo();

			GameSceneBuilder.SoundFolder();

			// The out-game singletons first; the popups open once the player data is loaded.
			StandIn.RegisterScene("CloudScene", new[] {
				typeof(AlletraCloud), typeof(PopupMenuLoader), typeof(PurchaseManager), typeof(PlaySoundManager), typeof(GameSkinManager),
			});
			StandIn.RegisterScene("CloudPopups", new[] {
				typeof(DialogPopup), typeof(OptionMenuGamedataPopup), typeof(TitleGameDataRestorePopup), typeof(AlletraGoogleSignInOut),
			});
			SceneManager.LoadScene("CloudScene");
			StandIn.Step();
			PlayerData.Initialize();
			PlayerData.RegisterPlayer("Alice");
			AchievementManager.InitializeLocalData();
			GameInfomationManager.Intialize();
			SceneManager.LoadScene("CloudPopups", LoadSceneMode.Additive);
			StandIn.Step();
			// The dialog prefab the popup loader loads by path.
			GameBoot.Set(PopupMenuLoader.Instance, "popupDialogPref", "CloudDialog");
			StandIn.RegisterResource("CloudDialog", Object.FindObjectOfType<DialogPopup>().gameObject);
			AlletraCloud.Instance.UpdateAutoSignIn(autoSignIn);
			AlletraCloud.Instance.Initialize();
			StandIn.Step();
		}

		/// <summary>A single-skin game on skin 301 of package 3, as the single-skin screen and GameManager run it.</summary>
		static int PlayGame(int squares)
		{
			GameInfomationManager.GameMode = PlayerData.eGameMode.SINGLE_SKIN;
			GameInfomationManager.GameLevel = PlayerData.eGameLevel.ENDLESS;
			GameInfomationManager.SkinId = 301;
			GameInfomationManager.PackageId = 3;
			GameInfomationManager.StartGame();
			GameInfomationManager.StartOrNextSkin();
			GameInfomationManager.AddScore(squares, 0);
			GameInfomationManager.EndGame();
			return GameInfomationManager.GetScore();
		}

		/// <summary>The open dialog (the prefab itself sits at the scene root; an opened one under the popup canvas).</summary>
		static DialogPopup Dialog()
		{
			return Object.FindObjectsOfType<DialogPopup>().LastOrDefault(d => d.transform.parent != null);
		}

		static void DeleteLocalFiles()
		{
			foreach (string f in Directory.GetFiles(Application.persistentDataPath, "*.dat")) { File.Delete(f); }
		}
	}
}
