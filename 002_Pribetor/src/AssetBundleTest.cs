/*
 * Downloads one asset bundle, reads an AssetBundleManifest from each of its assets, then downloads
 * every bundle that manifest lists from the same folder. When a downloaded bundle contains the
 * title background path, its sprite goes to the image. OnGUI prints the persistent data path.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AssetBundleTest : MonoBehaviour
{
	public Image image;

	public void OnLoadImage()
	{
		StartCoroutine(DownloadAndCache("http://192.168.56.222/AssetBundleTest/iOS", "bg_title_01", 0));
	}

	public void OnLoadImage2()
	{
		StartCoroutine(DownloadAndCache("http://192.168.56.222/AssetBundleTest/bg", "bg_title_01", 0));
	}

	IEnumerator DownloadAndCache (string bundleURL, string assetName, int version)
	{
		// Wait for the Caching system to be ready
		while (!Caching.ready)
		{
			yield return null;
		}

		// Download the AssetBundle file
		using (WWW www = new WWW(bundleURL)) {
			yield return www;
			// An error raises an exception, which ends the coroutine before any bundle is read.
			if (www.error != null)
			{
				throw new UnityException("WWW download had an error" + www.error);
			}
			AssetBundle bundle = www.assetBundle;

			var assetList = bundle.GetAllAssetNames();

			// Each asset name is loaded as a manifest, and its bundle names drive the second round
			// of downloads.
			foreach (var asset in assetList)
			{
				var bundleManifest = bundle.LoadAsset<AssetBundleManifest>(asset);

				var bundleNames = bundleManifest.GetAllAssetBundles();

				foreach (var bundleName in bundleNames)
				{
					var downLoad = new WWW("http://192.168.56.222/AssetBundleTest/" + bundleName);

					// The bundles download one after another, because the coroutine waits for each
					// before starting the next.
					yield return downLoad;

					var assetBundle = downLoad.assetBundle;

					var nameList = assetBundle.GetAllAssetNames();

					foreach (var name in nameList)
					{
						if (assetName == string.Empty)
						{
							continue;
						}

						if (name == "assets/images/bg/bg_title_01.png")
						{
							// The sprite is looked up by assetName, although the match is on the
							// fixed full path.
							image.sprite = assetBundle.LoadAsset<Sprite>(assetName);
						}
					}
					// Unload(false) frees the bundle's data but keeps loaded assets, such as the
					// sprite just assigned, alive.
					assetBundle.Unload(false);
					downLoad.Dispose();
				}
			}
			// Unload the AssetBundles compressed contents to conserve memory
			bundle.Unload(false);
		} // memory is freed from the web stream (www.Dispose() gets called implicitly)
	}

	void OnGUI()
	{
		GUILayout.Label(Application.persistentDataPath.ToString());
	}

}
