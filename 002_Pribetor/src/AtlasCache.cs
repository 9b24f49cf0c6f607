/*
 * Caches sprite arrays by atlas name and records which screen type each atlas belongs to, so that
 * atlases can be released in groups. Atlases enter the cache either lazily from Resources through
 * GetAtlas and GetAtlasSprite, or from asset bundles through SetAtlasByAssetBundle. Both paths add
 * the name to the list for its eType in sceneDictionary. The delete methods remove entries from
 * dictionary only; the name lists in sceneDictionary keep their entries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AtlasCache
{
	/// <summary>
	/// アトラス使い回し回避用DICTIONARY
	/// </summary>
	public static Dictionary<string, Sprite[]> dictionary = new Dictionary<string, Sprite[]>();

	public enum eType
	{
		Common,
		Title,
		Welcome,
		Home,
		SetAvatar,
		SingleSkin,
		SelectedMode,
		Game,
		Result,
		Reward,
		HowToPlay,
		Help,
		Achievement
	}
	/// <summary>
	/// シーンごとのsprite情報DICTIONARY
	/// </summary>
	public static Dictionary<eType, List<string>> sceneDictionary = new Dictionary<eType, List<string>>();

	/// <summary>
	/// アトラス取得
	/// </summary>
	/// <param name="atlasPath"></param>
	/// <returns></returns>
	public static Sprite[] GetAtlas(string atlasPath, eType type)
	{
		if (!dictionary.ContainsKey(atlasPath))
		{
			SetAtlas(atlasPath, type);
		}
		return dictionary[atlasPath];
	}

	/// <summary>
	/// アトラス取得
	/// </summary>
	/// <param name="atlasPath"></param>
	/// <returns></returns>
	public static Sprite GetAtlasSprite(string atlasPath, string imageName, eType type)
	{
		if (!dictionary.ContainsKey(atlasPath))
		{
			SetAtlas(atlasPath, type);
		}
		// Returns null when the atlas has no sprite named imageName.
		return dictionary[atlasPath].FirstOrDefault(a => a.name == imageName);
	}

	/// <summary>
	/// アトラス読み込み
	/// </summary>
	/// <param name="atlasPath"></param>
	private static void SetAtlas(string atlasPath, eType type)
	{
		// Uses Dictionary.Add, so it must only run for a path that is not cached yet, as its two
		// callers check.
		Sprite[] sprites = Resources.LoadAll<Sprite>(atlasPath);
		dictionary.Add(atlasPath, sprites);

		List<string> atlasList;
		if(sceneDictionary.ContainsKey(type))
		{
			atlasList = sceneDictionary[type];
		}
		else
		{
			atlasList = new List<string>();
		}
		atlasList.Add(atlasPath);
		sceneDictionary[type] = atlasList;
	}

	/// <summary>
	/// アトラスをセットします
	/// </summary>
	/// <param name="atlasName"></param>
	/// <param name="sprites"></param>
	public static void SetAtlasByAssetBundle(string atlasName, Sprite[] sprites, eType type)
	{
		// The first registration of a name wins; later calls with the same name are ignored,
		// whatever their sprites or type.
		if(dictionary.ContainsKey(atlasName))
		{
			return;
		}

		dictionary.Add(atlasName, sprites);

		List<string> atlasList;
		if(sceneDictionary.ContainsKey(type))
		{
			atlasList = sceneDictionary[type];
		}
		else
		{
			atlasList = new List<string>();
		}
		atlasList.Add(atlasName);
		sceneDictionary[type] = atlasList;
	}

	/// <summary>
	/// 引数の経路を持つアトラス情報を削除
	/// </summary>
	/// <param name="atlasPath"></param>
	public static void DeleteAtlasByAtlasPath(string atlasPath)
	{
		if (!dictionary.ContainsKey(atlasPath))
		{
			return;
		}

		dictionary.Remove(atlasPath);
	}

	/// <summary>
	/// ゲームシーン、またはゲームシーン以外のアトラス情報を削除
	/// </summary>
	public static void DeleteAtlasInGameOrOutGame(bool isInGame)
	{
		// With isInGame true, every atlas is dropped except those of the Common and Game types;
		// with false, only the Game type's atlases are dropped.
		List<string> pathList = new List<string>();
		if(isInGame)
		{
			foreach(var type in sceneDictionary.Keys)
			{
				switch(type)
				{
					case eType.Common:
					case eType.Game:
						break;
					default:
						if(sceneDictionary.ContainsKey(type))
						{
							pathList.AddRange(sceneDictionary[type]);
						}
						break;
				}
			}
		}
		else
		{
			if(sceneDictionary.ContainsKey(eType.Game))
			{
				pathList = sceneDictionary[eType.Game];
			}
		}

		for(int i = 0; i < pathList.Count; i ++)
		{
			DeleteAtlasByAtlasPath(pathList[i]);
		}
	}

	/// <summary>
	/// リストに挿入されているアトラス情報をすべて削除
	/// </summary>
	public static void AllClear()
	{
		// Removes every entry and the type lists, then asks Unity to unload assets that nothing
		// references any more and runs a garbage collection.
		foreach(var path in dictionary.Keys.ToList())
		{
			DeleteAtlasByAtlasPath(path);
		}
		dictionary.Clear();
		sceneDictionary.Clear();
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
