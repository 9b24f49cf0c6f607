/*
 * Opens and closes popup screens as a stack of prefab instances on one canvas. Each public Load
 * method maps its request to a prefab path. The private LoadPopupMenu then loads that path from
 * Resources, refuses it when a popup of the same name is already open, instantiates it under
 * popupCanvas and pushes it. Only the top of popupMenuStack keeps raycasts, so input reaches just
 * the frontmost popup, and the ground image stays enabled while the stack is non-empty. Closing
 * pops or removes entries, then refreshes the new top and gives it raycasts back before the old
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Linq;
using System.Collections.Generic;

public class PopupMenuLoader : SingletonMonoBehaviour<PopupMenuLoader> {

	/// <summary>
	/// Parent transform for every popup instance; GetPopupCanvas exposes it to other code.
	/// </summary>
	[SerializeField]
	private Canvas popupCanvas;
	/// <summary>
	/// Backdrop behind the popups; enabled on every successful load and disabled whenever the stack
	/// becomes empty.
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image popupGroundImage;

	/// <summary>
	/// Each path field below is passed as-is to Resources.Load, and the loaded prefab's name
	/// becomes the popup's identity on the stack.
	/// </summary>
	[SerializeField]
	[Header("設定メニューのプレハブファイルのパス")]
	private string popupMenuSettingPref;

	[SerializeField]
	[Header("サウンドメニューのプレハブファイルのパス")]
	private string popupMenuSoundPref;

	[SerializeField]
	[Header("ランキングのプレハブファイルのパス")]
	private string popupMenuRankingPref;

	[SerializeField]
	[Header("アチーブメントのプレハブファイルのパス")]
	private string popupMenuAchievementsPref;

	[SerializeField]
	[Header("ダイアログのプレハブファイルのパス")]
	private string popupDialogPref;

	[Header("プレイ履歴のプレハブファイルのパス")]
	[SerializeField]
	private string popupPlayHistoryPref;

	[Header("オプションメニューTOPのプレハブファイルのパス")]
	[SerializeField]
	private string popupOptionTopPref;

	[SerializeField]
	[Header("オプションメニューSETTINGのプレハブファイルのパス")]
	private string popupOptionSettingPref;

	[Header("オプションメニュー言語設定のプレハブファイルのパス")]
	[SerializeField]
	private string popupOptionLanguagePref;

	[Header("オプションHowToPlay設定のプレハブファイルのパス")]
	[SerializeField]
	private string popupOptionHowToPlayPref;
	
	[Header("オプションHowToPlay説明設定のプレハブファイルのパス")]
	[SerializeField]
	private string popupOptionHowToPlayDescriptionPref;

	[SerializeField]
	[Header("オプションHelp設定のプレハブファイルのパス")]
	private string popupOptionHelpPref;

	[SerializeField]
	[Header("オプションHelp説明設定のプレハブファイルのパス")]
	private string popupOptionHelpDescriptionPref;

	[SerializeField]
	[Header("オプションメニューSUPPORTのプレハブファイルのパス")]
	private string popupOptionSupportPref;

	[SerializeField]
	[Header("オプションメニューOtherSettingのプレハブファイルのパス")]
	private string popupOptionOtherSettingPref;

	[SerializeField]
	[Header("オプションメニューゲームデータのプレハブファイルのパス")]
	private string popupOptionGameDataPref;

	[SerializeField]
	[Header("共通確認プレハブファイルのパス")]
	private string popupOptionQuitPref;

	[Header("チュートリアルプレハブファイルのパス")]
	[SerializeField]
	private string popupTutorialPref;

	[SerializeField]
	[Header("ゲームの画面説明のプレハブファイルのパス")]
	private string popupTutorialInGameScreenPref;
	
	[Header("パッケージポップアッププレハブファイルのパス")]
	[SerializeField]
	private string popupPackagePref;

	[Header("ロード画面プレハブファイルのパス")]
	[SerializeField]
	private string loadPref;

	[Header("タイトル画面データ復元プレハブファイルのパス")]
	[SerializeField]
	private string titleDataRestorePref;

	/// <summary>
	/// PopupのTypeをわかりやすく名前付して直に名前を見ながらセットする用
	/// </summary>
	public enum ePopupType {
		/// <summary>
		/// 設定
		/// </summary>
		Settings,
		/// <summary>
		/// 音
		/// </summary>
		Sound,
		/// <summary>
		/// ランキング
		/// </summary>
		Ranking,
		/// <summary>
		/// 実績
		/// </summary>
		Achievement,
		/// <summary>
		/// プレイ履歴
		/// </summary>
		PlayHistory,

		//------------------------ここからはオプションメニュー
		/// <summary>
		/// オプションTOP
		/// </summary>
		OptionTop,

		/// <summary>
		/// 設定
		/// </summary>
		OptionSettings,
		/// <summary>
		/// 言語設定
		/// </summary>
		Language,
		/// <summary>
		/// 遊び方
		/// </summary>
		HowToPlay,
		/// <summary>
		/// ヘルプ
		/// </summary>
		Help,
		/// <summary>
		/// サポート
		/// </summary>
		Support,
		/// <summary>
		/// その他
		/// </summary>
		OtherSettings,
		/// <summary>
		/// ゲームデータ
		/// </summary>
		GameData,

		//------------------------ここからはロード画面
		/// <summary>
		/// ロード画面
		/// </summary>
		Load,
		//------------------------ここからはタイトル画面データ復元画面
		/// <summary>
		/// タイトル画面データ復元
		/// </summary>
		TitleDataRestore,
	}

	/// <summary>
	/// Open popups, with the top being the frontmost. Entries are renamed to their prefab names and
	/// duplicates are refused on load, so names are unique within the stack.
	/// </summary>
	private Stack<GameObject> popupMenuStack = new Stack<GameObject>();

	void Start() {
		// Nothing is open at startup, so the backdrop starts hidden.
		popupGroundImage.enabled = false;
	}

	/// <summary>
	/// 一番上のメニューを閉じる
	/// </summary>
	public static void CloseTopMenu() {
		// Pops and destroys the frontmost popup; when none is open it only refreshes
		// CommonMenuScene.
		Instance.UnLoadPopupMenu();
	}

	/// <summary>
	/// 最初の以外のメニューをすべて閉じる
	/// </summary>
	public static void CloseMenuesToFirst() {
		// The count is read once and each UnLoadPopupMenu removes one entry, so with 4 open the
		// loop runs for i = 4, 3, 2 and leaves the bottom popup.
		for (int i = Instance.popupMenuStack.Count; i > 1; i--) {
			Instance.UnLoadPopupMenu();
		}
	}

	/// <summary>
	/// メニューをすべて閉じる
	/// </summary>
	public static void CloseMenuesAll() {
		// Same as above but down to i = 1, so every open popup is closed.
		for (int i = Instance.popupMenuStack.Count; i > 0; i--) {
			Instance.UnLoadPopupMenu();
		}
	}

	/// <summary>
	/// メニューを名前をしていして閉じる
	/// </summary>
	/// <param name="name">名前</param>
	public static void CloseMenuByName(string name) {

		// The named menu need not be on top; it is taken out of the middle of the stack while the
		// others keep their order.
		if (Instance.popupMenuStack.Count == 0) {
			return;
		}

		// 指定名前のゲームオブジェクトを抽出
		GameObject currentMenu = Instance.popupMenuStack.Where(p => p.name == name).FirstOrDefault();

		// 上記のゲームオブジェクト以外を抽出
		List<GameObject> closeMenues = Instance.popupMenuStack.Where(p => p.name != name).ToList();

		// スタックをクリアして再度詰める
		Instance.popupMenuStack.Clear();
		// Enumerating a Stack yields the top first, so closeMenues runs top to bottom and pushing
		// it from the end rebuilds the original order. Example: bottom A, B, top C with B removed
		// gives [C, A]; pushing A then C leaves C on top again.
		for (int i = closeMenues.Count - 1; i >= 0; i--) {
			Instance.popupMenuStack.Push(closeMenues[i]);
		}

		// Removing the last popup hides the backdrop, as UnLoadPopupMenu does.
		if (Instance.popupMenuStack.Count == 0) {
			Instance.popupGroundImage.enabled = false;
		}

		CommonMenuScene.Refresh();

		// The top may be the same popup as before or a newly uncovered one; either way it is
		// toggled and its raycasts are re-enabled.
		Instance.RefreshTopMenu();

		Instance.enableTopMenuRayCast(true);

		// Destroyed only after the stack has been rebuilt, so the refresh and raycast steps never
		// touch it.
		Destroy(currentMenu);
	}

	/// <summary>
	/// ポップアップをロードする（指定されたロード）
	/// </summary>
	/// <param name="type">ロードしたいポップアッププレハブのタイプ</param>
	public static void LoadPopupMenu(ePopupType type) {
		// path stays null only if the selected field is null, and then nothing is loaded.
		string path = null;

		switch (type) {
			case ePopupType.Settings:
				path = Instance.popupMenuSettingPref;
			break;
			case ePopupType.Sound:
				path = Instance.popupMenuSoundPref;
			break;
			case ePopupType.Ranking:
				path = Instance.popupMenuRankingPref;
			break;
			case ePopupType.Achievement:
				path = Instance.popupMenuAchievementsPref;
			break;
			case ePopupType.PlayHistory:
				path = Instance.popupPlayHistoryPref;
			break;

			//------------------------------
			//オプションメニュー
			//------------------------------
			case ePopupType.OptionTop:
				path = Instance.popupOptionTopPref;
			break;
			case ePopupType.OptionSettings:
				path = Instance.popupOptionSettingPref;
			break;
			case ePopupType.Language:
				path = Instance.popupOptionLanguagePref;
			break;
			case ePopupType.HowToPlay:
				path = Instance.popupOptionHowToPlayPref;
			break;
			case ePopupType.Help:
				path = Instance.popupOptionHelpPref;
			break;
			case ePopupType.Support:
				path = Instance.popupOptionSupportPref;
			break;
			case ePopupType.OtherSettings:
				path = Instance.popupOptionOtherSettingPref;
			break;
			case ePopupType.GameData:
				path = Instance.popupOptionGameDataPref;
			break;

			//------------------------------
			//ロード
			//------------------------------
			case ePopupType.Load:
				path = Instance.loadPref;
			break;

			//------------------------------
			//タイトル画面のデータ復元
			//------------------------------
			case ePopupType.TitleDataRestore:
				path = Instance.titleDataRestorePref;
			break;
		}

		if (path != null) {
			Instance.LoadPopupMenu(path);
		}
	}

	/// <summary>
	/// ダイアログポップアップをロード（OKのダイアログ）
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">メッセージ</param>
	/// <param name="callBack">OKボタンを押された時のUnityEventを設定</param>
	public static void LoadDialogPopup(string title, string message, UnityAction callBack = null) {
		// go is null when the prefab does not load or when a dialog of the same name is already
		// open, so only one dialog shows at a time and any further request is dropped.
		GameObject go = Instance.LoadPopupMenu(Instance.popupDialogPref);
		if (go == null) {
			return;
		}

		DialogPopup ds = go.GetComponent<DialogPopup>();
		
		if (ds == null) {
			return;
		}

		ds.SetMessage(title, message, callBack);
	}

	/// <summary>
	/// ダイアログポップアップをロード（YESNOを選択するダイアログ）
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">メッセージ</param>
	/// <param name="noCallBack">Noボタンを押された時のUnityEventを設定</param>
	/// <param name="yesCallBack">Yesボタンを押された時のUnityEventを設定</param>
	public static void LoadSelectDialogPopup(string title, string message, UnityAction noCallBack = null, UnityAction yesCallBack = null) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupDialogPref);
		if (go == null) {
			return;
		}

		DialogPopup ds = go.GetComponent<DialogPopup>();

		if (ds == null) {
			return;
		}

		// Same dialog prefab as LoadDialogPopup, set up with two buttons through the no/yes
		// overload.
		ds.SetMessageSelectButton(title, message, noCallBack, yesCallBack);
	}

	/// <summary>
	/// ダイアログポップアップをロード（ボタン名とイベントを別にする）
	/// </summary>
	/// <param name="title">タイトル</param>
	/// <param name="message">メッセージ</param>
	/// <param name="buttonA">ボタンAの名前</param>
	/// <param name="buttonB">ボタンBの名前</param>
	/// <param name="ButtonACallBack">ボタンAを押された時のUnityEventを設定</param>
	/// <param name="ButtonBCallBack">ボタンBを押された時のUnityEventを設定</param>
	public static void LoadSelectTwoButtonDialogPopup(string title, string message, string buttonA, string buttonB, UnityAction ButtonACallBack, UnityAction ButtonBCallBack) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupDialogPref);
		if (go == null) {
			return;
		}

		DialogPopup ds = go.GetComponent<DialogPopup>();

		if (ds == null) {
			return;
		}
		
		// This overload lets the caller give both button labels as well as their callbacks.
		ds.SetMessageSelectButton(title, message, buttonA, buttonB, ButtonACallBack, ButtonBCallBack);
	}

	/// <summary>
	/// オプションTOPから開く遊び方
	/// </summary>
	public static void LoadOptionHowToPlayDescriptionPopup(HowToPlayMaster.HowToPlay howToPlay) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupOptionHowToPlayDescriptionPref);
		HowToPlayDescriptionPopup howToPlayDescriptionPopup = go.GetComponent<HowToPlayDescriptionPopup>();
		howToPlayDescriptionPopup.Set(howToPlay);
	}

	/// <summary>
	/// オプションTOPから開いたヘルプ
	/// </summary>
	public static void LoadOptionHelpListPopup(bool isBackButtonActive, bool isDescriptionCloseMenuesAll = true) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupOptionHelpPref);
		HelpListPopup helpListPopup = go.GetComponent<HelpListPopup>();
		// Both flags are passed straight through; RankingPopoup opens this list with both false.
		helpListPopup.SetBackButton(isBackButtonActive, isDescriptionCloseMenuesAll);
	}

	/// <summary>
	/// オプションの「ヘルプ」、ランキングの「？」から開くヘルプ説明
	/// </summary>
	/// <param name="help">ヘルプ情報</param>
	public static void LoadOptionHelpDescriptionPopup(HelpMaster.Help help, bool isCloseMenuesAll = true) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupOptionHelpDescriptionPref);
		
		HelpDescriptionPopup helpDescriptionPopup = go.GetComponent<HelpDescriptionPopup>();
		helpDescriptionPopup.Set(help, isCloseMenuesAll);
	}

	/// <summary>
	/// タイトルへもどるのポップアップを開く
	/// </summary>
	/// <param name="text">メッセージ</param>
	/// <param name="callback">はいを押した時のコールバック</param>
	/// <param name="title">タイトル表示するか</param>
	public static void LoadOptionQuitPopup(string text, System.Action callback = null, string title = null) {
		GameObject go = Instance.LoadPopupMenu(Instance.popupOptionQuitPref);

		QuitPopupMenu quitPopupMenu = go.GetComponent<QuitPopupMenu>();
		// A null or empty title leaves the prefab's own title text in place.
		quitPopupMenu.Set(text, callback, title);
	}

	public static void LoadTutorialPopup(bool isInGame = false)
	{
		var go = Instance.LoadPopupMenu(Instance.popupTutorialPref);
		// The flag tells TutorialPopup whether it was opened during play.
		go.GetComponent<TutorialPopup>().SetInGameFlag(isInGame);
	}

	public static void LoadTutorialInGameScreenPopup()
	{
		var go = Instance.LoadPopupMenu(Instance.popupTutorialInGameScreenPref);
		// The analytics event is sent only while PlayerData.GetTutorialWelcome3() is false. After
		// that the game state switches to Start, and CloseTopMenu closes whatever is frontmost at
		// that moment, which is this popup unless another was opened above it.
		go.GetComponent<TouchAction>().act += () => {
			if (!PlayerData.GetTutorialWelcome3()) {

                // チュートリアルクリアをAnalytics送信
                TotalAnalytics.CustomEvent("UT_Client_Initialize", "step", "stepV2-3", TotalAnalytics.eType.All);

			}
			GameStateManager.ChangeGameState(GameStateManager.eState.Start);
			CloseTopMenu();
		};
	}

	public static void LoadPackagePopup(int packageId)
	{
		var go = Instance.LoadPopupMenu(Instance.popupPackagePref);
		go.GetComponent<PackagePopup>().SetPackage(packageId);
	}

	public static void LoadRankingPopup(PlayerData.eGameMode gameMode, int id, PlayerData.eGameLevel gameLevel = PlayerData.eGameLevel.EASY) {
		var go = Instance.LoadPopupMenu(Instance.popupMenuRankingPref);
		// Init builds the ranking content right after instantiation, before the popup's Start
		// runs, so Start skips its default ALBUM/0 setup.
		go.GetComponent<RankingPopoup>().Init(gameMode, id, gameLevel);
	}

	/// <summary>
	/// ポップアップメニューを閉じる
	/// </summary>
	private void UnLoadPopupMenu() {
		// Refresh runs even when the stack is empty.
		CommonMenuScene.Refresh();
		if (popupMenuStack.Count == 0) {
			return;
		}

		// スタックからポップアップ取り出す
		GameObject go = popupMenuStack.Pop();

		if (popupMenuStack.Count == 0) {
			popupGroundImage.enabled = false;
		}

		// 一つ下のメニューのみアクティブにする
		RefreshTopMenu();

		// 一つ下のメニューのレイキャストをオンにする
		enableTopMenuRayCast(true);

		// Destroyed last, once it is already off the stack, so the refresh and raycast steps above
		// act only on the popup below it.
		Destroy(go);
	}

	/// <summary>
	/// ポップアップメニューをロードする
	/// </summary>
	/// <returns>The popup menu.</returns>
	/// <param name="path">ロードする文字列パス </param>
	private GameObject LoadPopupMenu(string path) {
		// A missing resource gives null and nothing is pushed.
		GameObject go = (GameObject)Resources.Load(path);

		if (go == null) {
			return null;
		}

		return LoadPopupMenu(go);
	}

	private GameObject LoadPopupMenu(GameObject pref) {
		// 同名の画面を弾く

		foreach (var p in popupMenuStack) {
			// Names match because each instance is renamed to its prefab's name below; without
			// that rename, the "(Clone)" suffix from Instantiate would make this check and
			// CloseMenuByName miss.
			if (p.name == pref.name) {
				return null;
			}
		}

		// Raycasts are switched off on the current top before the new instance is pushed, so the
		// covered popup stops taking input. The CanvasGroup added to the new instance is what
		// enableRayCast toggles later. SetParent with false keeps local values, which are then
		// reset to the canvas origin and unit scale.
		GameObject go = Instantiate(pref);
		go.name = pref.name;

		// グラウンド画像をアクティブにする
		popupGroundImage.enabled = true;

		// キャンバスグループをつける
		go.AddComponent<CanvasGroup>();

		// Rayキャストを無効化
		enableTopMenuRayCast(false);

		// スタックに詰める
		popupMenuStack.Push(go);

		// 親子関係を設定
		go.transform.SetParent(popupCanvas.transform, false);

		// ローカルポジションを設定
		go.transform.localPosition = Vector2.zero;

		// ローカルスケールを設定
		go.transform.localScale = Vector2.one;

		// Returned so callers can configure the popup's own components.
		return go;
	}

	/// <summary>
	/// トップのポップアップのレイキャストの設定
	/// </summary>
	/// <param name="isEnable">レイキャストを有効化するのであれば true 無効化するのであれば false </param>
	private void enableTopMenuRayCast(bool isEnable) {
		// スタックのトップをレイキャストをコントロールする
		if (popupMenuStack.Count > 0) {
			// Peek is reached only when something is open, so an empty stack makes this a no-op.
			var top = popupMenuStack.Peek();
			enableRayCast(isEnable, top);
		}
	}

	/// <summary>
	/// ポップアップのレイキャストの設定
	/// </summary>
	/// <param name="isEnable">レイキャストを有効化するのであれば true 無効化するのであれば false </param>
	/// <param name="go">ゲームオブジェ</param>
	private void enableRayCast(bool isEnable, GameObject go) {
		// GetComponentInChildren also checks the object itself, so the CanvasGroup added on load
		// is found; with blocksRaycasts false the whole popup subtree ignores clicks.
		CanvasGroup cg = go.GetComponentInChildren<CanvasGroup>();
		cg.blocksRaycasts = isEnable;
	}

	/// <summary>
	/// 一つ下のメニューを手動アクティブにするためにリフレッシュ（ボタン一度非アクティブ→アクティブする）
	/// </summary>
	private void RefreshTopMenu() {
		// スタックのトップを一度非アクティブにしてからアクティブにする
		if (popupMenuStack.Count > 0) {
			// Toggling inactive then active makes Unity run OnDisable and OnEnable on the top
			// popup's components, so it can redo its setup when it becomes frontmost again.
			var top = popupMenuStack.Peek();
			top.SetActive(false);
			top.SetActive(true);
		}
	}

	/// <summary>
	/// ポップアップ用のキャンバスコンポーネントを取得
	/// </summary>
	/// <returns></returns>
	public Canvas GetPopupCanvas() {
		return popupCanvas;
	}
}
