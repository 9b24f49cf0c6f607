using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Pribetor.CloudOnce;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The developer test screens, each built as its scene holds it, running the actions of its buttons on the stand-ins.
	/// The bundle server they name (http://192.168.56.222/AssetBundleTest/) is mapped to a folder on this machine, and
	/// the network is off while they run, so no request leaves it. TestServer is covered by ServerTests.
	/// </summary>
	[Collection("Game")]
	public class DevScreenTests : IDisposable
	{
		const string BundleServer = "http://192.168.56.222/AssetBundleTest/";
		readonly string workDir = Environment.CurrentDirectory;

		public void Dispose()
		{
			StandIn.DestroyAll();
			StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			StandIn.KeysDown.Clear();
			SandBox.testBaseScore = 0;
			Environment.CurrentDirectory = workDir;
		}

		/// <summary>The screen as its scene holds it (unassigned fields get placeholders; <paramref name="scene"/> sets the
		/// rest before it wakes), after its first frame.</summary>
		static T Open<T>(Action<T> scene = null) where T : MonoBehaviour
		{
			StandIn.DestroyAll();
			StandIn.Exceptions.Clear();
			T prefab = StandIn.RegisterPrefab("DevScreenTests/" + typeof(T).Name, typeof(T)).GetComponent<T>();
			if (scene != null) { scene(prefab); }
			T screen = Object.Instantiate(prefab);
			StandIn.Step();
			return screen;
		}

		static T Ui<T>() where T : Component { return new GameObject(typeof(T).Name).AddComponent<T>(); }
		static T[] Ui<T>(int n) where T : Component { return Enumerable.Range(0, n).Select(i => Ui<T>()).ToArray(); }

		static Dropdown Choice(string option)
		{
			Dropdown d = Ui<Dropdown>();
			d.options.Add(new Dropdown.OptionData(option));
			return d;
		}

		/// <summary>The folder the bundle server's URLs are mapped to, with the network off.</summary>
		static string BundleFolder()
		{
			string dir = Path.Combine(TestSetup.DataRoot, "AssetBundleTest");
			Directory.CreateDirectory(dir);
			StandIn.MapUrl(BundleServer, new Uri(dir + "/").AbsoluteUri);
			StandIn.Reachability = NetworkReachability.NotReachable;
			return dir;
		}

		[Fact]
		public void AssetBundleTestLoadsTheSpriteOfTheBundlesTheManifestNames()
		{
			string dir = BundleFolder();
			File.WriteAllText(Path.Combine(dir, "iOS"), "{ \"assetbundlemanifest\": [ \"bg\" ] }");
			File.WriteAllText(Path.Combine(dir, "bg"), "{ \"assets/images/bg/bg_title_01.png\": {} }");
			AssetBundleTest screen = Open<AssetBundleTest>();

			screen.OnLoadImage();
			StandIn.Step(3);
			Assert.Equal("bg_title_01", screen.image.sprite.name);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void CpkTestInstallsBindsAndShowsTheImageInTheArchive()
		{
			byte[] png = Encoding.ASCII.GetBytes("png of bg_title_01");
			string cpk = Path.Combine(BundleFolder(), "test.cpk");
			File.Delete(cpk);
			File.Delete(Path.Combine(CriWare.installTargetPath, "test.cpk"));
			using (ZipArchive zip = ZipFile.Open(cpk, ZipArchiveMode.Create)) {
				using (Stream s = zip.CreateEntry("bg/bg_title_01.png").Open()) { s.Write(png, 0, png.Length); }
			}
			CpkTest screen = Open<CpkTest>();

			screen.OnClickInstallButton();
			StandIn.Step(5);
			Assert.True(File.Exists(Path.Combine(CriWare.installTargetPath, "test.cpk")));
			Assert.Equal(png, screen.image.sprite.texture.EncodeToPNG());
			Assert.Equal(1920, screen.image.sprite.rect.height);
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TestNewAssetBundleLoadsTheNamedSpriteFromTheProjectBundle()
		{
			// The bundle path is relative to the project folder, the editor's working folder.
			string project = Path.Combine(TestSetup.DataRoot, "project");
			Directory.CreateDirectory(Path.Combine(project, "Assets", "AssetBundles", "Test"));
			File.WriteAllText(Path.Combine(project, "Assets", "AssetBundles", "Test", "bg"), "{ \"assets/images/bg/bg_title_01.png\": {} }");
			Environment.CurrentDirectory = project;
			TestNewAssetBundle screen = Open<TestNewAssetBundle>();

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
			BgmTest screen = Open<BgmTest>(s => {
				s.txtBlk = Ui<Text>(); s.txtTime = Ui<Text>(); s.txtBpm = Ui<Text>();
				s.sld = Ui<Slider>(Beat.TypeNum); s.cnts = Ui<Text>(Beat.TypeNum); s.flgs = Ui<Text>(Beat.TypeNum); s.specs = Ui<Slider>(BgmTest.bands);
				s.acb = Choice("Automations"); s.seIds = Choice("3"); s.seBeats = Choice(((int)Beat.Type.Beat4).ToString());
			});
			CriAtomExPlayer se = GameBoot.Get<LuminesSe>(screen, "se").GetComponent<CriAtomSource>().player;

			screen.OnPlay();
			StandIn.Step(40);
			Assert.Equal("bpm: 120", screen.txtBpm.text);
			Assert.Equal("2", screen.cnts[(int)Beat.Type.Beat4].text);
			Assert.Equal("0 / 4", screen.txtBlk.text);

			screen.OnPlaySeCallback();
			StandIn.Step();
			Assert.Equal(CriAtomExPlayer.Status.Stop, se.GetStatus());
			StandIn.Step(15);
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
			SkinTest01 screen = Open<SkinTest01>(s => GameBoot.Get<GameObject>(s, "skin").AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController());
			LuminesBgm bgm = GameBoot.Get<LuminesBgm>(screen, "bgm");
			Assert.Equal("Automations", bgm.cueSheet.name);
			Assert.Equal(1f, GameBoot.Get<Animator>(screen, "animator").speed);

			StandIn.KeysDown.Add(KeyCode.Space);
			StandIn.Step();
			StandIn.KeysDown.Clear();
			StandIn.Step(240);
			Assert.Equal(1, bgm.playback.GetCurrentBlockIndex());

			StandIn.KeysDown.Add(KeyCode.X);
			StandIn.Step();
			Assert.Equal("OutOfTheBlue", bgm.cueSheet.name);
			Assert.Equal(0, bgm.playback.GetCurrentBlockIndex());
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void TestSMAddsRemovesAndSwitchesItsTwoScenes()
		{
			StandIn.DestroyAll();
			StandIn.Exceptions.Clear();
			StandIn.RegisterScene("SceneManagerTest1", new[] { typeof(TestSM) });
			StandIn.RegisterScene("SceneManagerTest2", new[] { typeof(TestSM) });
			SceneManager.LoadScene("SceneManagerTest1");
			StandIn.Step();
			TestSM first = Object.FindObjectOfType<TestSM>();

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
			var open = (MonoBehaviour)typeof(DevScreenTests).GetMethod("Open", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)
				.MakeGenericMethod(screen).Invoke(null, new object[] { null });
			foreach (string handler in handlers.Split(',', StringSplitOptions.RemoveEmptyEntries)) { screen.GetMethod(handler).Invoke(open, null); }
			StandIn.Step();
			Assert.Empty(StandIn.Exceptions);
		}

		[Fact]
		public void CloudOneceTestSignsInAndIsToldWhenTheCloudIsReady()
		{
			Cloud.SignOut();
			CloudOneceTest screen = Open<CloudOneceTest>();
			StandIn.Step();
			Assert.True(GameBoot.Get<bool>(screen, "isInitialize"));
			Assert.True(Cloud.IsSignedIn);
			Assert.Empty(StandIn.Exceptions);
		}

		/// <summary>Reached from the out-game screens (home's debug button); back returns to the screen before, here the
		/// title. (The title's entry itself reports unloading the common menu that isn't loaded, as at every start.)</summary>
		[Fact]
		public void SandBoxKeepsTheTypedBaseScoreAndReturnsToTheScreenBefore()
		{
			GameBoot.ToTitle(true, true);
			StandIn.RegisterScene("SandBoxScene", new[] { typeof(SandBox) });
			StandIn.Exceptions.Clear();
			SceneChanger.ChangeScene(SceneChanger.eScene.SandBoxScene);
			StandIn.Step();
			SandBox screen = Object.FindObjectOfType<SandBox>();
			Assert.Equal("0", GameBoot.Get<InputField>(screen, "baseScore").text);

			screen.OnInValue("1500");
			screen.OnInValue("");
			Assert.Equal(1500, SandBox.testBaseScore);
			Assert.Empty(StandIn.Exceptions);
			screen.OnApplyButton();
			Assert.True(StandIn.StepUntil(GameBoot.TapToStartShown, 2000));
		}

		/// <summary>Asks for the Game scene over the out-game base scene (the game itself is run by PlayTests).</summary>
		[Fact]
		public void TestSingleSkinModeAsksForAGameOfSkinOneInSingleSkinMode()
		{
			GameBoot.ToTitle(true, true);
			new GameObject("TestSingleSKinMode").AddComponent<TestSingleSKinMode>().OnButton();
			Assert.Equal(PlayerData.eGameMode.SINGLE_SKIN, GameInfomationManager.GameMode);
			Assert.Equal(1, GameInfomationManager.SkinId);
			Assert.True(StandIn.StepUntil(() => SceneManager.GetSceneByName("Game").isLoaded, 2));
			Assert.True(SceneManager.GetSceneByName("OutGameScene").isLoaded);
		}
	}
}
