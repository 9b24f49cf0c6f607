/*
 * Scroll screen with one page per top-level package. Start builds a page for each package, keeping
 * packageIdList, spriteList and singleSkinListViewList as parallel lists indexed by page. It wires
 * each page's selection to SetSkinId and SingleSkinView.SetSkinInfo, then Initialize restores the
 * saved package and skin. Update watches the snapped page and swaps background, logo, BGM and
 * title when it changes. SetSkinId writes the selection back to GameInfomationManager, and the
 * static currentPackage backs IsSingle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mobcast.Coffee.UI;

/// <summary>
/// シングルソウルシングルトップ画面UI
/// </summary>
public class UISingleSkinScene : MonoBehaviour, IUIScene
{
	/// <summary>
	/// フェードキャンバス
	/// </summary>
	[SerializeField]
	private FadeCanvas fadeCanvas;
	/// <summary>
	/// スクロールセレクター
	/// </summary>
	[SerializeField]
	private ScrollSnap selector;
	/// <summary>
	/// 配置の間隔
	/// </summary>
	[Header("配置の間隔")]
	[SerializeField]
	private float offset;
	/// <summary>
	/// シングルスキンView
	/// </summary>
	[SerializeField]
	private SingleSkinView singleSkinView;
	/// <summary>
	/// コンテンツプレハブ
	/// </summary>
	[SerializeField]
	private GameObject contentPrefab;
	/// <summary>
	/// レックボタン
	/// </summary>
	[SerializeField]
	private CompositeToggle recButtonToggle;
	/// <summary>
	/// 背景
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image backImage;
	/// <summary>
	/// コピーライトロゴイメージ
	/// </summary>
	[SerializeField]
	private UnityEngine.UI.Image logoImage;
	/// <summary>
	/// パッケージIDのリスト
	/// </summary> 
	[SerializeField]
	private List<int> packageIdList = new List<int>();
	/// <summary>
	/// 背景画像のリスト
	/// </summary>
	[SerializeField]
	private List<Sprite> spriteList = new List<Sprite> ();
	/// <summary>
	/// シングルスキンリストビューリスト
	/// </summary>
	private List<SingleSkinListView> singleSkinListViewList = new List<SingleSkinListView>();
	/// <summary>
	/// SE再生するかどうか
	/// </summary>
	private bool seRecButton = false;
    /// <summary>
    /// 選択しているスキンID
    /// </summary>
    [SerializeField]
    private int selectSkinId;
    /// <summary>
    /// 選択しているパッケージ
    /// </summary>
    [SerializeField]
    private int selectPackageId;
	/// <summary>
	/// プレイボタンオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject playButtonObject;
	/// <summary>
	/// ランキングボタンオブジェクト
	/// </summary>
	[SerializeField]
	private GameObject rankingButtonObject;
	/// <summary>
	/// スキン選択時のパーティクル
	/// </summary>
	[SerializeField]
	private ParticleSystem partticle;
	/// <summary>
	/// ネクストボタン
	/// </summary>
	[SerializeField]
	private GameObject nextButtonObject;
	/// <summary>
	/// 前へボタン
	/// </summary>
	[SerializeField]
	private GameObject prevButtonObject;
	/// <summary>
	/// タイトルテキスト１
	/// </summary>
	[SerializeField]
	private GameObject titleText1;
	/// <summary>
	/// タイトルテキスト２
	/// </summary>
	[SerializeField]
	private GameObject titleText2;

	/// <summary>
	/// 現在のインデックス
	/// </summary>
	private int currentIndex = 0;
	/// <summary>
	/// 現在のパッケージ
	/// </summary>
	private static PackageMaster.Package currentPackage = null;
	/// <summary>
	/// シングルのチェック
	/// </summary>
	/// <value><c>true</c> if is single; otherwise, <c>false</c>.</value>
	public static bool IsSingle
	{
		get
		{
			// False until a package has been chosen, since currentPackage starts null; because it
			// is static, it outlives this instance.
			return currentPackage != null && currentPackage.Type == PackageMaster.Package.eType.Single;
		}
	}
	/// <summary>
	/// 開始時処理
	/// </summary>
	void Start()
	{
		// BGM再生
		PlaySoundManager.SetOutGameSe ();

		// Only packages with ParentId 0 become pages, and their enumeration order fixes each
		// page's index.
		IEnumerable<PackageMaster.Package> packages = PackageManager.GetRegionPurchasePackageList(true).Where(p => p.ParentId == 0);
		foreach (PackageMaster.Package package in packages)
		{
			// パッケージIDの設定
			packageIdList.Add(package.Id);
			// 背景画像の設定
			spriteList.Add (AssetBundlePackageResouces.GetPreLoadResources (package.Id).CoverImage);
			// コンテンツインスタンス作成
			GameObject content = Instantiate(contentPrefab);
			SingleSkinListView singleSkinListView = content.GetComponent<SingleSkinListView>();
			singleSkinListView.Initialize(package.Id);
			singleSkinListView.AddEvent(SetSkinId);
			singleSkinListView.AddEventDesc(singleSkinView.SetSkinInfo);
			content.transform.SetParent(selector.scrollRect.content);
			// childCount is read after SetParent, so pages start at one offset rather than zero.
			// With offset 1000, the first page sits at 1000 and the second at 2000.
			float posX = selector.scrollRect.content.childCount * offset;
			content.transform.localPosition = new Vector3(posX, 0, 0);
			content.transform.localScale = Vector3.one;
			singleSkinListViewList.Add(singleSkinListView);
		}
		// 初期化設定
		Initialize ();
	}
    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Initialize()
    {
        // ゲーム情報からスキンIDを取得する
        int skinId = GameInfomationManager.SkinId;
		int packageId = GameInfomationManager.PackageId;
		PackageMaster.Package package = PackageManager.GetPackage (packageId);
		// An unknown or non-positive package id falls through to the fallback of package 1 and
		// skin 1.
		if (package != null && packageId > 0) 
		{
			// A child Single package maps to its parent's page, using the child's first hard skin.
			if (package.Type == PackageMaster.Package.eType.Single && package.ParentId > 0) 
			{
				packageId = package.ParentId;
				skinId = package.HardSkinIdList [0];
			} 
			else if(package.Type == PackageMaster.Package.eType.Single && package.ParentId == 0)
			{
				IEnumerable<PackageMaster.Package> packages = PackageManager.GetRegionChildPackageList(package.Id);
				// For a parent single package the child with the highest Order supplies the skin;
				// with no child shown in the region, the package's own first hard skin is used.
				skinId = (packages.OrderBy(p => p.Order).LastOrDefault() ?? package).HardSkinIdList[0];
			}				
			// スキンが0以下か、選択パッケージとスキンのパッケージが異なっていた場合
			else if (skinId <= 0 || packageId != PackageManager.GetPackageBySkinId(skinId).Id)
			{
				// パッケージの最初のスキンに設定する
				skinId = package.HardSkinIdList[0];
			}
		} 
		else 
		{
			packageId = 1;
			skinId = 1;
		}
			
		// パッケージIDからパッケージの要素番号を取得
		int index = packageIdList.Select ((int p, int i) => new { p, index = i }).Where (p => p.p == packageId).Select (p => p.index).FirstOrDefault ();
		// With no pages built, index 0 is out of range for these lists.
		SetBackImage (index);
		SetLogoImage (index);

		// スキン選択する
		SetSkinId(skinId);
		// 選択パッケージの位置までスクロールさせる
        selector.snapIndex = index;

		// Recording the index here keeps Update from redoing the same page on the next frame.
		currentIndex = index;
		currentPackage = PackageManager.GetPackage (packageIdList [index]);
		SetPackageIntro ();
		SetTitleText ();
		SingleSkinListView singleListView = singleSkinListViewList [index];
		singleSkinView.SetSkinInfo (skinId, singleListView.GetSkinIconBySkinId(skinId), SkinManager.GetUnclockInfoBySkinId (skinId));
        singleListView.ChangeFramePos(skinId);

		// レックボタンの更新
		recButtonToggle.indexValue = (int)PlayerData.GetRecordingType ();
		// Set only after the toggle's index is assigned, because OnRecButton plays its SE only
		// once this is true.
		seRecButton = true;
    }

	/// <summary>
	/// イメージ画像をセットする
	/// </summary>
	/// <param name="index">インデックス</param>
	void SetBackImage(int index)
	{
		backImage.sprite = spriteList [index];
	}
	/// <summary>
	/// ロゴイメージ画像をセットする
	/// </summary>
	/// <param name="index">インデックス</param>
	void SetLogoImage(int index)
	{
		logoImage.sprite = AssetBundlePackageResouces.GetPreLoadResources (packageIdList [index]).LogoImage;
	}

	/// <summary>
	/// スキンIDを設定する
	/// </summary>
	/// <param name="skinId">スキンID</param>
	public void SetSkinId(int skinId)
	{
        selectSkinId = skinId;
        // スキンIDから選択されているパッケージIDを設定する
        selectPackageId = packageIdList[selector.snapIndex];
        GameInfomationManager.SkinId = selectSkinId;
		GameInfomationManager.PackageId = selectPackageId;
		// selectPackageId was taken from the snapped page, which during Initialize is still the
		// previous one. When the skin belongs to another package, that package replaces it, so
		// GameInfomationManager.PackageId always ends as the skin's own package.
		int skinPackageId = PackageManager.GetPackageBySkinId (skinId).Id;
		if (selectPackageId != skinPackageId) 
		{
			selectPackageId = skinPackageId;
			GameInfomationManager.PackageId = selectPackageId;
		}


		// プレイボタンパーツ・レックボタンパーツ・ランキングボタン
		if(SkinManager.GetUnclockInfoBySkinId(skinId))
		{
			// Only unlocked skins get the play, rec and ranking buttons.
			playButtonObject.SetActive(true);
			recButtonToggle.gameObject.SetActive (true);
			rankingButtonObject.SetActive (true);
		}
		else
		{
			playButtonObject.SetActive(false);
			recButtonToggle.gameObject.SetActive (false);
			rankingButtonObject.SetActive (false);
		}
    }



	/// <summary>
	/// パッケージの紹介を設定する
	/// </summary>
	void SetPackageIntro()
	{
		// nullチェック
		if (currentPackage == null)
		{
			return;
		}

		// Switches the BGM to the package's sound cue each time the page changes.
		SoundMaster.Sound sound = SoundManager.GetSound(currentPackage.SoundId);
		PlaySoundManager.SetBgmCue(sound.Name, true);
	}

	/// <summary>
	/// タイトルテキストの設定
	/// </summary>
	void SetTitleText()
	{
		// nullチェック
		if (currentPackage == null)
		{
			return;
		}

		// コレクションパックと単体パックの表示を切り替え
		if (currentPackage.Type == PackageMaster.Package.eType.Single)
		{
			// Single packages show the second title; every other type shows the first.
			titleText1.SetActive(false);
			titleText2.SetActive(true);
		}
		else
		{
			titleText1.SetActive(true);
			titleText2.SetActive(false);
		}
	}

	/// <summary>
	/// パッケージに達成者に用意していないスキンが含まれている場合、開放する
	/// </summary>
	/// <param name="packageId">パッケージID</param>
	private void UnlockNonAchievementSkin(int packageId)
	{
		// Unlocks and confirms each skin in the package that no achievement rewards and that is
		// still locked.
		List<int> skinList = PackageManager.GetPackgaeAllSkinId(packageId);

		for (int i = 0; i < skinList.Count; i++)
		{
			if (!AchievementManager.IsSkinIdInReward(skinList[i]) && SkinManager.GetUnclockInfoBySkinId(skinList[i]) == false)
			{
				SkinManager.SetUnlocked(skinList[i]);
				SkinManager.SetConfirmed(skinList[i]);
			}
		}
	}
	/// <summary>
	/// 毎フレーム更新
	/// </summary>
	void Update()
	{
		// -1 means no page is snapped, and an unchanged index means there is nothing to update.
		int index = selector.snapIndex;
		// 不正な値は何もしない
		if (index == -1)
		{
			return;
		}
		// 同じのも何もしない
		if (index == currentIndex)
		{
			return;
		}
		// Only the visuals, the BGM and the new page's ChangePackage run here.
		currentIndex = index;
		currentPackage = PackageManager.GetPackage (packageIdList [index]);

		SetBackImage (index);
		SetLogoImage (index);
		SetPackageIntro();
		SetTitleText();
		singleSkinListViewList [index].ChangePackage ();

	}


    //
    // EventListener
    //
    /// <summary>
    /// プレイボタンを押下したときに呼ばれる
    /// </summary>
    public void OnPlayButton()
    {
		// Mode, level and resume flag are set before StartGame is called.
		GameInfomationManager.GameMode = PlayerData.eGameMode.SINGLE_SKIN;
		GameInfomationManager.GameLevel = PlayerData.eGameLevel.ENDLESS;
		GameInfomationManager.isResume = false;

		//遷移リソースの準備
		GameStarter.StartGame (PlayerData.eGameMode.SINGLE_SKIN);

		StartCoroutine (IECloseParticle ());
    }



	/// <summary>
	/// 開始時のパーティクルを終了させる
	/// </summary>
	/// <returns>The ecclose particle.</returns>
	IEnumerator IECloseParticle()
	{
		partticle.Play ();
		float t = partticle.duration;
		float tfout = fadeCanvas.FadeOutSec;
		if (tfout > t) {
			t = tfout;
		}
		fadeCanvas.StartFadeOut ();
		// One frame passes after the fade starts. The play button and effects are then scheduled
		// to end after the fade-out time, and the scene is removed by its fixed name.
		yield return null;
		Destroy (playButtonObject, tfout);
		CommonMenuScene.SetActiveEffect (false, tfout);
		OutGameScene.DeleteSceneBySceneName("UISingleSkinScene");
	}



	/// <summary>
	/// レックボタンの選択時に呼ばれる
	/// <param name='index'>OFF=1, ON=2</param>
	/// レック種別設定：ゲームツールで使用
	/// </summary>
	public void OnRecButton(int index)
	{
		if (seRecButton)
		{
			PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		}

		// オンの時、録画の権限をユーザーに求める
		if (index == (int)PlayerData.eRecordingType.FullOn)
		{
			// FullOn asks for face-cam recording permission before the type is stored.
			Everyplay.FaceCamRequestRecordingPermission();
		}

		PlayerData.ChangeRecordingType((PlayerData.eRecordingType)index);
	}

	/// <summary>
	/// ゲーム開始時の演出開始時に呼び出される
	/// </summary>
	public void OnEntryScreenStaging()
	{
		fadeCanvas.StartFadeIn ();
	}

	/// <summary>
	/// ゲーム終了時に、演出終了時に呼び出されるメソッド
	/// </summary>
	public void OnExitScreenStaging()
	{
		StartCoroutine (ExitStaging());
	}

	/// <summary>
	/// 退出時の演出
	/// </summary>
	/// <returns>The staging.</returns>
	IEnumerator ExitStaging()
	{
		float t = fadeCanvas.FadeOutSec;
		fadeCanvas.StartFadeOut ();
		// Waits for the whole fade-out, then deletes this scene by the name from AddSceneTool and
		// hides the barrier.
		yield return new WaitForSeconds (t);
		OutGameScene.DeleteSceneBySceneName(gameObject.GetComponent<AddSceneTool>().GetSceneName());
		OutGameScene.HideBarrier ();
	}

	/// <summary>
	/// ランキングボタン押下時に呼ばれる
	/// </summary>
	public void OnRankingButton()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		// The ranking opens for the selected skin at EASY level.
		PopupMenuLoader.LoadRankingPopup(PlayerData.eGameMode.SINGLE_SKIN, selectSkinId, PlayerData.eGameLevel.EASY);
	}

	/// <summary>
	/// スナップ後
	/// </summary>
	/// <param name="snap">Snap.</param>
	public void OnSnap(ScrollSnap snap)
	{
		nextButtonObject.SetActive (false);
		prevButtonObject.SetActive (false);
		// Both arrows are hidden first, then each is shown only if the scroller can move that way.
		nextButtonObject.SetActive (snap.canNextSnap);
		prevButtonObject.SetActive (snap.canPrevSnap);
	}


	/// <summary>
	/// 戻るボタンイベント
	/// </summary>
	public void OnBackButton()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
		fadeCanvas.StartFadeOut();
		// 前のScreenが自分自身じゃないときに
		if (SceneChanger.PrevScene == SceneChanger.eScene.HOME || SceneChanger.PrevScene == SceneChanger.eScene.SELECTMODE)
		{
			SceneChanger.ChangeScene(SceneChanger.PrevScene);
		}
		// または、モード起動直後に戻るボタンを押していたときにホームに戻るように
		else
		{
			SceneChanger.ChangeScene(SceneChanger.eScene.HOME);
		}
	}
}
