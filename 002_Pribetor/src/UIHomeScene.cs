/*
 * Builds and runs the home screen's horizontal package carousel. Start creates one HomePackage
 * card per top-level regional package in Order and spaces the cards by offset in the ScrollSnap
 * content. It then selects the last played package and refreshes the background, logo, lumi count,
 * trial price, intro BGM and buttons for it. Update repeats that refresh whenever the snapped
 * index changes. Taps open albums, single skins or the package popup. As an IUIScene it fades in
 * on entry; on exit it zooms the selected card to the reference height, then unloads its own scene
 * and hides the barrier.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Mobcast.Coffee.UI;

/// <summary>
/// タイトル画面.
/// </summary>
public class UIHomeScene : MonoBehaviour, IUIScene
{
    /// <summary>
    /// The flag is static, so it outlives scene reloads. When true, Start opens the news web view
    /// once and clears it, unless the first-run tutorial is shown instead.
    /// </summary>
    public static bool IsViewNews;

    [SerializeField]
    private FadeCanvas fadeCanvas;
    [SerializeField]
    private CanvasScaler canvasScaler;
    /// <summary>
    /// Taken from the snapped card at exit time and animated by CoZoom.
    /// </summary>
    private Image zoomInImage;    //ズームインするスナップ画像

    [SerializeField]
    private ScrollSnap selector;
    [SerializeField]
    [Header("配置の間隔")]
    private float offset;
    [SerializeField]
    private GameObject contentPrefab;
    [SerializeField]
    private Image logoImage;
    [SerializeField]
    private PackageLumiCount lumiCount;
    [SerializeField]
    private NextChallenge nextChallenge;
    [SerializeField]
    private Transform backGroundParent;
    /// <summary>
    /// The single background instance; SetBgObject destroys it before creating the next.
    /// </summary>
    private GameObject backGround;        //背景

    /// <summary>
    /// 現在表示しているシーンの画像
    /// </summary>
    [SerializeField]
    private List<int> packageIdList = new List<int>();
    /// <summary>
    /// The index Update last refreshed for, starting at 0. If Start selects a nonzero index, the
    /// first Update sees a change, refreshes again and writes GameInfomationManager.PackageId.
    /// </summary>
    private int currentIndex;

    [SerializeField]
    private GameObject tutorialPrefab;
    [SerializeField]
    private GameObject tutorialParent;
    private GameObject tutorialGameObject;  //チュートリアル

    [SerializeField]
    private ScrollRect scrollRect;

    //　シングルスキン用ボタン
    [SerializeField]
    private GameObject singleSkinButton;
    //　UnLock Pick Up on
    [SerializeField]
    private GameObject pickUpButtonOn;
    //　UnLock Pick Up off
    [SerializeField]
    private GameObject pickUpButtonOff;
    //　★
    [SerializeField]
    private GameObject starObject;
    //　インフォボタン
    [SerializeField]
    private GameObject infoButton;

    //　Pick Up
    [SerializeField]
    private Text trailPriceText;

    /// <summary>
    /// While true, Update skips every refresh.
    /// </summary>
    public bool IsTap;

    /// <summary>
    /// 生成.
    /// </summary>
    private void Start()
    {
        //初回起動したとき体験版ダウンロードに行くチュートリアルを出す
        if (!PlayerData.GetTutorialWelcome1())
        {
            // The flag is set at once, so the tutorial appears only on the first run.
            PlayerData.ChangeTutorialWelcome1(true);

            //チュートリアルのビューを表示する
            tutorialGameObject = PrefabTools.LoadPrefab(tutorialPrefab, tutorialParent);

            //スクロールを止める
            StartCoroutine(IEScrollRectOff());
        }
        else if (IsViewNews)
        {
            //  ここでWebView
            SingletonMonoBehaviour<WebView>.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlInfo);
            IsViewNews = false;
        }

        // Only packages with ParentId 0 become cards. idx is the position after sorting by Order,
        // passed to OnTapPackageImage as the card's index.
        var regionPackages = PackageManager.GetRegionPackageList()
            .Where(c => c.ParentId == 0)
            .OrderBy(c => c.Order)
            .Select((c, idx) => new { Id = c.Id, idx = idx, PackageName = c.PackageName });

        //コンテンツを一枚ずつ配置する処理
        foreach (var package in regionPackages)
        {
            packageIdList.Add(package.Id);

            var go = Instantiate(contentPrefab);
            var homePackage = go.GetComponent<HomePackage>();
            homePackage.SetPackage(package.Id);

            //  変数が書き換えられるのを防ぐための保存.
            var nId = package.Id;
            var nIndex = package.idx;

            homePackage.RegistOnTapCallBack(() =>
            {
                OnTapPackageImage(nIndex, nId);
            });

            // Cards are parented one by one, so childCount grows by one on each pass.
            go.transform.SetParent(selector.scrollRect.content);

            //オフセットを計算してポジションを変更
            var blank = selector.scrollRect.content.childCount * offset;

            // x is childCount times offset after parenting, so the first card sits at offset, not
            // 0. For example, offset 600 gives 600, 1200, 1800.
            go.transform.localPosition =
                new Vector3(blank, 0, 0);
            // Scale is reset because SetParent keeps world scale by default.
            go.transform.localScale = Vector3.one;
        }

        //ここまでリストの生成

        //初期表示ページを判別する--------------------
        {
            // The first card is the default when nothing was played or the played package has no
            // card.
            int packageIndex = 0;

            {
                //ホームシーンに戻ってきたとき、最後に見たPackageIdをセットする
                if (0 < GameInfomationManager.PackageId)
                {
                    //最終プレイしたパッケージを求める
                    var package = PackageManager.GetPackage(GameInfomationManager.PackageId);

                    //画像として表示するパッケージを確認する.
                    GameInfomationManager.PackageId =
                        (package.Type == PackageMaster.Package.eType.Single && 0 < package.ParentId) ? package.ParentId : package.Id;

                    //表示するインデックスを取得​する
                    for (var i = 0; i < packageIdList.Count; i++)
                    {
                        // A single package with a parent was replaced by its parent's id above, so
                        // its parent's card is found. For example, single 12 with ParentId 3
                        // selects the card for 3.
                        if (packageIdList[i] == GameInfomationManager.PackageId)
                        {
                            packageIndex = i;
                            break;  //最初に見つかったやつで確定のはず
                        }
                    }
                }
            }

            //初期表示パッケージの切り替え
            selector.snapIndex = packageIndex;

            //背景画像を変える
            SetBgObject(packageIndex);

            //何個のっけてるか
            SetLumiCount(packageIndex);

            //価格の表示
            SetPriceText(packageIndex);

            //ロゴのセット
            SetLogoImage(packageIndex);

            //背景音楽のセット
            PlayPackageIntro(packageIndex);

            //ボタンのセット​
            SetButton(packageIndex);
        }

    }

    /// <summary>
    /// 終了ボタンを押したときのポップアップ処理
    /// アプリ終了時の判定
    /// </summary>
    public void OnQuitButton()
    {
        //NOボタンを押されたら何もせずにポップアップを閉じる

        //YESボタンを押したらアプリ終了する処理
        UnityEngine.Events.UnityAction yesFunc = Application.Quit;

        PopupMenuLoader.LoadSelectDialogPopup(
            LocalizeManager.Text("COMMON_QUIT"),
            LocalizeManager.Text("COMMON_QUIT_DESC"),
            null,
            yesFunc);
    }

    /// <summary>
    /// チュートリアルスキップ
    /// </summary>
    private IEnumerator IEScrollRectOff()
    {
        // Both the ScrollSnap and its ScrollRect are disabled one frame after Start, so the
        // carousel stays on its first card while the tutorial shows.
        yield return null;

        selector.enabled = false;

        scrollRect.enabled = false;
    }

    /// <summary>
    /// スナップの画面をタッチした時に呼ぶ関数.
    /// </summary>
    /// <param name="index">番号.</param>
    /// <param name="packageId">配置する画像に対するパッケージId.</param>
    public void OnTapPackageImage(int index, int packageId)
    {
        //このゲームオブジェクトが選択中でなければreturn
        if (selector.snapIndex != index)
        {
            // Taps on cards that are not centered are ignored, so swiping across cards does not
            // open them.
            return;
        }

        // The barrier is shown on every path past this point. In this file only CoZoom, at scene
        // exit, hides it.
        OutGameScene.ShowBarrier();

        var package = PackageManager.GetPackage(packageId);

        // Owned packs, built-in or paid, go straight in when their asset bundle exists or the
        // package is single. Owned albums without a bundle, and unowned packs, open the package
        // popup.
        if (package.BuiltIn || PurchaseManager.IsPaiedPack(packageId))
        {
            //AssetBundleが無いときはDL画面を表示する
            if (SingletonMonoBehaviour<AssetBundlePackageResouces>.Instance.IsPackageAssetBundle(packageId) ||  package.Type == PackageMaster.Package.eType.Single)  //　シングルの時もスルー
            {
                // Album mode records the package and resets SkinId to -1 before switching to mode
                // select.
                if (package.Type == PackageMaster.Package.eType.Album)
                {
                    PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
                    GameInfomationManager.PackageId = packageId;
                    GameInfomationManager.GameMode = PlayerData.eGameMode.ALBUM;
                    GameInfomationManager.SkinId = -1;
                    SceneChanger.ChangeScene(SceneChanger.eScene.SELECTMODE);
                }
                else if (package.Type == PackageMaster.Package.eType.Single)
                {
                    PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
                    SceneChanger.ChangeScene(SceneChanger.eScene.SINGLESKIN);
                }
            }
            else
            {
                //購入したけどダウンロードしていないときはポップアップ表示
                PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
                PopupMenuLoader.LoadPackagePopup(packageId);
            }
        }
        else
        {
            PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
            PopupMenuLoader.LoadPackagePopup(packageId);
        }
    }

    /// <summary>
    /// 画像をセットする。
    /// </summary>
    /// <param name="index">スナップindex.</param>
    private void SetLogoImage(int index)
    {
        // The logo comes from the package's preloaded resources, the same source HomePackage uses
        // for the cover.
        logoImage.sprite =
            AssetBundlePackageResouces.GetPreLoadResources(packageIdList[index]).LogoImage;
    }

    /// <summary>
    /// Replaces the background with a fresh instance of the package's preloaded prefab, at local
    /// origin and unit scale under backGroundParent.
    /// </summary>
    private void SetBgObject(int index)
    {
        //背景が存在するならデストロイ
        if (backGround != null)
        {
            Destroy(backGround);
        }

        //背景画像のセット
        var bgObject =
            Instantiate(AssetBundlePackageResouces.GetPreLoadResources(packageIdList[index]).BackGround);
        bgObject.transform.SetParent(backGroundParent);
        bgObject.transform.localScale = new Vector3(1f, 1f, 1f);

        //アニメーションしないポジション
        bgObject.transform.localPosition = new Vector3(0f, 0f, 0f);

        //１つの背景のみ存在する
        backGround = bgObject;
    }

    private void SetLumiCount(int index)
    {
        //ルミ獲得数の処理
        lumiCount.SetLumiNumByPackageId(packageIdList[index]);
    }

    /// <summary>
    /// スナップ位置が変わったら動作する.
    /// </summary>
    private void Update()
    {
        //タップしてるならreturn
        if (IsTap)
        {
            return;
        }

        //回転中にタップしてないとき
        int snapIndex = selector.snapIndex;

        //初期化時
        //「タップしてぐりぐりしてないとき」
        if (snapIndex == -1)
        {
            // -1 means no card is snapped yet.
            return;
        }

        //  現在表示中のページ
        //indexが変わってなくて、タップしてないならreturn
        if (snapIndex == currentIndex)
        {
            // The refresh runs once per change of snapped index. Afterwards the visible card's
            // PackageId becomes the current package.
            return;
        }

        //回転中の時、背景画像を変える
        SetBgObject(snapIndex);

        //回転中の時、ロゴを変える
        SetLogoImage(snapIndex);

        //パック内ルミ獲得数を変える
        SetLumiCount(snapIndex);

        //パッケージのサウンドをセットして流す.
        PlayPackageIntro(snapIndex);

        //ボタン遷移
        SetButton(snapIndex);

        //値段を修正する
        SetPriceText(snapIndex);

        //現在表示しているインデックスを更新する
        currentIndex = snapIndex;

        //選択しているパッケージを見えてるやつで更新する
        GameInfomationManager.PackageId = selector.snapObject.GetComponent<HomePackage>().PackageId;
    }

    /// <summary>
    /// パッケージのサウンドをセットして流す.
    /// </summary>
    /// <param name="idx">インデックス.</param>
    private void PlayPackageIntro(int idx)
    {
        var package = PackageManager.GetPackage(packageIdList[idx]);

        var sound = SoundManager.GetSound(package.SoundId);

        // BGM restarts only when the package's sound differs from what is playing, so packages
        // sharing a sound keep it going while swiping.
        if (sound.Name != PlaySoundManager.GetPlayBgmName())
        {
            PlaySoundManager.SetBgmCue(sound.Name, true);
            PlaySoundManager.PlayBgmByCueId(package.MainQueId);
        }
    }

    /// <summary>
    /// ボタンのアクティブ状態を渡す.
    /// </summary>
    private void SetButton(int idx)
    {
        //現在のパッケージ
        var package = PackageManager.GetPackage(packageIdList[idx]);

        // Cases are checked in order. Single packages hide every button; paid packs show
        // single-skin; a paid trial shows pick-up on; no trial product shows neither pick-up
        // button; anything else shows pick-up off. Every non-single case shows the star and info
        // button.
        if (package.Type == PackageMaster.Package.eType.Single)
        {
            singleSkinButton.SetActive(false);
            pickUpButtonOn.SetActive(false);
            pickUpButtonOff.SetActive(false);
            starObject.SetActive(false);
            infoButton.SetActive(false);
        }

        //購入済
        else if (PurchaseManager.IsPaiedPack(package.Id))
        {
            //  ボタンを反転させる
            singleSkinButton.SetActive(true);
            pickUpButtonOn.SetActive(false);
            pickUpButtonOff.SetActive(false);
            starObject.SetActive(true);
            infoButton.SetActive(true);
        }

        //体験版購入済み
        else if (PurchaseManager.IsPaied(package.Id, PurchaseMaster.Purchase.eType.PackTrial))
        {
            singleSkinButton.SetActive(false);
            pickUpButtonOn.SetActive(true);
            pickUpButtonOff.SetActive(false);
            starObject.SetActive(true);
            infoButton.SetActive(true);
        }

        //体験版なし
        else if (PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackTrial) == null)
        {
            singleSkinButton.SetActive(false);
            pickUpButtonOn.SetActive(false);
            pickUpButtonOff.SetActive(false);
            starObject.SetActive(true);
            infoButton.SetActive(true);
        }

        //購入していない
        else
        {
            singleSkinButton.SetActive(false);
            pickUpButtonOn.SetActive(false);
            pickUpButtonOff.SetActive(true);
            starObject.SetActive(true);
            infoButton.SetActive(true);
        }
    }

    /// <summary>
    /// 値段のセット.
    /// </summary>
    private void SetPriceText(int idx)
    {
        // Only non-built-in albums with a trial product update the text. Otherwise the previous
        // package's price stays.
        var package = PackageManager.GetPackage(packageIdList[idx]);

        //  有料
        if (!package.BuiltIn && package.Type == PackageMaster.Package.eType.Album)
        {
            //体験版が無かったらreturn
            var purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackTrial);

            if (purchase == null)
            {
                return;
            }

            //体験版の値段を取得しセットする
            trailPriceText.text = SingletonMonoBehaviour<PurchaseManager>.Instance.GetProductPrice(purchase.PurchaseAndroidId);
        }
    }

    /// <summary>
    /// インフォボタン.
    /// </summary>
    public void OnInfoButton()
    {
        // The popup is for the package of the centered card.
        int packegeId = packageIdList[selector.snapIndex];
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPackagePopup(packegeId);
    }

    /// <summary>
    /// フェードインしてくる.
    /// </summary>
    public void OnEntryScreenStaging()
    {
        fadeCanvas.StartFadeIn();
    }

    /// <summary>
    /// フェードアウトしてく＋ズームイン.
    /// </summary>
    public void OnExitScreenStaging()
    {
        // The Image is read from the snapped card at exit, so the zoom targets the card on screen.
        zoomInImage = selector.snapObject.GetComponent<Image>();

        StartCoroutine(CoZoom());
    }

    /// <summary>
    /// 選択中の画像を画面の高さまでズームインさせる.
    /// </summary>
    private IEnumerator CoZoom()
    {
        // Moved last among its siblings, so it draws above the other cards.
        zoomInImage.transform.SetAsLastSibling();

        var tempSize = zoomInImage.rectTransform.rect;

        //ズームインするRectTransform初期のサイズ
        var from = new Vector2(tempSize.width, zoomInImage.rectTransform.rect.height);

        //画面の高さに対してどのくらいで額が収まるかを割り出す
        var referenceResolutionHeight = canvasScaler.referenceResolution.y;

        //必要なサイズ/現在のサイズ = 倍率
        var rate = referenceResolutionHeight / from.y;

        //ズームしたい値を計算
        var to = from * rate;

        // The scale is reference height over card height. For example, a 400-tall card with a 1920
        // reference gives 4.8, so 300x400 grows to 1440x1920. Both tweens last as long as the
        // fade-out.
        var endTime = fadeCanvas.FadeOutSec;

        // DOMoveY moves the card in world space to y 0 while DOSizeDelta resizes it; both run in
        // parallel.
        zoomInImage.transform.DOMoveY(0, endTime);
        zoomInImage.rectTransform.DOSizeDelta(to, endTime);

        // After the fade-out time, this scene unloads itself by its AddSceneTool name, then the
        // barrier shown on tap is hidden.
        yield return new WaitForSeconds(endTime);

        //アニメーションが終了したらシーンを削除する
        OutGameScene.DeleteSceneBySceneName(gameObject.GetComponent<AddSceneTool>().GetSceneName());

        OutGameScene.HideBarrier();
    }

    /// <summary>
    /// デバック用.
    /// </summary>
    public void OnSandBox()
    {
        SceneChanger.ChangeScene(SceneChanger.eScene.SandBoxScene);
    }

    /// <summary>
    /// ゲームオブジェクトのメモリ解放.
    /// </summary>
    private void OnDestroy()
    {
        // Destroys the tutorial view made in Start, if one was created.
        if (tutorialGameObject != null)
        {
            Destroy(tutorialGameObject);
        }
    }

    //　単一数
    public void OnSingleSkin()
    {
        // SetButton shows this button only for paid, non-single packs.
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        SceneChanger.ChangeScene(SceneChanger.eScene.SINGLESKIN);
    }

    //　ピックアップON
    public void OnPickUpOn()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        SceneChanger.ChangeScene(SceneChanger.eScene.PICKUP);
    }

    //　ピックアップOFF
    public void OnPickUpOff()
    {
        // Both pick-up buttons lead to the same scene; SetButton decides which one is visible.
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        SceneChanger.ChangeScene(SceneChanger.eScene.PICKUP);
    }
}
