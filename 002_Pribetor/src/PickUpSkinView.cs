/*
 * Fills a pick-up panel for one skin with its image, display name, BGM description and a price
 * line. SetSkinInfo finds the skin's package and checks its trial purchase. Once the trial is
 * paid, the album button replaces the purchase button and the discounted pack is priced instead of
 * the trial.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ピックアップ用のスキンビュー.
/// </summary>
public class PickUpSkinView : MonoBehaviour
{
	[SerializeField]
	private Image skinImage;

	[SerializeField]
	private Text skinStageName;

	[SerializeField]
	private Text soundDesc;

	[SerializeField]
	private GameObject purchaseButton;

	[SerializeField]
	private GameObject albumInfoButton;

	[SerializeField]
	private Text priceText;

	private int skinId;

	/// <summary>
	/// Localization key whose text comes before the price, giving "&lt;text&gt;:&lt;price&gt;".
	/// </summary>
	private readonly string priceLocalizeText = "PICK_UP_PURCHASE";

	/// <summary>
	/// スキン情報のセット.
	/// </summary>
	public void SetSkinInfo(int skinId, Sprite skinIcon)
	{
		this.skinId = skinId;
		skinImage.sprite = skinIcon;

		var skin = SkinManager.GetSkin(skinId);
		SetSkinStageName(skin.DisplayName);
		SetSoundInfo(skin.BgmId);

		var package = PackageManager.GetPackageBySkinId(skinId);

		//体験版
		var purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackTrial);

		// Trial paid: the album button and the discount price are shown. Trial unpaid: the
		// purchase button and the trial price are shown.
		if (PurchaseManager.IsPaied(purchase.Id))
		{
			//アルバム
			purchaseButton.SetActive(false);
			albumInfoButton.SetActive(true);

			//PickUpだけど何度も見れるように割引きアルバムを変える
			purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackDiscount);
		}
		else
		{
			//pickup
			purchaseButton.SetActive(true);
			albumInfoButton.SetActive(false);
		}

		//値段のセット
		SetPriceText(purchase);
	}

	//---------------------------------------------------------------

	/// <summary>
	/// スキンの料理ステージ名のセット.
	/// </summary>
	private void SetSkinStageName(string skinName)
	{
		skinStageName.text = skinName;
	}

	/// <summary>
	/// サウンドのセット.
	/// </summary>
	private void SetSoundInfo(int soundId)
	{
		var sound = SoundManager.GetSound(soundId);
		soundDesc.text = sound.Detail;
	}

	/// <summary>
	/// 値段のセット.
	/// </summary>
	private void SetPriceText(PurchaseMaster.Purchase purchase = null)
	{
		// The price line is made visible on every call and rebuilt from scratch, so no earlier
		// text remains.
		priceText.gameObject.SetActive(true);

		//表示文字
		priceText.text = LocalizeManager.Text(priceLocalizeText) + ":";
		//  値段
		priceText.text += SingletonMonoBehaviour<PurchaseManager>.Instance.GetProductPrice(purchase.PurchaseAndroidId);
	}
}
