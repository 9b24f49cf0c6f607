/*
 * Drives the title screen. Start plays menu music, initializes the cloud component, hides the tap
 * prompt and starts global initialization, and a per-frame subscription shows the prompt once
 * initialization reports done. The first tap either registers a new player and starts a game or
 * moves to home. Other buttons quit after confirmation, open restore and cleanup popups, or delete
 * saved data directly, and exit staging fades out before it removes this scene and hides the
 * barrier.
 */
using Mobcast.Coffee.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class UITitleScene : MonoBehaviour, IUIScene
{
    const string DefaultPlayerName = "LUMI";

    [SerializeField]
    FadeCanvas fadeCanvas;

    [SerializeField]
    CompositeToggle titleToggle;

    [SerializeField]
    GameObject tapStartObj;

    bool isTaped;

    AlletraCloud alletraCloud;

    [SerializeField]
    UnityEngine.UI.Text versionText;

    static bool isAndroidObject;

    /// <summary>
    /// Unless Version itself is -9999, this differs from it, so the first Update writes the label.
    /// </summary>
    int dataVersion = -9999;

    void Awake()
    {
        // Raises a black barrier at alpha 0.6; ExitStaging hides it again.
        OutGameScene.ShowBarrier(new Color(0, 0, 0, 0.6f));
    }

    void Start()
    {
        // BGM再生
        PlaySoundManager.PlayBgmByCueId(BgmType.eBgmType.Menu);

        // クラウド機構設定
        if (alletraCloud == null)
        {
            alletraCloud = SingletonMonoBehaviour<AlletraCloud>.Instance;
        }
        alletraCloud.Initialize();


        titleToggle.booleanValue = false;
        tapStartObj.SetActive(false);

        // EveryUpdate checks IsInited each frame and, once it is true, sets the prompt active on
        // every later frame; AddTo ends the subscription when this GameObject is destroyed.
        Observable
        .EveryUpdate()
        .Where(_ => GlobalInitializer.IsInited)
        .Subscribe(_ =>
        {
            tapStartObj.SetActive(true);
        })
        .AddTo(gameObject);

        // 音などの初期化
        GlobalInitializer.Instance.ExecutionInitialize();
    }

    void Update()
    {
        if (versionText && dataVersion != DownloadAndInitializeStatus.Version)
        {
            dataVersion = DownloadAndInitializeStatus.Version;
            // A negative version drops the middle part: Version -1 gives "ver.1.5.0(I)", while
            // Version 12 gives "ver.1.5.0(12)(I)".
            versionText.text =
                string.Format(
                    0 > DownloadAndInitializeStatus.Version ? "ver.{0}({2})" : "ver.{0}({1})({2})",
                    "1.5.0" , DownloadAndInitializeStatus.Version, "I");
        }
    }

    public void OnQuitButton()
    {
        UnityEngine.Events.UnityAction yesFunc = new UnityEngine.Events.UnityAction(() =>
        {
            Application.Quit();
        });
        PopupMenuLoader.LoadSelectDialogPopup(LocalizeManager.Text("COMMON_QUIT"), LocalizeManager.Text("COMMON_QUIT_DESC"), null, yesFunc);
    }

    /// <summary>
    /// ボタン押下時
    /// </summary>
    public void OnTouch()
    {
        // Nothing in this class clears isTaped, so every tap after the first returns here.
        if (isTaped)
        {
            return;
        }
        isTaped = true;

        OutGameScene.ShowBarrier();

        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Ok);
        // A new player is registered with the name "LUMI", package 1, skin -1 and avatar 1, then
        // sent straight into an easy album game instead of home.
        if (!PlayerData.IsPlayerRegistered())
        {
            // 登録
            GameInfomationManager.PackageId = 1;
            GameInfomationManager.SkinId = -1;
            PlayerData.ChangeSelectAvatarId(1);
            PlayerData.RegisterPlayer(DefaultPlayerName);
            GameStarter.StartGame(PlayerData.eGameMode.ALBUM, PlayerData.eGameLevel.EASY);
        }
        else
        {
            // 指定シーンに遷移
            SceneChanger.ChangeScene(SceneChanger.eScene.HOME);
        }
    }

    public void OnRestoreUserDataButton()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
        PopupMenuLoader.LoadPopupMenu(PopupMenuLoader.ePopupType.TitleDataRestore);
    }

    public void OnDeleteUserDataButton()
    {
        // PlayerPrefs are cleared first, then nine save files are deleted one by one, each only if
        // it exists; an exception from File.Delete ends the method and leaves the later files and
        // the sound.
        PlayerPrefs.DeleteAll();
        string path = Global.playerDataPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.GameLogPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.statisticsDataPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.packageStateDataPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.purchasedPackagePath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.purchasedManagementPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        path = Global.AchievementStatePath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // SkinState
        path = Global.skinStatePath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        // UserSetting
        path = Global.userSettingsPath;
        if (File.Exists(path))
        {
            File.Delete(path);
        }

        //　SE
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);
    }

    /// <summary>
    /// 全不要データ削除
    /// </summary>
    public void OnRemoveExtraPackages()
    {
        PlaySoundManager.PlayOutGameSe(SeType.eOutGameId.Positive);

        // Only the popup's confirmation calls GlobalInitializer.CleanAndReStart; pressing this
        // button just plays a sound and opens the popup.
        PopupMenuLoader.LoadOptionQuitPopup(
            LocalizeManager.Text("DATA_DELETE_ASK_DESC"),
            GlobalInitializer.CleanAndReStart,
            LocalizeManager.Text("DATA_DELETE_ASK_TITLE"));
    }

    /// <summary>
    /// シーン開始演出前
    /// </summary>
    public void OnEntryScreenStaging()
    {
        fadeCanvas.StartFadeIn();
    }

    /// <summary>
    /// シーン終了演出
    /// </summary>
    public void OnExitScreenStaging()
    {
        StartCoroutine(ExitStaging());
    }

    IEnumerator ExitStaging()
    {
        // FadeOutの時間が経つと削除する
        float t = fadeCanvas.FadeOutSec;
        fadeCanvas.StartFadeOut();
        yield return new WaitForSeconds(t);
        // The scene to remove is named by the AddSceneTool on this object, so that component must
        // be present.
        OutGameScene.DeleteSceneBySceneName(gameObject.GetComponent<AddSceneTool>().GetSceneName());
        OutGameScene.HideBarrier();
    }
}
