/*
 * Keeps the skin prefabs loaded from the current package and builds sprite lookups for result
 * skins and jackets. Prefabs are stored in a static dictionary by skin id, and DestroyPackage
 * empties it before a new package loads. Sprites are served from AtlasCache first. Jackets come
 * from the preloaded package resources, and result skins come from the package bundle.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AssetBundleSkin
{
	/// <summary>
	/// スキンID, プレハブゲームオブジェクト
	/// </summary>
	private static Dictionary<int, GameObject> skinPrefabObjectDic = new Dictionary<int, GameObject>();

	/// <summary>
	/// 引数のIDに紐付くSkinGameObject情報を返します
	/// </summary>
	/// <param name="skinId"></param>
	/// <returns></returns>
	public GameObject GetSkinPrefab(int skinId)
	{
		// Throws KeyNotFoundException for a skin id that has not been loaded since the last
		// DestroyPackage.
		return skinPrefabObjectDic[skinId];
	}

	/// <summary>
	/// スキンプレハブセッター
	/// </summary>
	/// <param name="skinId"></param>
	/// <returns></returns>
	public void SetSkinPrefab(int skinId, GameObject prefab)
	{
		skinPrefabObjectDic[skinId] = prefab;
	}

	/// <summary>
	/// 現在取得してるスキンのすべてを削除
	/// </summary>
	public void DestroyPackage()
	{
		// Iterates over a copy of the keys because writing through the indexer while enumerating
		// the dictionary's own Keys would invalidate the enumerator.
		foreach(int skinId in new List<int>(skinPrefabObjectDic.Keys))
		{
			skinPrefabObjectDic[skinId] = null;
		}
		skinPrefabObjectDic.Clear();
	}

	/// <summary>
	/// 発行アトラス種別
	/// </summary>
	public enum eAtlasType
	{
		Jacket,
		ResultSkin,
	}

	/// <summary>
	/// スプライト取得
	/// </summary>
	/// <param name="skinId"></param>
	/// <param name="imageName"></param>
	/// <param name="type"></param>
	/// <returns></returns>
	public Sprite GetSprite(int skinId, string imageName, eAtlasType type)
	{
		// Atlas names come from the package name; for a package named Foo, ResultSkin gives
		// "Resultskin_Foo" cached as Result, and Jacket gives "Jacket_Foo" cached as SingleSkin.
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		string atlasName = null;
		AtlasCache.eType cacheType = AtlasCache.eType.SingleSkin;
		switch (type)
		{
			case eAtlasType.ResultSkin:
				atlasName = string.Format("Resultskin_{0}", package.PackageName);
				cacheType = AtlasCache.eType.Result;
				break;
			case eAtlasType.Jacket:
				atlasName = string.Format("Jacket_{0}", package.PackageName);
				cacheType = AtlasCache.eType.SingleSkin;
				break;
		}
		if (AtlasCache.dictionary.ContainsKey(atlasName))
		{
			return AtlasCache.dictionary[atlasName].FirstOrDefault(a => a.name == imageName);
		}

		Sprite[] sprites;
		if(type == eAtlasType.Jacket)
		{
			//ジャケットの場合はプリロードのものを利用する
			sprites = AssetBundlePackageResouces.GetPreLoadResources(package.Id).JacketImage;
		}
		else
		{
			AssetBundle bundle = AssetBundle.LoadFromFile(Global.PackageAssetBundlePath(package.Id));
			if(bundle == null)
			{
				bundle = null;
				return null;
			}

			sprites = bundle.LoadAssetWithSubAssets<Sprite>(atlasName);
			bundle.Unload(false);
			bundle = null;
		}

		AtlasCache.SetAtlasByAssetBundle(atlasName, sprites, cacheType);
		return sprites.FirstOrDefault(a => a.name == imageName);
	}
}
