// Stand-in for the CloudOnce cloud-save library and the platform's sign-in service behind it (none on this machine):
// sign-in succeeds when asked, the cloud store is a file in the data folder, unlocks and scores are kept, overlays
// show nothing.
using System;
using System.Collections.Generic;
using System.IO;
using Pribetor.CloudOnce.Internal;
using UnityEngine;

namespace Pribetor.CloudOnce
{
	public static class Cloud
	{
		static bool cloudSaveEnabled;

		public static event Action OnInitializeComplete;
		public static event Action<bool> OnSignedInChanged;
		public static event Action<bool> OnCloudLoadComplete;
		public static event Action<bool> OnCloudSaveComplete;

		public static bool IsSignedIn { get; private set; }

		public static void Initialize(bool cloudSaveEnabled, bool autoSignIn, bool autoCloudLoad)
		{
			Cloud.cloudSaveEnabled = cloudSaveEnabled;
			// The platform answers on a later frame, as the real service does.
			StandIn.NextFrame(() => {
				if (autoSignIn) { SignIn(autoCloudLoad, null); }
				if (OnInitializeComplete != null) { OnInitializeComplete(); }
			});
		}

		public static void SignIn(bool autoCloudLoad, Action<bool> callback)
		{
			IsSignedIn = true;
			if (OnSignedInChanged != null) { OnSignedInChanged(true); }
			if (callback != null) { callback(true); }
		}

		public static void SignOut()
		{
			IsSignedIn = false;
			if (OnSignedInChanged != null) { OnSignedInChanged(false); }
		}

		/// <summary>A platform request succeeds only while signed in.</summary>
		static CloudRequestResult<bool> SignedInResult()
		{
			return new CloudRequestResult<bool>(IsSignedIn, IsSignedIn ? null : "Not signed in.");
		}

		public static class Storage
		{
			/// <summary>The cloud store: the file the platform keeps the saved values in.</summary>
			public static string CloudFilePath { get { return Path.Combine(Application.persistentDataPath, "CloudStore", "CloudSave.json"); } }

			public static void Save()
			{
				bool ok = cloudSaveEnabled && IsSignedIn;
				if (ok) { DataManager.SaveTo(CloudFilePath); }
				if (OnCloudSaveComplete != null) { OnCloudSaveComplete(ok); }
			}

			public static void Load()
			{
				bool ok = cloudSaveEnabled && IsSignedIn;
				if (ok && File.Exists(CloudFilePath)) { DataManager.LoadFrom(CloudFilePath); }
				if (OnCloudLoadComplete != null) { OnCloudLoadComplete(ok); }
			}
		}

		public static class Achievements
		{
			static readonly List<string> unlocked = new List<string>();

			/// <summary>The ids unlocked on the platform, in order.</summary>
			public static IReadOnlyList<string> Unlocked { get { return unlocked; } }

			public static void UnlockAchievement(string id, Action<CloudRequestResult<bool>> onComplete)
			{
				if (IsSignedIn && !unlocked.Contains(id)) { unlocked.Add(id); }
				if (onComplete != null) { onComplete(SignedInResult()); }
			}

			public static void ShowOverlay()
			{
			}
		}

		public static class Leaderboards
		{
			static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

			/// <summary>The best score submitted to each leaderboard id.</summary>
			public static IReadOnlyDictionary<string, long> Scores { get { return scores; } }

			public static void SubmitScore(string id, long score, Action<CloudRequestResult<bool>> onComplete)
			{
				long best;
				if (IsSignedIn && (!scores.TryGetValue(id, out best) || score > best)) { scores[id] = score; }
				if (onComplete != null) { onComplete(SignedInResult()); }
			}

			public static void ShowOverlay(string id)
			{
			}
		}
	}
}
