using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Pribetor.Tests
{
	/// <summary>
	/// The game's scenes as the program holds them: "PlayOut", the out-game scene that stays loaded under the game (its
	/// singletons), and "PlayGame", the game scene, loaded on top of it once package 1 is loaded, as GameStarter does
	/// (not named "Game", so the host's scene table stays as registered); the shipped masters and package bundle
	/// installed and read as GlobalInitializer does; the block and skill button prefabs, and package 1's skin,
	/// transition, bonus and game avatar prefabs with the animators their users need.
	/// </summary>
	static class GameSceneBuilder
	{
		static GameObject skillButton;

		internal static GameManager Start(int seed = 0)
		{
			StandIn.DestroyAll();
			StandIn.Exceptions.Clear();
			BlockPool.ResetBlockPool();
			((IDictionary)typeof(AssetBundleAvatar).GetField("gameAvatarPrefabObjectDic", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			string cdn = Path.Combine(GameBoot.Repo, "stubs", "cdn", "AB", "1", "Android");
			Directory.CreateDirectory(Global.PackageDirPath);
			File.Copy(Path.Combine(cdn, "master_intl.lab"), Global.MasterAssetBundlePath, true);
			File.Copy(Path.Combine(cdn, "package001.lab"), Global.PackageAssetBundlePath(1), true);
			SoundFolder();
			foreach (string f in new[] { Global.playerDataPath, Global.userSettingsPath, Global.statisticsDataPath, Global.GameLogPath, Global.GameResumePath }) { File.Delete(f); }

			StandIn.RegisterScene("PlayOut", new[] { typeof(PlaySoundManager), typeof(AssetBundlePackageResouces), typeof(AlletraCloud) });
			StandIn.RegisterScene("PlayGame", new[] {
				typeof(SceneFields), typeof(GameStateManager), typeof(GameSkinManager), typeof(OneGameInfo), typeof(UiManager), typeof(Timer),
				typeof(StateEffectManager), typeof(EffectManager), typeof(SkillStarter), typeof(Grid), typeof(PlayerBlock), typeof(PauseButton), typeof(GameManager),
			});
			SceneManager.LoadScene("PlayOut");
			StandIn.Step();
			StandIn.RegisterPrefab("Game/Prefabs/Block/Blocks", typeof(Image), typeof(Block));
			skillButton = StandIn.RegisterPrefab("SkillButton", typeof(Button), typeof(SkillButton));
			foreach (string name in new[] { "Skin01", "Skin02", "Skin_Transition", "AllClearBonus", "OnlyColorBonus" }) {
				StandIn.RegisterPrefab(name, typeof(Animator)).GetComponent<Animator>().runtimeAnimatorController
					= new RuntimeAnimatorController { animationClips = new[] { new AnimationClip { name = "Block0" } } };
			}
			foreach (string name in new[] { "GameAvatar_Alpha_1", "GameAvatar_Alpha_2", "GameAvatar_Beta_1", "GameAvatar_Beta_2" }) {
				StandIn.RegisterPrefab(name, typeof(AvatarAnimator));
			}

			LocalizeManager.Initialize();
			PlayerData.Initialize();
			UserSettings.Initialize();
			AssetBundleResouces.InitMasterAssets();
			PackageManager.InitializeAssetBundle();
			SkillManager.Initialize();
			SoundManager.Initialize();
			AvatarManager.Initialize();
			AchievementManager.InitializeAssetBundle();
			AchievementManager.InitializeLocalData();
			GameInfomationManager.Intialize();
			PlayerData.ChangeTutorialInGamePopup(true);
			AvatarManager.RegistDefaultAvatart(1);

			GameInfomationManager.PackageId = 1;
			GameInfomationManager.GameMode = PlayerData.eGameMode.ALBUM;
			GameInfomationManager.GameLevel = PlayerData.eGameLevel.EASY;
			var package = AssetBundlePackageResouces.Instance;
			bool loaded = false;
			package.StartCoroutine(Then(package.IEInstantiatePackageASync(1, PlayerData.eGameLevel.EASY), () => loaded = true));
			StandIn.StepUntil(() => loaded, 100);
			UnityEngine.Random.InitState(seed);
			return LoadGame();
		}

		/// <summary>The sound folder as the start-up leaves it: an ACF for the sound layer to find.</summary>
		internal static void SoundFolder()
		{
			Directory.CreateDirectory(Global.soundBaseDir);
			File.WriteAllText(Path.Combine(Global.soundBaseDir, "X.acf"), "");
		}

		/// <summary>(Re)loads the game scene on top of the out-game one.</summary>
		internal static GameManager LoadGame()
		{
			if (SceneManager.GetSceneByName("PlayGame").isLoaded) {
				// As GameManager leaves the game scene.
				PlaySoundManager.StopBgm();
				PlaySoundManager.ResetEvent();
				BlockPool.ResetBlockPool();
				SceneManager.UnloadScene("PlayGame");
			}
			SceneManager.LoadScene("PlayGame", LoadSceneMode.Additive);
			StandIn.Step();
			return GameManager.Instance;
		}

		/// <summary>Loads a scene of these root components on top of the others.</summary>
		internal static void Load(string scene, params Type[] roots)
		{
			StandIn.RegisterScene(scene, new[] { typeof(SceneFields) }.Concat(roots).ToArray());
			SceneManager.LoadScene(scene, LoadSceneMode.Additive);
			StandIn.Step();
		}

		static IEnumerator Then(IEnumerator routine, Action done)
		{
			yield return routine;
			done();
		}

		/// <summary>
		/// First root of a scene: wakes first, when the scene's objects exist with their placeholders, and sets what the
		/// scene itself holds: each UI part its own object and the fixed arrays of parts filled; in the game scene the
		/// canvas and size of the field, the pause button's name, the effect presets and the skill button slots.
		/// </summary>
		class SceneFields : MonoBehaviour
		{
			void Awake()
			{
				foreach (MonoBehaviour c in FindObjectsOfType<MonoBehaviour>().Where(c => c.gameObject.scene == gameObject.scene)) {
					for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
							if (f.GetValue(c) is Graphic || f.GetValue(c) is Selectable) { f.SetValue(c, Part(c, f.Name, f.FieldType)); }
							if (f.GetValue(c) is Component[] parts) {
								for (int i = 0; i < parts.Length; i++) { parts[i] = parts[i] ?? Part(c, f.Name + i, parts.GetType().GetElementType()); }
							}
						}
					}
				}
				if (FindObjectOfType<Grid>() == null) { return; }
				FindObjectOfType<Grid>().transform.SetParent(new GameObject("Canvas", typeof(Canvas)).transform);
				((RectTransform)FindObjectOfType<Grid>().transform).sizeDelta = new Vector2(600, 700);
				FindObjectOfType<PauseButton>().name = "Pause";
				var effects = ScriptableObject.CreateInstance<EffectSet>();
				effects.presets = Enumerable.Range(0, 9).Select(i => new EffectData { effectId = i, prefab = new GameObject("Effect" + i, typeof(Image), typeof(Animator), typeof(ParticleSystem)) }).ToArray();
				effects.OnEnable();
				GameBoot.Set(FindObjectOfType<EffectManager>(), "effect", effects);
				GameBoot.Set(FindObjectOfType<SkillButtonGroup>(), "gridGameObject", new List<GameObject> { new GameObject("Slot1"), new GameObject("Slot2") });
				GameBoot.Set(FindObjectOfType<SkillButtonGroup>(), "skillButtonPrefab", skillButton);
			}

			static Component Part(Component owner, string name, Type type)
			{
				var part = new GameObject(name, type);
				part.transform.SetParent(owner.transform);
				return part.GetComponent(type);
			}
		}
	}
}
