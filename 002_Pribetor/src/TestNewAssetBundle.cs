/*
 * Loads a sprite from a fixed asset bundle path into a UI Image. A coroutine waits for the bundle,
 * looks for the requested asset name, waits for the asset, then unloads the bundle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class TestNewAssetBundle : MonoBehaviour {

	public Image image;

	public void OnClickLoad(string name)
	{
		StartCoroutine(LoadStart(name));
	}

	private IEnumerator LoadStart(string name)
	{
		AssetBundleCreateRequest resultAssetbundle = null;

		// パス名に一致するアセットバンドルをロード
		string path = "Assets/AssetBundles/Test/bg";

		// 非同期でAssetBundleのメモリへの読み込みを開始する
		resultAssetbundle = AssetBundle.LoadFromFileAsync(path);

		// 待つ
		yield return new WaitWhile(() => !resultAssetbundle.isDone);
		AssetBundle assetBundle = resultAssetbundle.assetBundle;
		string[] nameList = assetBundle.GetAllAssetNames();

		AssetBundleRequest resultObject;
		foreach (string passName in nameList)
		{
			// Without an exact match the loop ends, the image keeps its old sprite, and the bundle
			// is still unloaded.
			if (name == passName)
			{
				resultObject = assetBundle.LoadAssetAsync<Sprite>(name);
				// 待つ
				yield return new WaitWhile(() => !resultObject.isDone);
				// The later Unload(false) releases the bundle but leaves this loaded sprite alive.
				image.sprite = resultObject.asset as Sprite;
				break;
			}
		}
		// アセットバンドル解放   メモリからアンロードする
		assetBundle.Unload(false);
	}

	public void OnClickHome()
	{
        SceneManager.LoadSceneAsync("InputName");
	}
}
