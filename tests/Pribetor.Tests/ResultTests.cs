using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The result and reward screens after an easy album game of package 1, played by the player the title's first tap
	/// registers (avatar Alpha, level 1, base score 40) and ended as GameManager ends one. Package 1's shipped
	/// achievements: its easy clear and a score of 5,000 on easy (1 lumi each), the first album play (1 lumi), and
	/// Alpha at level 2 (the avatar Gamma).
	/// </summary>
	[Collection("Game")]
	public class ResultTests : IDisposable
	{
		public void Dispose() { StandIn.DestroyAll(); }

		/// <summary>A first launch up to the title's tap, which registers the default player with avatar 1 for package 1.</summary>
		static void NewPlayer()
		{
			GameBoot.ToTitle(online: true, fresh: true);
			GameInfomationManager.PackageId = 1;
			GameInfomationManager.SkinId = -1;
			PlayerData.ChangeSelectAvatarId(1);
			PlayerData.RegisterPlayer("LUMI");
		}

		/// <summary>An easy album game of sweeps of 2 squares (80 points each), ended on its first skin or cleared after both.</summary>
		static void PlayAndEnd(int sweeps, bool clear)
		{
			GameInfomationManager.GameLevel = PlayerData.eGameLevel.EASY;	// GameStarter.StartGame
			GameInfomationManager.GameMode = PlayerData.eGameMode.ALBUM;
			var skins = new GameObject("Game").AddComponent<GameSkinManager>();	// the Game scene's, read by the statistics
			GameInfomationManager.StartGame();	// GameManager.Initialize
			GameInfomationManager.StartOrNextSkin();
			for (int i = 0; i < sweeps; i++) { GameInfomationManager.AddScore(2, 0); }
			if (clear) {
				GameInfomationManager.StartOrNextSkin();	// the next skin
				GameBoot.Set(skins, "clearNum", 2);
			}
			GameInfomationManager.EndGame(clear);	// GameManager.WaitChangeScene
			Object.Destroy(skins.gameObject);
		}

		static GameObject Child(Component parent, string name, params Type[] types)
		{
			var go = new GameObject(name, types);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		/// <summary>
		/// The result screen as GameManager asks for it, with the parts its scene holds besides its root: the description
		/// view's texts (clear rate, round, play time, score, hi-score), lumi stars, skin slots and image, and the score
		/// and hi-score counters (texts 5 and 6).
		/// </summary>
		static Text[] Result()
		{
			SceneChanger.ChangeScene(SceneChanger.eScene.RESULT);
			StandIn.Step();
			var screen = Object.FindObjectOfType<UIResultScene>();
			Text[] texts = Enumerable.Range(0, 7).Select(i => Child(screen, "Text" + i, typeof(Text)).GetComponent<Text>()).ToArray();
			var view = Child(screen, "Description").AddComponent<ResultDescriptionView>();
			string[] fields = { "percentNumberText", "roundNumberText", "playTimeText", "scoreText", "highScoreText" };
			for (int i = 0; i < fields.Length; i++) { GameBoot.Set(view, fields[i], texts[i]); }
			GameBoot.Set(view, "lumiCounter", Child(screen, "Lumi", typeof(Animator), typeof(LumiCountStoper)).GetComponent<LumiCountStoper>());
			var slides = Child(screen, "Slides").AddComponent<SlideStoper>();
			GameBoot.Set(slides, "backGroundObj", Enumerable.Range(0, 3).Select(i => Child(slides, "Jacket" + i, typeof(Animator))).ToArray());
			GameBoot.Set(view, "slideStoper", slides);
			var skin = Child(screen, "Skin").AddComponent<ResultSkin>();
			GameBoot.Set(skin, "skinImage", Child(skin, "Image", typeof(Image)).GetComponent<Image>());
			GameBoot.Set(view, "resultSkin", skin);
			texts[5].gameObject.AddComponent<ScoreCounter>();
			texts[6].gameObject.SetActive(false);	// the kind is set before it wakes
			FieldInfo kind = typeof(ScoreCounter).GetField("ScoreKind", BindingFlags.Instance | BindingFlags.NonPublic);
			kind.SetValue(texts[6].gameObject.AddComponent<ScoreCounter>(), Enum.ToObject(kind.FieldType, 1));
			texts[6].gameObject.SetActive(true);
			return texts;
		}

		/// <summary>The reward screen's five text lines, which its scene holds under the lumi reward panel.</summary>
		static Text[] RewardLines(UIRewardScene screen)
		{
			var panel = GameBoot.Get<UIRewardText>(screen, "uiRewardText");
			var lines = new List<RewardText>();
			for (int i = 0; i < 5; i++) {
				var line = Child(panel, "Line" + i).AddComponent<RewardText>();
				GameBoot.Set(line, "text", Child(line, "Text", typeof(Text)).GetComponent<Text>());
				GameBoot.Set(line, "lumi", Child(line, "Lumi"));
				lines.Add(line);
			}
			GameBoot.Set(panel, "rewardTextList", lines);
			return lines.Select(l => GameBoot.Get<Text>(l, "text")).ToArray();
		}

		[Fact]
		public void TheResultShowsTheGameAndTheRewardScreenListsTheNewRewardsGrantedOnce()
		{
			NewPlayer();
			PlayAndEnd(65, true);
			Text[] texts = Result();
			StandIn.Step(120);
			Assert.Equal(new[] { "100", "1", "00:00:00", "5200", "5200", "5,200", "5,200" }, texts.Select(t => t.text));
			Assert.Equal(2, GameBoot.Get<int>(Object.FindObjectOfType<LumiCountStoper>(), "stopLoc"));	// the easy clear and score lumi

			// A tap shows Alpha's experience: 130 from the score and 100 for the clear reach level 2; a tap there goes to the rewards.
			var result = Object.FindObjectOfType<UIResultScene>();
			result.OnTouch();
			StandIn.Step(30);
			Assert.Equal(2, PlayerData.GetAvatarStatus(1).Level);
			GameBoot.Get<ResultAvatarLevelUp>(result, "avatarLevelUp").OnTouch();
			StandIn.Step();
			var reward = Object.FindObjectOfType<UIRewardScene>();
			Text[] lines = RewardLines(reward);
			StandIn.Step(10);	// the item card slides in: Gamma, for Alpha's level
			Assert.Equal(AchievementManager.GetTitle(6), GameBoot.Get<Text>(reward, "titleText").text);
			reward.OnTap();
			StandIn.Step(60);	// then the lumi rewards' titles
			Assert.Equal(new[] { 2, 1, 8 }.Select(AchievementManager.GetTitle), lines.Take(3).Select(t => t.text));
			Assert.False(lines[3].gameObject.activeInHierarchy);
			Assert.NotNull(PlayerData.GetAvatarStatus(3));
			Assert.Equal(3, AvatarManager.HasAvatarNum());
			int lumi = GameInfomationManager.GetStatisticsDataAccess().GetAllLumi();

			reward.OnTap();
			StandIn.Step(30);
			SceneChanger.ChangeScene(SceneChanger.eScene.REWARD);
			StandIn.Step(30);
			Assert.Equal(3, AvatarManager.HasAvatarNum());
			Assert.Equal(lumi, GameInfomationManager.GetStatisticsDataAccess().GetAllLumi());
		}

		[Fact]
		public void AScorelessGameShowsZeroFromTheStartKeepsTheHiScoreAndWithNothingNewSkipsTheRewards()
		{
			NewPlayer();
			PlayAndEnd(25, false);	// 2,000 points and the first play, its screens passed over
			PlayAndEnd(0, false);
			Text[] texts = Result();
			var shown = new List<string>();
			for (int i = 0; i < 120; i++) {
				StandIn.Step();
				shown.Add(texts[5].text);
			}
			Assert.Equal(new[] { "0" }, shown.Distinct());
			Assert.Equal(new[] { "0", "2000", "0", "2,000" }, new[] { 3, 4, 5, 6 }.Select(i => texts[i].text));

			var result = Object.FindObjectOfType<UIResultScene>();
			result.OnTouch();
			GameBoot.Get<ResultAvatarLevelUp>(result, "avatarLevelUp").OnTouch();
			Assert.Equal(SceneChanger.eScene.WELCOME, SceneChanger.CurrentScene);	// back from the game: the welcome screen is still to come
		}
	}
}
