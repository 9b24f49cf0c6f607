using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene table: for each scene the code loads, the game's components on its root objects and the plain
/// objects it looks up by name; the stand-in fills their unassigned references with blank placeholders. Nothing
/// calls DontDestroyOnLoad for the singletons, so the out-game ones live in OutGameScene, the base scene that
/// stays loaded under every out-game screen and under the additive Game scene; the in-game ones live in Game.
/// </summary>
public static class SceneTable
{
	/// <summary>The screens that show the common menu (its help and mode buttons name these screens).</summary>
	static readonly string[] MenuScreens = { "UIHomeScene", "UISelectModeScene", "UISingleSkinScene", "UIResultScene", "UIPickUpScene" };

	/// <summary>PopupMenuLoader's prefab path fields and the component on each prefab.</summary>
	static readonly Dictionary<string, Type> Popups = new Dictionary<string, Type> {
		{ "popupMenuSettingPref", typeof(SettingPopupMenu) }, { "popupMenuRankingPref", typeof(RankingPopoup) },
		{ "popupMenuAchievementsPref", typeof(Achievements) }, { "popupDialogPref", typeof(DialogPopup) },
		{ "popupPlayHistoryPref", typeof(UserInfoPopup) }, { "popupOptionTopPref", typeof(OptionMenuTopPopup) },
		{ "popupOptionSettingPref", typeof(OptionMenuSettingsPopup) }, { "popupOptionLanguagePref", typeof(OptionMenuLanguagePopup) },
		{ "popupOptionHowToPlayPref", typeof(HowToPlayListPopup) }, { "popupOptionHowToPlayDescriptionPref", typeof(HowToPlayDescriptionPopup) },
		{ "popupOptionHelpPref", typeof(HelpListPopup) }, { "popupOptionHelpDescriptionPref", typeof(HelpDescriptionPopup) },
		{ "popupOptionSupportPref", typeof(OptionMenuSupportPopup) }, { "popupOptionOtherSettingPref", typeof(OptionMenuOthersSettingPopup) },
		{ "popupOptionGameDataPref", typeof(OptionMenuGamedataPopup) }, { "popupOptionQuitPref", typeof(QuitPopupMenu) },
		{ "popupTutorialPref", typeof(TutorialPopup) }, { "popupTutorialInGameScreenPref", typeof(TouchAction) },
		{ "popupPackagePref", typeof(PackagePopup) }, { "loadPref", typeof(LoadPopup) }, { "titleDataRestorePref", typeof(TitleGameDataRestorePopup) },
	};

	public static void Register()
	{
		StandIn.RegisterScene("SplashScene", new[] { typeof(SplashScene) });
		StandIn.RegisterScene("OutGameScene", new[] {
			typeof(SceneFields), typeof(OutGameScene), typeof(GlobalInitializer), typeof(ProgressPopup), typeof(PopupMenuLoader),
			typeof(PurchaseManager), typeof(AlletraCloud), typeof(PlaySoundManager), typeof(AssetBundlePackageResouces),
			typeof(FileDownloader), typeof(DownloadVersionAndMessage), typeof(DownLoadAdditionalFileList),
			typeof(DownLoadAdditionalFile), typeof(HealthCheckPackage), typeof(IntroDownload), typeof(GameStarter),
			typeof(WebView), typeof(SocialManager),
		}, "SceneBarrier", "PopUpMenuCanvas");
		StandIn.RegisterScene("UICommonMenuScene", new[] { typeof(CommonMenuScene) });
		foreach (Type screen in new[] { typeof(UITitleScene), typeof(UIWelcomeScene), typeof(UIHomeScene), typeof(UISelectModeScene),
			typeof(UISingleSkinScene), typeof(UIPickUpScene), typeof(UIResultScene), typeof(UIRewardScene), typeof(UISetAvatarScene) }) {
			StandIn.RegisterScene(screen.Name, new[] { typeof(SceneFields), screen });
		}
		// PlayerBlock and Grid are found by their objects' names.
		StandIn.RegisterScene("Game", new[] {
			typeof(SceneFields), typeof(GameManager), typeof(GameStateManager), typeof(GameSkinManager), typeof(OneGameInfo),
			typeof(UiManager), typeof(Timer), typeof(StateEffectManager), typeof(EffectManager), typeof(SkillStarter),
			typeof(PlayerBlock), typeof(Grid), typeof(PauseButton),
		});
	}

	/// <summary>
	/// First root of a scene: wakes first, when the scene's objects exist and hold their placeholders, and sets what
	/// the scene file itself holds beyond them. Its object stays inactive and holds the scene's prefabs.
	/// </summary>
	class SceneFields : MonoBehaviour
	{
		void Awake()
		{
			gameObject.SetActive(false);
			GameObject[] roots = gameObject.scene.GetRootGameObjects();
			string scene = gameObject.scene.name;
			if (scene == "OutGameScene") {
				roots.First(r => r.name == "SceneBarrier").AddComponent<Image>();
				// The intro shown over the title while the first download runs.
				GameObject intro = Prefab("Intro", typeof(Animator), typeof(IntroPrefab));
				var tapOk = new GameObject("TapOKText");
				tapOk.transform.SetParent(intro.transform, false);
				tapOk.AddComponent<Text>();
				tapOk.SetActive(false);
				Set(intro.GetComponent<IntroPrefab>(), "TapOKText", tapOk.GetComponent<Text>());
				Set(Root<IntroDownload>(roots), "introPrefab", intro);
				// The popups PopupMenuLoader loads by the paths the scene gives it.
				PopupMenuLoader loader = Root<PopupMenuLoader>(roots);
				foreach (var popup in Popups) {
					Set(loader, popup.Key, "Popup/" + popup.Value.Name);
					StandIn.RegisterPrefab("Popup/" + popup.Value.Name, popup.Value);
				}
			} else if (scene == "Game") {
				Root<PauseButton>(roots).name = "Pause";
			} else {
				// An out-game screen: its AddSceneTool, on the same object, names the scene and stages its entry and exit.
				var screen = (MonoBehaviour)Root<IUIScene>(roots);
				var tool = screen.gameObject.AddComponent<AddSceneTool>();
				var entry = new UnityEvent();
				entry.AddListener(((IUIScene)screen).OnEntryScreenStaging);
				var exit = new UnityEvent();
				exit.AddListener(((IUIScene)screen).OnExitScreenStaging);
				Set(tool, "sceanName", scene);
				Set(tool, "evEntryScreenStaging", entry);
				Set(tool, "evExitScreenStaging", exit);
				Set(tool, "useFooter", MenuScreens.Contains(scene));
				Set(tool, "useHeader", MenuScreens.Contains(scene));
				// The page selector's snap event calls the screen's arrow handler, as the scene file wires it.
				MethodInfo onSnap = screen.GetType().GetMethod("OnSnap");
				if (onSnap != null) {
					var selector = (Mobcast.Coffee.UI.ScrollSnap)Field(screen.GetType(), "selector").GetValue(screen);
					selector.onSnap.AddListener((UnityAction<Mobcast.Coffee.UI.ScrollSnap>)Delegate.CreateDelegate(typeof(UnityAction<Mobcast.Coffee.UI.ScrollSnap>), screen, onSnap));
				}
			}
		}

		static T Root<T>(GameObject[] roots) { return roots.Select(r => r.GetComponent<T>()).First(c => c != null); }

		/// <summary>A prefab: an object under this inactive one, so its components wake only in its copies.</summary>
		GameObject Prefab(string name, params Type[] components)
		{
			var go = new GameObject(name);
			go.transform.SetParent(transform, false);
			foreach (Type t in components) { go.AddComponent(t); }
			return go;
		}

		static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }

		static FieldInfo Field(Type t, string field)
		{
			FieldInfo f = null;
			for (; f == null; t = t.BaseType) { f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
			return f;
		}
	}
}
