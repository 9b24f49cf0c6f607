// Stand-in for the Unity engine: asset bundles. A bundle is a plain JSON file { "AssetName": { ...fields... }, ... }:
// a ScriptableObject asset gets its fields from its entry through JsonUtility; a GameObject is an empty prefab and
// art a blank placeholder named after the asset; an entry holding a list of names gives that many sub-assets
// (the sprites of an atlas), and the manifest's entry is the list of bundle names.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		JObject assets;

		internal static AssetBundle FromText(string text, string name)
		{
			try {
				return new AssetBundle { assets = JObject.Parse(text), name = name };
			} catch (JsonReaderException) {
				return null;
			}
		}

		public static AssetBundle LoadFromFile(string path) { return File.Exists(path) ? FromText(File.ReadAllText(path), Path.GetFileName(path)) : null; }
		public static AssetBundleCreateRequest LoadFromFileAsync(string path) { return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) }; }

		public string[] GetAllAssetNames() { return assets.Properties().Select(p => p.Name).ToArray(); }

		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) }; }
		public T[] LoadAssetWithSubAssets<T>(string name) where T : Object { return SubAssets(name, typeof(T)).Cast<T>().ToArray(); }
		public AssetBundleRequest LoadAssetWithSubAssetsAsync<T>(string name) where T : Object
		{
			Object[] all = SubAssets(name, typeof(T));
			return new AssetBundleRequest { asset = all.FirstOrDefault(), allAssets = all };
		}

		public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }

		/// <summary>An asset is found by its name, with or without folder and extension, in any case.</summary>
		JProperty Find(string name)
		{
			return assets.Properties().FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
				?? assets.Properties().FirstOrDefault(p => string.Equals(Path.GetFileNameWithoutExtension(p.Name), Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
		}

		Object LoadAsset(string name, Type type)
		{
			JProperty entry = Find(name);
			if (entry == null) { return null; }
			string assetName = Path.GetFileNameWithoutExtension(entry.Name);
			if (typeof(ScriptableObject).IsAssignableFrom(type)) {
				ScriptableObject so = ScriptableObject.CreateInstance(type, s => JsonUtility.Overwrite(entry.Value, s));
				so.name = assetName;
				return so;
			}
			Object asset = StandIn.Asset(type, assetName);
			if (asset is AssetBundleManifest manifest) { manifest.bundles = entry.Value.ToObject<string[]>(); }
			return asset;
		}

		Object[] SubAssets(string name, Type type)
		{
			JProperty entry = Find(name);
			if (entry == null) { return new Object[0]; }
			if (entry.Value.Type != JTokenType.Array) { return new[] { LoadAsset(name, type) }; }
			return entry.Value.Select(n => StandIn.Asset(type, (string)n)).ToArray();
		}
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
		public Object[] allAssets { get; internal set; }
	}

	public class AssetBundleManifest : Object
	{
		internal string[] bundles = new string[0];
		public string[] GetAllAssetBundles() { return bundles; }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
