using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Pribetor.Tests
{
	/// <summary>Launches the game as the host does: the host's scene table, the content server's stand-in, the splash scene.</summary>
	static class GameBoot
	{
		/// <summary>A new launch of the app (from an empty data folder when fresh), stepped until the title shows tap-to-start.</summary>
		internal static void ToTitle(bool online = true, bool fresh = false)
		{
			Launch(online, fresh);
			Assert.True(StandIn.StepUntil(() => GlobalInitializer.IsInited && TapToStartShown(), 5000), "tap-to-start not shown");
		}

		/// <summary>
		/// A new player's first game, from a first start: the title's tap starts the tutorial game (easy album of package 1,
		/// avatar Alpha); once the in-game tutorial is passed over and its screen tapped, the game runs. The seed is the
		/// engine's for the draws from the tap on (the blocks).
		/// </summary>
		internal static void FirstGame(int seed = 0)
		{
			ToTitle(fresh: true);
			StandIn.Exceptions.Clear();
			UnityEngine.Random.InitState(seed);
			Tap(UnityEngine.Object.FindObjectOfType<UITitleScene>(), "OnTouch");
			Assert.True(StandIn.StepUntil(() => UnityEngine.Object.FindObjectOfType<TutorialPopup>() != null, 300), "no in-game tutorial");
			UnityEngine.Object.FindObjectOfType<TutorialPopup>().OnSkinpButton();
			UnityEngine.Object.FindObjectOfType<TouchAction>().OnTouch();
			Assert.True(GameStateManager.IsInGame());
		}

		/// <summary>A new launch of the app, loading SplashScene or the developer screen's scene of the table, as the host does.</summary>
		internal static void Launch(bool online = true, bool fresh = false, string scene = "SplashScene")
		{
			StandIn.DestroyAll();
			if (fresh) {
				PlayerPrefs.DeleteAll();
				foreach (string dir in new[] { Application.persistentDataPath, Application.temporaryCachePath }) { Directory.Delete(dir, true); }
			}
			// A new launch is a new process. Only that starts these statics afresh: GlobalInitializer's flags and steps (kept
			// across ReStart), the masters AssetBundleResouces loads once a process, the master and preloads held from them, the
			// store PurchaseManager initialized (which answers the manager of that launch), the version file's values, and the
			// back key's handler.
			NewProcess(typeof(GlobalInitializer), typeof(AssetBundleResouces), typeof(PackageManager), typeof(PurchaseManager), typeof(AndroidBackButton));
			// So does the game being played, whose package home's first page shows.
			typeof(GameInfomationManager).GetField("oneGameScore", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new OneGameScore());
			typeof(DownloadAndInitializeStatus).GetField("message", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
			((IDictionary)typeof(AssetBundlePackageResouces).GetField("preLoadResources", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
			Servers.Map();
			StandIn.Reachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			SceneTable.Register();
			SceneManager.LoadScene(scene);
		}

		/// <summary>Starts the private statics of these classes afresh, as a new process does.</summary>
		internal static void NewProcess(params Type[] types)
		{
			foreach (Type t in types) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => !f.IsInitOnly)) { f.SetValue(null, null); }
			}
		}

		internal static bool TapToStartShown()
		{
			UITitleScene title = UnityEngine.Object.FindObjectOfType<UITitleScene>();
			return title != null && Get<GameObject>(title, "tapStartObj").activeSelf;
		}

		/// <summary>A tap on the handler as the host gives it, through its button where one calls it; taken.</summary>
		internal static void Tap(Component c, string handler)
		{
			string refused = Taps.Tap(c, handler);
			Assert.True(refused == null, handler + ": " + refused);
		}

		/// <summary>A serialized or private field, as the scene file or the class holds it.</summary>
		internal static T Get<T>(object target, string field) { return (T)Field(target.GetType(), field).GetValue(target); }
		internal static void Set(object target, string field, object value) { Field(target.GetType(), field).SetValue(target, value); }

		static FieldInfo Field(Type type, string name)
		{
			for (; type != null; type = type.BaseType) {
				FieldInfo f = type.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
				if (f != null) { return f; }
			}
			throw new MissingFieldException(name);
		}
	}
}
