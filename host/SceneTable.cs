using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Mobcast.Coffee.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scene table: for each scene the code loads, the game's components on its root objects and the plain
/// objects it looks up by name, and what the scene and its prefabs hold beyond them that the code reads or that runs
/// by itself, in its plainest form; the stand-in fills their other unassigned references with blank placeholders.
/// Nothing calls DontDestroyOnLoad for the singletons, so the out-game ones live in OutGameScene, the base scene that
/// stays loaded under every out-game screen and under the additive Game scene; the in-game ones live in Game.
/// </summary>
public static class SceneTable
{
	/// <summary>The screens that show the common menu (its help and mode buttons name these screens).</summary>
	static readonly string[] MenuScreens = { "UIHomeScene", "UISelectModeScene", "UISingleSkinScene", "UIResultScene", "UIPickUpScene" };

	/// <summary>PopupMenuLoader's prefab path fields and the components on each prefab.</summary>
	static readonly Dictionary<string, Type[]> Popups = new Dictionary<string, Type[]> {
		{ "popupMenuSettingPref", new[] { typeof(SettingPopupMenu) } }, { "popupMenuRankingPref", new[] { typeof(RankingPopoup) } },
		{ "popupMenuAchievementsPref", new[] { typeof(Achievements) } }, { "popupDialogPref", new[] { typeof(DialogPopup) } },
		{ "popupPlayHistoryPref", new[] { typeof(UserInfoPopup), typeof(ChangeUserNameWithUserInfo) } },
		{ "popupOptionTopPref", new[] { typeof(OptionMenuTopPopup) } }, { "popupOptionSettingPref", new[] { typeof(OptionMenuSettingsPopup) } },
		{ "popupOptionLanguagePref", new[] { typeof(OptionMenuLanguagePopup) } }, { "popupOptionHowToPlayPref", new[] { typeof(HowToPlayListPopup) } },
		{ "popupOptionHowToPlayDescriptionPref", new[] { typeof(HowToPlayDescriptionPopup) } }, { "popupOptionHelpPref", new[] { typeof(HelpListPopup) } },
		{ "popupOptionHelpDescriptionPref", new[] { typeof(HelpDescriptionPopup) } }, { "popupOptionSupportPref", new[] { typeof(OptionMenuSupportPopup) } },
		{ "popupOptionOtherSettingPref", new[] { typeof(OptionMenuOthersSettingPopup) } },
		{ "popupOptionGameDataPref", new[] { typeof(OptionMenuGamedataPopup), typeof(AlletraGoogleSignInOut) } },
		{ "popupOptionQuitPref", new[] { typeof(QuitPopupMenu) } }, { "popupTutorialPref", new[] { typeof(TutorialPopup) } },
		{ "popupTutorialInGameScreenPref", new[] { typeof(TouchAction) } }, { "popupPackagePref", new[] { typeof(PackagePopup) } },
		{ "loadPref", new[] { typeof(LoadPopup) } }, { "titleDataRestorePref", new[] { typeof(TitleGameDataRestorePopup) } },
	};

	/// <summary>What each scene holds beyond its root components and their placeholders, set as the scene wakes.</summary>
	static readonly Dictionary<string, Action<GameObject[]>> Holds = new Dictionary<string, Action<GameObject[]>> {
		{ "OutGameScene", OutGame }, { "UITitleScene", Title }, { "UIHomeScene", Home }, { "UIPickUpScene", PickUp },
		{ "UISelectModeScene", SelectMode }, { "UISingleSkinScene", SingleSkin },
		{ "UIWelcomeScene", Welcome }, { "UISetAvatarScene", SetAvatar },
		{ "Game", Game }, { "UIResultScene", Result }, { "UIRewardScene", Reward },
		{ "BgmTest", Bgm }, { "SkinTest01", Skin }, { "TestServer", Server },
	};

	/// <summary>The address of the game-server stand-in the start runs, which the TestServer scene gives BaseServer.</summary>
	public static string GameServerUrl;

	public static void Register()
	{
		StandIn.RegisterScene("SplashScene", new[] { typeof(SplashScene), typeof(AndroidBackButton) });
		StandIn.RegisterScene("OutGameScene", new[] {
			typeof(SceneFields), typeof(OutGameScene), typeof(GlobalInitializer), typeof(ProgressPopup), typeof(PopupMenuLoader),
			typeof(PurchaseManager), typeof(AlletraCloud), typeof(PlaySoundManager), typeof(AssetBundlePackageResouces),
			typeof(FileDownloader), typeof(DownloadVersionAndMessage), typeof(DownLoadAdditionalFileList),
			typeof(DownLoadAdditionalFile), typeof(HealthCheckPackage), typeof(IntroDownload), typeof(GameStarter),
			typeof(WebView), typeof(SocialManager),
		}, "SceneBarrier", "PopUpMenuCanvas");
		StandIn.RegisterScene("UICommonMenuScene", new[] { typeof(CommonMenuScene) });
		// Each out-game screen, and the component some of their scenes hold beside it.
		foreach (Type[] screen in new[] { new[] { typeof(UITitleScene) }, new[] { typeof(UIWelcomeScene) },
			new[] { typeof(UIHomeScene), typeof(SyncSelectorForHome) },
			new[] { typeof(UISelectModeScene), typeof(SyncSelector) }, new[] { typeof(UISingleSkinScene) }, new[] { typeof(UIPickUpScene) },
			new[] { typeof(UIResultScene), typeof(ResultDescriptionView) }, new[] { typeof(UIRewardScene) }, new[] { typeof(UISetAvatarScene) } }) {
			StandIn.RegisterScene(screen[0].Name, new[] { typeof(SceneFields) }.Concat(screen).ToArray());
		}
		// PlayerBlock and Grid are found by their objects' names.
		StandIn.RegisterScene("Game", new[] {
			typeof(SceneFields), typeof(GameManager), typeof(GameStateManager), typeof(GameSkinManager), typeof(OneGameInfo),
			typeof(UiManager), typeof(Timer), typeof(StateEffectManager), typeof(EffectManager), typeof(SkillStarter),
			typeof(PlayerBlock), typeof(Grid), typeof(PauseButton), typeof(Canvas),
		});
		// The avatars' models in the package bundles, with the animator their users start.
		foreach (string model in new[] { "Alpha", "Beta", "Gamma" }.SelectMany(a => new[] { "GameAvatar_" + a + "_1", "GameAvatar_" + a + "_2" })) {
			StandIn.RegisterPrefab(model, typeof(Animator), typeof(AvatarAnimator));
		}
		// The block the field copies, by path; the packages' skins (an animator with a clip a block of the music), the
		// skin transition and the bonus effects that last their animator's state, and the ones that last their clip.
		StandIn.RegisterPrefab("Game/Prefabs/Block/Blocks", typeof(Image), typeof(Block));
		foreach (string skin in new[] { "Skin01", "Skin02", "Skin03", "Skin04", "Skin05" }) {
			StandIn.RegisterPrefab(skin, typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController
				= new RuntimeAnimatorController { animationClips = Enumerable.Range(0, 4).Select(i => new AnimationClip { name = "Block" + i }).ToArray() };
		}
		foreach (string effect in new[] { "Skin_Transition", "AllClearBonus", "OnlyColorBonus" }) {
			StandIn.RegisterPrefab(effect, typeof(Animator));
		}
		foreach (string effect in new[] { "Bonus", "SuperBonus", "UltraBonus", "Combo", "TripleCombo", "QuadrupleCombo" }) {
			StandIn.RegisterPrefab(effect, typeof(Animation)).GetComponent<Animation>().clip = new AnimationClip { name = effect, length = 1f };
		}
		// The developer screens, each a scene of its own, and the sandbox home opens.
		foreach (Type screen in new[] { typeof(CpkTest), typeof(AssetBundleTest), typeof(TestNewAssetBundle), typeof(TestEP),
			typeof(TestMetaps), typeof(TestOutGameScene), typeof(CloudOneceTest) }) {
			StandIn.RegisterScene(screen.Name, new[] { screen });
		}
		StandIn.RegisterScene("BgmTest", new[] { typeof(SceneFields), typeof(BgmTest) });
		StandIn.RegisterScene("SkinTest01", new[] { typeof(SceneFields), typeof(SkinTest01) });
		StandIn.RegisterScene("SceneManagerTest1", new[] { typeof(TestSM) });
		StandIn.RegisterScene("SceneManagerTest2", new[] { typeof(TestSM) });
		StandIn.RegisterScene("TestServer", new[] { typeof(SceneFields), typeof(BaseServer), typeof(TestServer) });
		StandIn.RegisterScene("TestSingleSkinMode", new[] { typeof(TestSingleSKinMode) });
		StandIn.RegisterScene("SandBoxScene", new[] { typeof(SandBox) });
		// DebugModeManager's popup, loaded by path (nothing in the game opens it).
		StandIn.RegisterPrefab("Debug/DebugModePopup", typeof(DebugModePopup));
	}

	static void OutGame(GameObject[] roots)
	{
		roots.First(r => r.name == "SceneBarrier").AddComponent<Image>();
		// The intro shown over the title while the first download runs.
		GameObject intro = StandIn.Prefab("Intro", typeof(Animator), typeof(IntroPrefab));
		var tapOk = new GameObject("TapOKText");
		tapOk.transform.SetParent(intro.transform, false);
		tapOk.AddComponent<Text>();
		tapOk.SetActive(false);
		Set(intro.GetComponent<IntroPrefab>(), "TapOKText", tapOk.GetComponent<Text>());
		Set(Root<IntroDownload>(roots), "introPrefab", intro);
		// The popups PopupMenuLoader loads by the paths the scene gives it, and the rows and parts their prefabs hold.
		PopupMenuLoader loader = Root<PopupMenuLoader>(roots);
		var popups = new Dictionary<Type, GameObject>();
		foreach (var popup in Popups) {
			Set(loader, popup.Key, "Popup/" + popup.Value[0].Name);
			popups[popup.Value[0]] = StandIn.RegisterPrefab("Popup/" + popup.Value[0].Name, popup.Value);
		}
		Set(popups[typeof(Achievements)].GetComponent<Achievements>(), "content", StandIn.Prefab("Achievement", typeof(AchievementDetail)));
		Set(popups[typeof(UserInfoPopup)].GetComponent<UserInfoPopup>(), "linePrefab", StandIn.Prefab("Line", typeof(UserInfoLine)));
		// The player's name: shown in its display part, typed in its input part.
		var rename = popups[typeof(UserInfoPopup)].GetComponent<ChangeUserNameWithUserInfo>();
		Under(Get<GameObject>(rename, "nameDisplayParts"), Get<Text>(rename, "nameText").gameObject);
		Under(Get<GameObject>(rename, "nameInputParts"), Get<InputField>(rename, "nameInputArea").gameObject);
		Set(popups[typeof(HelpListPopup)].GetComponent<HelpListPopup>(), "helpPartsPrefab", StandIn.Prefab("HelpParts", typeof(HelpParts)));
		Set(popups[typeof(HowToPlayListPopup)].GetComponent<HowToPlayListPopup>(), "howToPlayPartsPrefab", StandIn.Prefab("HowToPlayParts", typeof(HowToPlayParts)));
		Set(popups[typeof(HowToPlayListPopup)].GetComponent<HowToPlayListPopup>(), "introPrefab", intro);
		// A tab an achievement group, each an image and a label.
		GameObject achievements = popups[typeof(Achievements)];
		Set(achievements.GetComponent<Achievements>(), "tabImageList", Enum.GetNames(typeof(AchievementMaster.eGroup))
			.Select(g => Under(achievements, StandIn.Prefab(g, typeof(Image))).GetComponent<Image>()).ToList());
		Set(achievements.GetComponent<Achievements>(), "tabTextList", Enum.GetNames(typeof(AchievementMaster.eGroup))
			.Select(g => Under(achievements, StandIn.Prefab(g + "Text", typeof(Text))).GetComponent<Text>()).ToList());
		Set(popups[typeof(PackagePopup)].GetComponentInChildren<PackageSkinList>(true), "skinContentObj", StandIn.Prefab("Skin", typeof(PackageSkinDescription)));
		// A ranking: its pack or skin, and five rows.
		GameObject ranking = StandIn.Prefab("Ranking", typeof(RankingPopupData));
		Set(ranking.GetComponent<RankingPopupData>(), "parts", Enumerable.Range(0, 5)
			.Select(i => Under(ranking, StandIn.Prefab("Row" + i, typeof(RankingPopupParts))).GetComponent<RankingPopupParts>()).ToList());
		Set(popups[typeof(RankingPopoup)].GetComponent<RankingPopoup>(), "rankingPopupDataObject", ranking);
		BackKeys(popups);
		// The popups' buttons that their code shows, hides or disables.
		var package = popups[typeof(PackagePopup)].GetComponent<PackagePopup>();
		Wire(Get<GameObject>(package, "descriptionButton"), package.OnDescriptionButton);
		var support = popups[typeof(OptionMenuSupportPopup)].GetComponent<OptionMenuSupportPopup>();
		Wire(Get<GameObject>(support, "buttonCommercialTransactionsLaw"), support.OnCommercialTransactionsLaw);
		var signIn = popups[typeof(OptionMenuGamedataPopup)].GetComponent<AlletraGoogleSignInOut>();
		Wire(Get<Button>(signIn, "button").gameObject, signIn.OnClickGPGSButton);
		var tutorial = popups[typeof(TutorialPopup)].GetComponent<TutorialPopup>();
		Wire(Get<Button>(tutorial, "prevButton").gameObject, tutorial.OnPrevButton);
		// The web view's page, hidden until one opens; its close button is a ButtonEx wired to OnClickClose, which the back key clicks.
		var web = Root<WebView>(roots);
		GameObject page = Get<GameObject>(web, "contents");
		page.SetActive(false);
		Wire(Under(page, new GameObject("CloseButton", typeof(ButtonEx))), web.OnClickClose);
	}

	/// <summary>The title: tap-to-start, shown once the start-up is done.</summary>
	static void Title(GameObject[] roots)
	{
		var title = Root<UITitleScene>(roots);
		Wire(Get<GameObject>(title, "tapStartObj"), title.OnTouch);
	}

	/// <summary>Home: a page per package from the page prefab, 800 apart; the arrows and the page's labels follow the snap.</summary>
	static void Home(GameObject[] roots)
	{
		var home = Root<UIHomeScene>(roots);
		Set(home, "contentPrefab", StandIn.Prefab("HomePackage", typeof(Image), typeof(HomePackage)));
		Set(home, "offset", 800f);
		var sync = Root<SyncSelectorForHome>(roots);
		Set(sync, "selector", Get<ScrollSnap>(home, "selector").GetComponent<ScrollRect>());
		Set(sync, "gameObjectList", new List<GameObject> { Get<PackageLumiCount>(home, "lumiCount").gameObject, Get<Image>(home, "logoImage").gameObject });
		OnSnap(home, sync);
		Arrows(home, sync);
		Wire(Get<GameObject>(home, "singleSkinButton"), home.OnSingleSkin);
		Wire(Get<GameObject>(home, "pickUpButtonOn"), home.OnPickUpOn);
		Wire(Get<GameObject>(home, "pickUpButtonOff"), home.OnPickUpOff);
		Wire(Get<GameObject>(home, "infoButton"), home.OnInfoButton);
	}

	/// <summary>Mode select: a page a level, each with its hi-score, lock and toggle; play, record and ranking follow the page's lock.</summary>
	static void SelectMode(GameObject[] roots)
	{
		var select = Root<UISelectModeScene>(roots);
		var selector = Get<ScrollSnap>(select, "selector");
		var locks = new List<GameObject>();
		var toggles = new List<CompositeToggle>();
		for (int level = 1; level <= 4; level++) {
			GameObject page = Under(Content(selector), new GameObject("Page" + level));
			page.transform.localPosition = new Vector3(800 * level, 0, 0);
			Set(Under(page, new GameObject("HiScore" + level, typeof(Text), typeof(SettingHiScore))).GetComponent<SettingHiScore>(),
				"gameLevel", (PlayerData.eGameLevel)level);
			// The level's clear bar and its lumi lamps (five, the most the result's lumi counter shows).
			ClearBar(page, (PlayerData.eGameLevel)level);
			var lumi = Under(page, new GameObject("Lumi" + level)).AddComponent<LumiGroupe>();
			Set(lumi, "gameLevel", (PlayerData.eGameLevel)level);
			Set(lumi, "lumiList", Enumerable.Range(0, 5).Select(i => Lamp(Under(lumi.gameObject, new GameObject("Lumi" + level + "_" + i)), "Lumi")).ToList());
			locks.Add(Under(page, new GameObject("Lock" + level, typeof(Animator))));
			toggles.Add(Under(page, new GameObject("Level" + level, typeof(CompositeToggle))).GetComponent<CompositeToggle>());
		}
		Set(select, "LockGameObject", locks);
		Set(select, "levelToggleList", toggles);
		var sync = Root<SyncSelector>(roots);
		Set(sync, "selector", selector);
		Set(sync, "playButtonObject", Get<GameObject>(select, "playButton"));
		Set(sync, "recButtonObject", Get<GameObject>(select, "RecButtonObject"));
		OnSnap(select, sync);
		Arrows(select, sync);
		Wire(Get<GameObject>(select, "playButton"), select.OnPlayButton);
		Wire(Get<GameObject>(select, "RecButtonObject"), select.OnRecButton);
		Wire(Get<GameObject>(sync, "rankingButtonObject"), select.OnRankingButton);
	}

	/// <summary>A level page's clear bar, set before it wakes: its best clear rate and a light a skin (three, the most a level
	/// holds) of each of its kinds, the lit light with its art, its glow and the light's background.</summary>
	static void ClearBar(GameObject page, PlayerData.eGameLevel level)
	{
		GameObject bar = Under(page, new GameObject("ClearBar" + (int)level));
		bar.SetActive(false);
		var meter = bar.AddComponent<ClearBarMeter>();
		Set(meter, "gameLevel", level);
		Set(meter, "clearRateText", Under(bar, new GameObject("ClearRate" + (int)level, typeof(Text))).GetComponent<Text>());
		Set(meter, "light1", Enumerable.Range(0, 3).Select(i => Lamp(Under(bar, new GameObject("Light" + (int)level + "_" + i)), "ClearLight").gameObject).ToList());
		Set(meter, "light2", Enumerable.Range(0, 3).Select(i => Under(bar, new GameObject("Glow" + (int)level + "_" + i))).ToList());
		Set(meter, "lightBackGround", Enumerable.Range(0, 3).Select(i => Under(bar, new GameObject("LightBack" + (int)level + "_" + i))).ToList());
		bar.SetActive(true);
	}

	/// <summary>A light's image, its art blank.</summary>
	static Image Lamp(GameObject light, string art)
	{
		var image = light.AddComponent<Image>();
		image.sprite = new Sprite { name = art };
		return image;
	}

	/// <summary>Single skin: a list prefab of a slot a skin (the most a package holds), 800 apart; the view's lumi lamps.</summary>
	static void SingleSkin(GameObject[] roots)
	{
		var single = Root<UISingleSkinScene>(roots);
		GameObject list = StandIn.Prefab("SkinList", typeof(SingleSkinListView));
		Set(list.GetComponent<SingleSkinListView>(), "contentsTransformList", Enumerable.Range(0, 3)
			.Select(i => (RectTransform)Under(list, StandIn.Prefab("Skin" + i, typeof(Image), typeof(SingleSkin))).transform).ToList());
		Set(single, "contentPrefab", list);
		Set(single, "spriteList", new List<Sprite>());
		Set(single, "offset", 800f);
		var view = Get<SingleSkinView>(single, "singleSkinView");
		Set(view, "lumi", Parts<Image>(view, "Lumi", 3));
		Wire(Get<GameObject>(view, "webButton"), view.OnClickPurchaseWeb);
		Wire(Get<GameObject>(view, "purchaseButton"), view.OnClickPurchaseButton);
		OnSnap(single, single);
		Arrows(single, single);
		Wire(Get<GameObject>(single, "playButtonObject"), single.OnPlayButton);
		Wire(Get<GameObject>(single, "rankingButtonObject"), single.OnRankingButton);
		// The record toggle: its button moves it to its next state, and its change calls OnRecButton with that state.
		var rec = Get<CompositeToggle>(single, "recButtonToggle");
		Wire(rec.gameObject, () => rec.indexValue = (rec.indexValue + 1) % 3);
		rec.onValueChanged.AddListener(single.OnRecButton);
	}

	/// <summary>The trial's pick-up: play, and the view's purchase and album buttons.</summary>
	static void PickUp(GameObject[] roots)
	{
		var pickUp = Root<UIPickUpScene>(roots);
		Wire(Get<GameObject>(pickUp, "playButtonObject"), pickUp.OnPlayButton);
		var view = Get<PickUpSkinView>(pickUp, "pickUpSkinView");
		Wire(Get<GameObject>(view, "purchaseButton"), pickUp.OnClickPurchaseButton);
		Wire(Get<GameObject>(view, "albumInfoButton"), pickUp.OnClickAlbumInfo);
	}

	/// <summary>Welcome: a slot for each of the two avatars to choose from; the name field calls InputName as it changes.</summary>
	static void Welcome(GameObject[] roots)
	{
		var welcome = Root<UIWelcomeScene>(roots);
		Set(welcome, "avatarTransformList", Enumerable.Range(1, 2)
			.Select(i => (RectTransform)Under(welcome.gameObject, new GameObject("Avatar" + i)).transform).ToList());
		Get<InputField>(welcome, "nameInputText").onValueChanged.AddListener(welcome.InputName);
		Wire(Get<GameObject>(welcome, "nameButton"), welcome.OnNextButton);
	}

	/// <summary>Avatars: the page of three icons the screen copies, 800 apart, the two skill rows, the page guide on the snap.</summary>
	static void SetAvatar(GameObject[] roots)
	{
		var avatars = Root<UISetAvatarScene>(roots);
		GameObject page = StandIn.Prefab("Page", typeof(UISetAvatarIconContents));
		Set(page.GetComponent<UISetAvatarIconContents>(), "avatarIcons", Enumerable.Range(0, 3)
			.Select(i => Under(page, StandIn.Prefab("Icon" + i, typeof(UISetAvatarIcon))).GetComponent<UISetAvatarIcon>()).ToList());
		Set(avatars, "avatarIconContents", page.GetComponent<UISetAvatarIconContents>());
		Set(avatars, "offset", 800f);
		var skills = Get<UISetAvatarSkillContents>(avatars, "avatarSkillContents");
		Set(skills, "avatarSkills", Enumerable.Range(0, 2)
			.Select(i => Under(skills.gameObject, StandIn.Prefab("Skill" + i, typeof(UISetAvatarSkill))).GetComponent<UISetAvatarSkill>()).ToList());
		Set(Get<ScrollGuide>(avatars, "scrollGuide"), "snap", Get<ScrollSnap>(avatars, "selector"));
		OnSnap(avatars, avatars);
		Arrows(avatars, avatars);
	}

	/// <summary>
	/// The game: the field on the screen's canvas, 600 × 700 (12 × 14 cells of 50), the pause button found by its name, the
	/// screen's entry, an effect preset for each effect id with the parts its user takes, the skill slots and the skill
	/// button, and the in-game windows.
	/// </summary>
	static void Game(GameObject[] roots)
	{
		var grid = Root<Grid>(roots);
		grid.transform.SetParent(Root<Canvas>(roots).transform, false);
		((RectTransform)grid.transform).sizeDelta = new Vector2(600, 700);
		PauseButton pause = Root<PauseButton>(roots);
		pause.name = "Pause";
		// Its button: not interactable until the game starts; a click opens the option window, then the pause window's texts.
		var pauseButton = pause.gameObject.AddComponent<Button>();
		pauseButton.interactable = false;
		Set(Root<GameManager>(roots), "pauseButton", pauseButton);
		// Its AddSceneTool enters the game as a screen without the common menu, so the screen before it fades out and goes.
		var tool = Root<GameManager>(roots).gameObject.AddComponent<AddSceneTool>();
		Set(tool, "sceanName", "Game");
		Set(tool, "evEntryScreenStaging", new UnityEvent());
		Set(tool, "evExitScreenStaging", new UnityEvent());
		var effects = ScriptableObject.CreateInstance<EffectSet>();
		effects.presets = Effects.Select((parts, id) => new EffectData { effectId = id, prefab = StandIn.Prefab("Effect" + id, parts) }).ToArray();
		effects.OnEnable();
		Set(Root<EffectManager>(roots), "effect", effects);
		// The pause window, hidden by its scale until the pause button opens it: the option window that the button opens,
		// with the pause window's texts and a clear bar a skin (the most a level holds); its quit window beside it.
		var option = Get<OptionWindow>(pause, "optionWindow");
		var quit = Get<QuitWindow>(option, "quitWindow");
		var window = option.gameObject.AddComponent<PauseWindow>();
		option.name = "PauseWindow";
		quit.name = "QuitWindow";
		foreach (string text in new[] { "modeText", "pauseClearBarText", "hightScoreNumText" }) {
			Set(window, text, Under(option.gameObject, new GameObject(text, typeof(Text))).GetComponent<Text>());
		}
		Set(window, "optionWindow", option);
		Set(window, "quitWindow", quit);
		Wire(pause.gameObject, pause.OnOptionButton, window.Initialize);
		Wire(Get<GameObject>(option, "quitButtonObj"), option.OnQuitButton);
		Set(window, "pauseClearBarList", Enumerable.Range(0, 3).Select(i => {
			var bar = Under(option.gameObject, new GameObject("ClearBar" + i)).AddComponent<PauseClearBar>();
			foreach (string part in new[] { "bgObject", "clearObject", "nextClearObject" }) { Set(bar, part, Under(bar.gameObject, new GameObject(part))); }
			return bar;
		}).ToList());
		foreach (Component w in new Component[] { option, quit }) {
			w.transform.SetParent(Root<Canvas>(roots).transform, false);
			w.transform.localScale = Vector3.zero;
		}
		var skills = Get<SkillButtonGroup>(Root<GameManager>(roots), "skillButtonGroup");
		Set(skills, "gridGameObject", Enumerable.Range(1, 2).Select(i => Under(skills.gameObject, new GameObject("Slot" + i))).ToList());
		Set(skills, "skillButtonPrefab", StandIn.Prefab("SkillButton", typeof(Button), typeof(SkillButton)));
	}

	/// <summary>
	/// The result: the description view's lumi counter and a jacket a skin (the most a level holds), each with its animator,
	/// the level labels' texts, and the score and hi-score counters on texts of their own.
	/// </summary>
	static void Result(GameObject[] roots)
	{
		var view = Root<ResultDescriptionView>(roots);
		Get<LumiCountStoper>(view, "lumiCounter").gameObject.AddComponent<Animator>();
		var slides = Get<SlideStoper>(view, "slideStoper");
		Set(slides, "backGroundObj", Enumerable.Range(0, 3).Select(i => Under(slides.gameObject, new GameObject("Jacket" + i, typeof(Animator)))).ToArray());
		var result = Root<UIResultScene>(roots);
		Wire(Get<GameObject>(result, "albumInfoButton"), result.OnClickAlbumInfo);
		// The level's label: a text, which a single-skin game gives the skin's name.
		foreach (string level in new[] { "gameLevelEasy", "gameLevelNormal", "gameLevelHard", "gameLevelEndless" }) {
			Under(Get<GameObject>(result, level), new GameObject("LevelText", typeof(Text)));
		}
		foreach (int kind in new[] { 0, 1 }) {
			// The counter's kind is set before it wakes.
			GameObject counter = Under(result.gameObject, new GameObject(kind == 0 ? "ScoreCounter" : "HiScoreCounter", typeof(Text)));
			counter.SetActive(false);
			FieldInfo field = Field(typeof(ScoreCounter), "ScoreKind");
			field.SetValue(counter.AddComponent<ScoreCounter>(), Enum.ToObject(field.FieldType, kind));
			counter.SetActive(true);
		}
	}

	/// <summary>The rewards: the lumi reward panel's five lines, each a text and a lumi mark.</summary>
	static void Reward(GameObject[] roots)
	{
		var panel = Get<UIRewardText>(Root<UIRewardScene>(roots), "uiRewardText");
		Set(panel, "rewardTextList", Enumerable.Range(0, 5).Select(i => {
			var line = Under(panel.gameObject, new GameObject("Line" + i)).AddComponent<RewardText>();
			Set(line, "text", Under(line.gameObject, new GameObject("Text", typeof(Text))).GetComponent<Text>());
			Set(line, "lumi", Under(line.gameObject, new GameObject("Lumi")));
			return line;
		}).ToList());
	}

	/// <summary>The parts of each effect preset, by effect id: confirm, two breaks (particles), the square (its image), the
	/// section's level-up, the skill cut-in (its name), chain and shuffle (each lasting its animator's state), slow, stop.</summary>
	static readonly Type[][] Effects = {
		new Type[0], new[] { typeof(ParticleSystem) }, new[] { typeof(ParticleSystem) }, new[] { typeof(Image) }, new[] { typeof(Animator) },
		new[] { typeof(Animator), typeof(Text) }, new[] { typeof(Animator) }, new[] { typeof(Animator) }, new Type[0], new Type[0],
	};

	/// <summary>The BGM screen: a slider, count and flag a beat type, the spectrum's sliders, and the cue sheets, SE ids
	/// and beat types to choose from (the first of each chosen).</summary>
	static void Bgm(GameObject[] roots)
	{
		var bgm = Root<BgmTest>(roots);
		bgm.sld = Parts<Slider>(bgm, "sld", Beat.TypeNum);
		bgm.cnts = Parts<Text>(bgm, "cnts", Beat.TypeNum);
		bgm.flgs = Parts<Text>(bgm, "flgs", Beat.TypeNum);
		bgm.specs = Parts<Slider>(bgm, "specs", BgmTest.bands);
		bgm.acb.options.AddRange(new[] { "Automations", "OutOfTheBlue" }.Select(o => new Dropdown.OptionData(o)));
		bgm.seIds.options.AddRange(Enumerable.Range(0, 4).Select(i => new Dropdown.OptionData(i.ToString())));
		bgm.seBeats.options.AddRange(Enumerable.Range(0, Beat.TypeNum).Select(i => new Dropdown.OptionData(i.ToString())));
	}

	/// <summary>The skin screen: the skin's animator and its controller.</summary>
	static void Skin(GameObject[] roots)
	{
		Get<GameObject>(Root<SkinTest01>(roots), "skin").AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
	}

	/// <summary>The server screen: BaseServer asks the game-server stand-in the start runs.</summary>
	static void Server(GameObject[] roots)
	{
		Set(Root<BaseServer>(roots), "m_Url", GameServerUrl);
	}

	/// <summary>A popup's back button, or its close button where it has none, is a ButtonEx, which answers the back key;
	/// the prefab file wires it to the popup's handler.</summary>
	static void BackKeys(Dictionary<Type, GameObject> popups)
	{
		foreach (var popup in popups) {
			MethodInfo back = new[] { "OnBack", "OnBackButton", "OnCloseButton", "OnClose", "OnCancel" }
				.Select(m => popup.Key.GetMethod(m, Type.EmptyTypes)).FirstOrDefault(m => m != null);
			if (back == null) { continue; }
			Wire(Under(popup.Value, StandIn.Prefab("BackButton", typeof(ButtonEx))),
				(UnityAction)Delegate.CreateDelegate(typeof(UnityAction), popup.Value.GetComponent(popup.Key), back));
		}
	}

	/// <summary>A button on the object, its click wired to these handlers, as the scene or prefab file wires it.</summary>
	static void Wire(GameObject button, params UnityAction[] handlers)
	{
		Button b = button.GetComponent<Button>() ?? button.AddComponent<Button>();
		foreach (UnityAction handler in handlers) { StandIn.Wire(b.onClick, handler); }
	}

	/// <summary>The page selector's arrows, which the screen shows where the selector can snap, snap to the next or previous page.</summary>
	static void Arrows(MonoBehaviour screen, MonoBehaviour arrows)
	{
		var selector = Get<ScrollSnap>(screen, "selector");
		Wire(Get<GameObject>(arrows, "nextButtonObject"), selector.SnapNext);
		Wire(Get<GameObject>(arrows, "prevButtonObject"), selector.SnapPrev);
	}

	static T[] Parts<T>(MonoBehaviour owner, string name, int n) where T : Component
	{
		return Enumerable.Range(0, n).Select(i => Under(owner.gameObject, new GameObject(name + i, typeof(T))).GetComponent<T>()).ToArray();
	}

	/// <summary>The screen's page selector raises its snap event on the component's OnSnap, as the scene file wires it.</summary>
	static void OnSnap(MonoBehaviour screen, MonoBehaviour listener)
	{
		MethodInfo onSnap = listener.GetType().GetMethod("OnSnap");
		Get<ScrollSnap>(screen, "selector").onSnap.AddListener((UnityAction<ScrollSnap>)Delegate.CreateDelegate(typeof(UnityAction<ScrollSnap>), listener, onSnap));
	}

	/// <summary>The scroll view's content object, as the scene file holds it under the selector.</summary>
	static GameObject Content(ScrollSnap selector)
	{
		var scroll = selector.GetComponent<ScrollRect>();
		if (scroll.content == null) { scroll.content = (RectTransform)Under(selector.gameObject, new GameObject("Content")).transform; }
		return scroll.content.gameObject;
	}

	static GameObject Under(GameObject parent, GameObject child)
	{
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	static T Root<T>(GameObject[] roots) { return roots.Select(r => r.GetComponent<T>()).First(c => c != null); }

	static T Get<T>(object target, string field) { return (T)Field(target.GetType(), field).GetValue(target); }

	static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }

	/// <summary>A serialized or private field of the type or its bases; null when none has it.</summary>
	internal static FieldInfo Field(Type t, string field)
	{
		FieldInfo f = null;
		for (; f == null && t != null; t = t.BaseType) { f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic); }
		return f;
	}

	/// <summary>
	/// First root of a scene: wakes first, when the scene's objects exist and hold their placeholders, and sets what
	/// the scene file itself holds beyond them. Its object stays inactive.
	/// </summary>
	class SceneFields : MonoBehaviour
	{
		void Awake()
		{
			gameObject.SetActive(false);
			GameObject[] roots = gameObject.scene.GetRootGameObjects();
			string scene = gameObject.scene.name;
			var screen = roots.Select(r => r.GetComponent<IUIScene>()).FirstOrDefault(c => c != null) as MonoBehaviour;
			if (screen != null) {
				// An out-game screen: its AddSceneTool, on the same object, names the scene and stages its entry and exit.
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
			}
			Action<GameObject[]> hold;
			if (Holds.TryGetValue(scene, out hold)) { hold(roots); }
		}
	}
}
