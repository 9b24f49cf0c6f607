/*
 * Runs a screen that offers a trial pack for one skin. Start finds the current package and its
 * PackTrial purchase, then shows the cover and logo. It shows the play button only when that
 * purchase is paid and starts the BGM cue that matches the skin's place in the hard skin list. The
 * purchase found in Start is used by every button handler, so Start must run before them. Playing
 * starts an ENDLESS trial game, then plays the particle, fades out and deletes this scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// IECloseParticle waits the longer of the particle duration and the fade-out time, e.g. 1.5 s
/// against 1.0 s waits 1.5 s, while the play button and menu effect go at the fade-out time. Exit
/// staging deletes the scene under the name from AddSceneTool and then hides the input barrier.
/// </summary>
public class UIPickUpScene : MonoBehaviour , IUIScene
{
	/// <summary>フェード処理クラス</summary>
	[SerializeField]
	private FadeCanvas fadeCanvas;
	/// <summary>ピックアップ対象のスキンを格納するクラス</summary>
	[SerializeField]
	private PickUpSkinView pickUpSkinView;
	/// <summary>背景イメージ</summary>
	[SerializeField]
	private Image backImage;
	/// <summary>ロゴイメージ</summary>
	[SerializeField]
	private Image logoImage;
	/// <summary>プレイボタンオブジェクト</summary>
	[SerializeField]
	private GameObject playButtonObject;
	/// <summary>パーティクル</summary>
	[SerializeField]
	private ParticleSystem partticle;
	/// <summary>購入情報</summary>
	private PurchaseMaster.Purchase purchase;
	/// <summary>スキン画像のパス</summary>
	private readonly string skinIconPath = "IMG_SkinJacket_";

	/// <summary>
	/// The package comes from GameInfomationManager.PackageId, so that id must be set before this
	/// scene starts.
	/// </summary>
	void Start()
	{
		// SE登録
		PlaySoundManager.SetOutGameSe();

		// パッケージ情報
		PackageMaster.Package package = PackageManager.GetPackage(GameInfomationManager.PackageId);
		// 購入情報
		this.purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackTrial);
		// Debug.AssertFormat logs the package id when no trial purchase is found; execution
		// continues either way.
		Debug.AssertFormat(this.purchase != null, "PriceData is null : {0}", package.Id);

		// パッケージのカバー画像を表示する
		this.backImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(package.Id).CoverImage;
		// パッケージのロゴを表示する
		this.logoImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(package.Id).LogoImage;

		// 購入済み
		if (PurchaseManager.IsPaied(this.purchase.Id))
		{
			// プレイボタンを表示
			this.playButtonObject.SetActive(true);
		}
		else
		{
			// プレイボタンを非表示
			this.playButtonObject.SetActive(false);
		}

		// サウンドのデータを取ってくる
		SoundMaster.Sound sound = SoundManager.GetSound(package.SoundId);
		// BGMのキューを設定する
		PlaySoundManager.SetBgmCue(sound.Name, true);

		// ハードのスキンリストを回して、ピックアップするスキンを見つける
		for (int cnt = 0; cnt < package.HardSkinIdList.Count; cnt++)
		{
			// The cue index is the skin's place in the list: if the purchased skin is third in
			// HardSkinIdList, cue 2 plays. If the skin is not found, no cue is started here.
			if (package.HardSkinIdList[cnt] == this.purchase.SkinId)
			{
				// そのスキンと同じ順番にある曲を鳴らす
				PlaySoundManager.PlayBgmByCueId(cnt);
				break;
			}
		}
		// ピックアップのスキンの情報を引っ張ってくる
		SkinMaster.Skin skin = SkinManager.GetSkin(this.purchase.SkinId);

		// ピックアップスキンのクラスに情報を送る
		this.pickUpSkinView.SetSkinInfo(skin.Id,
			AssetBundlePackageResouces.Skin.GetSprite(skin.Id, this.skinIconPath + skin.SkinName + "_on", AssetBundleSkin.eAtlasType.Jacket));
	}

	/// <summary>
	/// プレイボタンを押した時のコールバック
	/// </summary>
	public void OnPlayButton()
	{
		// パッケージIDを変更
		GameInfomationManager.PackageId = this.purchase.PackageId;
		// スキンIDを変更
		GameInfomationManager.SkinId = this.purchase.SkinId;
		// 録画モードを変更
		PlayerData.ChangeRecordingType(PlayerData.eRecordingType.Off);
		// ゲームのレベルを変更
		GameInfomationManager.GameLevel = PlayerData.eGameLevel.ENDLESS;
		// 再開を無効にする
		GameInfomationManager.isResume = false;
		// ピックアップ専用のゲームモードでゲームを開始する
		GameStarter.StartGame(PlayerData.eGameMode.TRIAL);

		// パーティクルを消す
		StartCoroutine(this.IECloseParticle());
	}

	/// <summary>
	/// ゲームスタート時にパーティクルを再生してフェードアウトする
	/// </summary>
	/// <returns></returns>
	private IEnumerator IECloseParticle()
	{
		// 対象のパーティクル
		ParticleSystem ps = this.partticle;
		// 再生開始
		ps.Play();

		// パーティクルの再生時間
		float t = ps.duration;

		// フェードアウトの時間
		float tfout = this.fadeCanvas.FadeOutSec;

		// 長い方の時間を取る
		if (tfout > t) { t = tfout; }

		// フェードアウト
		this.fadeCanvas.StartFadeOut();

		// 1フレーム待つ
		yield return null;

		// オブジェクトを破壊するのをちょっと遅らせる
		Destroy(this.playButtonObject, tfout);

		// エフェクトを削除
		CommonMenuScene.SetActiveEffect(false, tfout);

		// パーティクルとフェードアウトが終わるまで待つ
		yield return new WaitForSeconds(t);

		// シーンを破壊
		OutGameScene.DeleteSceneBySceneName("UIPickUpScene");
	}

	/// <summary>
	/// 画面に入る時の演出
	/// </summary>
	public void OnEntryScreenStaging()
	{
		// フェードインさせる
		this.fadeCanvas.StartFadeIn();
	}

	/// <summary>
	/// 画面から出る時の演出
	/// </summary>
	public void OnExitScreenStaging()
	{
		// フェードアウトさせて消す
		this.StartCoroutine(this.ExitStaging());
	}

	/// <summary>
	/// フェードアウトさせて消す
	/// </summary>
	/// <returns></returns>
	private IEnumerator ExitStaging()
	{
		// フェードアウトの時間
		float t = this.fadeCanvas.FadeOutSec;
		// フェードアウト開始
		this.fadeCanvas.StartFadeOut();
		// フェードアウトが終わるまで待つ
		yield return new WaitForSeconds(t);

		// シーンを削除
		OutGameScene.DeleteSceneBySceneName(this.gameObject.GetComponent<AddSceneTool>().GetSceneName());
		// バリアを解除
		OutGameScene.HideBarrier();
	}

	/// <summary>
	/// 戻るボタンを押した時のコールバック
	/// </summary>
	public void OnBackButton()
	{
		// ネガティブ音を鳴らす
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);

		// HOMEシーンに戻る
		SceneChanger.ChangeScene(SceneChanger.eScene.HOME);

		// バリア張る
		OutGameScene.ShowBarrier();
	}

	/// <summary>
	/// 情報ボタンを押した時のコールバック
	/// </summary>
	public void OnClickAlbumInfo()
	{
		// ポジティブ音を鳴らす
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		// パッケージポップアップを表示する
		PopupMenuLoader.LoadPackagePopup(this.purchase.PackageId);
	}

	/// <summary>
	/// ウェブ購入ボタンを押した時のコールバック
	/// </summary>
	public void OnClickPurchaseWeb()
	{
		// ポジティブ音を鳴らす
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

		// WebViewの場合は、ネイティブプラグインで呼び出す
		if (this.purchase.IsWebView)
		{
			// WebViewのインスタンスを取得する
			WebView.Instance.Create(this.purchase.Url);
		}
		// それ以外の場合はアプリの外部ブラウザで開く
		else
		{
			// Both branches open the same purchase.Url and differ only in how it is opened.
			Application.OpenURL(this.purchase.Url);
		}
	}

	/// <summary>
	/// 有料オンライン購入ボタンを押した時のコールバック
	/// IAP利用
	/// </summary>
	public void OnClickPurchaseButton()
	{
		// Android用の商品IDでアイテムを購入する
		PurchaseManager.Instance.BuyProductID(this.purchase.PurchaseAndroidId, CBPurchase);
	}

	/// <summary>
	/// 支払いのコールバック
	/// </summary>
	/// <param name="ret"></param>
	/// <param name="message"></param>
	void CBPurchase(bool ret, string message = "")
	{
		// On success the dialog is given GlobalInitializer.ReStart as its callback, and a
		// UT_Own_Pack_Trial analytics event records the package.
		if (ret)
		{
			// 購入成功
			PopupMenuLoader.LoadDialogPopup(
				LocalizeManager.Text("PURCHASE_TRIAL_SUCCESS_TITLE"),
				LocalizeManager.Text("PURCHASE_SUCCESS_DESC"),
				// 再起動コールバック
				GlobalInitializer.ReStart
			);
			// 体験版パックを購入した
			TotalAnalytics.CustomEvent("UT_Own_Pack_Trial", "packageId", "Pack_" + purchase.PackageId, TotalAnalytics.eType.All);
		}
		else
		{
			// An empty message gives the generic localized failure text; any other message is
			// shown as it is under the same failure title.
			if (message == string.Empty)
			{
				// 購入失敗
				PopupMenuLoader.LoadDialogPopup(
					LocalizeManager.Text("PURCHASE_TRIAL_FAILED_TITLE"),
					LocalizeManager.Text("PURCHASE_FAILED_DESC")
				);
			}
			else
			{
				// メッセージを表示
				PopupMenuLoader.LoadDialogPopup(
					LocalizeManager.Text("PURCHASE_TRIAL_FAILED_TITLE"),
					message
				);
			}
		}
	}
}
