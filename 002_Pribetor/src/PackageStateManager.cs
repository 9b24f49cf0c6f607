/*
 * Keeps each package's progress in a dictionary loaded from a local save file: the highest
 * unlocked game level, whether the unlock effect has played, and the last selected level.
 * Initialize or Load must run before any other call, since every accessor goes through
 * GetPackageState, which reads the static stateData. A package with no entry gets a default state
 * on first access. UnLockLevel and DoneUnlockEffect save at once, writing the local file and then
 * the cloud copy. SetLastPlayGameLevel only changes memory and is persisted by the next Save.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>パッケージの状態を管理するマネージャ</summary>
public static class PackageStateManager
{
	[Serializable]
	public class StateData
	{
		/// <summary>
		/// Written with the data; this class does not read it back.
		/// </summary>
		public int version = 1;

		/// <summary>パッケージごとの状態</summary>
		[OptionalField]
		public IDictionary<int, PackageState> state = new Dictionary<int, PackageState>();
	}

	/// <summary>パッケージの状態を保持するデータ</summary>
	[Serializable]
	public class PackageState
	{
		/// <summary>
		/// A new state starts with EASY unlocked and selected and the effect marked done, so a
		/// fresh package plays no unlock effect.
		/// </summary>
		public PackageState()
		{
			UnLockGameLevel = PlayerData.eGameLevel.EASY;
			IsDoneUnlockEffect = true;
			SelectedGameLevel = PlayerData.eGameLevel.EASY;
		}

		public bool IsDoneUnlockEffect { get; private set; }

		public PlayerData.eGameLevel UnLockGameLevel { get; private set; }

		public PlayerData.eGameLevel SelectedGameLevel { get; private set; }

		/// <summary>
		/// Advances one step, from EASY to NORMAL to HARD to ENDLESS, and stays at ENDLESS. The
		/// effect flag is cleared on every call, even when the level is already ENDLESS.
		/// </summary>
		public void UnLockLevel()
		{
			switch (UnLockGameLevel)
			{
			case PlayerData.eGameLevel.EASY:
				UnLockGameLevel = PlayerData.eGameLevel.NORMAL;
				break;
			case PlayerData.eGameLevel.NORMAL:
				UnLockGameLevel = PlayerData.eGameLevel.HARD;
				break;
			case PlayerData.eGameLevel.HARD:
				UnLockGameLevel = PlayerData.eGameLevel.ENDLESS;
				break;
			case PlayerData.eGameLevel.ENDLESS:
				UnLockGameLevel = PlayerData.eGameLevel.ENDLESS;
				break;
			}

			IsDoneUnlockEffect = false;
		}

		public void DoneUnlockEffect()
		{
			IsDoneUnlockEffect = true;
		}

		public void SetLastPlayGameLevel(PlayerData.eGameLevel level)
		{
			SelectedGameLevel = level;
		}
	}

	/// <summary>データ本体</summary>
	private static StateData stateData;

	#region initialize

	/// <summary>初期化</summary>
	/// <returns>初期化完了したか</returns>
	public static bool Initialize()
	{
		Load();

		return true;
	}

	#endregion

	/// <summary>パッケージのレベルを解放する</summary>
	/// <param name="packageId">パッケージ番号</param>
	public static void UnLockLevel(int packageId)
	{
		GetPackageState(packageId).UnLockLevel();
		Save();
	}

	/// <summary>パッケージで解放されているレベルを取得する</summary>
	/// <param name="packageId">パッケージ番号</param>
	/// <returns>解放済みのGameLevel</returns>
	public static PlayerData.eGameLevel GetUnLockLevel(int packageId)
	{
		return GetPackageState(packageId).UnLockGameLevel;
	}

	/// <summary>解放演出を実行済みにする</summary>
	/// <param name="packageId">パッケージ番号</param>
	public static void DoneUnlockEffect(int packageId)
	{
		GetPackageState(packageId).DoneUnlockEffect();
		Save();
	}

	/// <summary>解放演出は実行済みか</summary>
	/// <param name="packageId">パッケージ番号</param>
	/// <returns>解放演出は実行済みか</returns>
	public static bool IsDoneUnlockEffect(int packageId)
	{
		return GetPackageState(packageId).IsDoneUnlockEffect;
	}

	/// <summary>最後にプレイしたケーム進行度を登録</summary>
	/// <param name="level">プレイした進行度</param>
	public static void SetLastPlayGameLevel(int packageId, PlayerData.eGameLevel level)
	{
		GetPackageState(packageId).SetLastPlayGameLevel(level);
	}

	/// <summary>最後にプレイしたケーム進行度を取得</summary>
	public static PlayerData.eGameLevel GetLastPlayGameLevel(int packageId)
	{
		return GetPackageState(packageId).SelectedGameLevel;
	}

	/// <summary>パッケージの状態データを取得</summary>
	private static PackageState GetPackageState(int packageId)
	{
		// The default entry is added in memory only and reaches disk with the next Save.
		if (!stateData.state.ContainsKey(packageId))
		{
			stateData.state.Add(packageId, new PackageState());
		}
		return stateData.state[packageId];
	}

	#region Data Initialize

	/// <summary>セーブデータを保存する</summary>
	/// <returns>保存ができたか、Trueで成功</returns>
	public static bool Save()
	{
		string cloudSaveData = null;

		// The cloud copy is updated only after the local file is written. cloudSaveData receives the
		// serialized text.
		if (FileSaver.Save(Global.packageStateDataPath, stateData, ref cloudSaveData))
		{
			Pribetor.CloudOnce.CloudVariables.PackageState = cloudSaveData;
			SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
			return true;
		}
		else
		{
			// When the local write fails, the cloud variable and cloud storage are left untouched.
			return false;
		}
	}

	/// <summary>データを読み込む</summary>
	public static void Load()
	{
		stateData = FileSaver.Load<StateData>(Global.packageStateDataPath);
		// A null load result gives a fresh empty state, which is not saved until a later change.
		if (stateData == null)
		{
			stateData = new StateData();
		}
	}

	#endregion
}
