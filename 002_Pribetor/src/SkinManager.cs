using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Static cache of the skin masters plus the per-skin unlock and viewed state. Every change to that
/// state saves locally and pushes the serialized data to CloudOnce.
/// </summary>
public class SkinManager
{
	[SerializeField]
	static SkinMaster skinMaster;
	[SerializeField]
	static SkinDetailMaster skinDetailMaster;
	static SKinState skinState;

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public static void Initialize()
	{
		// The load is guarded only on skinMaster, so both masters are loaded together once.
		if (skinMaster != null) { return; }
		skinMaster = AssetBundleResouces.GetSkinMaster();
		skinDetailMaster = AssetBundleResouces.GetSkinDetailMaster();
	}

	public static bool InitializeLoacalData()
	{
		LoadFile();
		return true;
	}

	/// <summary>
	/// Gets the skin by skin identifier.
	/// </summary>
	/// <returns>The skin.</returns>
	/// <param name="skinId">Skin identifier.</param>
	public static SkinMaster.Skin GetSkin(int skinId)
	{
		if (skinMaster == null) {
			Initialize();
		}
		// Returns null for an unknown id. Callers here dereference the result without checking.
		return skinMaster.SkinList.FirstOrDefault(s => s.Id == skinId);
	}

	/// <summary>
	/// Gets the skin detail.
	/// </summary>
	/// <returns>The skin detail.</returns>
	/// <param name="skinDetailId">Skin detail identifier.</param>
	public static SkinDetailMaster.SkinDetail GetSkinDetail(int skinDetailId)
	{
		if (skinDetailMaster == null) {
			Initialize();
		}
		// First throws when no detail has this id.
		return skinDetailMaster.SkinDetailList.First(s => s.SkinDetailId == skinDetailId);
	}

	/// <summary>
	/// Gets the skin detail by skin identifier.
	/// </summary>
	/// <returns>The skin detail by skin identifier.</returns>
	/// <param name="skinId">Skin identifier.</param>
	public static SkinDetailMaster.SkinDetail GetSkinDetailBySkinId(int skinId)
	{
		var skin = GetSkin(skinId);
		var skinDetailId = skin.GetSkinDetailId(GameInfomationManager.GameLevel);
		return GetSkinDetail(skinDetailId);
	}

	/// <summary>
	/// Gets the skin list.
	/// </summary>
	/// <returns>The skin list.</returns>
	public static List<SkinMaster.Skin> GetSkinList()
	{
		// Returns null before Initialize, unlike GetSkin, which loads on demand.
		if (skinMaster == null) {
			return null;
		}
		return skinMaster.SkinList;
	}

	/// <summary>
	/// Gets the skin count.
	/// </summary>
	/// <returns>The skin count.</returns>
	public static int GetSkinCount()
	{
		return skinMaster.SkinList.Count();
	}

	/// <summary>
	/// Sets the unlocked.
	/// </summary>
	/// <param name="skinId">Skin identifier.</param>
	public static void SetUnlocked(int skinId)
	{
		// The state is loaded on demand, and an entry is created for a skin seen for the first
		// time.
		if (skinState == null) {
			LoadFile();
		}
		if (!skinState.stateData.ContainsKey(skinId)) {
			skinState.stateData[skinId] = new SKinState.State();
		}

		skinState.stateData[skinId].isUnlocked = true;
		SaveFile();
	}

	/// <summary>
	/// Sets the confirmed.
	/// </summary>
	/// <param name="SkinId">SkinId.</param>
	public static void SetConfirmed(int skinId)
	{
		// Only skins that already have a state entry, for example from SetUnlocked, can be marked
		// viewed. Other ids are ignored without saving.
		if (!skinState.stateData.ContainsKey(skinId)) {
			// Warning: stateData don't exsit.
			return;
		}
		skinState.stateData[skinId].isConfirmed = true;
		SaveFile();
	}

	/// <summary>
	/// Saves the file.
	/// </summary>
	public static bool SaveFile()
	{
		string outData = null;
		// The cloud copy is updated only when the local save succeeds, using the serialized text
		// FileSaver returns.
		if (FileSaver.Save(Global.skinStatePath,skinState, ref outData)) {
			Pribetor.CloudOnce.CloudVariables.SkinState = outData;
			SingletonMonoBehaviour<AlletraCloud>.Instance.SaveToClousStorage();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Loads the file.
	/// </summary>
	public static void LoadFile()
	{
		// A missing or unreadable file yields empty state rather than null.
		skinState = FileSaver.Load<SKinState>(Global.skinStatePath);
		if (skinState == null) {
			skinState = new SKinState();
		}
	}

	/// <summary>
	/// Gets the unclock info by SkinI.
	/// </summary>
	/// <returns><c>true</c>, if unclock info was gotten, <c>false</c> otherwise.</returns>
	/// <param name="skinId">Skin identifier.</param>
	public static bool GetUnclockInfoBySkinId(int skinId)
	{
		var package = PackageManager.GetPackageBySkinId(skinId);
		// A purchased single package counts as unlocked even without a saved state entry.
		if (package.Type == PackageMaster.Package.eType.Single) {
			var purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Single);
			if (PurchaseManager.IsPaied(purchase.Id)) {
				return true;
			}
		}

		if (skinState == null) {
			LoadFile();
		}
		if (skinState.stateData.Count == 0) {
			return false;
		}
		// Unknown ids give false through FirstOrDefault.
		return skinState.stateData
			.Where(s => s.Key == skinId)
			.Select(s => s.Value.isUnlocked)
			.FirstOrDefault();
	}

	/// <summary>
	/// Gets the conform infomation by skin identifier.
	/// </summary>
	/// <returns><c>true</c>, if conform infomation by skin id was gotten, <c>false</c> otherwise.</returns>
	/// <param name="skinId">Skin identifier.</param>
	public static bool GetConformInfoBySkinId(int skinId)
	{
		// Unlike the unlock query, this does not load the file, so it reports false until the
		// state has been loaded.
		if (skinState == null) {
			return false;
		}
		return skinState.stateData
			.Where(s => s.Key == skinId)
			.Select(s => s.Value.isConfirmed)
			.FirstOrDefault();
	}

	/// <summary>
	/// Gets the unlock skin count.
	/// </summary>
	/// <returns>The unlock skin count.</returns>
	public static int GetUnlockSkinCount()
	{
		if (skinState == null) {
			return 0;
		}
		return skinState.stateData
			.Where( s => s.Value.isUnlocked).Count();
	}

	/// <summary>
	/// S kin state.
	/// </summary>
	[System.Serializable]
	public class SKinState
	{
		public int version;
		public Dictionary<int, State> stateData;

		public SKinState()
		{
			stateData = new Dictionary<int, State>();
		}

		/// <summary>
		/// State.
		/// </summary>
		[System.Serializable]
		public class State
		{
			public bool isUnlocked;
			public bool isConfirmed;
			public State()
			{
				isUnlocked = false;
				isConfirmed = false;
			}
		}
	}
}
