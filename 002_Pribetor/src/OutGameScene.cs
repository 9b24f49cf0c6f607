using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 画面遷移クラス.
/// </summary>
public class OutGameScene : MonoBehaviour
{
	/// <summary>
	/// フッターのシーン名.
	/// </summary>
	private const string CommonMenuSceneName = "UICommonMenuScene";

	/// <summary>
	/// 現在表示中のシーン.
	/// </summary>
	private static AddSceneTool currentScene;

	/// <summary>
	/// 過去に見ていたシーン
	/// 最大1枚保存する.
	/// </summary>
	private static AddSceneTool previousScene;

	/// <summary>
	/// ロードするシーン名.
	/// </summary>
	private static string preLoadUISceneName;

	/// <summary>
	/// 操作制限シーン.
	/// </summary>
	private static GameObject barrierScene;

	private static Image barrierImage;

	/// <summary>
	/// 初期ロードするシーン名.
	/// </summary>
	public static void SetReLoadSceneName(string name)
	{
		preLoadUISceneName = name;
	}

	/// <summary>
	/// シーンを登録する.
	/// </summary>
	public static void RequestEntryScene(AddSceneTool newScene, bool useFooter, bool useHeader)
	{
		//フッター生成
		LoadMenu(useFooter, useHeader);

		//カレントシーンを過去シーンプロパティに退避する
		previousScene = currentScene;

		//新しいシーンをロードしインスタンスを登録する
		currentScene = newScene;

		//登場演出開始
		currentScene.OnEntryScreenStaging();

		//退場演出開始
		if (previousScene != null)
		{
			// The new scene's entry staging starts before the old one's exit. Only one previous
			// scene is kept, so older ones are dropped here.
			previousScene.OnExitScreenStaging();
		}
	}

	/// <summary>
	/// ヘッダーフッターのシーンのロードおよび表示更新.
	/// </summary>
	private static void LoadMenu(bool footer, bool header)
	{
		//共通メニューシーンがアクティベートされてなかったら起動
		if (footer || header)
		{
			// The flags are set before loading or refreshing so the menu scene reads the new
			// values.
			CommonMenuScene.useFooter = footer;
			CommonMenuScene.useHeader = header;

			if (!SceneManager.GetSceneByName(CommonMenuSceneName).isLoaded)
			{
				// An additive load finishes on a later frame, not within this call.
				SceneManager.LoadScene(CommonMenuSceneName, LoadSceneMode.Additive);
			}
			else
			{
				//再表示(フッターヘッダーを表示し直す)
				CommonMenuScene.Refresh();
			}
		}
		else if (SceneManager.GetSceneByName(CommonMenuSceneName).isLoaded)
		{
			//アクティベートされていたら破棄
			SceneManager.UnloadScene(CommonMenuSceneName);
			// With neither footer nor header, a loaded menu scene is unloaded and assets no longer
			// referenced are freed.
			Resources.UnloadUnusedAssets();
		}
	}

	/// <summary>
	/// シーンを破棄する.
	/// 現在表示中のシーンは削除できない想定の実装.
	/// </summary>
	public static void DeleteSceneBySceneName(string name)
	{
		// The caller must not pass the name of the current scene.
		SceneManager.UnloadScene(name);
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// 操作制限を行うためのタップを受け付けない用のシーンオブジェクトをアクティブにする.
	/// </summary>
	public static void ShowBarrier()
	{
		ShowBarrier(Color.clear);
	}

	/// <summary>
	/// 操作制限を行うためのタップを受け付けない用のシーンオブジェクトをアクティブにする.
	/// 色を指定することが可能.
	/// </summary>
	/// <param name="col">背景の色.</param>
	public static void ShowBarrier(Color col)
	{
		// Barrier calls do nothing until Awake has found the barrier object.
		if (null != barrierScene)
		{
			barrierScene.SetActive(true);

			//背景の色を格納する
			barrierImage.color = col;
		}
	}

	/// <summary>
	/// 非アクティブにする.
	/// </summary>
	public static void HideBarrier()
	{
		if (null != barrierScene)
		{
			barrierScene.SetActive(false);
		}
	}

	/// <summary>
	/// まず操作制限用シーンを探す(この処理はSceneChangerと被っている).
	/// </summary>
	private void Awake()
	{
		// GameObject.Find only finds active objects, so "SceneBarrier" must exist and be active
		// when Awake runs.
		barrierScene = GameObject.Find("SceneBarrier");
		barrierImage = barrierScene.GetComponent<Image>();

		// The barrier starts hidden so input is open at scene start.
		HideBarrier();
	}

	/// <summary>
	/// シーンスタート時にシーンを入れる(画面の初期位置はWelcomeから).
	/// </summary>
	private void Start()
	{
		// The initial UI scene is loaded only if SetReLoadSceneName was called before Start.
		if (preLoadUISceneName != null)
		{
			SceneChanger.LoadLevelAdditive(preLoadUISceneName);
		}
	}
}
