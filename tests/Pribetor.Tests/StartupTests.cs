/*
 * Drives the whole start-up from the splash scene to the title through GameBoot, stepping frames
 * with StandIn, then checks the managers, the saved files and the dialogs the start raises. Every
 * test starts from what Dispose leaves: all scene objects destroyed, URL mappings cleared,
 * reachability back on the local network and the English dictionary loaded. This way a test that
 * maps a URL, cuts the network or switches language doesn't leak into the next one. Dialog and
 * Message read the single DialogPopup in the scene and its messageText, so most checks step frames
 * until a dialog exists.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Pribetor.Tests
{
	/// <summary>
	/// The start-up as the program runs it: the splash scene moves on to the title (OutGameScene with its singletons, then
	/// UITitleScene, whose Start calls GlobalInitializer.ExecutionInitialize), against the content server's stand-in.
	/// </summary>
	[Collection("Game")]
	public class StartupTests : IDisposable
	{
		/// <summary>
		/// Folder holding what the server side serves for the Android bundles; downloaded files are
		/// compared byte for byte against it.
		/// </summary>
		static readonly string Served = Path.Combine(Servers.Repo, "stubs", "cdn", "AB", "1", "Android");

		public void Dispose()
		{
			StandIn.DestroyAll();
			StandIn.ClearUrlMap();
			StandIn.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			// Restored because the language test switches the dictionary to Japanese while other
			// tests compare against English texts.
			LocalizeManager.LoadDictionary(SystemLanguage.English);
		}

		[Fact]
		public void FirstOnlineStartDownloadsEveryFileAndInitializesTheManagers()
		{
			// Only exceptions raised after this count are checked, so ones left by earlier tests
			// don't fail this one.
			int errors = StandIn.Exceptions.Count;
			GameBoot.ToTitle(true, true);

			Assert.Empty(StandIn.Exceptions.Skip(errors));
			// Reads GlobalInitializer's private static initStateList by reflection; every step
			// must report isSuccess, and its name is the assertion message so a failure names the
			// broken step.
			foreach (object step in (IList)typeof(GlobalInitializer).GetField("initStateList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)) {
				Assert.True((bool)step.GetType().GetField("isSuccess").GetValue(step), (string)step.GetType().GetField("name").GetValue(step));
			}
			// The files fetched at the first start and those of the owned package 1, checked against what the server holds.
			var files = AdditionalFileVersionManager.GetFirstDownloadTargetFile().Union(AdditionalFileVersionManager.GetDownloadTargetPackageFile()).ToList();
			// Twelve is the count after Union merges the first-start list with package 1's list.
			Assert.Equal(12, files.Count);
			// Zip entries are left out; every other file must have its listed size on disk, and
			// asset files must also match the served copy byte for byte.
			foreach (AdditionalFileVersion file in files.Where(f => f.type != AdditionalFileVersion.eFileType.zip)) {
				string path = AdditionalFileVersionManager.FilePath(file);
				Assert.Equal(file.fileSize, new FileInfo(path).Length);
				if (file.type == AdditionalFileVersion.eFileType.asset) { Assert.Equal(File.ReadAllBytes(Path.Combine(Served, file.name)), File.ReadAllBytes(path)); }
			}
			Assert.False(File.Exists(Global.PackageAssetBundlePath(2)));	// not owned: not fetched
			// Full paths are compared so separator differences don't matter; the intro cue sheet
			// must come from the sound folder.
			Assert.Equal(Path.GetFullPath(Global.soundDataINTRODir + "/IntroPack01.acb"), Path.GetFullPath(CriAtom.GetCueSheet("IntroPack01").acbFile));

			// Values read from the downloaded master data: only package 1 is valid, it has three
			// skins, skin 4 is named Rain, skin 1 maps to avatar 11 and ten achievements are still
			// open.
			Assert.Equal(new[] { 1 }, PackageManager.GetValidPackageList().Select(p => p.Id));
			Assert.Equal(3, PackageManager.GetPackgaeAllSkinId(1).Count);
			Assert.Equal("Rain", SkinManager.GetSkin(4).DisplayName);
			Assert.Equal(11, AvatarManager.GetGameAvatarIdBySkinId(1));
			Assert.Equal(10, AchievementManager.GetNoAchievedAchievement().Count);

			// The downloaded list and the app version are saved; the title shows tap-to-start over the intro.
			Assert.Equal(1, DownloadAndInitializeStatus.Version);
			// The saved list must name the same files, in the same order, as the served
			// version_list.dat.
			Assert.Equal(AdditionalFileVersion.CreateList(File.ReadAllText(Path.Combine(Served, "version_list.dat"))).Select(f => f.name),
				FileSaver.Load<System.Collections.Generic.List<AdditionalFileVersion>>(Global.downloadVersionFilePath).Select(f => f.name));
			Assert.Equal("1.5.0", FileSaver.Load<LocalAppData>(Global.appDataPath).appVersion);
			// One more frame lets the title react to the finished initialization before
			// tapStartObj and the intro taps are checked.
			StandIn.Step();
			Assert.True(GameBoot.Get<GameObject>(Object.FindObjectOfType<UITitleScene>(), "tapStartObj").activeSelf);
			Assert.True(Object.FindObjectOfType<IntroPrefab>().ActiveTaps);
		}

		[Fact]
		public void ALaterStartDownloadsADamagedFileAgain()
		{
			GameBoot.ToTitle(true, true);
			// The first full start leaves package 1 on disk; overwriting it with text breaks its
			// size and contents, and the second start, without the second argument, must fetch it
			// again until it equals the served bytes.
			File.WriteAllText(Global.PackageAssetBundlePath(1), "damaged");

			GameBoot.ToTitle(true);
			Assert.Equal(File.ReadAllBytes(Path.Combine(Served, "package001.lab")), File.ReadAllBytes(Global.PackageAssetBundlePath(1)));
		}

		[Fact]
		public void ARetriedDownloadThatStallsWaitsTheWholeTimeoutAgain()
		{
			// A listener on a free loopback port that never answers, so the mapped download of
			// master_intl.lab stalls with no progress.
			var stalled = new TcpListener(IPAddress.Loopback, 0);
			stalled.Start();
			StandIn.MapUrl("https://cdn.example/AB/1/Android/master_intl.lab", "http://127.0.0.1:" + ((IPEndPoint)stalled.LocalEndpoint).Port + "/");
			GameBoot.Launch(true, true);
			Assert.True(StandIn.StepUntil(() => Object.FindObjectOfType<FileDownloader>() != null, 10));
			// Shortened to 2 so the stall error appears within the 1000-frame wait; it is set on
			// the downloader found right after launch, before the stall runs out.
			GameBoot.Set(Object.FindObjectOfType<FileDownloader>(), "timeOutStopProgress", 2f);	// the stall time-out [s]

			Assert.True(StandIn.StepUntil(() => Message() == LocalizeManager.Text("ERROR_DOWNLOAD_DESC_05"), 1000));
			Dialog().OnCancelClick();	// retry
			// After the retry, 45 frames must pass with no dialog, so the time-out restarts from
			// zero rather than firing at once; a new dialog must then come within 60 more frames.
			StandIn.Step(45);
			Assert.Null(Dialog());
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 60));
			stalled.Stop();
		}

		[Fact]
		public void ALaterOfflineStartContinuesWithTheFilesItHas()
		{
			// After a successful online start, an offline launch shows ERROR_DOWNLOAD_DESC_01 and
			// waits on it; cancelling finishes initialization with the files already downloaded,
			// counts one offline start and still reads package 1's three skins.
			GameBoot.ToTitle(true, true);
			GameBoot.Launch(false);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Assert.Equal(LocalizeManager.Text("ERROR_DOWNLOAD_DESC_01"), Message());
			Assert.False(GlobalInitializer.IsInited);
			Dialog().OnCancelClick();
			Assert.True(GlobalInitializer.IsInited);
			Assert.Equal(1, PlayerData.GetOfflineNum());
			Assert.Equal(3, PackageManager.GetPackgaeAllSkinId(1).Count);
		}

		[Fact]
		public void AFirstOfflineStartAsksForARestart()
		{
			// A first start with no network has no files to fall back on, so it shows
			// ERROR_DOWNLOAD_DESC_03, and the message must not carry the text ID doesn't exist.
			GameBoot.Launch(false, true);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Assert.Equal(LocalizeManager.Text("ERROR_DOWNLOAD_DESC_03"), Message());
			Assert.DoesNotContain("ID doesn't exist", Message());

			// Its button restarts from the splash scene, and the start asks again while there is no network.
			Dialog().OnCancelClick();
			// One frame lets the restart load the splash scene.
			StandIn.Step();
			Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Assert.Equal(LocalizeManager.Text("ERROR_DOWNLOAD_DESC_03"), Message());
			Assert.False(GlobalInitializer.IsInited);
		}

		[Fact]
		public void AMaintenanceMessageIsShownWholeAndTheStartGoesOnOffline()
		{
			GameBoot.ToTitle(true, true);
			// A version file written locally and mapped in place of the patch server's
			// version1.5.0, carrying a message field.
			string version = Path.Combine(TestSetup.DataRoot, "version1.5.0");
			File.WriteAllText(version, "version: 1\nmessage: closed until 15:00\n");
			StandIn.MapUrl("https://patch-cdn.example/AB/version1.5.0", new Uri(version).AbsoluteUri);

			GameBoot.Launch(true);
			Assert.True(StandIn.StepUntil(() => Dialog() != null, 100));
			Assert.Equal("closed until 15:00", Message());
			// Cancelling the message skips the download, so the start falls back to the offline
			// ERROR_DOWNLOAD_DESC_01 dialog and finishes with the files it has.
			Dialog().OnCancelClick();
			Assert.True(StandIn.StepUntil(() => Message() == LocalizeManager.Text("ERROR_DOWNLOAD_DESC_01"), 100));
			Dialog().OnCancelClick();
			Assert.True(GlobalInitializer.IsInited);
		}

		[Fact]
		public void TheShippedTextsComeInTheLanguageChosenInTheOptionsAfterTheRestart()
		{
			GameBoot.ToTitle(true, true);
			Assert.Equal("Error", LocalizeManager.Text("COMMON_ERROR"));
			Assert.Equal("Clear album 1 on Easy", AchievementManager.GetTitle(1));	// from the master bundle's dictionary

			PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Language);
			StandIn.Step();
			var language = Object.FindObjectOfType<OptionMenuLanguagePopup>();
			// Choosing Japanese and applying opens a QuitPopupMenu; OnTitle confirms it, and the
			// dictionary switches at once, before any frame runs.
			language.OnSelectJ();
			language.OnApplyButton();
			Object.FindObjectOfType<QuitPopupMenu>().OnTitle();	// confirms: the dictionary changes and the game restarts
			Assert.Equal("エラー", LocalizeManager.Text("COMMON_ERROR"));

			// After the restart, the texts loaded from the master bundle must follow the chosen
			// language too.
			Assert.True(StandIn.StepUntil(() => GlobalInitializer.IsInited, 3000));
			Assert.Equal("エラー", LocalizeManager.Text("COMMON_ERROR"));
			Assert.Equal("アルバム1イージーをクリア", AchievementManager.GetTitle(1));
		}

		[Fact]
		public void AResumeFileLeftByAGameMakesTheStartOfferToResumeIt()
		{
			GameBoot.ToTitle(true, true);
			// The mode and level set here go into the resume file; changing the mode afterwards
			// means that seeing SINGLE_SKIN again after the restart shows it was read from the
			// file.
			GameInfomationManager.GameMode = PlayerData.eGameMode.SINGLE_SKIN;
			GameInfomationManager.GameLevel = PlayerData.eGameLevel.HARD;
			string cloud = null;
			FileSaver.Save(Global.GameResumePath, GameInfomationManager.Serialize(new GameManager.ResumeData()), ref cloud);
			GameInfomationManager.GameMode = PlayerData.eGameMode.ALBUM;

			// Without the second argument the saved data stays, so the title finds the resume file
			// and asks with RESUME_MESSAGE.
			GameBoot.ToTitle(true);
			Assert.Equal(LocalizeManager.Text("RESUME_MESSAGE"), Message());
			Assert.True(GameBoot.Get<GameObject>(Dialog(), "yesObject").activeSelf);
			Assert.Equal(PlayerData.eGameMode.SINGLE_SKIN, GameInfomationManager.GameMode);	// restored for "Yes"
			Assert.Equal(PlayerData.eGameLevel.HARD, GameInfomationManager.GameLevel);

			Dialog().OnCancelClick();	// "No" drops the saved game
			Assert.False(File.Exists(Global.GameResumePath));
		}

		static DialogPopup Dialog() { return Object.FindObjectOfType<DialogPopup>(); }

		/// <summary>
		/// Returns null while there is no dialog, so waits can compare against a text before any
		/// dialog appears.
		/// </summary>
		static string Message() { return Dialog() == null ? null : GameBoot.Get<Text>(Dialog(), "messageText").text; }
	}
}
