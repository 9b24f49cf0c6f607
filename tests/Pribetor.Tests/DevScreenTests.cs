using System;
using System.IO;
using System.IO.Compression;
using Pribetor.CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The developer screens, each opened from the host's table as the host's first argument opens it, running the actions
	/// of its buttons on the stand-ins; the bundle server they name is mapped to the shipped stubs/bundles. TestServer is
	/// covered by ServerTests.
	/// </summary>
	[Collection("Game")]
	public class DevScreenTests : IDisposable
	{
		public void Dispose()
		{
			StandIn.DestroyAll();
			SandBox.testBaseScore = 0;
		}

		/// <summary>The screen's scene launched as the host launches it, after its first frame.</summary>
		static T Screen<T>(string scene) where T : MonoBehaviour
		{
			StandIn.Exceptions.Clear();
			GameBoot.Launch(scene: scene);
			StandIn.Step();
			return Object.FindObjectOfType<T>();
		}

		[Fact]
		public void AssetBundleTestLoadsTheSpriteOfTheBundlesTheManifestNames()
		{
			AssetBundleTest screen = Screen<AssetBundleTest>("AssetBundleTest");

			screen.OnLoadImage();
			StandIn.Step(3);
			Assert.Equal("bg_title_01", screen.image.sprite.name);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void CpkTestInstallsBindsAndShowsTheImageInTheArchive()
		{
			File.Delete(Path.Combine(CriWare.installTargetPath, "test.cpk"));
			CpkTest screen = Screen<CpkTest>("CpkTest");

			screen.OnClickInstallButton();
			StandIn.Step(5);
			Assert.True(File.Exists(Path.Combine(CriWare.installTargetPath, "test.cpk")));
			using (ZipArchive cpk = ZipFile.OpenRead(Path.Combine(Servers.Repo, "stubs", "bundles", "test.cpk")))
			using (var png = new MemoryStream()) {
				cpk.GetEntry("bg/bg_title_01.png").Open().CopyTo(png);
				Assert.Equal(png.ToArray(), screen.image.sprite.texture.EncodeToPNG());
			}
			Assert.Equal(1920, screen.image.sprite.rect.height);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TestNewAssetBundleLoadsTheNamedSpriteFromTheProjectBundle()
		{
			TestNewAssetBundle screen = Screen<TestNewAssetBundle>("TestNewAssetBundle");

			screen.OnClickLoad("bg_title_01");
			StandIn.Step(2);
			Assert.Null(screen.image.sprite);	// only the full lowercase path names it

			screen.OnClickLoad("assets/images/bg/bg_title_01.png");
			StandIn.Step(2);
			Assert.Equal("bg_title_01", screen.image.sprite.name);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void BgmTestPlaysTheChosenCueShowsItsBeatsAndPlaysSeOnTheBeat()
		{
			BgmTest screen = Screen<BgmTest>("BgmTest");
			CriAtomExPlayer se = GameBoot.Get<LuminesSe>(screen, "se").GetComponent<CriAtomSource>().player;

			screen.OnPlaySeCallback();	// before any play: no beat to wait for
			screen.OnPlay();
			StandIn.Step(40);
			Assert.Equal("bpm: 120", screen.txtBpm.text);
			Assert.Equal("2", screen.cnts[(int)Beat.Type.Beat4].text);
			Assert.Equal("0 / 4", screen.txtBlk.text);

			screen.OnPlaySeCallback();	// on the next bar
			StandIn.Step();
			Assert.Equal(CriAtomExPlayer.Status.Stop, se.GetStatus());
			StandIn.Step(25);
			Assert.NotEqual(CriAtomExPlayer.Status.Stop, se.GetStatus());

			screen.OnNextBlock();
			StandIn.Step(200);
			Assert.Equal("1 / 4", screen.txtBlk.text);
			screen.OnStop();
			StandIn.Step();
			Assert.Equal("msec: -1", screen.txtTime.text);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void SkinTest01PlaysAtTheCueTempoAndTheKeysMoveBlockAndCue()
		{
			SkinTest01 screen = Screen<SkinTest01>("SkinTest01");
			LuminesBgm bgm = GameBoot.Get<LuminesBgm>(screen, "bgm");
			Assert.Equal("Automations", bgm.cueSheet.name);
			Assert.Equal(1f, GameBoot.Get<Animator>(screen, "animator").speed);

			StandIn.PressKey(KeyCode.Space);
			StandIn.Step(239);
			Assert.Equal(1, bgm.playback.GetCurrentBlockIndex());

			StandIn.PressKey(KeyCode.X);
			Assert.Equal("OutOfTheBlue", bgm.cueSheet.name);
			Assert.Equal(0, bgm.playback.GetCurrentBlockIndex());
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TestSMAddsRemovesAndSwitchesItsTwoScenes()
		{
			TestSM first = Screen<TestSM>("SceneManagerTest1");

			first.OnClickAddSceneManagerTest2();
			StandIn.Step();
			Assert.Equal(2, SceneManager.sceneCount);
			Assert.False(SceneManager.GetSceneByName("SceneManagerTest2").GetRootGameObjects()[0].GetComponent<TestSM>().SceneManagerTest1Object.activeSelf);
			Assert.True(first.DelSceneManagerTest2Object.activeSelf);
			Assert.False(first.AddSceneManagerTest2Object.activeSelf);

			first.OnClickDeleteSceneManagerTest2();
			Assert.Equal(1, SceneManager.sceneCount);
			Assert.True(first.AddSceneManagerTest2Object.activeSelf);

			first.OnClickSceneManagerTest1();	// already there: nothing
			first.OnClickSceneManagerTest2();
			StandIn.Step();
			Assert.Equal("SceneManagerTest2", SceneManager.GetActiveScene().name);
			Assert.True(Object.FindObjectOfType<TestSM>().SceneManagerTest1Object.activeSelf);
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>Screens whose buttons only call plug-ins (recording, metrics) or that only mark an object: they wake, run
		/// a frame and their buttons without an error. (TestMetaps.OnClickIDFA calls iOS native code: not on Android.)</summary>
		[Theory]
		[InlineData(typeof(TestEP), "OnClickStart,OnClickEnd,OnClickShare,OnClickTitle")]
		[InlineData(typeof(TestMetaps), "OnClickEvent,OnClickProfile")]
		[InlineData(typeof(TestOutGameScene), "")]
		public void PlugInScreensRunTheirButtons(Type screen, string handlers)
		{
			Screen<MonoBehaviour>(screen.Name);
			Object open = Object.FindObjectOfType(screen);
			foreach (string handler in handlers.Split(',', StringSplitOptions.RemoveEmptyEntries)) { screen.GetMethod(handler).Invoke(open, null); }
			StandIn.Step();
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void CloudOneceTestSignsInAndIsToldWhenTheCloudIsReady()
		{
			Cloud.SignOut();
			CloudOneceTest screen = Screen<CloudOneceTest>("CloudOneceTest");
			StandIn.Step();
			Assert.True(GameBoot.Get<bool>(screen, "isInitialize"));
			Assert.True(Cloud.IsSignedIn);
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>Home's debug button opens it; apply returns to the screen before.</summary>
		[Fact]
		public void SandBoxKeepsTheTypedBaseScoreAndReturnsToTheScreenBefore()
		{
			UIHomeScene home = Home();
			home.OnSandBox();
			Assert.True(StandIn.StepUntil(() => SceneManager.GetActiveScene().name == "SandBoxScene", 2));
			StandIn.Step();
			SandBox screen = Object.FindObjectOfType<SandBox>();
			Assert.Equal("0", GameBoot.Get<InputField>(screen, "baseScore").text);

			screen.OnInValue("1500");
			screen.OnInValue("");
			Assert.Equal(1500, SandBox.testBaseScore);
			screen.OnApplyButton();
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UIHomeScene>() != null, 300));
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>Asks for the Game scene over the out-game base scene (the game itself is run by PlayTests).</summary>
		[Fact]
		public void TestSingleSkinModeAsksForAGameOfSkinOneInSingleSkinMode()
		{
			Screen<TestSingleSKinMode>("TestSingleSkinMode").OnButton();
			Assert.Equal(PlayerData.eGameMode.SINGLE_SKIN, GameInfomationManager.GameMode);
			Assert.Equal(1, GameInfomationManager.SkinId);
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 2));
			Assert.True(SceneManager.GetSceneByName("OutGameScene").isLoaded);
		}

		/// <summary>The back key (released, as Android reports it) closes the popup on top, through its back button.</summary>
		[Fact]
		public void TheBackKeyClosesThePopupOpenAtHome()
		{
			Home();
			Object.FindObjectOfType<CommonMenuScene>().OnSettingButton();
			StandIn.Step();
			Assert.NotNull(Object.FindObjectOfType<OptionMenuTopPopup>());

			StandIn.PressKey(KeyCode.Escape);
			Assert.Null(Object.FindObjectOfType<OptionMenuTopPopup>());
			Assert.Single(Object.FindObjectsOfType<AndroidBackButton>());
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>A registered player's home, reached from the title.</summary>
		static UIHomeScene Home()
		{
			GameBoot.ToTitle(true, true);
			PlayerData.ChangeSelectAvatarId(1);
			PlayerData.RegisterPlayer("Ann");
			GameBoot.Tap(Object.FindObjectOfType<UITitleScene>(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<UIHomeScene>() != null && Object.FindObjectOfType<CommonMenuScene>() != null, 300));
			StandIn.Step();
			StandIn.Exceptions.Clear();
			return Object.FindObjectOfType<UIHomeScene>();
		}
	}
}
