/*
 * Fills one package card in the home list with its cover sprite, a check mark for single-type
 * packages, and a price label. SetPackage sets up the card; RegistOnTapCallBack adds a listener to
 * its button. The price is hidden for built-in or already paid packs. Otherwise it is taken from
 * the trial, discount or full pack purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// HomeSceneListのパッケージのようなもの.
/// </summary>
public class HomePackage : MonoBehaviour
{
    [SerializeField]
    private Image coverImage;
    [SerializeField]
    private Button button;
    [SerializeField]
    private GameObject priceLabelImage;
    [SerializeField]
    private Text priceText;
    [SerializeField]
    private GameObject checkImage;

    /// <summary>
    /// パッケージID.
    /// </summary>
    public int PackageId { get; protected set; }

    /// <summary>
    /// パッケージのセット.
    /// </summary>
    /// <param name="packageId">パッケージID.</param>
    public void SetPackage(int packageId)
    {
        PackageId = packageId;
        SetCoverImageTexture(AssetBundlePackageResouces.GetPreLoadResources(packageId).CoverImage);

        var package = PackageManager.GetPackage(packageId);
        
        checkImage.SetActive(package.Type == PackageMaster.Package.eType.Single);

        //  有料かどうか
        if (package.BuiltIn)
        {
            priceLabelImage.SetActive(false);
            priceText.gameObject.SetActive(false);
            return;
        }

        //  購入済のとき
        if (PurchaseManager.IsPaiedPack(packageId))
        {
            priceLabelImage.SetActive(false);
            priceText.gameObject.SetActive(false);
            return;
        }

        // If a trial purchase exists and is paid, the discounted pack price is shown. With no
        // trial, or an unpaid one, the full pack price is shown.
        var purchase = PurchaseManager.GetPurchaseType(packageId, PurchaseMaster.Purchase.eType.PackTrial);

        if (purchase != null && PurchaseManager.IsPaied(purchase.Id))
        {
            purchase = PurchaseManager.GetPurchaseType(packageId, PurchaseMaster.Purchase.eType.PackDiscount);
        }
        else
        {
            purchase = PurchaseManager.GetPurchaseType(packageId, PurchaseMaster.Purchase.eType.Pack);
        }

        // The price text is looked up from PurchaseManager by the purchase's Android product ID.
        priceText.text = SingletonMonoBehaviour<PurchaseManager>.Instance.GetProductPrice(purchase.PurchaseAndroidId);
    }

    /// <summary>
    /// ボタンのコールバックを登録する.
    /// </summary>
    public void RegistOnTapCallBack(UnityAction func)
    {
        button.onClick.AddListener(func);
    }

    private void SetCoverImageTexture(Sprite sprite)
    {
        // A null sprite is ignored, so the prefab's existing image stays.
        if (sprite == null)
        {
            return;
        }

        coverImage.sprite = sprite;
    }
}
