/*
 * Loads a game package's asset bundle in coroutines and keeps what it yields where the rest of the
 * game can reach it. Skin prefabs go into the shared Skin store, and sprite atlases go into
 * AtlasCache under the Game type. The effect prefabs are kept as instance properties. Each load
 * first clears the previous package through DestroyPackageResource. Then it loads the effect
 * prefabs, then the skin assets, and last it unloads the bundle with Unload(false), so the objects
 * taken from it stay usable. A separate static path loads every region package's preload bundle at
 * once and keeps background, cover, logo and jacket images per package id.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class AssetBundlePackageResouces : SingletonMonoBehaviour<AssetBundlePackageResouces>
{
	/// <summary>
	/// スキン情報
	/// </summary>
	private static AssetBundleSkin skin = new AssetBundleSkin();
	/// <summary>
	/// Static and shared by every caller; the load coroutines fill it and DestroyPackageResource
	/// empties it.
	/// </summary>
	public static AssetBundleSkin Skin { get { return skin; } }

	/// <summary>
	/// アバター情報
	/// </summary>
	private static AssetBundleAvatar avatar = new AssetBundleAvatar();
	public static AssetBundleAvatar Avatar { get { return avatar; } }

	/// <summary>
	/// ゲームクリアエフェクト
	/// </summary>
	public GameObject GameClear { get; private set; }

	/// <summary>
	/// ゲームオーバーエフェクト
	/// </summary>
	public GameObject GameOver { get; private set; }

	/// <summary>
	/// ボーナスエフェクト
	/// </summary>
	public GameObject BonusEffect { get; private set; }

	/// <summary>
	/// スーパーボーナスエフェクト
	/// </summary>
	public GameObject SuperBonusEffect { get; private set; }

	/// <summary>
	/// ウルトラボーナスエフェクト
	/// </summary>
	public GameObject UltraBonusEffect { get; private set; }

	/// <summary>
	/// オールクリアボーナスエフェクト
	/// </summary>
	public GameObject AllClearBonusEffect { get; private set; }

	/// <summary>
	/// ワンカラーボーナスエフェクト
	/// </summary>
	public GameObject OnlyColorBonusEffect { get; private set; }

	/// <summary>
	/// コンボエフェクト
	/// </summary>
	public GameObject ComboEffect { get; private set; }

	/// <summary>
	/// トリプルコンボエフェクト
	/// </summary>
	public GameObject TripleComboEffect { get; private set; }

	/// <summary>
	/// クアドラプルコンボエフェクト
	/// </summary>
	public GameObject QuadrupleComboEffect { get; private set; }

	/// <summary>
	/// 画面切り替え用エフェクト
	/// </summary>
	public GameObject TransitionEffect { get; private set; }

	/// <summary>
	/// 引数のパッケージがアセットバンドルかどうかを返します
	/// </summary>
	/// <param name="packageId"></param>
	/// <returns></returns>
	public bool IsPackageAssetBundle(int packageId)
	{
		// Only checks that the bundle file exists on disk; it does not check that the file can be
		// loaded.
		return File.Exists(Global.PackageAssetBundlePath(packageId));
	}

	/// <summary>
	/// パッケージ読み込み
	/// </summary>
	/// <param name="packageId"></param>
	/// <returns></returns>
	public IEnumerator IEInstantiatePackageASync(int packageId, PlayerData.eGameLevel level)
	{
		// Clears the skin prefabs and the transition effect before loading, so skins from an
		// earlier package cannot mix with the new ones.
		DestroyPackageResource();
		Debug.Log("Deleted");
		yield return null;

		Debug.Log("読み込み");
		AssetBundleCreateRequest bundleLoadRequest = AssetBundle.LoadFromFileAsync(Global.PackageAssetBundlePath(packageId));
		yield return bundleLoadRequest;
		Debug.Log("シンク");
		AssetBundle packageAssetBundle = bundleLoadRequest.assetBundle;
		Debug.Log("終わり");

		// If the bundle cannot be loaded, the coroutine ends without changing the effect
		// properties or the skin store.
		if(packageAssetBundle == null)
		{
			yield break;
		}

		// Effects are loaded and awaited before any skin, so they are set by the time the skin
		// loop starts.
		yield return StartCoroutine(IELoadEffectPrefab(packageAssetBundle));

		PackageMaster.Package package = PackageManager.GetPackage(packageId);
		List<int> skinList = null;
		switch (level)
		{
			case PlayerData.eGameLevel.EASY:
				skinList = package.EasySkinIdList;
				break;
			case PlayerData.eGameLevel.NORMAL:
				skinList = package.NormalSkinIdList;
				break;
			case PlayerData.eGameLevel.HARD:
				skinList = package.HardSkinIdList;
				break;
			// ENDLESS shares the HARD skin list, so both levels load the same skins.
			case PlayerData.eGameLevel.ENDLESS:
				skinList = package.HardSkinIdList;
				break;
		}
		Debug.Log("IDList");

		foreach(int skinId in skinList)
		{
			SkinMaster.Skin skin = SkinManager.GetSkin(skinId);
			Debug.Log(skin.SkinName);
			// The prefab asset name is the skin's prefab name with ".prefab" added; for example
			// "Foo" is looked up as "Foo.prefab".
			string prefabName = skin.SkinPrefab + ".prefab";

			AssetBundleRequest reqPrefab = packageAssetBundle.LoadAssetAsync<GameObject>(prefabName);
			yield return reqPrefab;
			GameObject prefab = reqPrefab.asset as GameObject;

			// If the bundle has no such prefab, the `as` cast stores null for this skin id rather
			// than leaving the id out.
			Skin.SetSkinPrefab(skinId, prefab);

			AssetBundleRequest reqSprite = packageAssetBundle.LoadAssetWithSubAssetsAsync<Sprite>(skin.AtlasName);
			yield return reqSprite;

			// The atlas main asset, if it is a Sprite, comes first, followed by every sub-asset
			// cast to Sprite; a sub-asset that is not a Sprite is added as a null entry.
			List<Sprite> sprites = new List<Sprite>();
			var asset = reqSprite.asset as Sprite;
			if(asset != null)
			{
				sprites.Add(asset);
			}
			var subAsset = reqSprite.allAssets;
			if(subAsset != null)
			{
				sprites.AddRange(subAsset.Select(c => c as Sprite));
			}

			// If this atlas name is already cached, AtlasCache ignores the call and keeps the
			// sprites it already has.
			AtlasCache.SetAtlasByAssetBundle(skin.AtlasName, sprites.ToArray(), AtlasCache.eType.Game);
			yield return null;
		}

		// Unload(false) frees the bundle but leaves the prefabs and sprites already loaded from it
		// alive for the skin store and AtlasCache.
		packageAssetBundle.Unload(false);
	}

	/// <summary>
	/// Loads one skin and its package's effects. The package is found from the skin id, so the
	/// caller does not pass a package id or a game level.
	/// </summary>
	public IEnumerator IEInstantiatePackageASync(int skinId)
	{
		DestroyPackageResource();
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		if(package == null)
		{
			yield break;
		}

		SkinMaster.Skin skin = SkinManager.GetSkin(skinId);
		string prefabName = skin.SkinPrefab + ".prefab";
		List<Sprite> sprites = new List<Sprite>();

		yield return null;

		AssetBundleCreateRequest assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(Global.PackageAssetBundlePath(package.Id));
		yield return assetBundleCreateRequest;
		// As in the package overload, a missing or unreadable bundle ends the coroutine quietly.
		AssetBundle packageAssetBundle = assetBundleCreateRequest.assetBundle;
		if(packageAssetBundle == null)
		{
			yield break;
		}

		yield return StartCoroutine(IELoadEffectPrefab(packageAssetBundle));

		AssetBundleRequest reqPrefab = packageAssetBundle.LoadAssetAsync<GameObject>(prefabName);
		yield return reqPrefab;
		GameObject prefab = reqPrefab.asset as GameObject;

		Skin.SetSkinPrefab(skinId, prefab);

		AssetBundleRequest reqSprite = packageAssetBundle.LoadAssetWithSubAssetsAsync<Sprite>(skin.AtlasName);
		yield return reqSprite;
		var asset = reqSprite.asset as Sprite;
		if(asset != null)
		{
			sprites.Add(asset);
		}
		var subAsset = reqSprite.allAssets;
		if (subAsset != null)
		{
			sprites.AddRange(subAsset.Select(c => c as Sprite));
		}

		packageAssetBundle.Unload(false);

		AtlasCache.SetAtlasByAssetBundle(skin.AtlasName, sprites.ToArray(), AtlasCache.eType.Game);	
	}

	/// <summary>
	/// エフェクトプレハブ読み込み
	/// </summary>
	/// <param name="packageAssetBundle"></param>
	/// <returns></returns>
	IEnumerator IELoadEffectPrefab(AssetBundle packageAssetBundle)
	{
		// The game clear prefab is chosen from GameInfomationManager.GameLevel and not from any
		// level argument of the caller.
		string gameClearPrefabName = CreateGameClearPrefabName(GameInfomationManager.GameLevel);
		AssetBundleRequest req = packageAssetBundle.LoadAssetAsync<GameObject>(gameClearPrefabName);
		yield return req;
		// Each effect is loaded in turn and awaited; a missing asset leaves its property null.
		this.GameClear = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("GameOver.prefab");
		yield return req;
		GameOver = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("Bonus.prefab");
		yield return req;
		BonusEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("SuperBonus.prefab");
		yield return req;
		SuperBonusEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("UltraBonus.prefab");
		yield return req;
		UltraBonusEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("AllClearBonus.prefab");
		yield return req;
		AllClearBonusEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("OnlyColorBonus.prefab");
		yield return req;
		OnlyColorBonusEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("Combo.prefab");
		yield return req;
		ComboEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("TripleCombo.prefab");
		yield return req;
		TripleComboEffect = req.asset as GameObject;

		req = packageAssetBundle.LoadAssetAsync<GameObject>("QuadrupleCombo.prefab");
		yield return req;
		QuadrupleComboEffect = req.asset as GameObject;

		// This asset is requested by the exact name "Skin_Transition", with no ".prefab" added.
		req = packageAssetBundle.LoadAssetAsync<GameObject>("Skin_Transition");
		yield return req;
		TransitionEffect = req.asset as GameObject;
	}

	/// <summary>
	/// Maps a level to its clear prefab name, for example HARD gives "GameClear_Hard.prefab". Any
	/// level other than EASY, NORMAL or HARD, ENDLESS included, falls back to
	/// "GameClear_Easy.prefab".
	/// </summary>
	private string CreateGameClearPrefabName(PlayerData.eGameLevel level)
	{
		var type = string.Empty;

		switch (level) {
		case PlayerData.eGameLevel.EASY:
			type = "Easy";
			break;
		case PlayerData.eGameLevel.NORMAL:
			type = "Normal";
			break;
		case PlayerData.eGameLevel.HARD:
			type = "Hard";
			break;
		default:
			type = "Easy";
			break;
		}
		return string.Format ("GameClear_{0}.prefab", type);
	}

	/// <summary>
	/// プリロードリソース
	/// </summary>
	private static Dictionary<int, PreLoadResource> preLoadResources = new Dictionary<int, PreLoadResource>();

	/// <summary>
	/// プリロードリソース読み込み
	/// </summary>
	public static bool InstantiatePreLoadPackage()
	{
		// Loads synchronously and returns false only when the region package list is null. Because
		// Dictionary.Add throws on a repeated key, a second call throws at the first package id
		// already stored.
		IEnumerable<PackageMaster.Package> packageList = PackageManager.GetRegionPackageList();
		if(packageList == null)
		{
			return false;
		}

		foreach(PackageMaster.Package package in packageList)
		{
			AssetBundle preLoadAssetBundle = AssetBundle.LoadFromFile(Global.PackagePreLoadAssetBundlePath(package.Id));
			GameObject backGround = preLoadAssetBundle.LoadAsset<GameObject>("BackGround");
			Sprite coverImage = preLoadAssetBundle.LoadAsset<Sprite>("CoverImage");
			Sprite logoImage = preLoadAssetBundle.LoadAsset<Sprite>("LogoImage");
			// The jacket atlas is named after the package, for example "Jacket_Foo" for a package
			// named Foo; AssetBundleSkin.GetSprite reads these sprites for jackets.
			Sprite[] jacketImage = preLoadAssetBundle.LoadAssetWithSubAssets<Sprite>("Jacket_" + package.PackageName);
			preLoadResources.Add(package.Id, new PreLoadResource(backGround, coverImage, logoImage, jacketImage));
			preLoadAssetBundle.Unload(false);
		}

		return true;
	}

	/// <summary>
	/// プリロードされているリソース取得
	/// </summary>
	/// <param name="packageId"></param>
	/// <returns></returns>
	public static PreLoadResource GetPreLoadResources(int packageId)
	{
		// Throws KeyNotFoundException for a package that InstantiatePreLoadPackage did not store.
		return preLoadResources[packageId];
	}

	/// <summary>
	/// プリロードリソース格納クラス
	/// </summary>
	public class PreLoadResource
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PreLoadResource(GameObject backGround, Sprite coverImage, Sprite logoImage, Sprite[] jacketImage)
		{
			BackGround = backGround;
			CoverImage = coverImage;
			LogoImage = logoImage;
			JacketImage = jacketImage;
		}

		/// <summary>
		/// 背景
		/// </summary>
		public GameObject BackGround { get; private set; }

		/// <summary>
		/// カバー
		/// </summary>
		public Sprite CoverImage { get; private set; }

		/// <summary>
		/// ロゴ
		/// </summary>
		public Sprite LogoImage { get; private set; }

		/// <summary>
		/// ジャケット
		/// </summary>
		public Sprite[] JacketImage { get; private set; }
	}

	/// <summary>
	/// 画像取得
	/// </summary>
	public static Sprite GetSprite(int packageId, string imageName)
	{
		// Gets a sprite from the package's in-game atlas, named "<PackageName>_InGame". The atlas
		// is read from AtlasCache when it is there; otherwise the package bundle is loaded
		// synchronously, the atlas is cached under the Game type, and the bundle is unloaded. It
		// returns null when no sprite has that name.
		PackageMaster.Package package = PackageManager.GetPackage(packageId);
		string atlasName = package.PackageName + "_InGame";
		AtlasCache.eType type = AtlasCache.eType.Game;

		if (AtlasCache.dictionary.ContainsKey(atlasName))
		{
			return AtlasCache.dictionary[atlasName].FirstOrDefault(a => a.name == imageName);
		}

		AssetBundle inGameAssetBundle = AssetBundle.LoadFromFile(Global.PackageAssetBundlePath(package.Id));
		if (inGameAssetBundle == null)
		{
			inGameAssetBundle = null;
			return null;
		}

		Sprite[] sprites = inGameAssetBundle.LoadAssetWithSubAssets<Sprite>(atlasName);
		inGameAssetBundle.Unload(false);
		inGameAssetBundle = null;

		AtlasCache.SetAtlasByAssetBundle(atlasName, sprites, type);
		return sprites.FirstOrDefault(a => a.name == imageName);
	}

	/// <summary>
	/// パッケージ内のリソースをすべて削除
	/// </summary>
	private static void DestroyPackageResource()
	{
		Skin.DestroyPackage();
		SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.TransitionEffect = null;
	}
}
