/*
 * Support menu: it localizes its labels, links to pages whose URLs come from the web-page master,
 * restores purchases and offers to delete extra packages. The commercial-transactions-law button
 * is shown only when the player's region name contains "Japan". Restore runs as a coroutine that
 * shows the optional barrier and starts a restore, then waits until the purchase manager is no
 * longer busy. It then marks each purchase that now has a receipt but is not yet marked paid, and
 * restarts the game if any was marked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OptionMenuSupportPopup : MonoBehaviour
{
    [SerializeField]
    private Text restore;

    [SerializeField]
    private Text remove1;

    [SerializeField]
    private Text remove2;

    [SerializeField]
    private GameObject barrier;

    [SerializeField]
    private GameObject buttonCommercialTransactionsLaw;

    // Use this for initialization
    void Start()
    {
        // barrier is optional; every use is guarded, so the popup still works when it is left
        // unassigned.
        if (barrier)
        {
            barrier.SetActive(false);
        }
        buttonCommercialTransactionsLaw.SetActive(RegionManager.GetPlayerRegion().RegionName.Contains("Japan"));
        restore.text = LocalizeManager.Text("OPTION_SUPPORT_RESTORE");
        remove1.text = LocalizeManager.Text("OPTION_SUPPORT_REMOVE1");
        remove2.text = LocalizeManager.Text("OPTION_SUPPORT_REMOVE2");
    }

    public void OnClose()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseMenuesAll();
    }

    public void OnBack()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        PopupMenuLoader.CloseTopMenu();
    }

    public void OnLuminesWebSite()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // The official site opens through Application.OpenURL, while the handlers below open their
        // pages in the in-app web view.
        Application.OpenURL(AssetBundleResouces.GetWebPageMaster().urlOfficial);
    }

    public void OnTermsOfService()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlTermsOfService);
    }

    public void OnContactUS()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlContactUS);
    }

    public void OnCommercialTransactionsLaw()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlCommercialTransactionsLaw);
    }

    public void OnRestore()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        StartCoroutine(WaitRestore());
    }

    private IEnumerator WaitRestore()
    {
        if (barrier)
        {
            barrier.SetActive(true);
        }

        PurchaseManager.Instance.RestorePurchases();
        // Checks once per frame until the restore finishes.
        while (PurchaseManager.Instance.IsBusy == true)
        {
            yield return null;
        }

        bool hasRestore = false;
        foreach (var purchase in PurchaseManager.GetPurchaseList())
        {
            bool hasReceipt = false;
            hasReceipt = PurchaseManager.Instance.HasReceipt(purchase.PurchaseAndroidId);
            // Only purchases not already marked paid count. If a restore finds nothing new,
            // hasRestore stays false and the restart is skipped.
            if (hasReceipt && !PurchaseManager.IsPaied(purchase.Id))
            {
                PurchaseManager.SetPaied(purchase);
                hasRestore = true;
            }
        }

        if (hasRestore)
        {
            // The restart happens before the barrier is hidden, and only when at least one
            // purchase changed state.
            GlobalInitializer.ReStart();
        }

        if (barrier)
        {
            barrier.SetActive(false);
        }
    }
    public void OnRemoveExtraPackages()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // CleanAndReStart is passed as the confirmation callback, with a localized description and
        // title.
        PopupMenuLoader.LoadOptionQuitPopup(
            LocalizeManager.Text("DATA_DELETE_ASK_DESC"),
            GlobalInitializer.CleanAndReStart,
            LocalizeManager.Text("DATA_DELETE_ASK_TITLE")
        );
    }

}
