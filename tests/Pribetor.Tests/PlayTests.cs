using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// A new player's first game, started by the title's tap through the host's scene table: easy album of package 1
	/// (skin 1: avatar Alpha at level 1, base score 40, sections of 4 + 4 squares). The field is 12 × 14 cells of 50
	/// units; a block enters at columns 5-6 in the top two (hidden) rows. Frames are 1/30 s; the music is 120 BPM, so the
	/// time line sweeps the field in about 3 s and restarts every 2 bars (4 s).
	/// </summary>
	[Collection("Game")]
	public class PlayTests : IDisposable
	{
		public void Dispose() { StandIn.DestroyAll(); }

		static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
		static LoadedBlock Field() { return GameBoot.Get<LoadedBlock>(Find<PlayerBlock>(), "loadedBlock"); }
		static string Shown(Component c, string textField) { return GameBoot.Get<Text>(c, textField).text; }

		static void Swipe(int cells) { StandIn.Touch(new Vector2(300, 300), new Vector2(300 + cells * 50 + (cells > 0 ? 10 : -10), 300)); }
		internal static void Flick() { StandIn.Touch(new Vector2(300, 300), new Vector2(300, 200)); }

		/// <summary>
		/// Seed 6: the opening block (two colours) is swiped 3 cells left and flicked down; the next one, of one colour,
		/// is swiped 3 cells right, turned by a tap and left to fall to the floor at columns 8-9, where it forms a square.
		/// </summary>
		static LoadedBlock PlayASquare()
		{
			GameBoot.FirstGame(6);
			Swipe(-3);
			Flick();
			StandIn.Step(3);
			Swipe(3);
			LoadedBlock field = Field();
			Block corner = field[9, 13];
			StandIn.Touch(new Vector2(300, 300));
			Assert.NotSame(corner, field[9, 13]);
			Assert.True(field.IsBlockByStatus(2, 0, Block.Status.Normal) && field.IsBlockByStatus(3, 1, Block.Status.Normal));
			Assert.True(StandIn.StepUntil(() => field.IsBlockByStatus(9, 0, Block.Status.Selected), 600));
			Assert.True(field.IsBlockByStatus(8, 0, Block.Status.Selected) && field.IsBlockByStatus(8, 1, Block.Status.Selected) && field.IsBlockByStatus(9, 1, Block.Status.Selected));
			return field;
		}

		[Fact]
		public void AMovedAndTurnedBlockLandsAsASquareThatTheSweepClearsAndCounts()
		{
			LoadedBlock field = PlayASquare();

			Assert.True(StandIn.StepUntil(() => GameInfomationManager.GetScore() > 0, 150));
			Assert.Equal(40, GameInfomationManager.GetScore());
			Assert.False(field.IsBlock(8, 0) || field.IsBlock(9, 0) || field.IsBlock(8, 1) || field.IsBlock(9, 1));
			Assert.True(field.IsBlock(2, 0));
			Assert.Equal("12", Shown(Find<ClearCondition>(), "clearPersentage"));	// 1 of the skin's 8 squares
			Assert.Equal(1, OneGameInfo.Instance.TotalSquareNum);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void BlocksStackedIntoTheTopRowEndTheGameWhoseResultIsThenRecorded()
		{
			GameBoot.FirstGame();
			Assert.True(StandIn.StepUntil(() => File.Exists(Global.GameResumePath), 200));	// GameManager.Serialize on the two-bar beat

			for (int i = 0; i < 8 && !GameStateManager.IsEndGame(); i++) {
				Flick();
				StandIn.Step(2);
			}

			Assert.True(GameStateManager.IsEndGame());
			Assert.True(Field().IsBlock(5, 11));
			Assert.False(File.Exists(Global.GameResumePath));
			Assert.True(StandIn.StepUntil(() => Find<UIResultScene>() != null, 150));	// after the 3.5 s end screen
			Assert.Equal(1, GameInfomationManager.GetStatisticsDataAccess().GetSoloChallengePlayTimes());
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void FillingTheLastSectionsGaugeTurnsTheEnemyAndChangesTheSkin()
		{
			GameBoot.FirstGame();
			StandIn.Step(2);	// the music's first pass starts
			ClearCondition gauge = Find<ClearCondition>();

			// Each wave's end hands OneGameInfo the squares broken in it (PlayerBlock.RecieveTimeLineEnd): 4 in each section.
			OneGameInfo.Instance.SetSquare(4);
			Assert.True(StandIn.StepUntil(() => Shown(gauge, "clearPersentage") == "50", 150));
			Assert.True(StandIn.StepUntil(() => OneGameInfo.Instance.OneSequenceSquareNum == 0, 300));
			OneGameInfo.Instance.SetSquare(4);
			Assert.True(StandIn.StepUntil(() => Shown(gauge, "clearPersentage") == "100", 150));
			Assert.Equal("GameAvatar_Alpha_2(Clone)", GameBoot.Get<GameObject>(GameAvatarManager.Instance, "avatarObject").name);
			Assert.Equal(1, GameSkinManager.Instance.CurrentSkinId);

			// The next section's start begins the transition; the skin changes at the start of the block's next pass.
			Assert.True(StandIn.StepUntil(() => GameBoot.Get<GameObject>(Find<BackGround>(), "transition") != null, 300));
			Assert.True(StandIn.StepUntil(() => GameSkinManager.Instance.CurrentSkinId == 2, 300));
			Assert.Equal("0", Shown(gauge, "clearPersentage"));
			Assert.Equal("GameAvatar_Beta_1(Clone)", GameBoot.Get<GameObject>(GameAvatarManager.Instance, "avatarObject").name);
			Assert.Empty(StandIn.Exceptions);
		}

		static string Snapshot(LoadedBlock field)
		{
			return string.Join(" ", field.enumerable.Where(b => b != null).Select(b => b.x + "," + b.y + ":" + b.blockType + ":" + b.blockStatus));
		}

		[Fact]
		public void AGameSentToTheBackgroundIsOfferedAtTheNextStartAndResumesWithItsFieldAndScore()
		{
			LoadedBlock field = PlayASquare();
			Assert.True(StandIn.StepUntil(() => GameInfomationManager.GetScore() > 0, 150));
			File.Delete(Global.GameResumePath);
			Assert.True(StandIn.StepUntil(() => File.Exists(Global.GameResumePath), 150));
			string before = Snapshot(field);
			Find<PauseButton>().OnApplicationPause(true);
			Assert.False(GameStateManager.IsInGame());

			// The app is closed; its next start asks whether to resume.
			GameBoot.ToTitle();
			Assert.Equal(LocalizeManager.Text("RESUME_TITLE"), GameBoot.Get<Text>(Find<DialogPopup>(), "titleText").text);
			Find<DialogPopup>().OnSuccessClick();
			Assert.True(StandIn.StepUntil(() => Find<PauseWindow>() != null && Find<PauseWindow>().transform.localScale == Vector3.one, 300));

			Assert.NotSame(field, Field());
			Assert.Equal(before, Snapshot(Field()));
			Assert.Equal(40, GameInfomationManager.GetScore());
			Assert.Equal("12", Shown(Find<ClearCondition>(), "clearPersentage"));
			Assert.False(GameStateManager.IsInGame());	// waits in the pause window
			Find<PauseWindow>().OnCloseButton();
			Assert.True(GameStateManager.IsInGame());
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>The app, closed with its game saved, starts again: the resume is taken and the pause window it waits in closed.</summary>
		static void Resume()
		{
			GameBoot.ToTitle();
			Find<DialogPopup>().OnSuccessClick();
			Assert.True(StandIn.StepUntil(() => Find<PauseWindow>() != null && Find<PauseWindow>().transform.localScale == Vector3.one, 300));
			Find<PauseWindow>().OnCloseButton();
		}

		[Fact]
		public void AClickedSkillRunsItsButtonsClickListenersAndASaveDuringItsEffectResumesCharging()
		{
			GameBoot.FirstGame();
			var clicked = new List<int>();
			GameBoot.Get<SkillButton.EvSkillButtonClicked>(Find<SkillButton>(), "evOnClick").AddListener(clicked.Add);
			GameBoot.Tap(Find<SkillButton>(), "OnClick");	// Chain, charged at the start
			Assert.Equal(new[] { 1 }, clicked);
			GameManager.Instance.Serialize();	// the two-bar beat's save, in the click's frame

			Resume();
			StandIn.Step(2);
			Assert.False(Find<SkillButton>().GetComponent<Button>().interactable);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TheSlowingSkillShowsTheSlowPreset()
		{
			GameBoot.FirstGame();
			SkillStarter.RunSkill(3);	// Parachute, Alpha's from level 2, as its button runs it
			Assert.NotNull(GameObject.Find("Effect8(Clone)"));	// the slow preset
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void ThePauseButtonStopsTheGameAndShowsItsModeClearRateAndHiScore()
		{
			GameBoot.FirstGame();
			GameBoot.Tap(Find<PauseButton>(), "OnOptionButton");
			Assert.False(GameStateManager.IsInGame());
			Assert.Equal(Vector3.one, Find<PauseWindow>().transform.localScale);
			Assert.Equal("EASY", Shown(Find<PauseWindow>(), "modeText"));
			Assert.Equal("0", Shown(Find<PauseWindow>(), "pauseClearBarText"));
			Assert.Equal("000,000,000", Shown(Find<PauseWindow>(), "hightScoreNumText"));
		}

		static OneGameScore Finished(int score, int lumi, int round)
		{
			var game = new OneGameScore { lumiInGame = lumi, roundNum = round, PackageId = 1, GameMode = PlayerData.eGameMode.ALBUM, GameLevel = PlayerData.eGameLevel.EASY, SkinId = -1 };
			game.AddNewSkin();
			game.scoreDetailEachSkin[0].basicScore = score;
			return game;
		}

		[Fact]
		public void FinishedGamesGiveStatisticsTheBestOfTheirKeyKeptAcrossAReload()
		{
			GameBoot.FirstGame();	// the game's skin manager, which the ranking reads
			var statistics = new ScoreStatistics();
			statistics.Refresh();

			Assert.True(statistics.Update(Finished(4000, 5, 2)));
			Assert.True(statistics.Update(Finished(6000, 3, 1)));	// a replay: more points, fewer lumi and rounds

			var reloaded = new ScoreStatistics();
			reloaded.Refresh();
			foreach (var access in new[] { new StatisticsDataAccess(statistics), new StatisticsDataAccess(reloaded) }) {
				Assert.Equal(6000, access.GetHiscore(1, PlayerData.eGameMode.ALBUM, PlayerData.eGameLevel.EASY, -1));
				Assert.Equal(2, access.GetRoundNum(1, PlayerData.eGameMode.ALBUM, PlayerData.eGameLevel.EASY, -1));
				Assert.Equal(5, access.GetLumiGameMode(1, PlayerData.eGameMode.ALBUM, PlayerData.eGameLevel.EASY, -1));
				Assert.Equal(5, access.GetAllLumi());
				Assert.Equal(2, access.GetSoloChallengePlayTimes());
				Assert.Equal(0, access.GetHiscore(1, PlayerData.eGameMode.ALBUM, PlayerData.eGameLevel.NORMAL, -1));
			}
		}

		[Fact]
		public void TheOpeningBlockTakesEachQuarterTurnOfEachPattern()
		{
			GameBoot.FirstGame();
			CreateBlock create = Find<CreateBlock>();
			var layouts = new HashSet<string>();

			for (int seed = 0; seed < 200; seed++) {
				UnityEngine.Random.InitState(seed);
				GameBoot.Set(create.waitBlock, "waitBlockList", new List<SquareBlock>());	// the queue as a game starts it
				create.CreateWaitBlock(true);
				layouts.Add(string.Concat(create.waitBlock.enumerable.Select(b => (int)b.blockType)));
			}

			// 2112 and 1221 turn into each other; 1222 and 1121 give four layouts each.
			Assert.Equal(10, layouts.Count);
		}
	}
}
