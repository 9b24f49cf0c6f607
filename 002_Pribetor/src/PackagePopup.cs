/*
 * Fills a package detail popup and handles buying, downloading and help for one package.
 * SetPackage must be called first: it looks up the package and picks which purchase record
 * applies. It then fills the logo, cover image, description, skin list, link button,
 * purchase-state toggle and price. The purchase callback shows a success or failure dialog; on
 * success it also refreshes the toggle, records analytics and registers the package's default
 * avatar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mobcast.Coffee.UI;

public class PackagePopup : MonoBehaviour
{
    [SerializeField]
    private Image logoImage;

    [SerializeField]
    private Image packageImage;

    [SerializeField]
    private Text descriptionText;

    [SerializeField]
    private PackageSkinList skinList;

    [SerializeField]
    private CompositeToggle purcaseToggle;

    [SerializeField]
    private GameObject descriptionButton;

    /// <summary>
    /// Activated here only, by SetPriceText, once a purchase record exists.
    /// </summary>
    [SerializeField]
    private Text priceText = null;

    /// <summary>
    /// Both fields are set by SetPackage, and purchase stays null for built-in packages. Later
    /// handlers read both fields.
    /// </summary>
    private PackageMaster.Package package;
    private PurchaseMaster.Purchase purchase;
    private readonly string priceLocalizeText = "PACKAGE_PURCHASE_COND1";
    /// <summary>
    /// The values double as indices into purcaseToggle, so their order must match the toggle's
    /// states: 0 purchase, 1 download, 2 purchased.
    /// </summary>
    private enum ePurchaseType
    {
        Purchase,
        Download,
        Purchased,
    }

    /// <summary>
    /// パッケージ設定
    /// </summary>
    /// <param name="packageId"></param>
    public void SetPackage(int packageId)
    {
        package = PackageManager.GetPackage(packageId);

        // For example, a package whose PackTrial purchase is paid shows and buys its PackDiscount
        // record, while an unpaid one uses its Pack record.
        if (package.BuiltIn)
        {
            purchase = null;
        }
        else if (PurchaseManager.IsPaied(package.Id, PurchaseMaster.Purchase.eType.PackTrial))
        {
            purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.PackDiscount);
        }
        else
        {
            purchase = PurchaseManager.GetPurchaseType(package.Id, PurchaseMaster.Purchase.eType.Pack);
        }
        // These calls read the purchase chosen above, so that choice must come first.
        SetLogoImage(package.Id);
        SetPackageImage(package.Id);
        SetPackageDescription(package.DescriptionLocalizeText);
        SetSkinList(package.HardSkinIdList);
        ShowDescriptionButton();
        SetPurchaseToggle();
        SetPriceText(purchase);
    }

    // ロゴ設定
    private void SetLogoImage(int packageId)
    {
        logoImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).LogoImage;
    }

    // 説明欄の背景
    private void SetPackageImage(int packageId)
    {
        packageImage.sprite = AssetBundlePackageResouces.GetPreLoadResources(packageId).CoverImage;
    }

    // 説明欄の文章
    private void SetPackageDescription(string desc)
    {
        descriptionText.text = desc;
    }

    // スキンリスト
    private void SetSkinList(List<int> skinIdList)
    {
        // Rows are numbered from 1 in this list order by PackageSkinList's own counter.
        for (int i = 0; i < skinIdList.Count; i++)
        {
            skinList.AddContents(skinIdList[i]);
        }
    }

    // パックの購入状態を表示
    private void SetPurchaseToggle()
    {
        // お試しパックなど
        if (purchase == null || string.IsNullOrEmpty(purchase.PurchaseIosId) || string.IsNullOrEmpty(purchase.PurchaseAndroidId))
        {
            // No purchase record, or a missing iOS or Android store id, counts as already owned.
            purcaseToggle.indexValue = (int)ePurchaseType.Purchased;
        }
        else if (PurchaseManager.IsPaiedPack(purchase.PackageId))
        {
            // パッケージがダウンロードされている
            if (AssetBundlePackageResouces.Instance.IsPackageAssetBundle(purchase.PackageId))
            {
                // Paid with its asset bundle present counts as owned; paid without the bundle
                // offers a download.
                purcaseToggle.indexValue = (int)ePurchaseType.Purchased;
            }
            else
            {
                purcaseToggle.indexValue = (int)ePurchaseType.Download;
            }
        }
        else
        {
            purcaseToggle.indexValue = (int)ePurchaseType.Purchase;
        }
    }

    // 説明欄のリンクボタン
    private void ShowDescriptionButton()
    {
        if (purchase == null || string.IsNullOrEmpty(purchase.Url))
        {
            descriptionButton.SetActive(false);
        }
        else
        {
            descriptionButton.SetActive(true);
        }
    }

    public void OnCloseButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        OutGameScene.HideBarrier();
        PopupMenuLoader.CloseTopMenu();
    }

    public void OnClickPurchaseButton()
    {
        // Buys by the Android store id, and CBPurchase receives the result.
        PurchaseManager.Instance.BuyProductID(purchase.PurchaseAndroidId, CBPurchase);
    }

    public void OnDescriptionButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        if (purchase != null)
        {
            if (purchase.IsWebView)
            {
                WebView.Instance.Create(purchase.Url);
            }
            else
            {
                Application.OpenURL(purchase.Url);
            }
        }
    }

    private void CBPurchase(bool ret, string message = "")
    {
        if (ret)
        {
            // GlobalInitializer.ReStart is passed as the success dialog's callback.
            PopupMenuLoader.LoadDialogPopup(
                LocalizeManager.Text("PURCHASE_ALBUM_SUCCESS_TITLE"),
                LocalizeManager.Text("PURCHASE_SUCCESS_DESC"),
                GlobalInitializer.ReStart
            );
            // Re-evaluated after a successful purchase, so the toggle moves to download or
            // purchased depending on whether the bundle is present.
            SetPurchaseToggle();
            TotalAnalytics.CustomEvent("UT_Own_Pack", "packageId", "Pack_" + package.Id, TotalAnalytics.eType.All);
            AvatarManager.RegistDefaultAvatart(package.Id);
        }
        else
        {
            // An empty message falls back to the localized generic failure text; otherwise the
            // given message is shown as is.
            if (message == string.Empty)
            {
                PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("PURCHASE_ALBUM_FAILED_TITLE"), LocalizeManager.Text("PURCHASE_FAILED_DESC"), null);
            }
            else
            {
                PopupMenuLoader.LoadDialogPopup(LocalizeManager.Text("PURCHASE_ALBUM_FAILED_TITLE"), message, null);
            }
        }
    }

    public void OnHelp(int helpId)
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // The help list popup is opened first and the description popup second.
        PopupMenuLoader.LoadOptionHelpListPopup(false, false);
        var help = Resources.Load<HelpMaster>("Common/InternalMasterIntl/Popup/HelpMaster");
        PopupMenuLoader.LoadOptionHelpDescriptionPopup(help.GetHelp(helpId), false);
    }

    public void OnDownloadButton()
    {
        // Downloading is handled by a full restart rather than in this popup.
        GlobalInitializer.ReStart();
    }

    private void SetPriceText(PurchaseMaster.Purchase purchase = null)
    {
        // With no purchase, as for built-in packages, the price text is left untouched.
        if (purchase == null)
        {
            return;
        }

        priceText.gameObject.SetActive(true);
        // Builds "<localized label>:<price>", taking the price from the product with the Android
        // store id.
        priceText.text = LocalizeManager.Text(priceLocalizeText) + ":";
        priceText.text = priceText.text + PurchaseManager.Instance.GetProductPrice(purchase.PurchaseAndroidId);
    }

}
