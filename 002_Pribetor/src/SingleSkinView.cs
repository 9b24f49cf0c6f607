/*
 * Fills the detail panel for one skin. SetSkinInfo is the entry point: it stores skinId and shows
 * the image, name, sound text and lumi lamps. It then shows either the high score and rounds
 * (unlocked) or the unlock condition (locked). For packages of type Single it also shows purchase
 * state and enables or grays out the web button. The click handlers rebuild package and purchase
 * from the stored skinId, and CBPurchase handles the store result.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シングルスキン時の個別スキンのビュー
/// </summary>
public class SingleSkinView : MonoBehaviour
{
	[SerializeField]
	private GameObject singleObject; // シングルスキン
	[SerializeField]
	private GameObject collectionObject; // コレクションスキン
	[SerializeField]
	private Image skinImage; // スキン画像
	[SerializeField]
	private Text skinStageName; // スキンの名前
	[SerializeField]
	private Text soundDesc; // サウンドの情報
	[SerializeField]
	private Text highScore; // ハイスコア
	[SerializeField]
	private Text round; // ラウンド
	[SerializeField]
	private Text unlockText; // アンロック条件
	[SerializeField]
	private GameObject lumiObject; // 伝説のLumi
	[SerializeField]
	private Image[] lumi; // Lumi
	[SerializeField]
	private GameObject onTextObject; // アンロック条件
	[SerializeField]
	private GameObject offTextObject; // ハイスコアとラウンド数
	[SerializeField]
	private GameObject collectionTextObject; // コレクションの情報
	[SerializeField]
	private GameObject purchaseButton; // 購入ボタンオブジェクト
	[SerializeField]
	private Text purchaseDescriptionText; // 購入説明テキスト
	[SerializeField]
	private Text priceText; // 購入値段テキスト
	[SerializeField]
	private GameObject webButton; // Webボタンオブジェクト
	/// <summary>
	/// Set by SetSkinInfo and read by every click handler and CBPurchase, so SetSkinInfo must run
	/// before them.
	/// </summary>
	private int skinId; // スキン番号
	readonly string priceLocalizeText = "SINGLE_SKIN_PURCHASE"; // 価格テキストローカライズ用テキストキー
	private Color grayOutColor = new Color(0.33f, 0.33f, 0.33f, 1f);
	private Color normalColor = new Color(1f, 1f, 1f, 1f);

	/// <summary>
	/// スキン情報を決定し、パネルに表示する
	/// </summary>
	/// <param name="skinId">スキンID</param>
	/// <param name="skinIcon">スキンアイコン</param>
	/// <param name="isUnclocked">獲得したかどうか</param>
	public void SetSkinInfo(int skinId, Sprite skinIcon, bool isUnclocked)
	{
		this.skinId = skinId;

		// 種別ごとに表示を初期させてから情報を表示
		skinImage.sprite = skinIcon; // スキンの画像
		SkinMaster.Skin skin = SkinManager.GetSkin(skinId);
		SetSkinStageName(skin.DisplayName); // スキン名
		SetSoundInfo(skin.BgmId); // サウンドの情報

		SetLumi(skinId); // LUMIのランプ設定

		// テキスト初期化
		offTextObject.SetActive(false);
		onTextObject.SetActive(false);
		collectionTextObject.SetActive(false);

		if (isUnclocked)
		{
			// 獲得済みなら
			onTextObject.SetActive(true);
			SetOnText(skinId);
		}
		else
		{
			// 未獲得なら
			offTextObject.SetActive(true);
			SetOffText(skinId);
		}

		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		// With type Single, the collection object is shown and the single object hidden; any other
		// type takes the else branch.
		if (package.Type == PackageMaster.Package.eType.Single)
		{
			singleObject.SetActive(false);
			collectionObject.SetActive(true);

			PurchaseMaster.Purchase purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Single);
			// Unpaid packages hide the lumi lamps and show the purchase button, with the
			// collection text in place of the on/off text.
			if (PurchaseManager.IsPaied(purchase.Id))
			{
				// 購入済みなら
				lumiObject.SetActive(true);
				purchaseButton.SetActive(false);
			}
			else
			{
				// 購入がまだなら
				lumiObject.SetActive(false);
				purchaseButton.SetActive(true);
				SetCollectionText(purchase); // 購入情報の設定
			}

			// リンク先情報を更新する
			if (string.IsNullOrEmpty(purchase.Url))
			{
				// リンク先が無いなら
				foreach (MaskableGraphic g in webButton.GetComponentsInChildren<MaskableGraphic>())
				{
					// Disabling only the Button component stops clicks while the grayed graphics
					// stay visible.
					g.color = grayOutColor;
				}
				webButton.GetComponent<Button>().enabled = false;
			}
			else
			{
				foreach (MaskableGraphic g in webButton.GetComponentsInChildren<MaskableGraphic>())
				{
					g.color = normalColor;
				}
				webButton.GetComponent<Button>().enabled = true;
			}
		}
		else
		{
			// Non-Single packages show no purchase or web-link state, and the lumi lamps are
			// always shown for them.
			singleObject.SetActive(true);
			collectionObject.SetActive(false);
			lumiObject.SetActive(true);
		}
	}

	/// <summary>
	/// スキン名を設定する
	/// </summary>
	/// <param name="skinName">スキン名</param>
	private void SetSkinStageName(string skinName)
	{
		skinStageName.text = skinName;
	}

	/// <summary>
	/// サウンドの情報を表示する
	/// </summary>
	/// <param name="soundId">サウンドID</param>
	private void SetSoundInfo(int soundId)
	{
		SoundMaster.Sound sound = SoundManager.GetSound(soundId);
		soundDesc.text = sound.Detail;
	}

	/// <summary>
	/// ハイスコアテキストを設定する
	/// </summary>
	/// <param name="skinId">スキンID</param>
	private void SetOnText(int skinId)
	{
		int packageId = PackageManager.GetPackageBySkinId(skinId).Id;
		// Statistics are keyed by package id, SINGLE_SKIN mode, ENDLESS level and skin id; SetLumi
		// uses the same keys.
		highScore.text = GameInfomationManager.GetStatisticsDataAccess().GetHiscore(packageId, PlayerData.eGameMode.SINGLE_SKIN, PlayerData.eGameLevel.ENDLESS, skinId).ToString();
		round.text = GameInfomationManager.GetStatisticsDataAccess().GetRoundNum(packageId, PlayerData.eGameMode.SINGLE_SKIN, PlayerData.eGameLevel.ENDLESS, skinId).ToString();
	}

	/// <summary>
	/// ロック中テキストを設定する
	/// </summary>
	/// <param name="skinId">スキンID</param>
	private void SetOffText(int skinId)
	{
		// The text comes from the achievement whose Skin reward is this skin id.
		unlockText.text = AchievementManager.GetAchievementDescByRewardParamAndType(skinId, RewardMaster.eRewardType.Skin);
	}

	/// <summary>
	/// コレクションスキンの情報を設定する
	/// </summary>
	/// <param name="purchase">購入情報</param>
	private void SetCollectionText(PurchaseMaster.Purchase purchase)
	{
		offTextObject.SetActive(false);
		onTextObject.SetActive(false);
		collectionTextObject.SetActive(true);

		// 説明文  
		purchaseDescriptionText.text = purchase.Description;

		// 値段
		priceText.text = (LocalizeManager.Text(priceLocalizeText) + ":");
		// The result reads as "<localized label>:<price>".
		priceText.text += SingletonMonoBehaviour<PurchaseManager>.Instance.GetProductPrice(purchase.PurchaseAndroidId); // Android版価格を参照できるように一旦
	}

	/// <summary>
	/// Lumiオブジェクトにかがやきを設定する
	/// </summary>
	/// <param name="skinId">スキンID</param>
	private void SetLumi(int skinId)
	{
		// 全てを非表示にしてから
		for (int i = 0; i < lumi.Length; i++)
		{
			lumi[i].enabled = false;
		}

		// LUMIのランプ設定
		int lumiNum = GameInfomationManager.GetStatisticsDataAccess().GetLumiGameMode(PackageManager.GetPackageBySkinId(skinId).Id, PlayerData.eGameMode.SINGLE_SKIN, PlayerData.eGameLevel.ENDLESS, skinId);
		// lumiNum must not exceed lumi.Length. With 2 lit out of 3 images, the first two are
		// enabled and the third stays off.
		for (int i = 0; i < lumiNum; i++)
		{
			lumi[i].enabled = true;
		}
	}

	//
	// EventListener
	//

	/// <summary>
	/// 情報ボタンを押下したときに呼ばれる
	/// </summary>
	public void OnClickInfo()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		PopupMenuLoader.LoadPackagePopup(package.Id);
	}

	/// <summary>
	/// 購入遷移リンク
	/// </summary>
	public void OnClickPurchaseWeb()
	{
		PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		PurchaseMaster.Purchase purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Single);

		// IsWebView chooses between the in-app WebView and the external browser for the same URL.
		if (purchase.IsWebView)
		{
			// WebView表示
			SingletonMonoBehaviour<WebView>.Instance.Create(purchase.Url);
		}
		else
		{
			// 外部ブラウザ
			Application.OpenURL(purchase.Url);
		}
	}

	/// <summary>
	/// 購入ボタンを押下した時によばれる
	/// </summary>
	public void OnClickPurchaseButton()
	{
		PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
		PurchaseMaster.Purchase purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Single);
		// The store reports back through CBPurchase, identified by the Android product id.
		SingletonMonoBehaviour<PurchaseManager>.Instance.BuyProductID(purchase.PurchaseAndroidId, CBPurchase);
	}

	/// <summary>
	/// 購入結果コールバック
	/// </summary>
	void CBPurchase(bool ret, string message = "")
	{
		if (ret)
		{
			// On success, the skin is unlocked before the dialog opens, and the dialog is given
			// GlobalInitializer.ReStart. Analytics and the package's default avatar are recorded
			// afterward.
			SkinManager.SetUnlocked(skinId);

			PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("PURCHASE_SINGLE_SUCCESS_TITLE"),
                                            LocalizeManager.Text("PURCHASE_SUCCESS_DESC"),
                                            GlobalInitializer.ReStart);
            PackageMaster.Package package = PackageManager.GetPackageBySkinId(skinId);
            // Package 12, for example, is reported as "Pack_12".
            TotalAnalytics.CustomEvent("UT_Own_Pack", "packageId", "Pack_" + package.Id, TotalAnalytics.eType.All);
            AvatarManager.RegistDefaultAvatart(package.Id);
		}
		else
		{
			// An empty message falls back to the localized generic failure text; otherwise the
			// store's message is shown as given.
			if (message == string.Empty)
			{
				PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("PURCHASE_SINGLE_FAILED_TITLE"),
	                                            LocalizeManager.Text("PURCHASE_FAILED_DESC"));
			}
			else
			{
				PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("PURCHASE_SINGLE_FAILED_TITLE"),
	                                            message);
			}
		}
	}
}
