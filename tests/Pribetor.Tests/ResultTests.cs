using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The result and reward screens after a new player's first game, the easy album game of package 1 the title's tap
	/// starts (avatar Alpha, level 1, base score 40), scored as its waves' ends score (sweeps of 2 squares, 80 points each)
	/// and ended as the game ends it. Package 1's shipped achievements: its easy clear and a score of 5,000 on easy (1 lumi
	/// each), the first album play (1 lumi), and Alpha at level 2 (the avatar Gamma).
	/// </summary>
	[Collection("Game")]
	public class ResultTests : IDisposable
	{
		public void Dispose() { StandIn.DestroyAll(); }

		static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
		static string Shown(Component c, string textField) { return GameBoot.Get<Text>(c, textField).text; }

		/// <summary>Sweeps of 2 squares, then the game's end: a clear of both skins (the transitions' skin changes), or blocks
		/// stacked to the top; stepped on to the result screen.</summary>
		internal static void Play(int sweeps, bool clear)
		{
			for (int i = 0; i < sweeps; i++) { GameInfomationManager.AddScore(2, 0); }
			if (clear) {
				GameManager.Instance.ChangeSkin();
				GameManager.Instance.ChangeSkin();
			}
			for (int i = 0; i < 8 && !GameStateManager.IsEndGame(); i++) {
				PlayTests.Flick();
				StandIn.Step(2);
			}
			Assert.True(StandIn.StepUntil(() => Find<UIResultScene>() != null, 150));
		}

		/// <summary>The result screen's score and hi-score counters, as they count up.</summary>
		static string[] Counters() { return new[] { "ScoreCounter", "HiScoreCounter" }.Select(n => GameObject.Find(n).GetComponent<Text>().text).ToArray(); }

		static string[] Description()
		{
			var view = Find<ResultDescriptionView>();
			return new[] { "percentNumberText", "roundNumberText", "scoreText", "highScoreText" }.Select(f => Shown(view, f)).ToArray();
		}

		[Fact]
		public void TheResultShowsTheGameAndTheRewardScreenListsTheNewRewardsGrantedOnce()
		{
			GameBoot.FirstGame();
			Play(150, true);
			StandIn.Step(120);
			Assert.Equal(new[] { "100", "1", "12000", "12000" }, Description());
			Assert.Equal(new[] { "12,000", "12,000" }, Counters());
			Assert.Equal(2, GameBoot.Get<int>(Find<LumiCountStoper>(), "stopLoc"));	// the easy clear and score lumi

			// A tap shows Alpha's experience: 300 from the score and 100 for the clear pass level 2 and reach level 3, the last.
			Find<UIResultScene>().OnTouch();
			var panel = Find<ResultAvatarLevelUp>();
			Assert.True(StandIn.StepUntil(() => Shown(panel, "levelText") == "Lv.1 → Lv.3", 1000));
			Assert.Equal(3, PlayerData.GetAvatarStatus(1).Level);
			Assert.Equal("SKILL LEVEL UP", Shown(panel, "slideRewardLevelText"));
			Assert.Equal(1f, GameBoot.Get<Image>(panel, "expGauge").fillAmount);

			// A tap there goes to the rewards.
			panel.OnTouch();
			Assert.True(StandIn.StepUntil(() => Find<UIRewardScene>() != null, 100));
			var reward = Find<UIRewardScene>();
			StandIn.Step(10);	// the item card slides in: Gamma, for Alpha's level
			Assert.Equal(AchievementManager.GetTitle(6), Shown(reward, "titleText"));
			Assert.Equal(1, AchievementManager.GetLastGameAvatarCount());	// one avatar, whose id is 3
			reward.OnTap();
			StandIn.Step(60);	// then the lumi rewards' titles
			Text[] lines = GameBoot.Get<UIRewardText>(reward, "uiRewardText").GetComponentsInChildren<RewardText>(true).Select(l => GameBoot.Get<Text>(l, "text")).ToArray();
			Assert.Equal(new[] { 2, 1, 8 }.Select(AchievementManager.GetTitle), lines.Take(3).Select(t => t.text));
			Assert.False(lines[3].gameObject.activeInHierarchy);
			Assert.NotNull(PlayerData.GetAvatarStatus(3));
			Assert.Equal(3, AvatarManager.HasAvatarNum());
			int lumi = GameInfomationManager.GetStatisticsDataAccess().GetAllLumi();

			reward.OnTap();
			Assert.True(StandIn.StepUntil(() => Find<UIWelcomeScene>() != null, 100));	// a new player's welcome comes next
			SceneChanger.ChangeScene(SceneChanger.eScene.REWARD);
			StandIn.Step(30);
			Assert.Equal(3, AvatarManager.HasAvatarNum());
			Assert.Equal(lumi, GameInfomationManager.GetStatisticsDataAccess().GetAllLumi());
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void AScorelessGameShowsZeroFromTheStartKeepsTheHiScoreAndWithNothingNewSkipsTheRewards()
		{
			GameBoot.FirstGame();
			Play(25, false);	// 2,000 points and the first play
			// The next start: the player is registered, so home, package 1's modes and its easy game.
			GameBoot.ToTitle();
			GameBoot.Tap(Find<UITitleScene>(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => Find<UIHomeScene>() != null, 300));
			Find<UIHomeScene>().OnTapPackageImage(0, 1);
			Assert.True(StandIn.StepUntil(() => Find<UISelectModeScene>() != null, 300));
			StandIn.Step();
			GameBoot.Tap(Find<UISelectModeScene>(), "OnPlayButton");
			Assert.True(StandIn.StepUntil(GameStateManager.IsInGame, 300));
			Play(0, false);

			var shown = Enumerable.Range(0, 120).Select(i => { StandIn.Step(); return Counters()[0]; }).ToList();
			Assert.Equal(new[] { "0" }, shown.Distinct());
			Assert.Equal(new[] { "0", "2,000" }, Counters());
			Assert.Equal(new[] { "0", "2000" }, Description().Skip(2));

			Find<UIResultScene>().OnTouch();
			Find<ResultAvatarLevelUp>().OnTouch();
			Assert.Equal(SceneChanger.eScene.SELECTMODE, SceneChanger.CurrentScene);	// straight back to the album's modes
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TheResultOfAnAvatarWithNoStatusYetRegistersItAtItsFirstLevel()
		{
			GameBoot.FirstGame();
			PlayerData.ChangeSelectAvatarId(3);	// Gamma, not owned yet
			Play(0, false);
			Find<UIResultScene>().OnTouch();
			Assert.Equal("Lv.1", Shown(Find<ResultAvatarLevelUp>(), "levelText"));
			Assert.Equal(1, PlayerData.GetAvatarStatus(3).Level);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void SharingTheResultCapturesTheScreenAndEachServiceEndsInItsNotAvailableMessage()
		{
			GameBoot.FirstGame();
			Play(0, false);
			string capture = Path.Combine(Application.persistentDataPath, "Image", "ScreenShot.png");

			// Sharing without a service named: the capture in a preview, whose share asks the system's chooser.
			Find<UIResultScene>().OnSNSClick(0);
			Assert.True(StandIn.StepUntil(() => Find<DialogFeed>() != null, 30));
			Assert.True(File.Exists(capture));
			Find<DialogFeed>().OnClickShare();
			Assert.True(StandIn.StepUntil(() => Find<DialogPopup>() != null, 30));
			Assert.Equal(LocalizeManager.Text("ERROR_SNS_FACEBOOK_NOT_DESC"), Shown(Find<DialogPopup>(), "messageText"));
			Find<DialogPopup>().OnCancelClick();
			StandIn.Step();
			Assert.NotNull(Find<DialogFeed>());	// the preview stays for another try
			Find<DialogFeed>().OnClickCancel();
			StandIn.Step();
			Assert.Null(Find<DialogFeed>());

			foreach (var (type, message) in new[] { (1, "ERROR_SNS_TWITTER_NOT"), (2, "ERROR_SNS_FACEBOOK_NOT") }) {
				Find<UIResultScene>().OnSNSClick(type);
				Assert.True(StandIn.StepUntil(() => Find<DialogPopup>() != null, 30));
				Assert.Equal(LocalizeManager.Text(message + "_TITLE"), Shown(Find<DialogPopup>(), "titleText"));
				Assert.Equal(LocalizeManager.Text(message + "_DESC"), Shown(Find<DialogPopup>(), "messageText"));
				Find<DialogPopup>().OnCancelClick();
				StandIn.Step();
			}
			Assert.Empty(StandIn.Exceptions);
		}
	}
}
