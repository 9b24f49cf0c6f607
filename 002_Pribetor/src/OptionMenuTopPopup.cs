/*
 * Top-level options menu. Each button handler plays a sound effect, then opens a sub-popup by
 * type, opens a web-view page from the web-page master, or shows the leaderboards. The
 * push-notification toggle is synced from player data in Start before its listener is added, so
 * that sync cannot reach OnNotificationButton and re-save or report the flag.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Mobcast.Coffee.UI;

public class OptionMenuTopPopup : MonoBehaviour
{
    [SerializeField]
    private CompositeToggle notificationToggle;

    private void OnEnable()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Assigns only when the toggle differs from the saved flag.
        if (notificationToggle.booleanValue != PlayerData.GetIsPushNotificationEnabled())
        {
            notificationToggle.booleanValue = PlayerData.GetIsPushNotificationEnabled();
        }
        notificationToggle.onValueChanged.AddListener(OnNotificationButton);
        // The toggle is enabled last, once its value and listener are set.
        notificationToggle.enabled = true;
    }

    public void OnCloseButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Negative);
        // Unlike the submenus' close handlers, this one closes only the top popup instead of
        // calling CloseMenuesAll.
        PopupMenuLoader.CloseTopMenu();
    }

    //ランキング
    public void OnRankingButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        AlletraCloud.Instance.ShowLeaderBoards(null);
    }

    //設定
    public void OnSettingsButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.OptionSettings);
    }

    //個別通知
    public void OnNotificationButton(int isOn)
    {
        // The toggle reports its state as an int: 1 means on and any other value means off. The
        // same flag goes to analytics and to player data.
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        MetapsAnalyticsScript.SetPushNotificationEnabled(isOn == 1);
        PlayerData.ChangeIsPushNotificationEnabled(isOn == 1);
    }

    //言語
    public void OnLanguageButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Language);
    }

    //遊びかた
    public void OnHowtoplayButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.HowToPlay);
    }

    //ヘルプ
    public void OnHelpButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Help);
    }

    //スタッフクレジット
    public void OnStaffButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        // Credits, store review and news open as web-view pages rather than popups, with URLs from
        // the web-page master.
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlCredit);
    }

    //ストアレビュー
    public void OnRateUsButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlStore);
    }

    //ゲームデータ
    public void OnGamedataButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.GameData);
    }

    //サポート
    public void OnSupportButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.Support);
    }

    //お知らせ
    public void OnNewsButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        WebView.Instance.Create(AssetBundleResouces.GetWebPageMaster().urlInfo);
    }
}
