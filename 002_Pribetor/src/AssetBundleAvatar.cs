/*
 * Loads avatar prefabs and avatar sprites from the asset bundle of the package that owns each
 * avatar. Prefabs are cached in a static dictionary keyed by game avatar id, which every instance
 * shares. Sprites are cached through AtlasCache under the atlas name. Both paths open the bundle
 * synchronously and unload it with Unload(false), so the loaded assets stay in memory after the
 * bundle is released.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// AssetBundle 操作集
/// </summary>
public class AssetBundleAvatar
{
	readonly string iconPath = "Icon_Avatar_";

	// =============================================================================
	// アバター Prefab
	// =============================================================================

	static private Dictionary<int, GameObject> gameAvatarPrefabObjectDic = new Dictionary<int, GameObject>();// 外部からは直接テーブルにはアクセスさせない
	
	/// <summary>
	/// Loads the prefab once and serves it from the cache afterwards; a null result is cached as
	/// well, so later calls return null without opening the bundle again.
	/// </summary>
	public GameObject GetAvatarPrefab(int gameAvatarId)
	{
		if( gameAvatarPrefabObjectDic.ContainsKey(gameAvatarId) == false )
		{
			GameObject	avatarObject = LoadAvatarPrefab(gameAvatarId);

			gameAvatarPrefabObjectDic[gameAvatarId] = avatarObject;
		}

		return gameAvatarPrefabObjectDic[gameAvatarId];
	}

	/// <summary>
	/// Maps the game avatar id to an avatar id through GameAvatarMaster, then finds the package
	/// that holds that avatar and loads the prefab named in the master from that package's bundle.
	/// </summary>
	private GameObject LoadAvatarPrefab(int gameAvatarId)
	{
		GameAvatarMaster master = AssetBundleResouces.GetGameAvatarMaster();
		int	avatarId = master.GetGameAvatar(gameAvatarId).AvatarId;
		PackageMaster.Package package = PackageManager.GetPackageByAvatarId(avatarId);
		AssetBundle bundle = AssetBundle.LoadFromFile (Global.PackageAssetBundlePath (package.Id));
		if (bundle == null)
		{
			return null;
		}
		string assetName = master.GetGameAvatar(gameAvatarId).AvatarPrefab;
		GameObject gameAvatarPrefab = bundle.LoadAsset<GameObject>(assetName);
		bundle.Unload(false);
		bundle = null;
		return gameAvatarPrefab;
	}

	public enum eAtlasType
	{
		Icon, //アバター選択コースのアイコンUIに表示するアトラス
		SkillCutIn, //スキル発動カットインのアバター用アトラス
		Full, //アバターの立ち絵用アトラス
		Animation, //決定時のコースアバターの足踏みアニメーション用アトラス
	}

	/// <summary>
	/// The type sets the atlas name and the cache category. For Icon the atlas is iconPath plus the
	/// package name (package Foo gives Icon_Avatar_Foo). For the other types imageName is both the
	/// atlas and the sprite name. The sprite whose name equals imageName is returned, or null if
	/// there is none.
	/// </summary>
	public Sprite GetAvatarSprite (int avatarId,  string imageName,  eAtlasType type)
	{
		PackageMaster.Package p = PackageManager.GetPackageByAvatarId (avatarId);
		string atlasName = null;
		AtlasCache.eType aType = AtlasCache.eType.SetAvatar;
		switch (type) {
			case eAtlasType.Icon:
				atlasName = iconPath + p.PackageName;
				aType = AtlasCache.eType.SetAvatar;
				break;
			case eAtlasType.SkillCutIn:
				atlasName = imageName;
				aType = AtlasCache.eType.Game;
				break;
			case eAtlasType.Full:
				atlasName = imageName;
				aType = AtlasCache.eType.Welcome;
				break;
			case eAtlasType.Animation:
				atlasName = imageName;
				aType = AtlasCache.eType.Game;
				break;
		}
		if (atlasName == null) {
			return null;
		}

		//キャッシュにあればそれを利用
		if (AtlasCache.dictionary.ContainsKey(atlasName))
		{
			// On a cache hit no bundle is touched, and the sprite is matched by name inside the
			// cached atlas.
			return AtlasCache.dictionary[atlasName].FirstOrDefault(a=>a.name == imageName);
		}


		//なければファイルから読み取り
		AssetBundle bundle = AssetBundle.LoadFromFile (Global.PackageAssetBundlePath (p.Id));
		if (bundle == null) {
			bundle = null;
			return null;
		}
		// The whole atlas is cached, so the next request for any sprite in it is served from
		// AtlasCache.
		Sprite[] sprite = bundle.LoadAssetWithSubAssets<Sprite>(atlasName);
		bundle.Unload(false);
		bundle = null;

		AtlasCache.SetAtlasByAssetBundle(atlasName, sprite, aType);
		return sprite.FirstOrDefault(a=>a.name == imageName);
	}
}
